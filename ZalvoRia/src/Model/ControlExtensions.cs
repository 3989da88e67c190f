using System.ComponentModel;
using System.Windows.Controls;
using System;
using Lorvedex.Commom.Classes;
using Lorvedex.Commom.Enums;
namespace ZalvoRia.Model
{
    /// <summary>
    /// If the column index is out of range or sorting fails, the exception is swallowed and the
    /// grid keeps its previous order.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Sorts a DataGrid given the specified column
        /// </summary>
        /// <param name="dataGrid">The DataGrid to be sorted</param>
        /// <param name="columnIndex">The column to sort</param>
        /// <param name="sortDirection">The sort direction</param>
        public static void SortDataGrid(this DataGrid dataGrid, int columnIndex = 0, ListSortDirection sortDirection = ListSortDirection.Ascending)
        {
            try
            {
                // Columns[columnIndex] throws when the grid has fewer columns, e.g. index 4 needs
                // at least five.
                var column = dataGrid.Columns[columnIndex];

                // Clear current sort descriptions
                dataGrid.Items.SortDescriptions.Clear();

                // Add the new sort description
                dataGrid.Items.SortDescriptions.Add(new SortDescription(column.SortMemberPath, sortDirection));

                // Apply sort
                foreach (var col in dataGrid.Columns)
                {
                    // Clearing every column's arrow first leaves only the sorted column showing a
                    // direction indicator.
                    col.SortDirection = null;
                }
                column.SortDirection = sortDirection;

                // Refresh items to display sort
                dataGrid.Items.Refresh();
            }
            catch (Exception)
            {
            }

        }
    }
}
