using System.Windows.Controls;

namespace Aglaia.Views;
/// <summary>
/// Info.xaml の相互作用ロジック
/// </summary>
public partial class Info : UserControl
{
  public Info()
  {
    InitializeComponent();
  }
}
