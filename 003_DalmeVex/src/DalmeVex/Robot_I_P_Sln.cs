/*
 * Loads robot geometry and types from the database and forwards them, with caller-supplied poses
 * and a fixed starting joint set, to compiled MATLAB routines for inverse kinematics, forward
 * kinematics, path previews and plotting. The constructor must run before any other call: it
 * creates the shared solver object and fills the static maps. Those maps resolve a model code to a
 * robot model, and the robot model to its parameter matrix and type. Each solver result is copied
 * out of the MATLAB array and rounded to four decimals.
 */
using MathWorks.MATLAB.NET.Arrays;
using RobotBasic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static DalmeVex.SqlOperation;
using ModelBasic;

namespace DalmeVex
{
	/// <summary>
	/// 机器人逆解方程
	/// </summary>
	public class Robot_I_P_Sln
	{
		/// <summary>
		/// Geometry per robot model, loaded into static fields shared by all instances and
		/// filled by each constructor call.
		/// </summary>
		private static Dictionary<string, MWNumericArray> robotParams;

		private static Dictionary<string, int> robotTypes;

		private static Dictionary<int, string> modelRobotMap;

		private static RobotBasicFun robotFun;

		/// <summary>
		/// Set once in the constructor and sent as the last six joint inputs of every inverse and
		/// forward solver call.
		/// </summary>
		private double[] jointOld;

		static Robot_I_P_Sln()
		{
			robotParams = new Dictionary<string, MWNumericArray>();
			robotTypes = new Dictionary<string, int>();
			modelRobotMap = new Dictionary<int, string>();
			robotFun = null;
		}

		/// <summary>
		/// Each construction reloads from the database into the static dictionaries, replacing the
		/// entries that an earlier instance loaded.
		/// </summary>
		public Robot_I_P_Sln()
		{
			// Converts a fixed six-joint starting set through the unit converter, so that later
			// calls pass it in the units the solver expects.
			jointOld = UnitConverter.ThreeJsToMatlab(new double[] { 0.0, -0.6, 0.0, 0.0, 0.0, 0.0 });
			robotFun = new RobotBasicFun();
			IList<string> robotModels = SqlRobot.SelectRobotModelList();
			foreach (string robotModel in robotModels)
			{
				IList<double> parameters = new List<double>();
				DataTable robotInfo = SqlRobot.Select_RobotInfo(robotModel);
				for (int i = 0; i < robotInfo.Rows.Count; i++)
				{
					// Three of the six values in each row are angles, converted from degrees to
					// radians. For example, 90 becomes about 1.5708.
					double angle1 = Convert.ToDouble(robotInfo.Rows[i][StringResources.StringTable.jP07YDf6yv(9880)]) * Math.PI / 180.0;
					double length1 = Convert.ToDouble(robotInfo.Rows[i][StringResources.StringTable.jP07YDf6yv(9894)]);
					double length2 = Convert.ToDouble(robotInfo.Rows[i][StringResources.StringTable.jP07YDf6yv(9900)]);
					double angle2 = Convert.ToDouble(robotInfo.Rows[i][StringResources.StringTable.jP07YDf6yv(9906)]) * Math.PI / 180.0;
					double angle3 = Convert.ToDouble(robotInfo.Rows[i][StringResources.StringTable.jP07YDf6yv(9920)]) * Math.PI / 180.0;
					double angle4 = Convert.ToDouble(robotInfo.Rows[i][StringResources.StringTable.jP07YDf6yv(9936)]) * Math.PI / 180.0;
					// Rows with a negative second length are left out of the parameter list.
					if (length2 >= 0.0)
					{
						parameters.Add(angle1);
						parameters.Add(length1);
						parameters.Add(length2);
						parameters.Add(angle2);
						parameters.Add(angle3);
						parameters.Add(angle4);
					}
				}
				// The parameter list is shaped as a 6 by 6 matrix, which matches six kept rows of
				// six values each.
				robotParams[robotModel] = new MWNumericArray(6, 6, parameters.ToArray());
				// The robot type is read from the first row only, so a model with no info rows
				// throws here.
				int robotType = Convert.ToInt32(robotInfo.Rows[0][StringResources.StringTable.jP07YDf6yv(9964)]);
				robotTypes[robotModel] = robotType;
			}
			DataTable bindTable = SqlRobot.Select_ModelBindRobot();
			for (int i = 0; i < bindTable.Rows.Count; i++)
			{
				int modelCode = Convert.ToInt32(bindTable.Rows[i][StringResources.StringTable.jP07YDf6yv(5856)]);
				string robotModel = bindTable.Rows[i][StringResources.StringTable.jP07YDf6yv(9974)].ToString();
				// A model code listed twice keeps the robot model from its last row.
				modelRobotMap[modelCode] = robotModel;
			}
		}

		public double[] InverseKinematics_BT(int modelCode, double[] pt1, double[] pt3, out bool success)
		{
			// An unknown model code throws a KeyNotFoundException here, before the try block,
			// instead of returning with success false.
			string text = modelRobotMap[modelCode];
			double[] array = new double[6];
			double[] Jointold = jointOld;
			success = false;
			MWArray[] argsout = new MWArray[1];
			MWArray[] argsin = new MWArray[]
			{
				robotParams[text],
				(MWNumericArray)pt1[0],
				(MWNumericArray)pt1[1],
				(MWNumericArray)pt1[2],
				(MWNumericArray)pt1[3],
				(MWNumericArray)pt1[4],
				(MWNumericArray)pt1[5],
				(MWNumericArray)pt3[0],
				(MWNumericArray)pt3[1],
				(MWNumericArray)pt3[2],
				(MWNumericArray)pt3[3],
				(MWNumericArray)pt3[4],
				(MWNumericArray)pt3[5],
				(MWNumericArray)Jointold[0],
				(MWNumericArray)Jointold[1],
				(MWNumericArray)Jointold[2],
				(MWNumericArray)Jointold[3],
				(MWNumericArray)Jointold[4],
				(MWNumericArray)Jointold[5],
				(MWNumericArray)robotTypes[text]
			};
			// If the solver throws, the exception is dropped. The caller gets an array of six
			// zeros with success left false.
			try
			{
				robotFun.ikine_R6_BT(1, ref argsout, argsin);
				Array value = ((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
				array = JRound((double[])value);
				success = true;
			}
			catch (Exception)
			{
			}
			return array;
		}

		/// <summary>
		/// Unlike the overload taking a model code, this one has no success flag: a solver
		/// exception gives null.
		/// </summary>
		public double[] InverseKinematics_6s_BT(string robotModel, double[] pt1, double[] pt3)
		{
			double[] array = new double[6];
			double[] Jointold = jointOld;
			MWArray[] argsout = new MWArray[1];
			MWArray[] argsin = new MWArray[]
			{
				robotParams[robotModel],
				(MWNumericArray)pt1[0],
				(MWNumericArray)pt1[1],
				(MWNumericArray)pt1[2],
				(MWNumericArray)pt1[3],
				(MWNumericArray)pt1[4],
				(MWNumericArray)pt1[5],
				(MWNumericArray)pt3[0],
				(MWNumericArray)pt3[1],
				(MWNumericArray)pt3[2],
				(MWNumericArray)pt3[3],
				(MWNumericArray)pt3[4],
				(MWNumericArray)pt3[5],
				(MWNumericArray)Jointold[0],
				(MWNumericArray)Jointold[1],
				(MWNumericArray)Jointold[2],
				(MWNumericArray)Jointold[3],
				(MWNumericArray)Jointold[4],
				(MWNumericArray)Jointold[5],
				(MWNumericArray)robotTypes[robotModel]
			};
			try
			{
				robotFun.ikine6s_R6_BT(1, ref argsout, argsin);
				Array value = ((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
				array = (double[])value;
				array = JRound(array);
			}
			catch (Exception)
			{
				array = null;
			}
			return array;
		}

		/// <summary>
		/// Rounds in place to four decimals and returns the same array. Math.Round's default
		/// midpoint rule applies, so 0.123456 becomes 0.1235.
		/// </summary>
		public double[] JRound(double[] J)
		{
			for (int i = 0; i < J.Length; i++)
			{
				J[i] = Math.Round(J[i], 4);
			}
			return J;
		}

		/// <summary>
		/// Nothing here is wrapped in a try block, so a solver exception reaches the caller and
		/// success is never set to true.
		/// </summary>
		public double[] fkine_R1_BT(int modelCode, double[] J, double[] pt3, out bool success)
		{
			string text = modelRobotMap[modelCode];
			double[,] array2;
			double[] array = new double[6];
			double[] JointOld = jointOld;
			success = false;
			MWArray[] argsout = new MWArray[1];
			MWArray[] array3 = new MWArray[]
			{
				robotParams[text],
				(MWNumericArray)J,
				(MWNumericArray)pt3[0],
				(MWNumericArray)pt3[1],
				(MWNumericArray)pt3[2],
				(MWNumericArray)pt3[3],
				(MWNumericArray)pt3[4],
				(MWNumericArray)pt3[5],
				(MWNumericArray)JointOld[0],
				(MWNumericArray)JointOld[1],
				(MWNumericArray)JointOld[2],
				(MWNumericArray)JointOld[3],
				(MWNumericArray)JointOld[4],
				(MWNumericArray)JointOld[5],
				(MWNumericArray)robotTypes[text]
			};
			robotFun.fkine_R1_BT(1, ref argsout, array3);
			Array value = ((MWNumericArray)argsout[0]).ToVector(MWArrayComponent.Real);
			array2 = TRound((MWNumericArray)argsout[0]);
			// Only the first row of the rounded result matrix is returned, as six values.
			array[0] = array2[0, 0];
			array[1] = array2[0, 1];
			array[2] = array2[0, 2];
			array[3] = array2[0, 3];
			array[4] = array2[0, 4];
			array[5] = array2[0, 5];
			success = true;
			return array;
		}

		public double[,] TRound(MWNumericArray argsout)
		{
			// Copies the MATLAB result into a 2-D .NET array, then rounds every element to four
			// decimals.
			double[,] array = (double[,])((MWArray)argsout).ToArray();
			int length = array.GetLength(0);
			int length2 = array.GetLength(1);
			for (int i = 0; i < length; i++)
			{
				for (int j = 0; j < length2; j++)
				{
					array[i, j] = Math.Round(array[i, j], 4);
				}
			}
			return array;
		}

		/// <summary>
		/// Takes three poses and a step count, and gets back a matrix whose rows become separate
		/// joint or point arrays.
		/// </summary>
		public List<double[]> ikine_P2_BT(int modelCode, double[] pt1, double[] pt2, double[] pt3, int stepCount)
		{
			string text = modelRobotMap[modelCode];
			List<double[]> result = new List<double[]>();
			double[] jointold = jointOld;
			MWArray[] argsout = new MWArray[1];
			MWArray[] argsin = new MWArray[]
			{
				robotParams[text],
				(MWNumericArray)pt1[0],
				(MWNumericArray)pt1[1],
				(MWNumericArray)pt1[2],
				(MWNumericArray)pt1[3],
				(MWNumericArray)pt1[4],
				(MWNumericArray)pt1[5],
				(MWNumericArray)pt2[0],
				(MWNumericArray)pt2[1],
				(MWNumericArray)pt2[2],
				(MWNumericArray)pt2[3],
				(MWNumericArray)pt2[4],
				(MWNumericArray)pt2[5],
				(MWNumericArray)pt3[0],
				(MWNumericArray)pt3[1],
				(MWNumericArray)pt3[2],
				(MWNumericArray)pt3[3],
				(MWNumericArray)pt3[4],
				(MWNumericArray)pt3[5],
				(MWNumericArray)jointold[0],
				(MWNumericArray)jointold[1],
				(MWNumericArray)jointold[2],
				(MWNumericArray)jointold[3],
				(MWNumericArray)jointold[4],
				(MWNumericArray)jointold[5],
				(MWNumericArray)stepCount,
				(MWNumericArray)robotTypes[text]
			};
			try
			{
				robotFun.ikine_P2_BT(1, ref argsout, argsin);
				result = ToPointList((MWNumericArray)argsout[0]);
			}
			catch (Exception ex)
			{
				// A failure is reported through the error handler, and the caller receives an
				// empty list.
				ErrDef.iErrHandler.ErrInfoTransmit("预览计算发生异常。信息：" + ex);
			}
			return result;
		}

		private List<double[]> ToPointList(MWNumericArray a)
		{
			List<double[]> list = new List<double[]>();
			// Each row of the MATLAB matrix becomes its own array, with every value rounded to
			// four decimals.
			double[,] array = (double[,])((MWArray)a).ToArray();
			int length = array.GetLength(0);
			int length2 = array.GetLength(1);
			for (int i = 0; i < length; i++)
			{
				double[] array2 = new double[length2];
				for (int j = 0; j < length2; j++)
				{
					array2[j] = Math.Round(array[i, j], 4);
				}
				list.Add(array2);
			}
			return list;
		}

		public void plot_R_BT(int modelCode, List<double[]> listGrop)
		{
			string text = modelRobotMap[modelCode];
			// The lookup and the matrix build run outside the plotting try block, so bad input
			// here still throws.
			MWNumericArray q = ToMatrix(listGrop);
			plot_R_BT(text, q);
		}

		private MWNumericArray ToMatrix(List<double[]> a)
		{
			int count = a.Count;
			// The first entry sets the column count. An empty list throws, a shorter later row
			// throws, and a longer one is cut to that width.
			int num = a[0].Length;
			double[,] array = new double[count, num];
			for (int i = 0; i < count; i++)
			{
				for (int j = 0; j < num; j++)
				{
					array[i, j] = Math.Round(a[i][j], 4);
				}
			}
			return (MWNumericArray)(Array)array;
		}

		public void plot_R_BT(string robotModel, MWNumericArray Q)
		{
			// Any plotting failure is ignored, so the caller gets no sign that the plot did not
			// appear.
			try
			{
				MWArray[] argsout = new MWArray[1];
				MWArray[] argsin = new MWArray[]
				{
					robotParams[robotModel],
					Q
				};
				robotFun.plot_R_BT(1, ref argsout, argsin);
			}
			catch
			{
			}
		}
	}
}
