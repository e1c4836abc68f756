using System;
using System.Drawing;
using System.Threading;
using ColorTools;
using IESNA;
using NuCalc;
using OptLib.Lighting;
using Xunit;

namespace Tests
{
    public class IlluminanceTests
    {
        static readonly vect Down = new vect(0.0, 0.0, -1.0);
        static readonly vect AlongY = new vect(0.0, 1.0, 0.0);

        // A type C distribution over horizontal planes 0, 90, 180, 270 and 360.
        static LM63 Luminaire(string plane0, string plane90, string plane180, string plane270)
        {
            return IesFiles.Open("IESNA:LM-63-2002\r\nTILT=NONE\r\n1 1000 1 3 5 1 2 0 0 0\r\n1 0 10\r\n0 90 180\r\n0 90 180 270 360\r\n" +
                plane0 + "\r\n" + plane90 + "\r\n" + plane180 + "\r\n" + plane270 + "\r\n" + plane0 + "\r\n");
        }

        [Fact]
        public void UniformLuminaireTwoMetresAboveTheFloor()
        {
            var uniform = Luminaire("1000 1000 1000", "1000 1000 1000", "1000 1000 1000", "1000 1000 1000");

            // Two cells: the first straight below the luminaire, the second 2 m to its side.
            var grids = Lib.IlluminanceDistribution(CancellationToken.None, 4, 1, 3, 2, 1, uniform, new vect(1.0, 0.5, 2.0), Down, AlongY);

            Assert.Equal(2, grids.Length);
            Assert.Equal(250, grids[0].illuminance, 9);
            Assert.Equal(1000 * (2 / Math.Sqrt(8)) / 8, grids[1].illuminance, 9);
        }

        [Fact]
        public void GridsRunRowByRowAtTheCellCentres()
        {
            var uniform = Luminaire("1000 1000 1000", "1000 1000 1000", "1000 1000 1000", "1000 1000 1000");

            var grids = Lib.IlluminanceDistribution(CancellationToken.None, 3, 2, 3, 3, 2, uniform, new vect(1.5, 1.0, 2.0), Down, AlongY);

            Assert.Equal(6, grids.Length);
            Assert.Equal(0.5, grids[0].pos[0].Real, 12);
            Assert.Equal(0.5, grids[0].pos[1].Real, 12);
            Assert.Equal(2.5, grids[2].pos[0].Real, 12);
            Assert.Equal(0.5, grids[2].pos[1].Real, 12);
            Assert.Equal(0.5, grids[3].pos[0].Real, 12);
            Assert.Equal(1.5, grids[3].pos[1].Real, 12);
        }

        [Fact]
        public void HorizontalAnglesTurnCounterclockwiseSeenFromAbove()
        {
            // Only the plane decides the intensity: 100 from 0 to 90, 400 from 270 to 360.
            var asymmetric = Luminaire("100 100 100", "200 200 200", "300 300 300", "400 400 400");

            var grids = Lib.IlluminanceDistribution(CancellationToken.None, 3, 3, 3, 3, 3, asymmetric, new vect(1.5, 1.5, 2.0), Down, AlongY);

            // Horizontal angle 0 points along +y; 45 counterclockwise lies towards -x, +y.
            var leftFront = grids[2 * 3 + 0].illuminance;
            var rightFront = grids[2 * 3 + 2].illuminance;
            Assert.Equal(4 * leftFront, rightFront, 9);
        }

        [Fact]
        public void TypeBAnglesAreTakenAboutItsOwnPolarAxis()
        {
            // Type B: the intensity follows the vertical angle alone, 10 from -90 to 0, 100 from 0
            // to 30 and 1000 from 30 to 90.
            var typeB = IesFiles.Open("IESNA:LM-63-2002\r\nTILT=NONE\r\n1 1000 1 4 2 2 2 0 0 0\r\n1 0 10\r\n-90 0 30 90\r\n0 90\r\n" +
                "10 100 1000 1000\r\n10 100 1000 1000\r\n");

            // The luminaire 2 m above the centre cell of a 3 x 3 grid with 2 m cells.
            var grids = Lib.IlluminanceDistribution(CancellationToken.None, 6, 6, 3, 3, 3, typeB, new vect(3.0, 3.0, 2.0), Down, AlongY);

            Assert.Equal(100.0 / 4, grids[4].illuminance, 9);
            // 2 m along +y (along A) the vertical angle is 45; along -y it is -45. 2 m along -x,
            // towards the polar axis, the vertical angle stays 0 and the horizontal angle is 45.
            double offAxis = (2 / Math.Sqrt(8)) / 8;
            Assert.Equal(1000 * offAxis, grids[7].illuminance, 9);
            Assert.Equal(10 * offAxis, grids[1].illuminance, 9);
            Assert.Equal(100 * offAxis, grids[3].illuminance, 9);
        }

        [Fact]
        public void ACancelledTokenEndsTheCalculation()
        {
            var uniform = Luminaire("1000 1000 1000", "1000 1000 1000", "1000 1000 1000", "1000 1000 1000");

            Assert.ThrowsAny<OperationCanceledException>(() =>
                Lib.IlluminanceDistribution(new CancellationToken(true), 1, 1, 3, 2, 2, uniform, new vect(0.5, 0.5, 2.0), Down, AlongY));
        }

        [Fact]
        public void ColorHeightRampsFromColdToHotAndClampsOutside()
        {
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), ToolBox.ColorHeight(100, 0, 0));
            Assert.Equal(Color.FromArgb(255, 0, 255, 0), ToolBox.ColorHeight(100, 0, 50));
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), ToolBox.ColorHeight(100, 0, 100));
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), ToolBox.ColorHeight(100, 0, 150));
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), ToolBox.ColorHeight(100, 0, -5));
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), ToolBox.ColorHeight(0, 0, 0));
        }
    }
}
