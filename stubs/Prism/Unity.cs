// Stand-in for Prism.Unity.PrismApplication (Prism 8): the application base class App derives
// from. It makes no container and shows no shell; the real Prism.Unity does on Windows.
using System.Windows;
using Prism.Ioc;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; } = null!;

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
