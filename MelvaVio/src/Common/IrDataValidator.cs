using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MelvaVio.Common
{
    /// <summary>
    /// 输入数据校验。Null or empty input is never valid.
    /// </summary>
    public class IrDataValidator
    {
        /// <summary>
        /// 判断是否是整数，如：-12、+7、305
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsInt(string sInput)
        {
            return !string.IsNullOrEmpty(sInput) && Regex.IsMatch(sInput, @"^[+-]?\d+$");
        }

        /// <summary>
        /// 判断是否是数字，可带小数部分，如：-12、3.25
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsDouble(string sInput)
        {
            return !string.IsNullOrEmpty(sInput) && Regex.IsMatch(sInput, @"^[+-]?\d+(\.\d+)?$");
        }

        /// <summary>
        /// 检查是否是Email地址，如：name@mail.com
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsEmail(string sInput)
        {
            return !string.IsNullOrEmpty(sInput) && Regex.IsMatch(sInput, @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
        }

        /// <summary>
        /// 检查是否是日期，按当前区域的日期格式解析
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsDate(string sInput)
        {
            DateTime dt;
            return !string.IsNullOrEmpty(sInput) && DateTime.TryParse(sInput, out dt);
        }

        /// <summary>
        /// 判断是否是时间格式: yyyy-MM-dd HH:mm:ss
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsAnsiSqlDate(string sInput)
        {
            DateTime dt;
            return !string.IsNullOrEmpty(sInput)
                && DateTime.TryParseExact(sInput, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
        }

        /// <summary>
        /// 检查是否是.txt文本名称，名称中不能含路径或非法字符
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsTxtFileName(string sInput)
        {
            return !string.IsNullOrEmpty(sInput) && Regex.IsMatch(sInput, @"^[^\\/:*?""<>|]+\.[tT][xX][tT]$");
        }
    }
}
