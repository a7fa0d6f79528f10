/*
 * Checks whether a string looks like a signed integer or decimal by testing it against four
 * regular expressions and accepting it when any one of them matches.
 */
using System;

namespace ModelBasic
{
    public class Judge
    {
        /// <summary>
        /// Returns true when any of the patterns matches: an integer or a decimal.
        /// </summary>
        public static bool IsIntOrDouble(String strNumber)
        {
            //包含0-9出现至少一次的正负整数，续接可能的.，接数字出现至少一次
            System.Text.RegularExpressions.Regex regexNum_Dot = new System.Text.RegularExpressions.Regex(@"^[-]{0,1}[\d]{1,}[.]{1}[\d]{1,}$");
            //包含0-9出现至少一次的正负整数，且0将被判断，不能以0开头
            System.Text.RegularExpressions.Regex regexNum_0 = new System.Text.RegularExpressions.Regex(@"^[-]{0,1}[0-9]{1,}$");
            //不包含0-9出现至少一次的正负整数，续接可能的.，接数字出现至少一次，不能以0开头
            System.Text.RegularExpressions.Regex regexNum_Dot_N0 = new System.Text.RegularExpressions.Regex(@"^[-]{0,1}[1-9]{1}[\d]{0,}[.]{1}[\d]{1,}$");
            //常规正负整数，且0将被判断，不含-0的小数
            System.Text.RegularExpressions.Regex regexNum = new System.Text.RegularExpressions.Regex(@"^(?:[1-9]|(0[.]{0})[0-9]{0,}[.]{0,1}[\d]{0,}|[-][1-9]{1}[\d]{0,}[.]{0,1}[\d]{0,})$");

            // The checks short-circuit from left to right. For example, "3.50" stops at the first
            // pattern and "-12" at the second. Both "" and ".5" fail all four patterns, since each
            // needs a digit before any dot. A null argument makes IsMatch throw
            // ArgumentNullException.
            return regexNum_Dot.IsMatch(strNumber) ||
                regexNum_0.IsMatch(strNumber) ||
                regexNum_Dot_N0.IsMatch(strNumber)
                || regexNum.IsMatch(strNumber);
        }
    }
}
