/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Aglaia.Dialogs
{
    /// <summary>
    /// AngleInputDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class AngleInputDialog: UserControl
    {
        public AngleInputDialog()
        {
            InitializeComponent();
        }
    }
}
