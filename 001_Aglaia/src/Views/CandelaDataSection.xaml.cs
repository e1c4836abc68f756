/*
 * Code-behind for the candela grid. It labels rows with horizontal angles and columns with
 * vertical angles. Header clicks become whole-row or whole-column selections, which it reports to
 * the view model for removal, and Ctrl+V pastes tab-separated text. The selection unit is FullRow
 * after a row-header click and Cell otherwise, and any move of the current cell clears the stored
 * selection.
 */
using Aglaia.ViewModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Aglaia.Views;
/// <summary>
/// CandelaDataSection.xaml の相互作用ロジック
/// </summary>
public partial class CandelaDataSection : UserControl
{
  private CandelaDataSectionViewModel vm;

  public CandelaDataSection()
  {
    InitializeComponent();
    dg.SelectedCellsChanged += Dg_SelectedCellsChanged;
    dg.CurrentCellChanged += Dg_CurrentCellChanged;

    // The DataContext must already be the view model here, since it is cast right after
    // InitializeComponent.
    vm = (CandelaDataSectionViewModel)DataContext;
    vm.LM63.CandelaData.OpenedCandelaData += ColumnsHeaderName;
  }

  private void ColumnsHeaderName()
  {
    // Column i is taken to hold vertical angle i, so the number of headers follows
    // DataHeader.NumberOfVerticalAngles.
    for (int i = 0; i < vm.LM63.DataHeader.NumberOfVerticalAngles; i++)
    {
      double vangle = vm.LM63.CandelaData.GetVerticalAngle(i);
      dg.Columns[i].Header = vangle.ToString();
    }
  }

  private void Dg_CurrentCellChanged(object? sender, System.EventArgs e)
  {
    dg.SelectionUnit = DataGridSelectionUnit.Cell;

    // Dropping both indices means RemoveCommand does nothing until another header is clicked.
    vm.SelectedRowIndex = null;
    vm.SelectedColumnIndex = null;
    dg.SelectedCells.Clear();
  }

  private void Dg_SelectedCellsChanged(object? sender, SelectedCellsChangedEventArgs e)
  {
  }

  private void dg_LoadingRow(object? sender, DataGridRowEventArgs e)
  {
    e.Row.Header = vm.LM63.CandelaData.GetHorizontalAngle(e.Row.GetIndex()).ToString();
  }

  private void DataGridColumnHeader_Click(object sender, RoutedEventArgs e)
  {
    dg.SelectionUnit = DataGridSelectionUnit.Cell;

    // DisplayIndex serves both as the Columns index and as the vertical-angle index, so they agree
    // only while the columns keep their order.
    var displayIndex = ((DataGridColumnHeader)sender).Column.DisplayIndex;
    int dgRowCount = dg.Items.Count;

    dg.SelectedCells.Clear();
    for (int i = 0; i < dgRowCount; i++)
    {
      DataGridCellInfo cellInfo = new DataGridCellInfo(dg.Items[i], dg.Columns[displayIndex]);
      dg.SelectedCells.Add(cellInfo);
    }

    // Update the ViewModel for editing
    vm.SelectedColumnIndex = displayIndex;
    vm.SelectedRowIndex = null;
  }

  private void DataGridRowHeader_Click(object sender, RoutedEventArgs e)
  {
    dg.SelectionUnit = DataGridSelectionUnit.FullRow;

    DataGridRowHeader selectedHeader = (DataGridRowHeader)sender;

    // The row index is found by matching the header text against the horizontal angles that
    // dg_LoadingRow wrote there; if nothing matches it stays -1, which clears the grid selection.
    int rowIndex = -1;
    for (int i = 0; i < vm.LM63.CandelaData.NumberOfHorizontalAngles; i++)
    {
      if (vm.LM63.CandelaData.GetHorizontalAngle(i).ToString() == selectedHeader.Content.ToString())
      {
        rowIndex = i;
        break;
      }
    }
    dg.SelectedIndex = rowIndex;

    // Update the ViewModel for editing
    vm.SelectedRowIndex = rowIndex;
    vm.SelectedColumnIndex = null;
  }

  private void DataGridCell_PreviewMouseDown(object sender, MouseButtonEventArgs e)
  {
    dg.SelectionUnit = DataGridSelectionUnit.Cell;
  }

  private void dg_KeyDown(object? sender, System.Windows.Input.KeyEventArgs e)
  {
    if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
    {
      try
      {
        DataGrid? dataGrid = sender as DataGrid;
        if (dataGrid != null)
        {
          // Pasting starts at the current cell's row and the first selected cell's column. For
          // example, with the current cell at row 2, column 1, the text 1 tab 2 tab 3, newline, 4
          // tab 5 fills row 2 in columns 1 to 3 and row 3 in columns 1 to 2. Values past the last
          // row or column are dropped.
          int rowIndex = dataGrid.ItemContainerGenerator.IndexFromContainer(dataGrid.ItemContainerGenerator.ContainerFromItem(dataGrid.CurrentCell.Item));
          int columnIndex = dataGrid.SelectedCells[0].Column.DisplayIndex;
          string clipboardContents = ((string)Clipboard.GetData(DataFormats.Text)).Replace("\r", "");
          var arrClipboardLines = clipboardContents.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
          int clippedRowCount = arrClipboardLines.Count();
          for (int il = 0; il < clippedRowCount; ++il)
          {
            int actualRowIndex = rowIndex + il;
            if (dataGrid.Items.Count > actualRowIndex)
            {
              // Empty cells are kept, so each value lands in its own column.
              string[] arrClipboardColumns = arrClipboardLines[il].Split(new string[] { "\t" }, System.StringSplitOptions.None);
              for (int ic = 0; ic < arrClipboardColumns.Length; ++ic)
              {
                if (dataGrid.Columns.Count <= ic + columnIndex)
                {
                  break;
                }
                dataGrid.Columns[ic + columnIndex].OnPastingCellClipboardContent(dataGrid.Items[actualRowIndex], arrClipboardColumns[ic]);
              }
            }
          }
          // The current cell is put back on the paste's starting cell. Any exception, such as no
          // text on the clipboard or no selected cell, is swallowed by the empty catch.
          dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[rowIndex], dataGrid.Columns[columnIndex]);
        }
      }
      catch // エラーは無視
      {
      }
    }
  }

}
