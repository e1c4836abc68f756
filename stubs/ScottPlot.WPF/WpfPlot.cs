// Stand-in for ScottPlot 4's WPF control (ScottPlot.WPF): the calls the program makes, so that it
// builds where the real package is not served. It draws nothing.
using System.Drawing;
using System.Windows.Controls;

namespace ScottPlot
{
    public class WpfPlot : UserControl
    {
        public Plot Plot { get; } = new Plot();

        public void Refresh()
        {
        }
    }

    public class Plot
    {
        public Axis XAxis { get; } = new Axis();
        public Axis YAxis { get; } = new Axis();

        public void Clear()
        {
        }

        public void AddCircle(double x, double y, double radius, Color color, float lineWidth)
        {
        }

        public void AddLine(double x1, double y1, double x2, double y2, Color color, float lineWidth)
        {
        }

        public void AddScatterLines(double[] xs, double[] ys, Color color)
        {
        }
    }

    public class Axis
    {
        public AxisDims Dims { get; } = new AxisDims();
    }

    public class AxisDims
    {
        public void SetAxis(double min, double max)
        {
        }
    }
}
