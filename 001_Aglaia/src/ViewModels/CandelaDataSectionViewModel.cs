/*
 * Edits the candela table of the shared LM63. It exposes the table as a DataView for the grid and
 * adds horizontal or vertical angles entered in the AngleInputDialog. It also removes the row or
 * column whose index the grid's code-behind stored in SelectedRowIndex or SelectedColumnIndex.
 * Whenever the set of columns can change, DataView is set to null and back, so bindings see a new
 * value and rebuild the grid.
 */
using IESNA;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System.Data;

namespace Aglaia.ViewModels;

public class CandelaDataSectionViewModel : BindableBase
{
  private readonly IDialogService _dialogService;
  public DelegateCommand RowAddCommand { get; }
  public DelegateCommand ColumnAddCommand { get; }
  public DelegateCommand RemoveCommand { get; }

  private DataView _dataView;
  public DataView DataView { get => _dataView; set => SetProperty(ref _dataView, value); }

  public int? SelectedRowIndex = null;
  public int? SelectedColumnIndex = null;

  public LM63 LM63 { get; private set; }

public CandelaDataSectionViewModel(IDialogService dialogService, LM63 lm63)
  {
    _dialogService = dialogService;
    RowAddCommand = new DelegateCommand(RowAddCommandExecute);
    ColumnAddCommand = new DelegateCommand(ColumnAddCommandExecute);
    RemoveCommand = new DelegateCommand(RemoveCommandExecute);

    LM63 = lm63;
    LM63.CandelaData.OpenedCandelaData += OpenedCandelaData;

    DataView = LM63.CandelaData.Candela;
  }

  private void RemoveCommandExecute()
  {
    // A selected row wins over a selected column. Both indices are cleared afterward, so the next
    // removal needs a new header click.
    if (SelectedRowIndex.HasValue)
    {
      LM63.CandelaData.RemoveAtHorizontalAngle(SelectedRowIndex.Value);
    }
    else if(SelectedColumnIndex.HasValue)
    {
      LM63.CandelaData.RemoveAtVerticalAngle(SelectedColumnIndex.Value);
      DataView = null;
      DataView = LM63.CandelaData.Candela;
    }

    SelectedRowIndex = null;
    SelectedColumnIndex = null;
  }

  private void RowAddCommandExecute()
  {
    // サブウィンドウを開く
    _dialogService.ShowDialog("AngleInputDialog", x => {
      if (x.Result == ButtonResult.OK)
        {
          double angle = x.Parameters.GetValue<double>("Angle");
          LM63.CandelaData.AddHorizontalAngle(angle);
        }
        return;
      });
  }

  private void ColumnAddCommandExecute()
  {
    // サブウィンドウを開く
    _dialogService.ShowDialog("AngleInputDialog", x => {
      if (x.Result == ButtonResult.OK)
      {
        double angle = x.Parameters.GetValue<double>("Angle");
        LM63.CandelaData.AddVerticalAngle(angle);
      }
      return;
    });

    // ShowDialog is modal, so the angle has already been added by this point. The null-then-reset
    // forces the grid to pick up the new column.
    DataView = null;
    DataView = LM63.CandelaData.Candela;
  }

  public void OpenedCandelaData()
  {
    DataView = null;
    DataView = LM63.CandelaData.Candela;
  }
}
