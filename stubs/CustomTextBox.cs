// Stand-in for the custom text box control library: a TextBox with the members the engine sets,
// and the localized edit menu that the other control stand-ins share.
using System.Windows.Forms;

namespace CustomTextBox
{
    public class CCustomTextBox : TextBox
    {
        public enum valueTypes { _STRING, _INT, _FLOAT, _HEX, _OCTAL, _DATETIME }

        public valueTypes ValueType { get; set; }
        public int DecimalPlaces { get; set; }
        public bool IsNegativeNeeded { get; set; }

        public bool ConvertToUpperCase
        {
            get { return CharacterCasing == CharacterCasing.Upper; }
            set { CharacterCasing = value ? CharacterCasing.Upper : CharacterCasing.Normal; }
        }

        public void LoadMenuText(string cut, string copy, string paste, string delete, string undo)
        {
            EditMenu.Attach(this, cut, copy, paste, delete, undo);
        }
    }

    /// <summary>A context menu with the five edit commands, captioned from the resources.</summary>
    internal static class EditMenu
    {
        public static void Attach(TextBoxBase box, string cut, string copy, string paste, string delete, string undo)
        {
            box.ContextMenu = new ContextMenu(new MenuItem[] {
                new MenuItem(cut, delegate { box.Cut(); }),
                new MenuItem(copy, delegate { box.Copy(); }),
                new MenuItem(paste, delegate { box.Paste(); }),
                new MenuItem(delete, delegate { box.SelectedText = string.Empty; }),
                new MenuItem(undo, delegate { box.Undo(); }) });
        }
    }
}
