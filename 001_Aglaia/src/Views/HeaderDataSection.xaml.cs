using System.Windows.Controls;
using System;
using Aglaia.ViewModels;

namespace Aglaia.Views;
/// <summary>
/// HeaderDataSection.xaml の相互作用ロジック
/// </summary>
public partial class HeaderDataSection : UserControl
{
  HeaderDataSectionViewModel viewModel;
  public HeaderDataSection()
  {
    InitializeComponent();

    viewModel = (HeaderDataSectionViewModel)DataContext;
    // The label tracks the chosen edition; it is set once here for the edition chosen before the
    // view was built.
    viewModel.LM63.EditionSection.EditionChanged += EditionSection_EditionChanged;
    EditionSection_EditionChanged(viewModel.LM63.EditionSection.SelectedEdition);
  }

  private void EditionSection_EditionChanged(IESNA.Edition newEdition)
  {
    // In LM-63-2019 this header field holds the file generation type instead of a reserved value.
    if (newEdition == IESNA.Edition.LM632019) textBlockFutureUse.Text = "File Generation Type";
    else textBlockFutureUse.Text = "Future Use";
  }
}
