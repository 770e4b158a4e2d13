/*
 * Two predicates that report whether a DataGridView with hidden headers uses a single border style
 * along one axis.
 */
using System.Windows.Forms;

namespace Lanravan.Lohn24.Controls
{
    static class DataGridViewHelper
    {
        /// <summary>
        /// False whenever column headers are visible. With them hidden, true if all advanced
        /// borders are Single or the cell style is SingleHorizontal.
        /// </summary>
        public static bool SingleHorizontalBorderAdded ( DataGridView dataGridView )
        {
            return !dataGridView.ColumnHeadersVisible && ( dataGridView.AdvancedCellBorderStyle.All == DataGridViewAdvancedCellBorderStyle.Single || dataGridView.CellBorderStyle == DataGridViewCellBorderStyle.SingleHorizontal );
        }

        public static bool SingleVerticalBorderAdded ( DataGridView dataGridView )
        {
			return !dataGridView.RowHeadersVisible && ( dataGridView.AdvancedCellBorderStyle.All == DataGridViewAdvancedCellBorderStyle.Single || dataGridView.CellBorderStyle == DataGridViewCellBorderStyle.SingleVertical );
        }
    }
}
