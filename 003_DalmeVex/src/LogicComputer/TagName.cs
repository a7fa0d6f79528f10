/*
 * Keeps per-tag state in static hashtables and compiles each tag's logic expression into an
 * Expression. SaveLogicExpression stores the text and recompiles it, and GetExpressionTagName
 * rewrites the operands before compiling. ExpressionCompute runs the compiled method, which writes
 * its result back into hsTagName. The PLC tables hold current and previous signal values, which
 * the edge checks compare.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace LogicComputer
{
	public class TagName
	{
		public static void InitTagNameLogicComputeMethodInfo()
		{
			foreach (string tagName in TagName.hsTagName.Keys)
			{
				TagName.CreateLogicComputeMethodInfo(tagName);
			}
		}

		public static bool ExpressionCompute(string tagName)
		{
			bool result = false;
			// A tag with no compiled expression evaluates to false instead of throwing.
			if (TagName.hsTagNameMethodInfo.ContainsKey(tagName))
			{
				Expression expression = (Expression)TagName.hsTagNameMethodInfo[tagName];
				result = expression.Compute(tagName);
			}
			return result;
		}

		public static void SaveLogicExpression(string tagName, string strExp)
		{
			if (TagName.hsTagNameLogicExpression.ContainsKey(tagName))
			{
				TagName.hsTagNameLogicExpression[tagName] = strExp;
			}
			else
			{
				TagName.hsTagNameLogicExpression.Add(tagName, strExp);
			}
			TagName.CreateLogicComputeMethodInfo(tagName);
		}

		public static void CreateLogicComputeMethodInfo(string tagName)
		{
			string className = "";
			// The returned value is the rewritten expression text, not a class name, and a tag
			// with no stored expression fails at this point.
			className = TagName.GetExpressionTagName(tagName);
			Expression methodInfo = new Expression(className, tagName);
			if (TagName.hsTagNameMethodInfo.ContainsKey(tagName))
			{
				TagName.hsTagNameMethodInfo[tagName] = methodInfo;
			}
			else
			{
				TagName.hsTagNameMethodInfo.Add(tagName, methodInfo);
			}
		}

		public static string GetExpressionTagName(string tagName)
		{
			string strExp = "";
			strExp = TagName.hsTagNameLogicExpression[tagName].ToString();
			// Turns operators and parentheses into commas and drops standalone decimal literals,
			// which leaves the operand names as split tokens; the loop below stops at the first
			// empty token.
			string[] aryTagName = new Regex("(?<![\\w\\.])(?!(0x|0X))(\\d+)(?![\\w\\.])").Replace(strExp.Replace("&&", ",").Replace("||", ",").Replace("!", "").Replace("&", ",").Replace("|", ",").Replace("(", ",").Replace(")", ","), ",").Split(new char[]
			{
				','
			});
			strExp = new Regex("(?<![\\w\\.])(?!(0x|0X))(\\d+)(?![\\w\\.])").Replace(strExp, ",").Replace("[", "(").Replace("]", ")").Replace(",", ",");
			string str;
			int searchIndex = 0;
			for (int i = 0; i < aryTagName.Length; i++)
			{
				if (aryTagName[i].Length < 1)
				{
					break;
				}
				// searchIndex moves past each rewritten operand, so each later token is found
				// after the earlier one. For example, X1&&X2 has X1 rewritten to
				// Convert.ToInt32(X1), then X2 to Convert.ToInt32(X2), which gives
				// Convert.ToInt32(X1) && Convert.ToInt32(X2) after the spacing step.
				int startIndex = strExp.IndexOf(aryTagName[i], searchIndex);
				string preStr = strExp.Substring(0, startIndex);
				string strEnd = strExp.Substring(startIndex + aryTagName[i].Length, strExp.Length - startIndex - aryTagName[i].Length);
				if (startIndex > 0)
				{
					if (strExp[startIndex - 1] != '(')
					{
						str = "Convert.ToInt32(" + aryTagName[i] + ")";
						strExp = preStr + str + strEnd;
						searchIndex = startIndex + str.Length;
					}
					else
					{
						// An operand right after an opening parenthesis, such as one from a
						// bracketed group, is wrapped in A and A instead of being converted.
						str = "A" + aryTagName[i] + "A";
						strExp = preStr + str + strEnd;
						searchIndex = startIndex + str.Length;
					}
				}
				else
				{
					str = "Convert.ToInt32(" + aryTagName[i] + ")";
					strExp = preStr + str + strEnd;
					searchIndex = startIndex + str.Length;
				}
			}
			strExp = strExp.Replace("&&", " && ").Replace("||", " || ").Replace("!", " !").Replace("^", " ^ ");
			return strExp;
		}

		public static bool GetPlcValue(string tagNamePlc)
		{
			return (bool)TagName.hsTagNamePlc[tagNamePlc];
		}

		public static bool IsRisingEdge(string tagNamePlc)
		{
			bool result = false;
			// A rising edge means the previous value was false and the current value is true; both
			// tables must hold the tag, because a missing entry cannot unbox to bool.
			if (!(bool)TagName.hsTagNamePlcHistory[tagNamePlc] & (bool)TagName.hsTagNamePlc[tagNamePlc])
			{
				result = true;
			}
			return result;
		}

		public static bool IsFallingEdge(string tagNamePlc)
		{
			bool result = false;
			if ((bool)TagName.hsTagNamePlcHistory[tagNamePlc] & !(bool)TagName.hsTagNamePlc[tagNamePlc])
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Maps each tag to its last computed result, and its keys decide which tags
		/// InitTagNameLogicComputeMethodInfo compiles.
		/// </summary>
		public static Hashtable hsTagName = new Hashtable();

		public static Hashtable hsTagNameLogicExpression = new Hashtable();

		public static Hashtable hsTagNameMethodInfo = new Hashtable();

		public static Hashtable hsTagNamePlc = new Hashtable();

		public static Hashtable hsTagNamePlcHistory = new Hashtable();
	}
}
