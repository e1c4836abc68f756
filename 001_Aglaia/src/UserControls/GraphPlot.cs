/*
 * Adapts a ScottPlot WpfPlot control to IGraphPlot, so view models can draw circles, lines and
 * polylines, fix both axis ranges, clear and refresh without referencing the control. Each drawing
 * and axis method forwards straight to the wrapped control's Plot object. Shapes accumulate until
 * Clear, and only Refresh redraws the control itself.
 */
using Aglaia.Interfaces;
using System.Drawing;

namespace Aglaia.UserControls
{
    public class GraphPlot : IGraphPlot
    {
        private ScottPlot.WpfPlot _wpfPlot;
        public ScottPlot.WpfPlot WpfPlot
        {
            get { return _wpfPlot; }
            // Replacing the control here sends every later call to the new one.
            set { _wpfPlot = value; } 
        }

        public GraphPlot(ScottPlot.WpfPlot wpfPlot)
        {
            _wpfPlot = wpfPlot;
        }

        // グラフを描く
        public void AddCircle(double x, double y, double radius, Color color, float thickness)
        {
            WpfPlot.Plot.AddCircle(x, y, radius, color, thickness);
        }

        public void AddLine(double x1, double y1, double x2, double y2, Color color, float thickness)
        {
            WpfPlot.Plot.AddLine(x1, y1, x2, y2, color, thickness);
        }

        public void AddScatterLines(double[] xs, double[] ys, Color color)
        {
            WpfPlot.Plot.AddScatterLines(xs, ys, color);
        }

        public void Clear()
        {
            WpfPlot.Plot.Clear();
        }

        /// <summary>
        /// Call after a batch of Add and axis calls, since those only change the plot model.
        /// </summary>
        public void Refresh()
        {
            WpfPlot.Refresh();
        }

        public void SetXAxis(double min, double max)
        {
            WpfPlot.Plot.XAxis.Dims.SetAxis(min, max);
        }

        public void SetYAxis(double min, double max)
        {
            WpfPlot.Plot.YAxis.Dims.SetAxis(min, max);
        }
    }
}
