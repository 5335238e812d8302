// Stand-in for the custom list box control library: a plain ListBox.
using System.Windows.Forms;

namespace CustomListBox
{
    public class CCustomListBox : ListBox
    {
    }
}
