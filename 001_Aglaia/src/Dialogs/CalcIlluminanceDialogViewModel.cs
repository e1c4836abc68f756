/*
 * Computes an illuminance distribution for a rectangular area from LM-63 photometric data on a
 * background task while a Prism dialog is open, then returns the results through the dialog
 * result. OnDialogOpened reads width, length, height and scale, starts a task that runs
 * GetIlluminanceDistribution, and starts a one-second DispatcherTimer. Timer_Tick polls that task
 * and, once it has finished, either closes with OK and passes the grids, bitmaps, image size and
 * min, max and average, or shows the error and cancels. The worker writes the public fields
 * directly, and OnDialogClosed cancels the shared token source.
 */
using ColorTools;
using NuCalc;
using OptLib.Lighting;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IESNA;
using System.Threading;
using System.Windows.Threading;

namespace Aglaia.Dialogs
{
    public class CalcIlluminanceDialogViewModel : BindableBase, IDialogAware
    {
        public event Action<IDialogResult>? RequestClose;

        public Grid[] Grids;
        public BitmapSource ImageSource;
        public BitmapSource ColorBarSource;
        private CancellationTokenSource _cancellationTokenSource;
        Task<object[]> task;
        public decimal ImageWidth;
        public decimal ImageLength;
        public double MaxIlluminance;
        public double MinIlluminance;
        public double AvgIlluminance;

        private readonly LM63 _lm63;

        public DelegateCommand CancelCommand { get; }

        public string Title { get => ""; }


        DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// Each instance creates one token source, so a view model serves a single calculation.
        /// </summary>
        public CalcIlluminanceDialogViewModel(LM63 lm63)
        {
            _lm63 = lm63;

            CancelCommand = new DelegateCommand(CancelCommandExecute);

            _cancellationTokenSource = new CancellationTokenSource();
        }

        // ダイアログの破棄ボタン
        private void CancelCommandExecute()
            => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
            // Closing the dialog, by Cancel or otherwise, stops the polling and the calculation.
            timer.Stop();
            _cancellationTokenSource.Cancel();
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            var width = parameters.GetValue<decimal>("Width");
            var length = parameters.GetValue<decimal>("Length");
            var height = parameters.GetValue<decimal>("Height");
            var scale = parameters.GetValue<decimal>("Scale");
            // The returned task is created unstarted, so it does nothing until the Start call
            // below.
            task = GetIlluminanceDistributionAsync(width, length, height, scale);
            task.Start();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += Timer_Tick;
            timer.Start();

        }



        /// <summary>
        /// Returns a cold Task wrapping the synchronous calculation; the caller must call Start or
        /// the task never runs.
        /// </summary>
        public Task<object[]> GetIlluminanceDistributionAsync(decimal width, decimal length, decimal height, decimal scale)
        {
            return new Task<object[]>(() => GetIlluminanceDistribution(width, length, height, scale));
        }


        // 1m あたりのピクセル数
        static decimal dpm = 96M / 0.0254M;

        // タイマーによるタスク完了の監視
        private void Timer_Tick(object? sender, EventArgs e)
        {
            // The result is read only after completion, so task.Result never blocks the UI thread.
            // A failed calculation is shown and closes like Cancel, so the last results stay.
            if (task.IsCompleted)
            {
                timer.Stop();
                if (task.IsFaulted)
                {
                    // A faulted Task wraps its exception in an AggregateException, so the
                    // underlying message comes from InnerException.
                    System.Windows.MessageBox.Show(task.Exception!.InnerException!.Message);
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
                    return;
                }
                // The result array order is fixed by GetIlluminanceDistribution: grids, image,
                // then colour bar.
                Grids = (Grid[])task.Result[0];
                ImageSource = (BitmapSource)task.Result[1];
                ColorBarSource = (BitmapSource)task.Result[2];

                // ImageWidth, ImageLength and the statistics are not in the task result; they come
                // from fields the worker set before finishing.
                var dialogParams = new DialogParameters
                {
                    { "Grids", Grids },
                    { "ImageWidth", ImageWidth},
                    { "ImageLength", ImageLength },
                    { "ImageSource", ImageSource },
                    { "ColorBarSource", ColorBarSource },
                    { "MaxIlluminance", MaxIlluminance },
                    { "MinIlluminance", MinIlluminance },
                    { "AvgIlluminance", AvgIlluminance },
                };
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK, dialogParams));
            }
        }



        // 照度分布の計算
        private object[] GetIlluminanceDistribution(decimal width, decimal length, decimal height, decimal scale)
        {
            var cancellationToken = _cancellationTokenSource.Token;
            // Length over width gives the aspect ratio; a zero width or scale makes decimal
            // division throw, which ends as a faulted task. Example: width 10, length 5, scale 100
            // gives about 377.95 by 188.98 px, truncated to 377 by 188 where the values are cast
            // to int.
            decimal depth = length / width;
            ImageWidth = width * dpm / scale;
            ImageLength = depth * ImageWidth;
            // Below 1 px the size is clamped to 1 px so the grid and bitmap are never empty.
            if (ImageWidth < 1)
            {
                ImageWidth = 1m;
            }
            if (ImageLength < 1)
            {
                ImageLength = 1m;
            }
            // B holds the centre of the plan at the given height, DA the downward unit vector and
            // A the unit y vector; all three go to the distribution calculation.
            var B = new vect(3);
            B[0] = (double)width / 2;
            B[1] = (double)length / 2;
            B[2] = (double)height;
            var DA = new vect(3);
            DA[0] = 0;
            DA[1] = 0;
            DA[2] = -1;
            var A = new vect(3);
            A[0] = 0;
            A[1] = 1;
            A[2] = 0;

            // The token from the shared source lets OnDialogClosed ask the calculation to stop.
            // The pixel loop below indexes this array once per pixel, so it needs at least the
            // truncated width times length entries, in row-major order.
            Grids = Lib.IlluminanceDistribution(cancellationToken, (double)width, (double)length, (double)height, (int)ImageWidth, (int)ImageLength, _lm63, B, DA, A);
            // Sentinel starting values; if Grids is empty they stay in place and the average
            // becomes 0 divided by 0, which is NaN.
            double minValue = double.MaxValue;
            double maxValue = double.MinValue;
            double avgValue = 0;
            foreach (var grid in Grids)
            {
                minValue = Math.Min(minValue, grid.illuminance);
                maxValue = Math.Max(maxValue, grid.illuminance);
                avgValue += grid.illuminance;
            }

            MaxIlluminance = maxValue;
            MinIlluminance = minValue;
            AvgIlluminance = avgValue / Grids.Length;


            int dpi = 96;
            // Four bytes per pixel, written in B, G, R, A order to match Pbgra32, so pixel n uses
            // Grids[n].
            int size = (int)ImageWidth * (int)ImageLength * 4;
            byte[] bitmapData = new byte[size];
            for (int offset = 0; offset < size; offset += 4)
            {
                // Each pixel is coloured with the overall maximum and zero passed as the range.
                var color = ToolBox.ColorHeight(maxValue, 0, Grids[offset / 4].illuminance);
                bitmapData[offset] = color.B;
                bitmapData[offset + 1] = color.G;
                bitmapData[offset + 2] = color.R;
                bitmapData[offset + 3] = color.A;
            }
            // For 32 bits per pixel, the stride is width times 4 bytes, for example 377 px gives
            // 1508.
            var bitmapStride = ((int)ImageWidth * PixelFormats.Pbgra32.BitsPerPixel + 7) / 8;
            ImageSource = BitmapSource.Create((int)ImageWidth, (int)ImageLength, dpi, dpi, PixelFormats.Pbgra32, null, bitmapData, bitmapStride);

            // The colour bar is 50 px wide and 200 rows tall, so each row is 200 bytes.
            byte[] colorBarData = new byte[200 * 50 * 4];
            for (int row = 0; row < 200; row++)
            {

                // Row 0 gets the maximum and each row below drops by 0.5 percent of it, so row 199
                // shows 0.005 times the maximum.
                var color = ToolBox.ColorHeight(maxValue, 0, maxValue * (1 - 0.005 * row));
                for (int offset = 0; offset < 200; offset += 4)
                {
                    colorBarData[row * 200 + offset] = color.B;
                    colorBarData[row * 200 + offset + 1] = color.G;
                    colorBarData[row * 200 + offset + 2] = color.R;
                    colorBarData[row * 200 + offset + 3] = color.A;
                }
            }
            var barStride = (50 * PixelFormats.Pbgra32.BitsPerPixel + 7) / 8;
            ColorBarSource = BitmapSource.Create(50, 200, dpi, dpi, PixelFormats.Pbgra32, null, colorBarData, barStride);
            // Freezing lets the UI thread use bitmaps that were created on the worker thread.
            ImageSource.Freeze();
            ColorBarSource.Freeze();

            return new object[] { Grids, ImageSource, ColorBarSource };
        }
    }
}
