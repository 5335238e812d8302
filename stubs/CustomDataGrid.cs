// Stand-in for the custom grid control library: a DataGridView with the members the engine sets.
using System.Windows.Forms;

namespace CustomDataGrid
{
    public class CustomDataGrid : DataGridView
    {
        public bool CanEditCells
        {
            get { return !ReadOnly; }
            set { ReadOnly = !value; }
        }

        /// <summary>Whether the user may add and delete rows.</summary>
        public bool IsRowEdit
        {
            get { return AllowUserToAddRows; }
            set { AllowUserToAddRows = AllowUserToDeleteRows = value; }
        }

        public bool IsRowMove { get; set; }

        public void AddRow()
        {
            // A DataGridView holds rows only once it has a column.
            if (ColumnCount == 0)
            {
                ColumnCount = 1;
            }
            Rows.Add();
        }
    }
}
