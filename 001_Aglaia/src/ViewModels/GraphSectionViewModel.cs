/*
 * Switches the GraphRegion between the illuminance and luminous-intensity views, and returns to
 * the illuminance view whenever candela data is opened.
 */
using IESNA;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;

namespace Aglaia.ViewModels;
public class GraphSectionViewModel : BindableBase, INavigationAware
{
  private IRegionManager _regionManager;
  private LM63 _lm63;

  public DelegateCommand IlluminanceCommand { get; }
  public DelegateCommand LuminousCommand { get; }

  public GraphSectionViewModel(IRegionManager regionManager, LM63 lm63)
  {
    _regionManager = regionManager;
    IlluminanceCommand = new DelegateCommand(IlluminanceCommandExecute);
    LuminousCommand = new DelegateCommand(LuminousCommandExecute);

    _lm63 = lm63;
    // Opening a file therefore brings the illuminance plot forward.
    _lm63.CandelaData.OpenedCandelaData += OpenEventHandler;
  }

  void OpenEventHandler()
  {
    IlluminanceCommandExecute();
  }

  void IlluminanceCommandExecute()
  {
    _regionManager.RequestNavigate("GraphRegion", "IllumiDist");
  }
  void LuminousCommandExecute()
  {
    _regionManager.RequestNavigate("GraphRegion", "LuminousIntensityDist");
  }

  public void OnNavigatedTo(NavigationContext navigationContext)
  {
  }

  public bool IsNavigationTarget(NavigationContext navigationContext)
  {
    // Returning false makes Prism build a new view and view model each time this section is
    // navigated to, instead of reusing this instance.
    return false;
  }

  public void OnNavigatedFrom(NavigationContext navigationContext)
  {
  }
}
