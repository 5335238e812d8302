/*
 * Builds engine exceptions and a horizontal box control that wraps a panel template. The box
 * starts as an empty panel at the origin, and AdjustSize later sizes that panel so its child
 * controls fit side by side. Errors are raised through CreateException, which tags them with the
 * engine name and a "class, function" location string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime;
using System.Runtime.Remoting;
using custom_exception;

namespace xul_engine
{
	public class CCustomExceptionHandler : CCustomException
	{
		public CCustomExceptionHandler()
		{}




		public static CCustomException CreateException(uint errorID, string className, string functionName, string trace)
		{
			// The class and function names are joined as one location, for example "CXULHBox,
			// CXULHBox".
			return new CCustomException(errorID,"XUL Engine", className + ", " +functionName, trace);
		
		}
	}


	/// <summary>
	/// Horizontal box panel that places its children side by side.
	/// </summary>
	public class CXULHBox: CControlCreation
	{
		public CXULHBox(bool mirror)
		{
			panel = new panel_template.CPanelTemplate();

			if(panel == null)
			{
				throw CCustomExceptionHandler.CreateException(2076,
					GetType().ToString(), "CXULHBox", Environment.StackTrace);
			}

			// A zero size and zero box counts give AdjustSize a clean starting point to grow from.
			panel.Size = new System.Drawing.Size(0,0 );
			panel.BackColor=System.Drawing.SystemColors.Window;
			panel.LocationX = 0;
			panel.LocationY = 0;
			panel.hBoxCount = 0;
			panel.vBoxCount = 0;
		}

		public override panel_template.CPanelTemplate GetPanel()
		{
			return panel;
		}

		public void SetLayout(string layout)
		{
			this.layout = layout;
		}
		
		public string GetLayout()
		{
			return layout;
		}

		public void SetBorderStyle(string border)
		{
			// Any unrecognised value, including null, falls to the default and gives no border.
			switch(border)
			{
				case "FIXEDSINGLE":		panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
										break;
				case "FIXED3D":		panel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
									break;
				case "NONE":			panel.BorderStyle = System.Windows.Forms.BorderStyle.None;
										break;
				default:				panel.BorderStyle = System.Windows.Forms.BorderStyle.None;
										break;
			}
		}

		public override void AdjustSize()
		{
			// Children named "TITLE" are skipped. For example, children 50 and 70 wide and 20 and
			// 30 high give pWidth 120 and pHeight 30, so a 100-wide panel becomes 120 plus spacer
			// and 40 high.
			int pWidth = 0;
			int pHeight =0;
			//calulate the childes width
			for(int cCounter= 0; cCounter<panel.Controls.Count; cCounter++)
			{
				if (panel.Controls[cCounter].Name != "TITLE")
				{
					pWidth += panel.Controls[cCounter].Width;
					pHeight = System.Math.Max(panel.Controls[cCounter].Height, pHeight);
				}
			}

			// The panel only grows here and is never narrowed to fit its children.
			if(panel.Width < pWidth)
			{
				//if the panel is to small
				//increase the size
				panel.Width = pWidth;
			}

			//width is always adjusted
			panel.Width += panel.spacer;
			panel.Height = pHeight + 10;

		}//end of AdjustSize()





	}// end of class CXULHBox
}
