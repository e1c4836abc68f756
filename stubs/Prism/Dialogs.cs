// Stand-in for Prism.Services.Dialogs (Prism 8): the dialog service's calls, dialog-aware view
// models, and results and parameters that hold what they are given. Nothing here shows a dialog:
// the real Prism does on Windows.
using System;
using Prism.Common;

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        OK,
        Cancel,
    }

    public interface IDialogParameters
    {
        void Add(string key, object value);
        T GetValue<T>(string key);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
    }

    public interface IDialogResult
    {
        ButtonResult Result { get; }
        IDialogParameters Parameters { get; }
    }

    public class DialogResult : IDialogResult
    {
        public ButtonResult Result { get; }
        public IDialogParameters Parameters { get; }

        public DialogResult(ButtonResult result) : this(result, new DialogParameters())
        {
        }

        public DialogResult(ButtonResult result, IDialogParameters parameters)
        {
            Result = result;
            Parameters = parameters;
        }
    }

    public interface IDialogAware
    {
        string Title { get; }
        event Action<IDialogResult> RequestClose;
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
    }

    public interface IDialogService
    {
        void ShowDialog(string name);
        void ShowDialog(string name, Action<IDialogResult> callback);
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }
}
