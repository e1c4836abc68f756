/*
 * Size pairs a row count with a column count, and its == and != compare both fields. Index is a
 * value-type pair holding a row and a column position.
 */
using System;

namespace NuCalc
{
    public class Size
    {
        public int row_size;
        public int col_size;

        public Size(int RowSize, int ColSize)
        {
            this.row_size = RowSize;
            this.col_size = ColSize;
        }

        public static bool operator ==(Size x, Size y)
        {
            if (x.row_size != y.row_size) return false;
            if (x.col_size != y.col_size) return false;
            return true;
        }
        public static bool operator !=(Size x, Size y)
        {
            // != is defined as the negation of ==, so the two operators cannot disagree.
            if (x == y) return false;
            else return true;
        }
    }

    public struct Index
    {
        public int row;
        public int col;

        public Index(int Row, int Column)
        {
            this.row = Row;
            this.col = Column;
        }

    }
}
