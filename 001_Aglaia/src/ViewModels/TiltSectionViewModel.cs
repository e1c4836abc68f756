/*
 * Backs the TILT section by exposing the tilt angle table of LM63 as a DataView. It opens and
 * saves .tlt files through injected dialog interfaces and adds rows filled with zeros. Row removal
 * is only announced, by publishing an event on a static aggregator. Three enable flags follow the
 * TILT status: the constructor subscribes to LM63.Tilt's change event, and the handler turns the
 * table, geometry and file path controls on or off.
 */
using Aglaia.Interfaces;
using IESNA;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Data;
using System.Windows;

namespace Aglaia.ViewModels
{
    public class TiltSectionViewModel: BindableBase
    {
        private readonly IOpenDialog _openDialog;
        private readonly ISaveDialog _saveDialog;

        public LM63 LM63 { get; private set; } //LM63クラス

        public DelegateCommand OpenCommand { get; }

        public DelegateCommand SaveCommand { get; }

        public DataView DataView { get; private set; }

        private bool _filePathIsEnabled;
        public bool FilePathIsEnabled
        {
            get { return _filePathIsEnabled; }
            set { SetProperty(ref _filePathIsEnabled, value); }
        }

        private bool _lampToLuminaireGeometryIsEnable;
        public bool LampToLuminaireGeometryIsEnable
        {
            get { return _lampToLuminaireGeometryIsEnable; }
            set { SetProperty(ref _lampToLuminaireGeometryIsEnable, value); }
        }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public DelegateCommand AddCommand { get; }

        public DelegateCommand RemoveCommand { get; }

        public TiltSectionViewModel(LM63 lm63, IOpenDialog openDialog, ISaveDialog saveDialog)
        {
            _openDialog = openDialog;
            _saveDialog = saveDialog;
            LM63 = lm63;
            // The view reference is taken once, so this property keeps pointing at the object
            // AnglesView held at construction.
            DataView = LM63.Tilt.AnglesView;
            // The flags start false and change only when this event fires after construction.
            LM63.Tilt.SelectedTiltStatusChanged += new Tilt.SelectedTiltStatusChangedDelegate(SelectedTiltStatusChanged);
            OpenCommand = new DelegateCommand(OpenCommandExecute);
            SaveCommand = new DelegateCommand(SaveCommandExecute);
            AddCommand = new DelegateCommand(AddCommandExecute);
            RemoveCommand = new DelegateCommand(RemoveCommandExecute);
        }

        // 開くボタンの処理
        private void OpenCommandExecute()
        {
            // The filter uses the description|pattern form, with the pattern doubling as its own
            // description.
            _openDialog.Filter = "*.tlt|*.tlt";
            _openDialog.Multiselect = false;
            var result = _openDialog.ShowDialog();
            // Cancelling leaves the current tilt data unchanged.
            if (result == false) return;

            // TLTファイルを開く
            try
            {
                LM63.Tilt.Open(_openDialog.FileName!);
            }
            catch (Exception e)
            {
                // Any exception from Open is reported only by its message, and the command itself
                // completes normally.
                MessageBox.Show(e.Message);
            }
        }

        // 保存ボタンの処理
        private void SaveCommandExecute()
        {
            _saveDialog.Filter = "*.tlt|*.tlt";
            var result = _saveDialog.ShowDialog();
            if (result == false) return;

            try
            {
                // The currently selected LM-63 edition is passed along with the target path.
                LM63.Tilt.Save(LM63.EditionSection.SelectedEdition, _saveDialog.FileName!);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        private void AddCommandExecute()
        {
            // Appends a row with both values set to zero.
            LM63.Tilt.Add(0, 0);
        }

        // TLTデータテーブルの行を削除する
        private void RemoveCommandExecute()
        {
            // Only publishes a parameterless event; deleting a row is left to whatever subscribes
            // on RemoveTiltCommandMessage.Instance.
            RemoveTiltCommandMessage.Instance.GetEvent<PubSubEvent>().Publish();
        }

        // LM-63のTILT=行の値が変更された場合に呼ばれる
        private void SelectedTiltStatusChanged(TiltStatus newTiltStatus)
        {
            // NONE disables everything; INCLUDE enables the table and geometry but not the file
            // path; FILE enables all three.
            switch (newTiltStatus)
            {
                case TiltStatus.NONE:
                    IsEnabled = false;
                    LampToLuminaireGeometryIsEnable = false;
                    FilePathIsEnabled = false;
                    break;
                case TiltStatus.INCLUDE:
                    IsEnabled = true;
                    LampToLuminaireGeometryIsEnable = true;
                    FilePathIsEnabled = false;
                    break;
                // Any status other than NONE and INCLUDE is handled as FILE.
                default: // TiltStatus.FILE
                    IsEnabled = true;
                    LampToLuminaireGeometryIsEnable = true;
                    FilePathIsEnabled = true;
                    break;
            }
        }
    }

    public class RemoveTiltCommandMessage : EventAggregator
    {
        /// <summary>
        /// A separate singleton from RemoveKeywordCommandMessage, so tilt and keyword removal
        /// events never reach each other's subscribers.
        /// </summary>
        static RemoveTiltCommandMessage _Instance = new RemoveTiltCommandMessage();
        public static RemoveTiltCommandMessage Instance => _Instance;
    }
}
