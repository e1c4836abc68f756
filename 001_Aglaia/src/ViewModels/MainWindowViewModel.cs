/*
 * Main window view model. On construction it assigns views to seven Prism regions, and its
 * commands open a file, save it and show information. Opening and saving use standard Win32 file
 * dialogs filtered to .ies by default, then call Open or Save on the injected LM63 object. When
 * the tilt status is FILE, saving also resolves the tilt file path against the chosen save
 * location and passes that local path to Save.
 */
using Microsoft.Win32;
using IESNA;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;

namespace Aglaia.ViewModels
{
    public class MainWindowViewModel: BindableBase
    {
        private IRegionManager _regionManager;
        private IEventAggregator _eventAggregator;
        private IDialogService _dialogService;
        private LM63 _lm63;

        private string _title = "Aglaia";

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public DelegateCommand OpenCommand { get; }

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand InfoCommand { get; }

        public MainWindowViewModel(IRegionManager regionManager, IEventAggregator eventAggregator, IDialogService dialogService, LM63 lm63)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            _dialogService = dialogService;
            _lm63 = lm63;
            OpenCommand = new DelegateCommand(OpenCommandExecute);
            SaveCommand = new DelegateCommand(SaveCommandExecute);
            InfoCommand = new DelegateCommand(InfoCommandExecute);

            // Registration only records which view fills each region; Prism creates the view when
            // the region appears. Region and view names must match the XAML and the view
            // registrations.
            _regionManager.RegisterViewWithRegion("EditionSectionRegion", "EditionSection");
            _regionManager.RegisterViewWithRegion("KeywordsSectionRegion", "KeywordsSection");
            _regionManager.RegisterViewWithRegion("TiltSectionRegion", "TiltSection");
            _regionManager.RegisterViewWithRegion("HeaderDataSectionRegion", "HeaderDataSection");
            _regionManager.RegisterViewWithRegion("CandelaDataSectionRegion", "CandelaDataSection");
            _regionManager.RegisterViewWithRegion("GraphSectionRegion", "GraphSection");
            // The graph region starts with the illuminance distribution view.
            _regionManager.RegisterViewWithRegion("GraphRegion", "IllumiDist");
        }

        // iesファイルを開く
        public void FileOpen(string filename)
        {
            // Public so callers can open a path without going through the dialog.
            _lm63.Open(filename);
        }

        // バージョン情報ダイアログを表示する
        private void InfoCommandExecute()
        {
            // ダイアログIDを指定してダイアログを表示する
            _dialogService.ShowDialog("Info");
        }

        // ファイルを開くボタンの動き
        private void OpenCommandExecute()
        {
            // OpenFileDialogダイアログを設定
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "iesファイル|*.ies|すべてのファイル|*.*";
            openFileDialog.DefaultExt = "ies";
            openFileDialog.Multiselect = false;
            var result = openFileDialog.ShowDialog();

            // ShowDialog returns a nullable bool, and anything but true, such as cancelling, stops
            // here.
            if (result != true) return;

            FileOpen(openFileDialog.FileName); // iesファイルを開く
        }

        // iesファイルを保存する
        private void SaveCommandExecute()
        {
            // SaveFileDialogを設定
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "iesファイル|*.ies|すべてのファイル|*.*";
            saveFileDialog.DefaultExt = "ies";

            var result = saveFileDialog.ShowDialog();
            if (result != true) return;

            Uri baseUri;
            // TLTファイルのパス
            if (_lm63.Tilt.SelectedTiltStatus == TiltStatus.FILE)
            {
                // A relative FilePath is resolved against the save file's folder; for example,
                // saving lamp.ies with FilePath "lamp.tlt" gives lamp.tlt in the same folder,
                // while an absolute FilePath replaces the base.
                baseUri = new Uri(new Uri(saveFileDialog.FileName), _lm63.Tilt.FilePath);
            }
            else
            {
                // With any other tilt status, Save receives null as the tilt path.
                baseUri = null!;
            }

            // 保管uriを初期化していないため、それを判定してファイルを保存する
            if (baseUri == null)
            {
                _lm63.Save(saveFileDialog.FileName, null);
            }
            else
            {
                // LocalPath turns the file URI back into a Windows path for Save.
                _lm63.Save(saveFileDialog.FileName, baseUri.LocalPath);
            }
        }
    }
}
