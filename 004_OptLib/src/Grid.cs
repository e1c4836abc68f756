using NuCalc;

namespace OptLib.Lighting
{
    /// <summary>
    /// One calculation point: its position (x and y in metres, z = 0 on the floor) and the
    /// horizontal illuminance there in lux.
    /// </summary>
    public class Grid
    {
        public vect pos;
        public double illuminance;

        public Grid(vect pos, double illuminance)
        {
            this.pos = pos;
            this.illuminance = illuminance;
        }
    }
}
