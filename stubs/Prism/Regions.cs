// Stand-in for Prism.Regions (Prism 8): the region manager's calls, the RegionName attached
// property and navigation awareness. Nothing here places views: the real Prism does on Windows.
using System.Windows;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        void RegisterViewWithRegion(string regionName, string viewName);
        void RequestNavigate(string regionName, string viewName);
    }

    public static class RegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager));

        public static string? GetRegionName(DependencyObject regionTarget) => (string?)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string? regionName) => regionTarget.SetValue(RegionNameProperty, regionName);
    }

    public class NavigationContext
    {
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);
        bool IsNavigationTarget(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
    }
}
