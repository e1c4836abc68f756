/*
 * Contract for drawing on a ScottPlot WpfPlot: clearing, refreshing, adding coloured scatter
 * lines, circles and line segments, and setting fixed axis ranges.
 */
using ScottPlot;

namespace Aglaia.Interfaces
{
    public interface IGraphPlot
    {
        WpfPlot WpfPlot { get; set; }
        void Clear();
        void Refresh();
        /// <summary>
        /// xs and ys are paired by index, so both arrays are expected to have the same length.
        /// </summary>
        void AddScatterLines(double[] xs, double[] ys, System.Drawing.Color color);
        void AddCircle(double x, double y, double radius, System.Drawing.Color color, float thickness);
        void AddLine(double x1, double y1, double x2, double y2, System.Drawing.Color color, float thickness);
        void SetXAxis(double min, double max);
        void SetYAxis(double min, double max);
    }
}
