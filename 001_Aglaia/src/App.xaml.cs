using System.Windows;
using Prism.Ioc;

namespace Aglaia;
/// <summary>
/// App.xaml の相互作用ロジック
/// </summary>
public partial class App : Prism.Unity.PrismApplication 
{
    /// <summary>
    /// The main window is resolved through the container so that its dependencies are injected.
    /// </summary>
    protected override Window CreateShell()
    {
        return Container.Resolve<Views.MainWindow>();
    }
}
