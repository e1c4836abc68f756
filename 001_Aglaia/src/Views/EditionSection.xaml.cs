/*
 * Code-behind that only builds the edition section's controls from its XAML.
 */
using System.Windows.Controls;

namespace Aglaia.Views;
/// <summary>
/// EditionSection.xaml の相互作用ロジック
/// </summary>
public partial class EditionSection : UserControl
{
  public EditionSection()
  {
    InitializeComponent();
  }
}
