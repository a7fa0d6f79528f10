// Stand-in for MATLAB's runtime arrays (MathWorks.MATLAB.NET.Arrays), which can't be had: a
// plain numeric matrix of doubles kept in column order, with the casts and reads the callers use.
using System;

namespace MathWorks.MATLAB.NET.Arrays
{
    public enum MWArrayComponent
    {
        Real
    }

    public abstract class MWArray
    {
        public abstract Array ToArray();
    }

    public class MWNumericArray : MWArray
    {
        private readonly double[] values;

        public int Rows { get; }
        public int Columns { get; }

        public MWNumericArray(int rows, int columns, double[] columnOrderValues)
        {
            if (columnOrderValues.Length != rows * columns)
                throw new ArgumentException("expected " + rows * columns + " values, got " + columnOrderValues.Length);
            Rows = rows;
            Columns = columns;
            values = (double[])columnOrderValues.Clone();
        }

        public static implicit operator MWNumericArray(double value)
        {
            return new MWNumericArray(1, 1, new[] { value });
        }

        public static implicit operator MWNumericArray(int value)
        {
            return new MWNumericArray(1, 1, new[] { (double)value });
        }

        public static implicit operator MWNumericArray(double[] row)
        {
            return new MWNumericArray(1, row.Length, row);
        }

        public static implicit operator MWNumericArray(double[,] matrix)
        {
            int rows = matrix.GetLength(0), columns = matrix.GetLength(1);
            double[] v = new double[rows * columns];
            for (int c = 0; c < columns; c++)
                for (int r = 0; r < rows; r++)
                    v[c * rows + r] = matrix[r, c];
            return new MWNumericArray(rows, columns, v);
        }

        public static explicit operator MWNumericArray(Array array)
        {
            if (array is double[,] matrix) return matrix;
            if (array is double[] row) return row;
            throw new InvalidCastException("only double[] and double[,] convert");
        }

        /// <summary>
        /// Indices start at 0 here and give a double. MATLAB's MWNumericArray indexer is one-based
        /// and returns an array, not a double.
        /// </summary>
        public double this[int row, int column]
        {
            get { return values[column * Rows + row]; }
        }

        public Array ToVector(MWArrayComponent component)
        {
            return (double[])values.Clone();
        }

        public override Array ToArray()
        {
            double[,] matrix = new double[Rows, Columns];
            for (int c = 0; c < Columns; c++)
                for (int r = 0; r < Rows; r++)
                    matrix[r, c] = values[c * Rows + r];
            return matrix;
        }
    }
}
