/*
 * Code-behind for a user control that lets the `TableViewVisibility` property show or hide the
 * `btnTableView` button. It also makes a single left click on a data grid cell that is not being
 * edited focus and select that cell.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataGridCell = System.Windows.Controls.DataGridCell;

namespace CalculationDebugger.View
{
    /// <summary>
    /// Interaction logic for viewGraphArrayValueForChannel.xaml
    /// </summary>
    public partial class viewGraphArrayValueForChannel : UserControl
    {
        /// <summary>
        /// Only the property setter applies this flag to `btnTableView`, so the button keeps its
        /// markup visibility until the property is first assigned.
        /// </summary>
        private bool tableViewVisibility = false;

        public viewGraphArrayValueForChannel()
        {
            InitializeComponent();

        }

        public bool TableViewVisibility
        {
            get
            {
                return this.tableViewVisibility;
            }
            set
            {
                this.tableViewVisibility = value;
                // `Hidden` rather than `Collapsed` keeps the button's layout space reserved when
                // the flag is false.
                btnTableView.Visibility = this.tableViewVisibility ? Visibility.Visible : Visibility.Hidden;
            }
        }
        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = sender as DataGridCell;
            if (cell != null)
            {
                // A cell in edit mode is left untouched so the click reaches its editor; otherwise
                // the cell is focused and selected here, in the preview phase, before the grid
                // handles the click.
                if (!cell.IsEditing)
                {
                    if (!cell.IsFocused)
                        cell.Focus();
                    if (!cell.IsSelected)
                        cell.IsSelected = true;
                }
            }
        }

        private void cbCol_Checked(object sender, RoutedEventArgs e)
        {

        }
    }

}
