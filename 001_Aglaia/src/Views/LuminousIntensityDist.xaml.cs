/*
 * Hands its plot control to the view model once the XAML is built, so the view model can draw into
 * it.
 */
using Aglaia.ViewModels;
using System.Windows.Controls;

namespace Aglaia.Views;
/// <summary>
/// LuminousIntensityDist.xaml の相互作用ロジック
/// </summary>
public partial class LuminousIntensityDist : UserControl
{
  private LuminousIntensityDistViewModel vm;

  public LuminousIntensityDist()
  {
    InitializeComponent();

    vm = (LuminousIntensityDistViewModel)DataContext;
    vm.SetWpfPlot(wpfPlot);
  }
}
