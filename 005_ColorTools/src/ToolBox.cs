using System;
using System.Drawing;

namespace ColorTools
{
    public static class ToolBox
    {
        /// <summary>
        /// A height-map ramp from min (blue) through cyan, green and yellow to max (red), opaque.
        /// A value outside the range takes the colour of the nearer end; a max not above min gives
        /// the min colour.
        /// </summary>
        public static Color ColorHeight(double max, double min, double value)
        {
            double t = max > min ? Math.Clamp((value - min) / (max - min), 0, 1) : 0;
            // Four equal steps: blue to cyan, cyan to green, green to yellow, yellow to red.
            double step = t * 4;
            int rise = (int)Math.Round(255 * (step - Math.Floor(step)));
            switch ((int)step)
            {
                case 0: return Color.FromArgb(255, 0, rise, 255);
                case 1: return Color.FromArgb(255, 0, 255, 255 - rise);
                case 2: return Color.FromArgb(255, rise, 255, 0);
                case 3: return Color.FromArgb(255, 255, 255 - rise, 0);
                default: return Color.FromArgb(255, 255, 0, 0);
            }
        }
    }
}
