/*
 * Code-behind for the illuminance calculation dialog; it only loads its XAML-defined components.
 */
using System.Windows;
using System.Windows.Controls;

namespace Aglaia.Dialogs
{
    public partial class CalcIlluminanceDialog : UserControl
    {
        public CalcIlluminanceDialog()
        {
            InitializeComponent();
        }
    }
}
