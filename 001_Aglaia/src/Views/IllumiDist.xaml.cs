using System.Windows.Controls;

namespace Aglaia.Views;
/// <summary>
/// IllumiDist.xaml の相互作用ロジック
/// </summary>
public partial class IllumiDist : UserControl
{
  public IllumiDist()
  {
    InitializeComponent();
  }
}
