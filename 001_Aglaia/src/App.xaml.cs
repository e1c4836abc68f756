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

    /// <summary>
    /// One LM63 is shared by every view model. Views are registered for navigation under their
    /// class names, which the regions ask for; dialogs under the names the view models show.
    /// </summary>
    protected override void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton<IESNA.LM63>();
        containerRegistry.Register<Interfaces.IOpenDialog, Dialogs.OpenDialog>();
        containerRegistry.Register<Interfaces.ISaveDialog, Dialogs.SaveDialog>();
        containerRegistry.Register<Interfaces.IGraphPlot, UserControls.GraphPlot>();

        containerRegistry.RegisterForNavigation<Views.EditionSection>();
        containerRegistry.RegisterForNavigation<Views.KeywordsSection>();
        containerRegistry.RegisterForNavigation<Views.TiltSection>();
        containerRegistry.RegisterForNavigation<Views.HeaderDataSection>();
        containerRegistry.RegisterForNavigation<Views.CandelaDataSection>();
        containerRegistry.RegisterForNavigation<Views.GraphSection>();
        containerRegistry.RegisterForNavigation<Views.IllumiDist>();
        containerRegistry.RegisterForNavigation<Views.LuminousIntensityDist>();

        containerRegistry.RegisterDialog<Views.Info, ViewModels.InfoViewModel>("Info");
        containerRegistry.RegisterDialog<Dialogs.AngleInputDialog, Dialogs.AngleInputDialogViewModel>("AngleInputDialog");
        containerRegistry.RegisterDialog<Dialogs.CalcIlluminanceDialog, Dialogs.CalcIlluminanceDialogViewModel>("CalcIlluminanceDialog");
    }
}
