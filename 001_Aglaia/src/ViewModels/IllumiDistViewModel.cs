/*
 * Holds the inputs and results of an illuminance distribution calculation over a box, and hands
 * the calculation itself to a Prism dialog named CalcIlluminanceDialog. Setting Width, Length,
 * Height or Scale to a positive value, or running CalcCommand, opens that dialog with the four
 * current values. On OK, its closing callback copies the grid points, image sizes, bitmaps and
 * max/min/average illuminance into bindable properties. SaveCsvCommand then writes the stored grid
 * points to a file chosen through ISaveDialog, and does nothing before a calculation has returned
 * OK.
 */
using Aglaia.Interfaces;
using IESNA;
using OptLib.Lighting;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Aglaia.ViewModels
{
    // 照度分布計算用のビューモデル
    public class IllumiDistViewModel : BindableBase, INavigationAware
    {
        private LM63? _lm63;
        private decimal _width = 1.0m;
        private decimal _length = 1.0m;
        private decimal _height = 1.0m;
        /// <summary>
        /// Box dimensions start at 1.0 and the image scale at 10.0; all four are sent to the dialog
        /// on every calculation.
        /// </summary>
        private decimal _scale = 10.0m;

        private double _maxIlluminance;
        private double _minIlluminance;
        private double _avgIlluminance;

        /// <summary>
        /// Image dimensions reported back by the dialog; set only when a calculation returns OK.
        /// </summary>
        private decimal _imageWidth;
        private decimal _imageLength;
        private ImageSource? _imageSource;
        private ImageSource? _colorBarSource;

        /// <summary>
        /// Grid points from the last successful calculation; null until the first OK result, and
        /// CSV export is skipped while it is null.
        /// </summary>
        private Grid[]? _grids;

        public DelegateCommand SaveCsvCommand { get; }

        public DelegateCommand CalcCommand { get; }

        private ISaveDialog _saveDialog { get; }
        private IDialogService _dialogService { get; }

        // 計算対象ボックスの幅
        public decimal Width
        {
            get { return _width; }
            set
            {
                // Zero and negative values are dropped silently; every accepted value, changed or
                // not, reopens the calculation dialog.
                if (value <= 0) return;
                SetProperty(ref _width, value);
                CalcIlluminanceDistribution();
            }
        }

        // 計算対象ボックスの高さ
        public decimal Length
        {
            get { return _length; }
            set
            {
                // Same positive-only rule and recalculation as Width.
                if (value <= 0) return;
                SetProperty(ref _length, value);
                CalcIlluminanceDistribution();
            }
        }

        // 計算対象ボックスの高さ
        public decimal Height
        {
            get { return _height; }
            set
            {
                // Same positive-only rule and recalculation as Width.
                if (value <= 0) return;
                SetProperty(ref _height, value);
                CalcIlluminanceDistribution();
            }
        }

        // 最大照度
        public double MaxIlluminance
        {
            // Written only by CalcIlluminanceDialogClosed in this class; SetProperty raises change
            // notification for the bound labels.
            get { return _maxIlluminance; }
            set { SetProperty(ref _maxIlluminance, value); }
        }

        // 最小照度
        public double MinIlluminance
        {
            get { return _minIlluminance; }
            set { SetProperty(ref _minIlluminance, value); }
        }

        // 平均照度
        public double AvgIlluminance
        {
            get { return _avgIlluminance; }
            set { SetProperty(ref _avgIlluminance, value); }
        }

        /// <summary>
        /// Commands are created here so the view can bind to them as soon as the view model exists.
        /// </summary>
        public IllumiDistViewModel(LM63 lm63, ISaveDialog saveDialog, IDialogService dialogService)
        {
            _lm63 = lm63;
            _saveDialog = saveDialog;
            _dialogService = dialogService;

            SaveCsvCommand = new DelegateCommand(SaveCsvCommandExecute);
            CalcCommand = new DelegateCommand(CalcCommandExecute);
        }

        // 照度分布計算ボタン押下時の処理
        private void CalcCommandExecute()
        {
            CalcIlluminanceDistribution();
        }

        // 照度分布のcsvファイル書き出し処理
        private void SaveCsvCommandExecute()
        {
            // No grid yet means no calculation has returned OK, so there is nothing to write.
            if (_grids is null)
            {
                return;
            }

            var result = _saveDialog.ShowDialog();
            // Cancelling the save dialog leaves any existing file untouched.
            if (result == false)
            {
                return;
            }

            // StreamWriter creates or overwrites the file at FileName, using UTF-8 by default.
            var sw = new StreamWriter(_saveDialog.FileName);
            // One row per grid point: the real parts of pos[0] and pos[1] as x and y, then that
            // point's illuminance, with a point as the decimal mark.
            sw.WriteLine("x, y, illuminance");
            for (int i = 0; i < _grids.Length; i++)
            {
                sw.WriteLine(_grids[i].pos[0].Real.ToString(CultureInfo.InvariantCulture) + ", " + _grids[i].pos[1].Real.ToString(CultureInfo.InvariantCulture) + ", " + _grids[i].illuminance.ToString(CultureInfo.InvariantCulture));
            }
            // Close flushes the buffered rows and releases the file.
            sw.Close();
        }

        // 照度分布画像の横幅
        public decimal ImageWidth
        {
            get { return _imageWidth; }
            set { SetProperty(ref _imageWidth, value); }
        }

        // 照度分布画像の高さ
        public decimal ImageLength
        {
            get { return _imageLength; }
            set { SetProperty(ref _imageLength, value); }
        }

        // 照度分布を描く
        public ImageSource? ImageSource
        {
            get { return _imageSource; }
            set { SetProperty(ref _imageSource, value); }
        }

        // 照度のカラーステップバーを描く
        public ImageSource? ColorBarSource
        {
            get { return _colorBarSource; }
            set { SetProperty(ref _colorBarSource, value); }
        }

        // 画像倍率
        public decimal Scale
        {
            get { return _scale; }
            set
            {
                // Scale must be positive; as with the box dimensions, each accepted value reruns
                // the calculation dialog.
                if (value <= 0) return;
                SetProperty(ref _scale, value);
                CalcIlluminanceDistribution();
            }
        }

        // 照度分布を計算する
        private void CalcIlluminanceDistribution()
        {
            // The keys Width, Length, Height and Scale are fixed names that the calculation
            // dialog's view model must read back.
            var p = new DialogParameters();
            p.Add("Width", Width); // 計算対象箱幅
            p.Add("Length", Length); // 計算対象箱高さ
            p.Add("Height", Height); // 計算対象箱奥行き
            p.Add("Scale", Scale); // 画像倍率
            // Results come back through CalcIlluminanceDialogClosed, not through a return value.
            _dialogService.ShowDialog("CalcIlluminanceDialog", p, CalcIlluminanceDialogClosed);
        }

        // 照度分布計算ダイアログが閉じた後の処理
        private void CalcIlluminanceDialogClosed(IDialogResult result)
        {
            // Calcelボタンが押された場合は処理を中止する
            if (result.Result != ButtonResult.OK)
            {
                // Only OK, sent when the calculation finishes, replaces the previous results;
                // Cancel and the window's close button keep them.
                return;
            }

            // ダイアログから照度計算処理の結果を取得する
            _grids = result.Parameters.GetValue<Grid[]>("Grids"); // 格子点
            // Each key must match a parameter that the dialog adds when it closes; the typed
            // setters raise change notifications, so the bound image and labels update.
            ImageWidth = result.Parameters.GetValue<decimal>("ImageWidth");
            ImageLength = result.Parameters.GetValue<decimal>("ImageLength");
            // The images are read as BitmapSource and stored in ImageSource properties, which
            // BitmapSource derives from.
            ImageSource = result.Parameters.GetValue<BitmapSource?>("ImageSource"); // 照度分布画像
            ColorBarSource = result.Parameters.GetValue<BitmapSource?>("ColorBarSource"); // カラーバー
            MaxIlluminance = result.Parameters.GetValue<double>("MaxIlluminance"); // 最大照度
            MinIlluminance = result.Parameters.GetValue<double>("MinIlluminance"); // 最小照度
            AvgIlluminance = result.Parameters.GetValue<double>("AvgIlluminance"); // 平均照度
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// Returning true makes Prism reuse this instance when the view is navigated to again; the
        /// two navigation hooks are empty.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
