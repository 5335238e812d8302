namespace xul_engine
{
	/// <summary>
	/// Vertical box panel that stacks its children top to bottom. It is laid out like CXULHBox
	/// with the axes swapped.
	/// </summary>
	public class CXULVBox: CXULHBox
	{
		public CXULVBox(bool mirror) : base(mirror)
		{
		}

		public override void AdjustSize()
		{
			int pWidth = 0;
			int pHeight = 0;
			for(int cCounter= 0; cCounter<panel.Controls.Count; cCounter++)
			{
				// The TITLE child is left out of both the height sum and the width maximum.
				if (panel.Controls[cCounter].Name != "TITLE")
				{
					pHeight += panel.Controls[cCounter].Height;
					pWidth = System.Math.Max(panel.Controls[cCounter].Width, pWidth);
				}
			}

			// Height only grows, never shrinks.
			if(panel.Height < pHeight)
			{
				panel.Height = pHeight;
			}

			panel.Height += panel.spacer;
			// Width is reset each time to the widest child plus 10.
			panel.Width = pWidth + 10;
		}
	}
}
