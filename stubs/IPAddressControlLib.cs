// Stand-in for the IP address control library: one text box per sub-field, side by side.
using System.Collections;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    public class CIPAddressControl : UserControl
    {
        public CIPAddressControl(ArrayList subFieldIds)
        {
            // The boxes are made at once: the caller clears and reuses the list afterwards.
            foreach (string id in subFieldIds)
            {
                TextBox box = new TextBox();
                box.Name = id;
                Controls.Add(box);
            }
        }

        public void LoadMenuText(string cut, string copy, string paste, string delete, string undo)
        {
            foreach (TextBox box in Controls)
            {
                CustomTextBox.EditMenu.Attach(box, cut, copy, paste, delete, undo);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            for (int i = 0; i < Controls.Count; i++)
            {
                Controls[i].SetBounds(i * Width / Controls.Count, 0, Width / Controls.Count, Height);
            }
        }
    }
}
