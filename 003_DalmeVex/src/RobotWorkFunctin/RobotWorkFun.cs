/*
 * Wraps a numeric robotics library inherited from RobotBasicFun so that C# callers can run inverse
 * and forward kinematics and joint-space trajectories using plain double arrays. Each solver
 * method first fetches the link model for a robot name from RobotWorkModel.Model. It then places
 * every pose component after the model as its own scalar MWNumericArray, calls the matching base
 * method for one output, and converts that output back. Overloads without a name use the LinkName
 * field set at construction, and the scalar-argument entry points only repack their values into
 * six-element arrays before delegating. Most results are rounded to four decimal places on the way
 * out. Depending on the method, a failure gives an empty list, a null, or an exception that
 * reaches the caller.
 */
using System;
using System.Collections.Generic;
using RobotBasic;

using RobotBasicFun = RobotBasic.RobotBasicFun;
using MathWorks.MATLAB.NET.Arrays;
using Newtonsoft.Json;
using System.Linq;

namespace RobotWorkFunctin
{
    /// <summary>
    /// Holds only a default robot name. The link models themselves live in RobotWorkModel.Model and
    /// are looked up again on every solver call.
    /// </summary>
    public class RobotWorkFun : RobotBasicFun
    {
        // link model name = linkName
        public string LinkName;

        /// <summary>
        /// An empty name falls back to the default "Robot", so LinkName is never left empty by this
        /// constructor.
        /// </summary>
        public RobotWorkFun(string robotName)
        {
            if(robotName.Length<1)
                LinkName= "Robot";
            else
                LinkName = robotName;
        }
        /// <summary>
        /// Uses the same default name that an empty-string argument would get.
        /// </summary>
        public RobotWorkFun()
        {
            LinkName = "Robot";
        }

        /// <summary>
        /// 六軸機器人逆向求解
        /// linkName:機器人模型名稱
        /// pt1:座標1_旋轉角度 [x,y,z,RX,RY,RZ]
        /// pt2:座標2_旋轉角度 [x,y,z,RX,RY,RZ]      
        /// stepCount:內插計算總數
        /// x,y,z = 相對基準座標之位置(m)
        /// RX,RY,RZ=第N軸旋轉角度
        /// 旋轉角度計算為:RX*RY*RZ
        /// 請按先後順序填入陣列中
        /// 回傳:內插值List構成之陣列
        /// </summary>
        public List<double[]> ikine6s_P2(double[] pt1, double[] pt2, int stepCount)
        {
            // Delegates with the constructor-chosen LinkName. The named overload does the work and
            // returns an empty list rather than null on failure.
            string linkName = LinkName;
            return ikine6s_P2(linkName, pt1, pt2, stepCount);
        }

        /// <summary>
        /// 六軸機器人逆向求解
        /// linkName:機器人模型名稱
        /// pt1:座標1_旋轉角度 [x,y,z,RX,RY,RZ]
        /// pt2:座標2_旋轉角度 [x,y,z,RX,RY,RZ]
        /// pt3:座標3_旋轉角度 [x,y,z,RX,RY,RZ]
        /// pt4:座標4_旋轉角度 [x,y,z,RX,RY,RZ]
        /// stepCount:內插計算總數
        /// x,y,z = 相對基準座標之位置(m)
        /// RX,RY,RZ=第N軸旋轉角度
        /// 旋轉角度計算為:RX*RY*RZ
        /// 請按先後順序填入陣列中
        /// 回傳:內插值List構成之陣列
        /// </summary>
        public List<double[]> ikine6s_P2_BT(double[] pt1, double[] pt2, double[] pt3, double[] pt4, int stepCount)
        {
            // Delegates with LinkName to the four-pose overload, which has the same
            // empty-list-on-failure behaviour.
            string linkName = LinkName;
            return ikine6s_P2_BT(linkName, pt1, pt2, pt3, pt4, stepCount);
        }
        
        /// <summary>
        /// ikine6s_P2 : Position and Postion
        /// </summary>
        public List<double[]> ikine6s_P2(string linkName, double[] pt1, double[]pt2,int stepCount)
        {
            List<double[]> Jarrys = new List<double[]>();
            // The model lookup and its cast sit outside the try block, so any exception they raise
            // reaches the caller instead of producing an empty list.
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            // Each pose must have at least six entries. Indices 0 to 5 are read as x, y, z, RX,
            // RY, RZ and passed as separate scalars, giving 1 + 6 + 6 + 1 = 14 inputs. A shorter
            // array throws IndexOutOfRangeException here, outside the try.
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5],
            (MWNumericArray)pt2[0], (MWNumericArray)pt2[1], (MWNumericArray)pt2[2], (MWNumericArray)pt2[3], (MWNumericArray)pt2[4], (MWNumericArray)pt2[5],
            (MWNumericArray)stepCount };
            try
            {
                // The leading 1 asks the base function for exactly one output, which it writes
                // into argsout[0].
                base.ikine6s_P2(1, ref argsout, argsin);
                // Each row of the output matrix becomes one double[] rounded to four places. For
                // example, a 50×6 result gives a list of 50 arrays of 6 values each.
                Jarrys = MWNumericArrayToList((MWNumericArray)argsout[0]);
            }
            catch
            {
            }

            // If anything inside the try fails, Jarrys is still the empty list created at the
            // start, so callers should test Count rather than null.
            return Jarrys;
        }

        /// <summary>
        /// ikine6s_P2_BT : Position and Postion
        /// </summary>
        public List<double[]> ikine6s_P2_BT(string linkName, double[] pt1, double[] pt2, double[] pt3,double[] pt4, int stepCount)
        {
            List<double[]> Jarrys = new List<double[]>();
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            // Four poses plus the model and step count give 1 + 4×6 + 1 = 26 scalar inputs, in the
            // order model, pt1, pt2, pt3, pt4, stepCount.
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5],
            (MWNumericArray)pt2[0], (MWNumericArray)pt2[1], (MWNumericArray)pt2[2], (MWNumericArray)pt2[3], (MWNumericArray)pt2[4], (MWNumericArray)pt2[5],
            (MWNumericArray)pt3[0], (MWNumericArray)pt3[1], (MWNumericArray)pt3[2], (MWNumericArray)pt3[3], (MWNumericArray)pt3[4], (MWNumericArray)pt3[5],
            (MWNumericArray)pt4[0], (MWNumericArray)pt4[1], (MWNumericArray)pt4[2], (MWNumericArray)pt4[3], (MWNumericArray)pt4[4], (MWNumericArray)pt4[5],
            (MWNumericArray)stepCount };
            try
            {
                
                base.ikine6s_P2_BT(1, ref argsout, argsin);
                Jarrys = MWNumericArrayToList((MWNumericArray)argsout[0]);
            }
            catch
            {
            }

            return Jarrys;
        }

        /// <summary>
        /// Makes the same base call as the list version of ikine6s_P2 but returns the raw output
        /// matrix. No rounding is applied, and a failure yields null instead of an empty list.
        /// </summary>
        public MWNumericArray ikine6s_P2_MWNumericArray(string linkName, double[] pt1, double[] pt2, int stepCount)
        {
            MWNumericArray Jarrys = null;
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5],
            (MWNumericArray)pt2[0], (MWNumericArray)pt2[1], (MWNumericArray)pt2[2], (MWNumericArray)pt2[3], (MWNumericArray)pt2[4], (MWNumericArray)pt2[5],
            (MWNumericArray)stepCount };
            try
            {
                base.ikine6s_P2(1, ref argsout, argsin);
                Jarrys = (MWNumericArray)argsout[0];
                //　值將無須進行取浮點小數位!!
            }
            catch
            {
            }

            return Jarrys;
        }

        /// <summary>
        /// Repeats the body of the named MWNumericArray overload with LinkName inline instead of
        /// delegating to it, so any change to one must be copied to the other.
        /// </summary>
        public MWNumericArray ikine6s_P2_MWNumericArray(double[] pt1, double[] pt2, int stepCount)
        {
            MWNumericArray Jarrys = null;
            string linkName = LinkName;
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5],
            (MWNumericArray)pt2[0], (MWNumericArray)pt2[1], (MWNumericArray)pt2[2], (MWNumericArray)pt2[3], (MWNumericArray)pt2[4], (MWNumericArray)pt2[5],
            (MWNumericArray)stepCount };
            try
            {
                base.ikine6s_P2(1, ref argsout, argsin);
                Jarrys = (MWNumericArray)argsout[0];
                //　值將無須進行取浮點小數位!!
            }
            catch (Exception)
            {
            }

            return Jarrys;
        }

        /// <summary>
        /// Delegates with LinkName to the ikine_* solvers, which call different base functions from
        /// the ikine6s_* ones.
        /// </summary>
        public List<double[]> ikine_P2_BT(double[] pt1, double[] pt2, double[] pt3, double[] pt4, int stepCount)
        {
            string linkName = LinkName;
            return ikine_P2_BT(linkName, pt1, pt2, pt3, pt4, stepCount);
        }
        public List<double[]> ikine_P2(double[] pt1, double[] pt2, int stepCount)
        {            
            string linkName = LinkName;
            return ikine_P2(linkName, pt1, pt2, stepCount);
        }
        /// <summary>
        /// Uses the same 14-input packing and empty-list-on-failure behaviour as ikine6s_P2, but
        /// calls base.ikine_P2.
        /// </summary>
        public List<double[]> ikine_P2(string linkName, double[] pt1, double[] pt2, int stepCount)
        {
            List<double[]> Jarrys = new List<double[]>();            
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5],
            (MWNumericArray)pt2[0], (MWNumericArray)pt2[1], (MWNumericArray)pt2[2], (MWNumericArray)pt2[3], (MWNumericArray)pt2[4], (MWNumericArray)pt2[5],
            (MWNumericArray)stepCount };
            try
            {
                base.ikine_P2(1, ref argsout, argsin);
                Jarrys = MWNumericArrayToList((MWNumericArray)argsout[0]);
            }
            catch
            {
            }

            return Jarrys;
        }

        /// <summary>
        /// Uses the same 26-input layout as ikine6s_P2_BT, but calls base.ikine_P2_BT.
        /// </summary>
        public List<double[]> ikine_P2_BT(string linkName, double[] pt1, double[] pt2, double[] pt3, double[] pt4, int stepCount)
        {
            List<double[]> Jarrys = new List<double[]>();
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5],
            (MWNumericArray)pt2[0], (MWNumericArray)pt2[1], (MWNumericArray)pt2[2], (MWNumericArray)pt2[3], (MWNumericArray)pt2[4], (MWNumericArray)pt2[5],
            (MWNumericArray)pt3[0], (MWNumericArray)pt3[1], (MWNumericArray)pt3[2], (MWNumericArray)pt3[3], (MWNumericArray)pt3[4], (MWNumericArray)pt3[5],
            (MWNumericArray)pt4[0], (MWNumericArray)pt4[1], (MWNumericArray)pt4[2], (MWNumericArray)pt4[3], (MWNumericArray)pt4[4], (MWNumericArray)pt4[5],
            (MWNumericArray)stepCount };
            try
            {
                base.ikine_P2_BT(1, ref argsout, argsin);
                Jarrys = MWNumericArrayToList((MWNumericArray)argsout[0]);
                
            }
            catch
            {
            }
            return Jarrys;
        }        
        public double[] ikine_R6(double[] pt1)
        {
            string linkName = LinkName;
            return ikine_R6(linkName, pt1);
        }
        /// <summary>
        /// The short overload always passes 1 as the final mdh argument. Call the named overload to
        /// pass another value.
        /// </summary>
        public double[] ikine_R6_BT(double[] pt1, double[] pt3, double[] pt4)
        {
            string linkName = LinkName;
            return ikine_R6_BT(linkName, pt1, pt3, pt4,1);
        }
        /// <summary>
        /// Works purely in joint space. No link model is fetched, and j1 and j2 are each converted
        /// whole into one numeric array rather than split into scalars, so their lengths are not
        /// checked here.
        /// </summary>
        public List<double[]> jtraj_R(double[] j1,double[] j2,int stepCount)
        {
            List<double[]> Jarrys = new List<double[]>();           
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] {
                (MWNumericArray)j1,
                (MWNumericArray)j2,
                (MWNumericArray)stepCount };
            try
            {
                base.jtraj_R(1, ref argsout, argsin);
                // Returns one rounded joint vector per row of the base output. On failure the list
                // stays empty.
                Jarrys = MWNumericArrayToList((MWNumericArray)argsout[0]);
            }
            catch
            {
            }

            return Jarrys;
        }
        /// <summary>
        /// ikine_R6 : Position and Postion
        /// </summary>
        public double[] ikine_R6(string linkName,double[] pt1)
        {
            // Null is the result when the call or conversion fails, so a caller can tell it apart
            // from a genuine all-zero joint solution.
            double[] Jarrys = new double[6];           
            // Seven inputs: the model followed by the six components of pt1.
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5] };
            try
            {
                base.ikine_R6(1, ref argsout, argsin);
                // ToVector flattens the real part of the output into a one-dimensional
                // System.Array, which is then cast to double[]. If the element type differs, the
                // cast throws and the method returns null through the catch.
                System.Array vals = (System.Array)((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
                Jarrys =(double[]) vals;
                // Rounds to four decimals in place. For example, 1.570796 becomes 1.5708.
                Jarrys = JRound(Jarrys);
            }
            catch
            { Jarrys = null; }
            return Jarrys;
        }
        
        /// <summary>
        /// ikine_R6_BT : Position and Postion
        /// </summary>
        public double[] ikine_R6_BT(string linkName, double[] pt1, double[] pt3, double[] pt4,int mdh)
        {
            // On failure null is returned.
            double[] Jarrys = new double[6];
            // As in ikine_R6, the lookup and the pose indexing happen before the try, so they
            // throw to the caller instead of producing null.
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            // The three poses come first and the mdh value goes last as a scalar: 1 + 18 + 1 = 20
            // inputs.
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5],
            (MWNumericArray)pt3[0], (MWNumericArray)pt3[1], (MWNumericArray)pt3[2], (MWNumericArray)pt3[3], (MWNumericArray)pt3[4], (MWNumericArray)pt3[5],
            (MWNumericArray)pt4[0], (MWNumericArray)pt4[1], (MWNumericArray)pt4[2], (MWNumericArray)pt4[3], (MWNumericArray)pt4[4], (MWNumericArray)pt4[5],
            (MWNumericArray)mdh };
            try
            {
                base.ikine_R6_BT(1, ref argsout, argsin);
                System.Array vals = (System.Array)((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
                Jarrys =(double[]) vals;
                Jarrys = JRound(Jarrys);
            }
            catch
            { Jarrys = null; }
            return Jarrys;
        }
        /// <summary>
        /// Delegates with LinkName to ikine6s_R6.
        /// </summary>
        public double[] ikine6s_R6(double[] pt1)
        {
            string linkName = LinkName;
            return ikine6s_R6(linkName,pt1);
        }
        /// <summary>
        /// Like ikine_R6_BT's short form, this fixes mdh at 1.
        /// </summary>
        public double[] ikine6s_R6_BT(double[] pt1, double[] pt3, double[] pt4)
        {
            string linkName = LinkName;
            return ikine6s_R6_BT(linkName, pt1, pt3, pt4,1);
        }
        /// <summary>
        /// ikine6s_R6 : Position and Postion
        /// This function only for 6-axis industrial robot
        /// </summary>
        public double[] ikine6s_R6(string linkName, double[] pt1)
        {
            // Follows the same flow as ikine_R6 but calls base.ikine6s_R6. InverseKinematics
            // routes here.
            double[] Jarrys = new double[6];
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5] };
            try
            {
                base.ikine6s_R6(1, ref argsout, argsin);
                System.Array vals = (System.Array)((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
                Jarrys = (double[])vals;
                Jarrys = JRound(Jarrys);
            }
            catch
            { Jarrys = null; }
            return Jarrys;
        }
        /// <summary>
        /// ikine6s_R6_BT : Position and Postion
        /// This function only for 6-axis industrial robot
        /// </summary>
        public double[] ikine6s_R6_BT(string linkName, double[] pt1, double[] pt3, double[] pt4,int mdh)
        {
            // Follows the same 20-input flow as ikine_R6_BT but calls base.ikine6s_R6_BT.
            double[] Jarrys = new double[6];
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)pt1[0], (MWNumericArray)pt1[1], (MWNumericArray)pt1[2], (MWNumericArray)pt1[3], (MWNumericArray)pt1[4], (MWNumericArray)pt1[5],
            (MWNumericArray)pt3[0], (MWNumericArray)pt3[1], (MWNumericArray)pt3[2], (MWNumericArray)pt3[3], (MWNumericArray)pt3[4], (MWNumericArray)pt3[5],
            (MWNumericArray)pt4[0], (MWNumericArray)pt4[1], (MWNumericArray)pt4[2], (MWNumericArray)pt4[3], (MWNumericArray)pt4[4], (MWNumericArray)pt4[5],
            (MWNumericArray)mdh };
            try
            {
                base.ikine6s_R6_BT(1, ref argsout, argsin);
                System.Array vals = (System.Array)((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
                Jarrys = (double[])vals;
                Jarrys = JRound(Jarrys);
            }
            catch
            { Jarrys = null; }
            return Jarrys;
        }
        /// <summary>
        /// Delegates with LinkName to the position-only forward solver.
        /// </summary>
        public double[] fkine_R1(double[] J)
        {
            string linkName = LinkName;
            return fkine_R1(linkName, J);
        }
        public double[] fkine_R1_BT(double[] J, double[] pt3, double[] pt4)
        {
            string linkName = LinkName;
            return fkine_R1_BT(linkName, J, pt3, pt4);
        }

        /// <summary>
        /// Unlike the inverse wrappers, nothing here is inside try/catch, so a failure in the
        /// lookup, the base call or the conversion propagates to the caller. J is passed whole as a
        /// single numeric array.
        /// </summary>
        public double[] fkine_R1(string linkName, double[] J)
        {
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)J};
            double[] Jarrys = new double[6];          
            double[,] Ur2;
            base.fkine_R1(1, ref argsout, argsin);
            System.Array vals = (System.Array)((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
            // TRound copies the output into a two-dimensional array rounded to four places. It
            // needs at least three rows and four columns for the reads below.
            Ur2 = (double[,])TRound((MWNumericArray)argsout[0]);
            // Copies rows 0 to 2 of column 3 into the first three slots and leaves slots 3 to 5 at
            // 0, so only x, y, z are returned. For example, a column 3 of 0.4, 0.0, 0.3, 1 gives
            // [0.4, 0, 0.3, 0, 0, 0].
            Jarrys[0] = Ur2[0, 3];
            Jarrys[1] = Ur2[1, 3];
            Jarrys[2] = Ur2[2, 3];            
            Jarrys = JRound(Jarrys);
            return Jarrys;
        }


        /// <summary>
        /// Works like fkine_R1 with two six-element poses appended as scalars after the whole joint
        /// vector: 1 + 1 + 12 = 14 inputs. It also has no try/catch.
        /// </summary>
        public double[] fkine_R1_BT(string linkName, double[] J, double[] pt3, double[] pt4 )
        {
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
            MWArray[] argsout = new MWArray[1];
            MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)J,
            (MWNumericArray)pt3[0], (MWNumericArray)pt3[1], (MWNumericArray)pt3[2], (MWNumericArray)pt3[3], (MWNumericArray)pt3[4], (MWNumericArray)pt3[5],
            (MWNumericArray)pt4[0], (MWNumericArray)pt4[1], (MWNumericArray)pt4[2], (MWNumericArray)pt4[3], (MWNumericArray)pt4[4], (MWNumericArray)pt4[5]
            };
            double[] Jarrys = new double[6];
            double[,] Ur2;
            base.fkine_R1_BT(1, ref argsout, argsin);
            System.Array vals = (System.Array)((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
            Ur2 = (double[,])TRound((MWNumericArray)argsout[0]);
            // Gives the same position-only result as fkine_R1, with slots 3 to 5 left at 0.
            Jarrys[0] = Ur2[0, 3];
            Jarrys[1] = Ur2[1, 3];
            Jarrys[2] = Ur2[2, 3];
            Jarrys = JRound(Jarrys); 
            return Jarrys;
        }
        /// <summary>
        /// Delegates with LinkName to the scalar-argument forward solver.
        /// </summary>
        public double[] ForwardKinematics(double j1, double j2, double j3, double j4, double j5, double j6)
        {
            string linkName = LinkName;
            return ForwardKinematics(linkName, j1, j2, j3, j4, j5, j6);
        }
        public double[] ForwardKinematics_BT(double j1, double j2, double j3, double j4, double j5, double j6,double px3, double py3, double pz3, double r3, double p3, double y3,
            double px4, double py4, double pz4, double r4, double p4, double y4)
        {
            string linkName = LinkName;
            
            return ForwardKinematics_BT(linkName, j1, j2, j3, j4, j5, j6,px3, py3, pz3, r3, p3, y3,
                px4, py4, pz4, r4, p4, y4);
        }
        /// <summary>
        /// Packs j1 to j6 into an array in order and returns fkine_R1's position-only six-element
        /// result.
        /// </summary>
        public double[] ForwardKinematics(string linkName, double j1, double j2, double j3, double j4, double j5, double j6)
        {
            double[] J = new double[6];
            J[0] = j1;
            J[1] = j2;
            J[2] = j3;
            J[3] = j4;
            J[4] = j5;
            J[5] = j6;
            return fkine_R1(linkName,J);
        }
        /// <summary>
        /// Builds J, pt3 and pt4 from the scalar arguments, the poses each in px, py, pz, r, p, y
        /// order, then forwards to fkine_R1_BT.
        /// </summary>
        public double[] ForwardKinematics_BT(string linkName, double j1, double j2, double j3, double j4, double j5, double j6,double px3, double py3, double pz3, double r3, double p3, double y3,
            double px4, double py4, double pz4, double r4, double p4, double y4)
        {
            double[] J = new double[6];
            J[0] = j1;
            J[1] = j2;
            J[2] = j3;
            J[3] = j4;
            J[4] = j5;
            J[5] = j6;

            double[] pt3 = new double[6];
            double[] pt4 = new double[6];
            pt3[0] = px3;
            pt3[1] = py3;
            pt3[2] = pz3;
            pt3[3] = r3;
            pt3[4] = p3;
            pt3[5] = y3;

            pt4[0] = px4;
            pt4[1] = py4;
            pt4[2] = pz4;
            pt4[3] = r4;
            pt4[4] = p4;
            pt4[5] = y4;
            return fkine_R1_BT(linkName, J, pt3, pt4);
        }
        /// <summary>
        /// Delegates with LinkName.
        /// </summary>
        public double[] InverseKinematics(double px, double py, double pz, double r, double p, double y)
        {
            string linkName = LinkName;
            return InverseKinematics(linkName, px, py, pz, r, p, y);            
        }
        public double[] InverseKinematics_BT(double px, double py, double pz, double r, double p, double y,
            double px3, double py3, double pz3, double r3, double p3, double y3,
            double px4, double py4, double pz4, double r4, double p4, double y4)
        {
            string linkName = LinkName;
            return InverseKinematics_BT(linkName, px, py, pz, r, p, y, px3, py3, pz3, r3, p3, y3,
                 px4, py4, pz4, r4, p4, y4);
        }
        /// <summary>
        /// Routes to ikine6s_R6, not ikine_R6. The result is null on failure and otherwise the
        /// rounded joint vector.
        /// </summary>
        public double[] InverseKinematics(string linkName, double px, double py, double pz, double r, double p, double y)
        {
            double[] pt1 = new double[6];
            pt1[0] = px;
            pt1[1] = py;
            pt1[2] = pz;
            pt1[3] = r;
            pt1[4] = p;
            pt1[5] = y;
            return ikine6s_R6(linkName, pt1);            
        }
        /// <summary>
        /// Packs the three poses in x, y, z, r, p, y order and forwards to ikine6s_R6_BT with mdh
        /// fixed at 1.
        /// </summary>
        public double[] InverseKinematics_BT(string linkName, double px, double py, double pz, double r, double p, double y,
            double px3, double py3, double pz3, double r3, double p3, double y3,
            double px4, double py4, double pz4, double r4, double p4, double y4)
        {
            double[] pt1 = new double[6];
            double[] pt3 = new double[6];
            double[] pt4 = new double[6];
            pt1[0] = px;
            pt1[1] = py;
            pt1[2] = pz;
            pt1[3] = r;
            pt1[4] = p;
            pt1[5] = y;
            pt3[0] = px3;
            pt3[1] = py3;
            pt3[2] = pz3;
            pt3[3] = r3;
            pt3[4] = p3;
            pt3[5] = y3;
            pt4[0] = px4;
            pt4[1] = py4;
            pt4[2] = pz4;
            pt4[3] = r4;
            pt4[4] = p4;
            pt4[5] = y4;
            return ikine6s_R6_BT(linkName, pt1, pt3, pt4, 1);
            
        }

        public void teach()
        {
            string linkName = LinkName;
            teach(linkName);
        }
        public void teach(string linkName)
        {
            MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
        }
        public void plot(MWNumericArray Q)
        {
            string linkName = LinkName;
            plot(linkName, Q);
        }
        public void plot(string linkName, MWNumericArray Q)
        {
            try
            {
                MWNumericArray curLink = (MWNumericArray)RobotWorkModel.Model.GetRobotLinks(linkName);
                MWArray[] argsout = new MWArray[1];
                MWArray[] argsin = new MWArray[] { curLink, (MWNumericArray)Q };
            }
            catch { }
        }
        /// <summary>
        /// Delegates with LinkName.
        /// </summary>
        public void plot (List<double[]> listGrop)
        {
            string linkName = LinkName;
            plot(linkName, listGrop);
        }
        /// <summary>
        /// The list is converted to a matrix first, so an empty list throws inside
        /// ListToMWNumericArray before anything else runs.
        /// </summary>
        public void plot(string linkName, List<double[]> listGrop)
        {
            MWNumericArray Q=ListToMWNumericArray(listGrop);
            plot(linkName, Q);
        }
        /// <summary>
        /// Rounds every element to four decimals in place and returns the same array instance, so
        /// the caller's array is changed as well. For example, 0.123456 becomes 0.1235.
        /// </summary>
        public double[] JRound(double[] J)
        {
            for (int idx = 0; idx < J.Length; ++idx)
            {
                J[idx] = Math.Round((double)J[idx], 4);
            }
            return J;
        }
        /// <summary>
        /// ToArray copies the numeric output into a new managed array. The cast assumes a
        /// two-dimensional double result and throws otherwise, and the rounding then changes only
        /// that copy.
        /// </summary>
        public double[,] TRound(MWNumericArray argsout)
        {
            double[,] UR2=(double[,])( (MWArray)  (MWNumericArray)argsout).ToArray();
            int rows = UR2.GetLength(0);
            int columns = UR2.GetLength(1);            
            for (int y = 0; y < rows; ++y)
            {
                for (int x = 0; x < columns; ++x)
                {
                    UR2[y, x] = Math.Round((double)UR2[y, x], 4);
                }
            }
            return UR2;
        }
        /// <summary>
        /// The row count comes from the list, and the column count from its first row only. An
        /// empty list throws ArgumentOutOfRangeException, and a shorter later row throws
        /// IndexOutOfRangeException. Extra entries in a longer row are dropped. For example, three
        /// rows of six values become a 3×6 matrix.
        /// </summary>
        MWNumericArray ListToMWNumericArray(List<double[]> listGrop)
        {
            int count = listGrop.Count;
            int len = listGrop[0].Length;
            double[,] UR2 = new double[count, len];
            for (int y = 0; y < count; ++y)
            {
                for (int x = 0; x < len; ++x)
                {
                    UR2[y, x] = Math.Round((double)listGrop[y][x], 4);
                }
            }
            // The implicit double[,] conversion builds a numeric matrix with the same row and
            // column counts.
            MWNumericArray Q= (MWNumericArray)UR2;
            return Q;
        }
        /// <summary>
        /// Reverses ListToMWNumericArray. Each matrix row becomes a new double[] of the column
        /// count, rounded to four places and added in row order, so the list's index matches the
        /// row index.
        /// </summary>
        List<double[]> MWNumericArrayToList(MWNumericArray argsout)
        {
            List<double[]> listGrop = new List<double[]>();
            // Assumes a two-dimensional double result. A vector output also arrives as a 2D
            // matrix, giving either one row or one value per row.
            double[,] UR2 = (double[,])((MWArray)(MWNumericArray)argsout).ToArray();
            int rows = UR2.GetLength(0);
            int columns = UR2.GetLength(1);
            for (int y = 0; y < rows; ++y)
            {
                double[] TpArray = new double[columns];
                for (int x = 0; x < columns; ++x)
                {
                    TpArray[x] = Math.Round((double)UR2[y, x], 4);
                }
                listGrop.Add(TpArray);
            }
            return listGrop;
        }

    }
       
}
