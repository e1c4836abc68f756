/*
 * Code-behind that only builds the graph section's controls from its XAML.
 */
using System.Windows.Controls;

namespace Aglaia.Views;
/// <summary>
/// GraphSection.xaml の相互作用ロジック
/// </summary>
public partial class GraphSection : UserControl
{
  public GraphSection()
  {
    InitializeComponent();
  }
}
