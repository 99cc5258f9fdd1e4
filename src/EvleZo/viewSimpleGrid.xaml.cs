/*
 * Code-behind that forwards grid edit events to the ISimpleGridViewModel held in DataContext and
 * shows its messages in a message box.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvleZo
{
	/// <summary>
	/// Interaction logic for viewSimpleGrid.xaml
	/// </summary>
	public partial class viewSimpleGrid : System.Windows.Controls.UserControl
	{
		public viewSimpleGrid()
		{
			this.InitializeComponent();
			DataContextChanged += SimpleGrid_DataContextChanged;
		}

		private void SimpleGrid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// A null DataContext gets no subscription.
			if (DataContext != null)
			{
				((ISimpleGridViewModel)DataContext).ShowMessage += SimpleGrid_ShowMessage;
			}
		}

		private static void SimpleGrid_ShowMessage(string message)
		{
			MessageBox.Show(message);
		}

		private void DataGrid_OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
		{
			((ISimpleGridViewModel)DataContext).SelectedItem = e.Row.Item;

			// SelectedItem is set first, so it already holds the edited row's item when EndEdit or
			// CancelEdit runs.
			if (e.EditAction == DataGridEditAction.Commit)
			{
				((ISimpleGridViewModel)DataContext).EndEdit();
			}
			else if (e.EditAction == DataGridEditAction.Cancel)
			{
				((ISimpleGridViewModel)DataContext).CancelEdit();
			}
		}

		private void SortableDataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
		{
			((ISimpleGridViewModel)DataContext).BeginEdit();
		}

		private void SortableDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			// Keeps the cell in edit mode while its editor's context menu is open.
			e.Cancel = e.EditingElement.ContextMenu != null && e.EditingElement.ContextMenu.IsOpen;
		}
	}
}
