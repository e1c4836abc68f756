/*
 * A complex-valued vector type backed by a Complex array whose length is the dimension. Arithmetic
 * operators check that dimensions match, throw materr on a mismatch, and always return new vectors
 * without modifying their operands. It provides a Hermitian inner product and norm, a
 * three-dimensional cross product, and conversions to and from single-row or single-column
 * matrices.
 */
using System;
using System.Numerics;

namespace NuCalc
{
    [Serializable]
    public class vect
    {
        Complex[] elem;

        public int dim {
            // The resize copies the first min(old, new) components into a fresh array. Growing 3→5
            // keeps elements 0–2 and zero-fills elements 3 and 4, while shrinking drops the tail.
            set
            {
                Complex[] a = new Complex[value];
                int l = value;
                if (elem.Length < value)
                {
                    l = elem.Length;
                }
                for (int i = 0; i < l; ++i)
                {
                    a[i] = elem[i];
                }
                elem = a;
            }
            get { return elem.Length; }
        }

        public Complex this[int row] 
        {
            get { return this.elem[row]; }
            set { this.elem[row] = value; }
        }

        public double norm
        {
            // inner(this) sums |x_i|², so its real part is the squared length. For example, (3,
            // 4i) gives 9+16=25, so the norm is 5.
            get { return Math.Sqrt(this.inner(this).Real); }
        }

        /// <summary>
        /// The default vector has dimension 1, with its single component equal to zero.
        /// </summary>
        public vect() { this.elem = new Complex[1]; }
        public vect(int dimension) { this.elem = new Complex[dimension]; }

        public vect(params double[] x)
        {
            this.elem = new Complex[x.Length];
            for (int i = 0; i < x.Length; ++i)
                this.elem[i] = x[i];
        }

        public vect(params Complex[] x)
        {
            this.elem = new Complex[x.Length];
            for (int i = 0; i < x.Length; ++i)
                this.elem[i] = x[i];
        }

        public vect(vect other)
        {
            // This copies every component into a new array, so later writes to either vector do
            // not affect the other.
            this.elem = new Complex[other.dim];
            for (int i = 0; i < this.elem.Length; i++)
            {
                this.elem[i] = other[i];
            }
        }

        /// <summary>
        /// The matrix must be 1×n or n×1. A 1×1 matrix takes the row branch, and any other shape
        /// throws SizeUnmatch.
        /// </summary>
        public vect(matrix mat)
        {
            if (mat.row_size == 1)
            {
                this.elem = new Complex[mat.col_size];
                for (int i = 0; i < this.elem.Length; i++)
                    this.elem[i] = mat[0, i];
            }
            else if (mat.col_size == 1)
            {
                this.elem = new Complex[mat.row_size];
                for (int i = 0; i < this.elem.Length; i++)
                    this.elem[i] = mat[i, 0];
            }
            else throw new materr(materr.SizeUnmatch);
        }


        public static vect operator +(vect x)
        {
            // Unary plus returns a new copy rather than x itself.
            var ret = new vect(x.dim);
            for (int i = 0; i < x.dim; ++i)
            {
                ret[i] = x[i];
            }
            return ret;
        }
        public static vect operator -(vect x)
        {
            var ret = new vect(x.dim);
            for (int i=0; i < x.dim; ++i)
            {
                ret[i] = -x[i];
            }
            return ret;
        }

        public static vect operator +(vect x, vect y)
        {
            if (x.dim != y.dim) throw new materr(materr.SizeUnmatch);
            var ret = new vect(x.dim);
            for (int i = 0; i < x.dim; ++i)
                ret[i] = x[i] + y[i];
            return ret;
        }

        public static vect operator -(vect x, vect y)
        {
            if (x.dim != y.dim) throw new materr(materr.SizeUnmatch);
            var ret = new vect(x.dim);
            for (int i = 0; i < x.dim; ++i)
                ret[i] = x[i] - y[i];
            return ret;
        }
        
        public static vect operator *(double a, vect x)
        {
            vect ret = new vect(x.dim);
            for (int i = 0; i < x.dim; ++i)
                ret[i] = a * x[i];
            return ret;
        }

        public static vect operator *(Complex a, vect x)
        {
            vect ret = new vect(x.dim);
            for (int i = 0; i < x.dim; ++i)
                ret[i] = a * x[i];
            return ret;
        }

        /// <summary>
        /// This delegates to the scalar-first overload, so v*a and a*v give the same result.
        /// </summary>
        public static vect operator *(vect x, double a) { return a * x; }

        public static vect operator *(vect x, Complex a) { return a * x; }

        public static vect operator /(vect x, double a)
        {
            vect ret = new vect(x.dim);
            for (int i = 0; i < x.dim; ++i)
                ret[i] = x[i] / a;
            return ret;
        }

        public static vect operator /(vect x, Complex a)
        {
            vect ret = new vect(x.dim);
            for (int i = 0; i < x.dim; ++i)
                ret[i] = x[i] / a;
            return ret;
        }

        public static implicit operator matrix(vect a)
        {
            // This builds an a.dim-by-1 matrix and fills column 0 from a, so a vect converts
            // implicitly to a column matrix.
            var mat = new matrix(a.dim, 1, false);
            mat.AddCol(0, a);
            return mat;
        }

        public static Complex inner(vect x, vect y)
        {
            if (x.dim != y.dim) throw new materr(materr.SizeUnmatch);
            //エルミート内積
            Complex ret = new Complex(0.0, 0.0);
            for (int i = 0; i < x.dim; ++i)
                ret += Complex.Conjugate(x[i]) * y[i];
            return ret;
        }

        public Complex inner(vect x)
        {
            // The instance form conjugates this, not the argument.
            return inner(this, x);
        }

        public static vect outer(vect x, vect y)
        {
            // This is the cross product. For example, (1,0,0)×(0,1,0) gives (0,0,1).
            if (x.dim != 3) throw new materr(materr.ThreeDimensionOnly);
            if (y.dim != 3) throw new materr(materr.ThreeDimensionOnly);
            return new vect(3) {
                [0] = x[1] * y[2] - x[2] * y[1],
                [1] = x[2] * y[0] - x[0] * y[2],
                [2] = x[0] * y[1] - x[1] * y[0]
            };
        }

        public vect outer(vect x)
        {
            // Operand order matters: a.outer(b) equals −b.outer(a).
            return outer(this, x);
        }



    }


}
