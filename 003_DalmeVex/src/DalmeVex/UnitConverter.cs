/*
 * Converts between metres and millimetres and between degrees and radians, and rounds each result
 * to a fixed number of decimals. It also reorders six-element pose arrays from three.js axes into
 * two Matlab axis layouts. Each unit conversion has object, string and double overloads that
 * differ only in how the input becomes a double. The array helpers parse string or object arrays
 * into the fixed six-slot form that the pose methods index.
 */
using System;

namespace DalmeVex
{
    /// <summary>
    /// 单位转换
    /// </summary>
    public class UnitConverter
    {
        public static double MToMM(object M)
        {
            return Math.Round(Convert.ToDouble(M.ToString()) * 1000, 2);
        }

        public static double MMToM(object MM)
        {
            // The result is rounded to 5 decimals, so 1234.567 mm gives 1.23457 m.
            return Math.Round(Convert.ToDouble(MM.ToString()) / 1000, 5);
        }

        public static double AngleToRad(object angle)
        {
            // For example, 90 gives 1.5708 once π/2 is rounded to 5 decimals.
            return Math.Round(Convert.ToDouble(angle.ToString()) * Math.PI / 180, 5);
        }

        public static double RadToAngle(object rad)
        {
            // Rounding can leave drift on a round trip: 1.5708 gives 90.00021, not 90.
            return Math.Round(Convert.ToDouble(rad.ToString()) * 180 / Math.PI, 5);
        }

        public static double MToMM(string M)
        {
            return Math.Round(Convert.ToDouble(M) * 1000, 2);
        }

        public static double MMToM(string MM)
        {
            return Math.Round(Convert.ToDouble(MM) / 1000, 5);
        }

        public static double AngleToRad(string angle)
        {
            return Math.Round(Convert.ToDouble(angle) * Math.PI / 180, 5);
        }

        public static double RadToAngle(string rad)
        {
            return Math.Round(Convert.ToDouble(rad) * 180 / Math.PI, 5);
        }

        public static double MToMM(double M)
        {
            return Math.Round(M * 1000, 2);
        }

        public static double MMToM(double MM)
        {
            return Math.Round(MM / 1000, 5);
        }

        public static double AngleToRad(double angle)
        {
            return Math.Round(angle * Math.PI / 180, 5);
        }

        public static double RadToAngle(double rad)
        {
            return Math.Round(rad * 180 / Math.PI, 5);
        }

        /// <summary>
        /// threejs指令转换成Matlab标准的Y_Z方向
        /// </summary>
        /// <param name="threePosition"></param>
        /// <returns></returns>
        public static double[] ThreeJsToMatlab__Y_Z(double[] threePosition)
        {
            var description = new double[6];
            description[0] = threePosition[0];
            // The output is (x, -z, y, rx, ry, rz), so (1,2,3,a,b,c) gives (1,-3,2,a,b,c) and the
            // rotations pass through unchanged; the input needs at least six elements.
            description[1] = threePosition[2] * -1;
            description[2] = threePosition[1];
            description[3] = threePosition[3];
            description[4] = threePosition[4];
            description[5] = threePosition[5];
            return description;
        }

        /// <summary>
        /// threejs指令转换成Matlab标准的Z_X方向
        /// </summary>
        /// <param name="threePosition"></param>
        /// <returns></returns>
        public static double[] ThreeJsToMatlab(double[] threePosition)
        {
            var description = new double[6];
            // Positions and rotations are shifted in the same order without any sign change, so
            // (1,2,3,a,b,c) gives (3,1,2,c,a,b).
            description[0] = threePosition[2];
            description[1] = threePosition[0];
            description[2] = threePosition[1];
            description[3] = threePosition[5];
            description[4] = threePosition[3];
            description[5] = threePosition[4];
            return description;
        }

        /// <summary>
        /// string[] 转double[]
        /// </summary>
        /// <param name="arrayStr"></param>
        /// <returns></returns>
        public static double[] StringArrayToDoubleArray(string[] arrayStr)
        {
            // The result is always six long: shorter input leaves trailing zeros, and longer input
            // throws IndexOutOfRangeException at index 6.
            double[] arrayDouble = new double[6];
            for (int i = 0; i < arrayStr.Length; i++)
            {
                arrayDouble[i] = Convert.ToDouble(arrayStr[i]);
            }
            return arrayDouble;
        }

        /// <summary>
        /// object[] 转double[]
        /// </summary>
        /// <param name="arrayObj"></param>
        /// <returns></returns>
        public static double[] ObjectArrayToDoubleArray(object[] arrayObj)
        {
            double[] arrayDouble = new double[6];
            for (int i = 0; i < arrayObj.Length; i++)
            {
                // A null element throws on ToString, and this method has the same six-slot limit
                // as the string version.
                arrayDouble[i] = Convert.ToDouble(arrayObj[i].ToString());
            }
            return arrayDouble;
        }

    }
}
