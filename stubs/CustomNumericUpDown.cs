// Stand-in for the custom numeric up-down control library: a NumericUpDown with the members the
// engine sets.
using System.Windows.Forms;

namespace CustomNumericUpDown
{
    public class CustomNumericUpDown : NumericUpDown
    {
        /// <summary>When set, an emptied field stays empty instead of getting its value back.</summary>
        public bool BlankAllowed { get; set; }

        public int MaxInputLength
        {
            get { return EditBox.MaxLength; }
            set { EditBox.MaxLength = value; }
        }

        public void LoadMenuText(string cut, string copy, string paste, string delete, string undo)
        {
            CustomTextBox.EditMenu.Attach(EditBox, cut, copy, paste, delete, undo);
        }

        protected override void ValidateEditText()
        {
            if (!(BlankAllowed && Text.Length == 0))
            {
                base.ValidateEditText();
            }
        }

        private TextBoxBase EditBox
        {
            get
            {
                foreach (Control child in Controls)
                {
                    if (child is TextBoxBase)
                    {
                        return (TextBoxBase)child;
                    }
                }
                return null;
            }
        }
    }
}
