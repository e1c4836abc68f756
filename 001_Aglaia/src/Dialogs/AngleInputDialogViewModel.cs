/*
 * Prism dialog view model that asks for one angle: OK closes the dialog with an OK result carrying
 * the bound Angle value, and Cancel closes it with a Cancel result and no parameters.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;

namespace Aglaia.Dialogs
{
    public class AngleInputDialogViewModel : BindableBase, IDialogAware
    {
        public event Action<IDialogResult>? RequestClose;

        private double _angle;

        public DelegateCommand CancelCommand { get; }

        public DelegateCommand OKCommand { get; }

        public AngleInputDialogViewModel()
        {
            CancelCommand = new DelegateCommand(CancelCommandExecute);
            OKCommand = new DelegateCommand(OKCommandExecute);
        }

        private void CancelCommandExecute() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));

        private void OKCommandExecute()
        {
            var dialogResult = new DialogResult(ButtonResult.OK);
            // The caller reads the value back under the "Angle" key, so both sides must use this
            // exact string.
            dialogResult.Parameters.Add("Angle", Angle);
            RequestClose?.Invoke(dialogResult);
        }

        public string Title { get => ""; }
        
        public double Angle { 
            get { return _angle; }
            // SetProperty raises change notification only when the new value differs from the
            // stored one.
            set { this.SetProperty(ref _angle, value); }
        }

        public bool CanCloseDialog() => true;

        public void OnDialogClosed() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

    }
}
