using System;
using System.Threading;
using IESNA;
using NuCalc;

namespace OptLib.Lighting
{
    public static class Lib
    {
        /// <summary>
        /// The horizontal illuminance on the floor (z = 0) of a width x length room, at the centre of
        /// each of columns x rows cells, row by row: Grids[row * columns + column] stands at
        /// x = (column + 0.5) * width / columns, y = (row + 0.5) * length / rows. The luminaire
        /// stands at B; its vertical angle 0 points along DA and its horizontal angle 0 along A,
        /// with horizontal angles counted counterclockwise seen looking along DA (from above for a
        /// luminaire aimed down), as LM-63 type C counts them. Types A and B take their angles in
        /// their own system, horizontal 0 and vertical 0 along DA as well: type B turns its
        /// vertical angle about the polar axis a2 (horizontal angle 90 of type C) and reads the
        /// horizontal angle within that plane; type A turns its horizontal angle about the polar
        /// axis a1 (along A) and reads the vertical angle within that plane. The floor points do
        /// not depend on the room's height; the luminaire's place B carries it.
        /// </summary>
        public static Grid[] IlluminanceDistribution(CancellationToken token, double width, double length, double height, int columns, int rows, LM63 lm63, vect B, vect DA, vect A)
        {
            // The luminaire's axes: a3 along vertical angle 0, a1 along horizontal angle 0 (A
            // with its part along a3 removed), a2 along horizontal angle 90.
            vect a3 = DA / DA.norm;
            vect a1 = A - vect.inner(a3, A).Real * a3;
            a1 = a1 / a1.norm;
            vect a2 = vect.outer(a1, a3);

            var grids = new Grid[columns * rows];
            for (int row = 0; row < rows; row++)
            {
                token.ThrowIfCancellationRequested();
                for (int column = 0; column < columns; column++)
                {
                    var pos = new vect((column + 0.5) * width / columns, (row + 0.5) * length / rows, 0.0);
                    vect d = pos - B;
                    double distance = d.norm;
                    vect u = d / distance;

                    double u1 = vect.inner(u, a1).Real;
                    double u2 = vect.inner(u, a2).Real;
                    double u3 = vect.inner(u, a3).Real;
                    double verticalAngle;
                    double horizontalAngle;
                    switch (lm63.DataHeader.PhotometricType)
                    {
                        case PhotometricType.A:
                            horizontalAngle = Math.Atan2(u2, u3) * 180 / Math.PI;
                            verticalAngle = Math.Asin(Math.Clamp(u1, -1, 1)) * 180 / Math.PI;
                            break;
                        case PhotometricType.B:
                            verticalAngle = Math.Atan2(u1, u3) * 180 / Math.PI;
                            horizontalAngle = Math.Asin(Math.Clamp(u2, -1, 1)) * 180 / Math.PI;
                            break;
                        default:
                            verticalAngle = Math.Acos(Math.Clamp(u3, -1, 1)) * 180 / Math.PI;
                            horizontalAngle = LM63.Mod(Math.Atan2(u2, u1) * 180 / Math.PI, 360);
                            break;
                    }
                    // The floor faces up (+z), so light reaches it only from above.
                    double cosIncidence = Math.Max(0, -u[2].Real);

                    double candela = lm63.Candela(horizontalAngle, verticalAngle, 0);
                    grids[row * columns + column] = new Grid(pos, candela * cosIncidence / (distance * distance));
                }
            }
            return grids;
        }
    }
}
