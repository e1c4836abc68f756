/*
 * Tests for the NuCalc vector and matrix types and their helpers. They cover elementwise
 * arithmetic and scaling on vect, the conjugating inner product, the three-dimensional cross
 * product and the complex norm. They also cover the materr messages raised on bad sizes,
 * conversion between vect and single-row or single-column matrices, and reading vectors from a CSV
 * file.
 */
using System.IO;
using System.Numerics;
using NuCalc;
using Xunit;

namespace Tests
{
    public class NuCalcTests
    {
        [Fact]
        public void VectorArithmeticProductsAndNorm()
        {
            var x = new vect(1.0, 2.0, 3.0);
            var y = new vect(4.0, 5.0, 6.0);

            var sum = x + y;
            var diff = y - x;
            Assert.Equal(new Complex(5, 0), sum[0]);
            Assert.Equal(new Complex(3, 0), diff[2]);
            Assert.Equal(new Complex(-2, 0), (-x)[1]);
            Assert.Equal(new Complex(6, 0), (2.0 * x)[2]);
            Assert.Equal(new Complex(1.5, 0), (x / 2.0)[2]);

            // The first operand is conjugated.
            Assert.Equal(new Complex(32, 0), vect.inner(x, y));
            // With real operands the conjugation changes nothing, so 1·4 + 2·5 + 3·6 = 32; here
            // conj(i)·1 = −i, which shows the conjugation.
            Assert.Equal(-Complex.ImaginaryOne, vect.inner(new vect(Complex.ImaginaryOne), new vect(1.0)));

            // Cross product of (1,2,3) and (4,5,6): (2·6−3·5, 3·4−1·6, 1·5−2·4) = (−3, 6, −3).
            var cross = x.outer(y);
            Assert.Equal(new Complex(-3, 0), cross[0]);
            Assert.Equal(new Complex(6, 0), cross[1]);
            Assert.Equal(new Complex(-3, 0), cross[2]);

            // The norm takes entry magnitudes: sqrt(3² + |4i|²) = sqrt(25) = 5.
            Assert.Equal(5.0, new vect(new Complex(3, 0), new Complex(0, 4)).norm, 12);
        }

        [Fact]
        public void MismatchedSizesAndNonThreeDimensionalCrossProductsThrow()
        {
            var two = new vect(1.0, 2.0);
            var three = new vect(1.0, 2.0, 3.0);

            // The Message of each materr equals its constant; the cross product reports
            // ThreeDimensionOnly whichever operand is short.
            Assert.Equal(materr.SizeUnmatch, Assert.Throws<materr>(() => two + three).Message);
            Assert.Equal(materr.SizeUnmatch, Assert.Throws<materr>(() => two - three).Message);
            Assert.Equal(materr.SizeUnmatch, Assert.Throws<materr>(() => vect.inner(two, three)).Message);
            Assert.Equal(materr.ThreeDimensionOnly, Assert.Throws<materr>(() => vect.outer(two, three)).Message);
            Assert.Equal(materr.ThreeDimensionOnly, Assert.Throws<materr>(() => vect.outer(three, two)).Message);
        }

        [Fact]
        public void VectorBecomesColumnMatrixAndBack()
        {
            var v = new vect(1.0, 2.0, 3.0);

            // The implicit conversion yields a 3 x 1 column matrix.
            matrix m = v;
            Assert.Equal(3, m.row_size);
            Assert.Equal(1, m.col_size);
            Assert.Equal(new Complex(2, 0), m[1, 0]);

            var back = new vect(m);
            Assert.Equal(3, back.dim);
            Assert.Equal(new Complex(3, 0), back[2]);

            // A 1 x 2 row matrix also converts to a vect, while a 2 x 2 matrix throws.
            var row = new matrix(1, 2, false);
            row[0, 1] = 7;
            Assert.Equal(new Complex(7, 0), new vect(row)[1]);

            Assert.Throws<materr>(() => new vect(new matrix(2, 2, false)));
        }

        [Fact]
        public void ReadCSVSkipsCommentsSpacesAndEmptyFields()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "# x, y\n1, 2, 3\n\n4,,5\n");
            try
            {
                var vects = Tool.ReadCSV(path);

                // The comment line and the blank line yield no vector, and the empty field in
                // "4,,5" is dropped, so the second vector has two entries.
                Assert.Equal(2, vects.Length);
                Assert.Equal(3, vects[0].dim);
                Assert.Equal(new Complex(3, 0), vects[0][2]);
                Assert.Equal(2, vects[1].dim);
                Assert.Equal(new Complex(5, 0), vects[1][1]);

                // Decimals take a point whatever the culture.
                File.WriteAllText(path, "1.5, 2\n");
                DecimalComma.Run(() => Assert.Equal(new Complex(1.5, 0), Tool.ReadCSV(path)[0][0]));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ComplexToStringUsesTheFormat()
        {
            // The real and imaginary parts are each formatted with the given format, inside angle
            // brackets and separated by "; ".
            Assert.Equal("<1.5; -2.0>", ComplexEx.ToString(new Complex(1.5, -2), "F1"));
        }
    }
}
