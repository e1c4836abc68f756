/*
 * Draws polar light-intensity curves of the loaded LM63 data for up to three planes on an
 * IGraphPlot. Each plane has an angle and a check flag. Changing any angle, flag or the angular
 * step (SelectedNick) clears the plot and redraws everything, and so does navigating to the view.
 * The curve depends on the photometric type: type C sweeps the second Candela argument through
 * 360°, types A and B through 180°, and each sample's value becomes the radius of a point. Gray
 * rings and spokes, sized to the largest scaled candela value, are drawn under the curves, and
 * SetWpfPlot swaps the plot that later draws go to.
 */
using Aglaia.Interfaces;
using Aglaia.UserControls;
using IESNA;
using Prism.Mvvm;
using Prism.Regions;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;

namespace Aglaia.ViewModels
{
    // 配光分布を表示するためのViewModelクラス
    public class LuminousIntensityDistViewModel: BindableBase, INavigationAware
    {
        private LM63 _lm63;
        private IGraphPlot _graphPlot;
        /// <summary>
        /// Starting plane angles in degrees, passed as the first argument to Candela; all three
        /// planes start out shown.
        /// </summary>
        private int _aAPlane = 0;
        private int _bBPlane = 45;
        private int _cCPlane = 90;
        private bool _aAPlaneIsChecked = true;
        private bool _bBPlaneIsChecked = true;
        private bool _cCPlaneIsChecked = true;

        /// <summary>
        /// Step between samples; Five means 5°, matching the label that EnumToDoubleConverter shows
        /// for it.
        /// </summary>
        private NickTypes _selectedNick = NickTypes.Five;

        // AA面の角度
        public int AAPlane
        {
            get { return _aAPlane; }
            set
            {
                // Every assignment, changed or not, clears the plot and redraws all checked
                // planes.
                SetProperty(ref _aAPlane, value);
                LuminousDraw(_aAPlane, BBPlane, CCPlane);
            }
        }

        // BB面の角度
        public int BBPlane
        {
            get { return _bBPlane; }
            set
            {
                SetProperty(ref _bBPlane, value);
                LuminousDraw(AAPlane, _bBPlane, CCPlane);
            }
        }

        // CC面の角度
        public int CCPlane
        {
            get { return _cCPlane; }
            set
            {
                SetProperty(ref _cCPlane, value);
                LuminousDraw(AAPlane, BBPlane, _cCPlane);
            }
        }

        // AA面のラジオボタンがチェックされたかどうか
        public bool AAPlaneIsChecked
        {
            get { return _aAPlaneIsChecked; }
            set
            {
                // Toggling a plane redraws from scratch instead of removing one curve, because
                // Clear wipes the whole plot.
                SetProperty(ref _aAPlaneIsChecked, value);
                LuminousDraw(AAPlane, BBPlane, CCPlane);
            }
        }

        // BB面のラジオボタンがチェックされたかどうか
        public bool BBPlaneIsChecked
        {
            get { return _bBPlaneIsChecked; }
            set
            {
                SetProperty(ref _bBPlaneIsChecked, value);
                LuminousDraw(AAPlane, BBPlane, CCPlane);
            }
        }

        // CC面のラジオボタンがチェックされたかどうか
        public bool CCPlaneIsChecked
        {
            get { return _cCPlaneIsChecked; }
            set
            {
                SetProperty(ref _cCPlaneIsChecked, value);
                LuminousDraw(AAPlane, BBPlane, CCPlane);
            }
        }

        public NickTypes SelectedNick
        {
            get { return _selectedNick; }
            set
            {
                // A new step changes the sample count in both curve builders.
                SetProperty(ref _selectedNick, value);
                LuminousDraw(AAPlane, BBPlane, CCPlane);
            }
        }

        /// <summary>
        /// Starts with the injected plot; SetWpfPlot can replace it later.
        /// </summary>
        public LuminousIntensityDistViewModel(LM63 lm63, IGraphPlot graphPlot)
        {
            _lm63 = lm63;
            _graphPlot = graphPlot;
        }

        // LuminousIntensityDistView.xamlのプロパティ
        public void SetWpfPlot(ScottPlot.WpfPlot wpfPlot)
        {
            // Wraps the given control in a new GraphPlot and drops the previous plot object.
            _graphPlot = new GraphPlot(wpfPlot);
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Draws the planes the three fields hold, with the check boxes and step setting.
            LuminousDraw(AAPlane, BBPlane, CCPlane);
        }

        // 配光分布を表示する
        private void LuminousDraw(double aAPlane, double bBPlane, double cCPlane)
        {
            // Order matters: Clear first, then rings and spokes, then curves on top, and Refresh
            // last pushes everything to the screen in one pass.
            _graphPlot.Clear(); // 現在のグラフをすべてクリアする
            CirclePlot(); // 円の目盛りを描く

            // 角度によって処理を変化させ、それを描く
            if (AAPlaneIsChecked)
            {
                Luminous(aAPlane, Color.Red);
            }
            if (BBPlaneIsChecked)
            {
                Luminous(bBPlane, Color.Violet);
            }
            if (CCPlaneIsChecked)
            {
                Luminous(cCPlane, Color.Blue);
            }

            _graphPlot.Refresh();
        }

        // A-Bタイプの配光光度曲線を描画する
        private void LuminousTypeAB(double angle, Color color)
        {
            // The default equals the One case, so any NickTypes value not listed below also gives
            // 180 steps.
            int numberOfVerticalAngle = 180;

            // ニックか単位刻みか?
            switch (SelectedNick)
            {
                case NickTypes.PointOne:
                    numberOfVerticalAngle = 1800;
                    break;
                case NickTypes.PointFive:
                    numberOfVerticalAngle = 360;
                    break;
                case NickTypes.One:
                    numberOfVerticalAngle = 180;
                    break;
                case NickTypes.Five:
                    numberOfVerticalAngle = 36;
                    break;
                case NickTypes.Ten:
                    numberOfVerticalAngle = 18;
                    break;
            }

            // One more point than steps, so both ends at -90° and +90° are sampled; for example,
            // Five gives 36 steps of 5°, which is 37 points.
            double[] x = new double[numberOfVerticalAngle + 1]; // 配光光度曲線のx座標
            double[] y = new double[numberOfVerticalAngle + 1]; // 配光光度曲線のy座標

            // 垂直角の変化幅
            double dv = 180.0 / numberOfVerticalAngle;
            // The sweep runs from -90° to +90° in steps of dv.
            double v = -90.0;

            // 配光光度曲線の座標を計算する
            for (int i = 0; i < x.Length; i++)
            {
                // 配光曲線の座標を計算する
                double r = _lm63.Candela(angle, v, 0);
                // The -90° shift points v = 0 straight down (cos -90° = 0, sin -90° = -1), while v
                // = ±90° lands on the horizontal axis; r is the radius.
                x[i] = r * Math.Cos(v * Math.PI / 180 - Math.PI / 2.0);
                y[i] = r * Math.Sin(v * Math.PI / 180 - Math.PI / 2.0);
                v += dv;
            }

            _graphPlot.AddScatterLines(x, y, color);
        }

        // C面の座標系でプロットする
        // angle: 垂直角
        private void LuminousTypeC(double angle, Color color)
        {
            int numberOfHorizontalAngle = 360;

            switch (SelectedNick)
            {
                case NickTypes.PointOne:
                    numberOfHorizontalAngle = 3600;
                    break;
                case NickTypes.PointFive:
                    numberOfHorizontalAngle = 720;
                    break;
                case NickTypes.One:
                    numberOfHorizontalAngle = 360;
                    break;
                case NickTypes.Five:
                    numberOfHorizontalAngle = 72;
                    break;
                case NickTypes.Ten:
                    numberOfHorizontalAngle = 36;
                    break;

            }

            // The extra point means both -180° and +180° are sampled, so the polyline returns to
            // its starting direction; for example, Ten gives 36 steps of 10°, which is 37 points.
            double[] x = new double[numberOfHorizontalAngle + 1]; // 配光光度曲線のx座標群
            double[] y = new double[numberOfHorizontalAngle + 1]; // 配光光度曲線のy座標群

            double da = 360.0 / numberOfHorizontalAngle; // 水平角の変化幅
            double a = -180.0;

            // 配光光度曲線の座標を計算する
            for (int i = 0; i < x.Length; i++)
            {
                // 配光曲線の座標を計算する
                double r = _lm63.Candela(angle, a, 0);
                // With the same -90° shift, a = 0 points down, a = 90° points right, and a = ±180°
                // points up.
                x[i] = r * Math.Cos(a * Math.PI / 180 - Math.PI / 2.0);
                y[i] = r * Math.Sin(a * Math.PI / 180 - Math.PI / 2.0);
                a += da;
            }

            _graphPlot.AddScatterLines(x, y, color);
        }

        // angle: 垂直角
        private void Luminous(double angle, Color color)
        {
            // A photometric type other than A, B or C draws no curve for the plane.
            switch (_lm63.DataHeader.PhotometricType)
            {
                case PhotometricType.C:
                    LuminousTypeC(angle, color);
                    break;
                case PhotometricType.A:
                case PhotometricType.B:
                    LuminousTypeAB(angle, color);
                    break;
            }
        }

        // 円を点で描く
        private void CirclePlot()
        {
            // 最大光度を探す
            double maximumCandela = Double.MinValue;
            // Scans every stored candela value times the header multiplier for the largest one,
            // which sets the ring radii, the spoke length and the axis ranges.
            for (int i = 0; i < _lm63.CandelaData.NumberOfHorizontalAngles; i++)
            {
                for (int j = 0; j < _lm63.CandelaData.NumberOfVerticalAngles; j++)
                {
                    maximumCandela = Math.Max(_lm63.CandelaData[i, j] * _lm63.DataHeader.Multiplier, maximumCandela);
                }
            }
            // An all-zero table would give zero-size rings and an empty axis range, so 1.0 is used
            // instead.
            if (maximumCandela == 0)
            {
                maximumCandela = 1.0; // すべての光度値が0のとき
            }

            _graphPlot.AddCircle(0, 0, maximumCandela / 2, Color.Gray, 1); // 最大光度値の半値の円を描かせる 
            _graphPlot.AddCircle(0, 0, maximumCandela, Color.Gray, 1); // 最大光度値の円を描かせる

            // 光度曲線のラジアル目盛を描く
            // 36 spokes, one every 10°, each as long as the outer ring.
            for (int i = 0; i < 360; i += 10)
            {
                double rad = i * (Math.PI / 180);

                // 原点と配光曲線上の点とを結ぶ線分を描く
                double x = maximumCandela * Math.Cos(rad);
                double y = maximumCandela * Math.Sin(rad);
                _graphPlot.AddLine(0, 0, x, y, Color.Gray, 1);
            }

            // 光度曲線の横軸と縦軸の目盛り
            _graphPlot.SetXAxis(-3 * maximumCandela, 3 * maximumCandela);
            _graphPlot.SetYAxis(-maximumCandela, maximumCandela);
        }
    }

    /// <summary>
    /// Turns a NickTypes value into the text of its step in degrees and returns strings; any other
    /// value, including null, becomes an empty string.
    /// </summary>
    public class EnumToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is NickTypes)
            {
                switch ((NickTypes)value)
                {
                    case NickTypes.PointOne:
                        return "0.1";
                    case NickTypes.PointFive:
                        return "0.5";
                    case NickTypes.One:
                        return "1";
                    case NickTypes.Five:
                        return "5";
                    case NickTypes.Ten:
                        return "10";
                }
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way; values bound back from the view are rejected.
            throw new NotSupportedException();
        }
    }
}
