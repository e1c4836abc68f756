using System;
using System.Numerics;

namespace NuCalc
{
    [Serializable]
    public class matrix
    {
        Complex[,] elem;

        public int row_size { get { return elem.GetLength(0); } }
        public int col_size { get { return elem.GetLength(1); } }

        public Complex this[int row, int col]
        {
            get { return this.elem[row, col]; }
            set { this.elem[row, col] = value; }
        }

        /// <summary>
        /// A zero matrix, or with identity the unit matrix (ones on the diagonal).
        /// </summary>
        public matrix(int rows, int cols, bool identity)
        {
            this.elem = new Complex[rows, cols];
            if (identity)
                for (int i = 0; i < Math.Min(rows, cols); ++i)
                    this.elem[i, i] = 1;
        }

        /// <summary>
        /// Adds v to column col element by element; v must have row_size elements.
        /// </summary>
        public void AddCol(int col, vect v)
        {
            if (v.dim != row_size) throw new materr(materr.SizeUnmatch);
            for (int i = 0; i < row_size; ++i)
                this.elem[i, col] += v[i];
        }
    }
}
