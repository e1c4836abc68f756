// Stand-in for Prism.Ioc (Prism 8): the registrations App.RegisterTypes makes and the resolve
// CreateShell asks for. Nothing here implements them: the real Prism.Unity does on Windows.
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterSingleton<T>();
        void Register<TFrom, TTo>() where TTo : TFrom;
        void RegisterForNavigation<TView>();
        void RegisterDialog<TView, TViewModel>(string name);
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
    }
}
