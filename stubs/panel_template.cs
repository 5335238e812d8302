// Stand-in for the host's panel_template library: the panel that carries a box's layout state
// (running cursor, open box counts, offset and spacer) while the engine lays it out.
using System.Windows.Forms;

namespace panel_template
{
    public class CPanelTemplate : Panel
    {
        public int LocationX;
        public int LocationY;
        public int hBoxCount;
        public int vBoxCount;
        public int offset;
        public int spacer;

        public bool Right2Left
        {
            get { return RightToLeft == RightToLeft.Yes; }
            set { RightToLeft = value ? RightToLeft.Yes : RightToLeft.No; }
        }
    }
}
