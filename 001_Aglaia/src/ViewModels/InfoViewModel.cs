/*
 * View model for the version information dialog. On construction it reads the file version of the
 * executing assembly and exposes it as Version with a "Ver." prefix. Its OK command asks Prism's
 * dialog service to close the dialog.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Diagnostics;
using System.Reflection;

namespace Aglaia.ViewModels
{
    // Aglaia情報ビューモデル
    public class InfoViewModel: BindableBase, IDialogAware
    {
        private string _version;

        public string Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }

        public DelegateCommand OKCommand { get; }

        public InfoViewModel()
        {
            OKCommand = new DelegateCommand(OKCommandExecute);

            // アセンブリ情報からバージョンを取得する
            var fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // If the assembly has no file version, FileVersion is null and Version becomes just
            // "Ver.".
            Version = "Ver." + fvi.FileVersion;
        }

        private void OKCommandExecute()
        {
            // Passing null raises RequestClose without a result object; the null-conditional call
            // does nothing when no handler is subscribed.
            RequestClose?.Invoke(null);
        }

        // IDialogAwareの定義
        public string Title => "";
        public event Action<IDialogResult>? RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
