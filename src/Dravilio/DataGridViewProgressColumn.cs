/*
 * An image column whose cells are built from a DataGridViewProgressCell template.
 */
using System.Windows.Forms;

namespace Dravilio
{
    public class DataGridViewProgressColumn : DataGridViewImageColumn
    {
        public DataGridViewProgressColumn()
        {
            CellTemplate = new DataGridViewProgressCell();
        }
    }
}
