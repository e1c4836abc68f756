/*
 * Removes the selected keyword row through the view model when a RemoveKeywordCommandMessage event
 * is published. The grid's SelectedIndex is passed as is, including -1 when nothing is selected.
 */
using Aglaia.ViewModels;
using System;
using System.Windows.Controls;

namespace Aglaia.Views;
/// <summary>
/// KeywordsSection.xaml の相互作用ロジック
/// </summary>
public partial class KeywordsSection : UserControl
{
  private KeywordsSectionViewModel vm;

  public KeywordsSection()
  {
    InitializeComponent();
    vm = (KeywordsSectionViewModel)DataContext;
    RemoveKeywordCommandMessage.Instance.GetEvent<Prism.Events.PubSubEvent>().Subscribe(RemoveCommandEvent);
  }

  private void RemoveCommandEvent()
  {
    vm.RemoveDataTableRow(dg.SelectedIndex);
  }
}
