// Stand-in for the compiled MATLAB robot routines (RobotBasic, RobotWorkModel), which can't be
// had. It solves no kinematics: each routine gives back an array of the shape its callers read,
// worked out from its inputs in the plainest way (a pose read back as joints, joints plus the base
// frame as a pose, a straight line of steps between two poses).
using System;
using MathWorks.MATLAB.NET.Arrays;

namespace RobotBasic
{
    public class RobotBasicFun
    {
        private static double At(MWArray[] argsin, int index)
        {
            return ((MWNumericArray)argsin[index])[0, 0];
        }

        private static double[] Six(MWArray[] argsin, int start)
        {
            double[] v = new double[6];
            for (int i = 0; i < 6; i++) v[i] = At(argsin, start + i);
            return v;
        }

        private static double[] Vector(MWArray array)
        {
            return (double[])((MWNumericArray)array).ToVector(MWArrayComponent.Real);
        }

        /// <summary>steps rows going in a straight line from a to b.</summary>
        private static MWNumericArray Line(double[] a, double[] b, int steps)
        {
            double[,] rows = new double[steps, a.Length];
            for (int s = 0; s < steps; s++)
                for (int i = 0; i < a.Length; i++)
                    rows[s, i] = steps == 1 ? b[i] : a[i] + (b[i] - a[i]) * s / (steps - 1);
            return rows;
        }

        /// <summary>Joints: the target pose's six values, argsin[1..6].</summary>
        public void ikine_R6_BT(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            argsout[0] = (MWNumericArray)Six(argsin, 1);
        }

        public void ikine_R6(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            ikine_R6_BT(nargout, ref argsout, argsin);
        }

        public void ikine6s_R6(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            ikine_R6_BT(nargout, ref argsout, argsin);
        }

        public void ikine6s_R6_BT(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            ikine_R6_BT(nargout, ref argsout, argsin);
        }

        /// <summary>
        /// Pose: the joint vector argsin[1] plus the base frame argsin[2..7], if given. Given with a
        /// trailing robot type (15 inputs) it is a 1x6 row; otherwise a 4x4 transform with the
        /// position in its last column.
        /// </summary>
        public void fkine_R1_BT(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            double[] j = Vector(argsin[1]);
            double[] b = argsin.Length > 2 ? Six(argsin, 2) : new double[6];
            double[] p = new double[6];
            for (int i = 0; i < 6; i++) p[i] = (i < j.Length ? j[i] : 0) + b[i];
            if (argsin.Length == 15)
                argsout[0] = (MWNumericArray)p;
            else
                argsout[0] = (MWNumericArray)new double[,] { { 1, 0, 0, p[0] }, { 0, 1, 0, p[1] }, { 0, 0, 1, p[2] }, { 0, 0, 0, 1 } };
        }

        public void fkine_R1(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            fkine_R1_BT(nargout, ref argsout, argsin);
        }

        /// <summary>Steps: stepCount (the last input) rows going in a straight line from argsin[1..6] to argsin[7..12].</summary>
        public void ikine_P2_BT(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            argsout[0] = Line(Six(argsin, 1), Six(argsin, 7), (int)At(argsin, argsin.Length - 1));
        }

        public void ikine6s_P2_BT(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            ikine_P2_BT(nargout, ref argsout, argsin);
        }

        public void ikine_P2(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            ikine_P2_BT(nargout, ref argsout, argsin);
        }

        public void ikine6s_P2(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            ikine_P2_BT(nargout, ref argsout, argsin);
        }

        /// <summary>Steps: stepCount (argsin[2]) rows going in a straight line from the joints argsin[0] to argsin[1].</summary>
        public void jtraj_R(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            argsout[0] = Line(Vector(argsin[0]), Vector(argsin[1]), (int)At(argsin, 2));
        }

        /// <summary>Drawing needs a plotting window, which is not here; the joints are handed back.</summary>
        public void plot_R_BT(int nargout, ref MWArray[] argsout, MWArray[] argsin)
        {
            argsout[0] = argsin[1];
        }
    }
}

namespace RobotWorkModel
{
    public static class Model
    {
        /// <summary>The link table of a robot: six rows of six zero parameters for any name.</summary>
        public static MWNumericArray GetRobotLinks(string linkName)
        {
            return new MWNumericArray(6, 6, new double[36]);
        }
    }
}
