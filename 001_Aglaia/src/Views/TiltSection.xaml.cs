/*
 * Code-behind for the tilt table grid. When a RemoveTiltCommandMessage event is published, it
 * removes the selected row from LM63.Tilt. On Ctrl+V it pastes tab-separated clipboard text into
 * the grid, starting at the current cell.
 */
using Aglaia.ViewModels;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Aglaia.Views;
/// <summary>
/// TiltSection.xaml の相互作用ロジック
/// </summary>
public partial class TiltSection : UserControl
{
  private TiltSectionViewModel vm;

  public TiltSection()
  {
    InitializeComponent();
    vm = (TiltSectionViewModel)DataContext;
    RemoveTiltCommandMessage.Instance.GetEvent<Prism.Events.PubSubEvent>().Subscribe(RemoveCommandEvent);
  }

  private void RemoveCommandEvent()
  {
    // -1 means no row is selected, and there is then no DataRowView in SelectedItem to cast.
    if (dg.SelectedIndex == -1)
    {
      return;
    }

    DataRowView drv = (DataRowView)dg.SelectedItem;
    // The DataRow behind the selected item is removed, so no index mapping between the grid and
    // the table is needed.
    vm.LM63.Tilt.Remove(drv.Row);
  }

  private void dg_KeyDown(object sender, KeyEventArgs e)
  {
    if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
    {
      try
      {
        DataGrid? dataGrid = sender as DataGrid;
        if (dataGrid != null)
        {
          int rowIndex = dataGrid.ItemContainerGenerator.IndexFromContainer(dataGrid.ItemContainerGenerator.ContainerFromItem(dataGrid.CurrentCell.Item));
          int columnIndex = dataGrid.SelectedCells[0].Column.DisplayIndex;
          string clipboardContents = ((string)Clipboard.GetData(DataFormats.Text)).Replace("\r", "");
          // Carriage returns are dropped before splitting on newlines, and empty lines are
          // skipped. Lines past the last grid row and values past the last column are dropped.
          var arrClipboardLines = clipboardContents.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
          int clippedRowCount = arrClipboardLines.Count();
          for (int il = 0; il < clippedRowCount; ++il)
          {
            int actualRowIndex = rowIndex + il;
            if (dataGrid.Items.Count > actualRowIndex)
            {
              // Empty cells are kept, so each value lands in its own column.
              string[] arrClipboardColumns = arrClipboardLines[il].Split(new string[] { "\t" }, StringSplitOptions.None);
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
          // Any exception, such as no text on the clipboard or no selected cell, is swallowed by
          // the empty catch.
          dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[rowIndex], dataGrid.Columns[columnIndex]);
        }
      }
      catch // エラーは無視
      {
      }
    }
  }
}
