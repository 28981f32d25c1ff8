/*
 * Static helpers that turn strings into other forms: grouped serial numbers, WPF colors and
 * brushes from hex text, Chinese uppercase money text, number-base text and UTF-8 bytes.
 * FormatString relies on RepairString for padding, and ConvertBase uses it to zero-pad binary
 * output. StringToMoney picks one of two private GetChineseMoney overloads by whether the text
 * contains a decimal point. Several methods catch their own exceptions and return a fallback
 * value, logging through IrCommon.WriteError in some cases. No state is shared between calls.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace MelvaVio.Common
{
    public class IrConvertFormat
    {
        /// <summary>
        /// 格式化序列号
        /// </summary>
        /// <param name="strSn">待格式化序列号</param>
        /// <param name="strSplit">分隔符</param>
        /// <param name="intGroup">序号片段数</param>
        /// <param name="intlen">序号片段长度</param>
        /// <returns></returns>
        public static string FormatString(string strSn, string strSplit = "-", int intGroup = 4, int intlen = 4)
        {
            try
            {
                // Pads or cuts the input to intGroup*intlen characters and joins the pieces with
                // strSplit. For example, "ABC" with the defaults is padded to "ABC0000000000000"
                // and returned as "ABC0-0000-0000-0000". An input longer than 16 characters is not
                // padded, and only its first 16 characters are used.
                if (string.IsNullOrEmpty(strSn)) return "";
                string Result = "";
                string strNew = strSn;
                // Passing right as true makes RepairString append the fill character, so padding
                // always goes after the input, never before it.
                strNew = RepairString(strNew, intGroup * intlen, true, '0');
                // With intGroup at 0 the loop never runs and the empty string is returned. A
                // negative intlen makes Substring throw, which lands in the catch.
                for (int i = 0; i < intGroup; i++)
                {
                    Result += strNew.Substring(i * intlen, intlen);
                    if (i < intGroup - 1)
                    {
                        Result += strSplit;
                    }
                }
                return Result;
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrConvertFormat.FormatString:" + ex.Message, "");
            }
            return "";
        }
        /// <summary>
        /// 字符串转颜色（内存地址）
        /// </summary>
        /// <param name="sColor"></param>
        /// <returns></returns>
        public static Color StringToColor(string sColor)
        {
            // Reads hex pairs in the order red, green, blue, then alpha, so "#FF000080" gives
            // R=255, G=0, B=0 and alpha 128. Any channel whose pair is missing stays at 255, so
            // "#80" becomes R=128 with green, blue and alpha all at 255.
            if (string.IsNullOrEmpty(sColor)) return Colors.Transparent;
            try
            {
                // Every '#' is removed, not only a leading one. A pair that is not valid hex
                // throws; the method then logs it and returns Transparent.
                string sfile = sColor.Replace("#", "");
                byte a = 255, R = 255, G = 255, B = 255;
                if (sfile.Length >= 2)
                    R = byte.Parse(sfile.Substring(0, 2), NumberStyles.HexNumber);
                if (sfile.Length >= 4)
                    G = byte.Parse(sfile.Substring(2, 2), NumberStyles.HexNumber);
                if (sfile.Length >= 6)
                    B = byte.Parse(sfile.Substring(4, 2), NumberStyles.HexNumber);
                if (sfile.Length >= 8)
                    a = byte.Parse(sfile.Substring(6, 2), NumberStyles.HexNumber);
                return Color.FromArgb(a, R, G, B);
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrConvertFormat.StringToColor:" + ex.Message, "");
            }
            return Colors.Transparent;
        }
        /// <summary>
        /// 字符串转颜色
        /// </summary>
        /// <param name="sColor"></param>
        /// <returns></returns>
        public static Brush StringToColorBrush(string sColor)
        {
            // Each call builds a new brush from StringToColor, so empty or unparsable text yields
            // a transparent brush rather than an exception.
            return new SolidColorBrush(StringToColor(sColor));
        }
        /// <summary>
        /// 数字转换RMD金额
        /// </summary>
        /// <param name="decInput"></param>
        /// <returns></returns>
        private static string GetChineseMoney(double decInput)
        {
            //先转换成 [9厅8亿][7千6百5拾4万][3千2百1拾]0元.[3A1]角[9B3]分 格式
            var sRate = decInput.ToString("#L#E#D#C#K#E#D#C#J#E#D#C#I#E#D#C#H#E#D#C#G#E#D#C#F#E#D#C#.0B0A");

            //当一个单位里全部为0时舍弃该单位（如万位：0001 0000 0000 0000，舍弃万后不用加上万）
            string sResult = Regex.Replace(sRate, @"((?<=-|^)[^1-9]*)|((?'z'0)[0A-E]*((?=[1-9])|(?'-z'(?=[F-L\.]|$))))|((?'b'[F-L])(?'z'0)[0A-L]*((?=[1-9])|(?'-z'(?=[\.]|$))))", "${b}${z}");

            //将数字替换成大写中文
            return Regex.Replace(sResult, @".", m => "负元空零壹贰叁肆伍陆柒捌玖空空空空空空空分角拾佰仟万亿兆京垓秭穰"[m.Value[0] - '-'].ToString());
        }
        /// <summary>
        /// 数字转换RMD金额
        /// </summary>
        /// <param name="decInput"></param>
        /// <returns></returns>
        private static string GetChineseMoney(decimal decInput)
        {
            // The 15 unit characters line up with the fen digits from the right, the last three
            // being the yuan, jiao and fen units.
            string readOut = "万仟佰拾亿仟佰拾万仟佰拾元角分";
            string result = "";
            int j;
            string readout_1 = "";
            int zeroi = 0;
            // The sign is dropped, and the amount is rounded to two places with Math.Round's
            // default banker's rounding, so 0.125 becomes 0.12. The whole value is then written as
            // an integer count of fen.
            decInput = Math.Round(Math.Abs(decInput), 2);
            string str1 = string.Format("{0}", (long)(decInput * 100));//分 

            int len = str1.Length;//金额长度
            // Fifteen fen digits cover amounts up to 9999999999999.99; anything from
            // 10000000000000 upwards returns the overflow text instead.
            if (len > 15)
            {
                return "溢出";
            }

            // Trims the unit list from the left so that its length equals the digit count. For
            // 1001 the text is "100100" (6 digits), so the units start at index 9.
            readOut = readOut.Substring(15 - len);

            // Tracing 1001: the first digit gives 壹仟 and the next two zeros are only counted. The
            // yuan place then gives 零壹元, and the final zero fen adds 整, giving 壹仟零壹元整.
            for (j = 0; j < len; j++)
            {
                string str2;
                string str = str1.Substring(j, 1);
                int a = Convert.ToInt32(str);
                // Positions len-3, len-7, len-11 and len-15 are the yuan, wan, yi and top wan
                // places. On other places a zero writes nothing and is only counted in zeroi.
                if (j != len - 3 && j != len - 7 && j != len - 11 && j != len - 15)
                {
                    if (str == "0")
                    {
                        str2 = "";
                        readout_1 = "";
                        zeroi++;
                    }
                    else if (str != "0" && zeroi != 0)
                    {
                        // A nonzero digit after one or more zeros gets a single 零 prefix, however
                        // many zeros came before it.
                        str2 = "零" + "零壹贰叁肆伍陆柒捌玖".Substring(a, 1);
                        readout_1 = readOut.Substring(j, 1);
                        zeroi = 0;
                    }
                    else
                    {
                        str2 = "零壹贰叁肆伍陆柒捌玖".Substring(a, 1);
                        readout_1 = readOut.Substring(j, 1);
                        zeroi = 0;
                    }
                }
                else
                {
                    if (str != "0" && zeroi != 0)
                    {
                        str2 = "零" + "零壹贰叁肆伍陆柒捌玖".Substring(a, 1);
                        readout_1 = readOut.Substring(j, 1);
                        zeroi = 0;
                    }
                    else if (str != "0" && zeroi == 0)
                    {
                        str2 = "零壹贰叁肆伍陆柒捌玖".Substring(a, 1);
                        readout_1 = readOut.Substring(j, 1);
                        zeroi = 0;
                    }
                    else if (str == "0" && zeroi >= 3)
                    {
                        str2 = "";
                        readout_1 = "";
                        zeroi++;
                    }
                    else if (len >= 11)
                    {
                        str2 = "";
                        readout_1 = readOut.Substring(j, 1);
                        zeroi++;
                    }
                    else
                    {
                        str2 = "";
                        readout_1 = readOut.Substring(j, 1);
                        zeroi++;
                    }
                }
                // The yuan and yi units are written whenever their place is reached, even after
                // the zero rule cleared them. Tracing 100000000 gives 壹亿, skips the wan, then adds
                // 元 and 整, giving 壹亿元整.
                if (j == len - 11 || j == len - 3)
                {
                    readout_1 = readOut.Substring(j, 1);
                }
                result = result + str2 + readout_1;
                // A zero in the fen place ends the text with 整; a nonzero fen digit leaves it off.
                if (j == len - 1 && str == "0")
                {
                    result = result + '整';
                }
            }
            // Zero input would otherwise come out as only 整, so the whole result is replaced.
            if (decInput == 0)
            {
                result = "零元整";
            }
            return result;
        }
        /// <summary>
        /// 转换RMD金额
        /// </summary>
        public static string StringToMoney(string strInput)
        {
            try
            {
                // Text with a decimal point goes through the double overload and other text
                // through the decimal one. Parsing uses the current culture. Any exception,
                // including one from null input, returns the not-a-number message.
                if (strInput.Contains("."))
                {
                    return GetChineseMoney(Convert.ToDouble(strInput));
                }
                else
                {
                    return GetChineseMoney(Convert.ToDecimal(strInput));
                }
            }
            catch
            {
                return "非数字形式！";
            }
        }
        /// <summary>
        /// 添加前缀补充长度
        /// </summary>
        /// <param name="strInput"></param>
        /// <param name="intLength"></param>
        /// <param name="right">向当前添加前缀</param>
        /// <param name="c">填充字符串</param>
        /// <returns></returns>
        public static string RepairString(string strInput, int intLength, bool right = false, char c = '0')
        {
            // When the input is already intLength or longer, the loop does not run and the input
            // comes back unchanged, never truncated. With right set to false the fill is
            // prepended, so ("7", 3) gives "007".
            string strBase = "";
            for (int i = 0; i < intLength - strInput.Length; i++)
            {
                strBase += c;
            }
            if (right)
            {
                strBase = strInput + strBase;
            }
            else
            {
                strBase = strBase + strInput;
            }
            return strBase;
        }
        /// <summary>
        /// 进制转换
        /// </summary>
        /// <param name="value"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public static string ConvertBase(string value, int from, int to)
        {
            try
            {
                // Convert accepts only bases 2, 8, 10 and 16 on both sides. Any other base, bad
                // digits or an out-of-range value are caught, and "0" is returned.
                Int32 it = Convert.ToInt32(value, from);
                string r = Convert.ToString(it, to);
                // Binary output is left-padded with zeros to a whole number of bytes. "5" from
                // base 10 is "101" (length 3), padded to 3+8-3=8 as "00000101".
                if (to == 2)
                {
                    int len = r.Length;
                    if (len % 8 != 0)
                    {
                        r = RepairString(r, len + 8 - len % 8);
                    }
                }
                return r;
            }
            catch
            {
                return "0";
            }
        }
        /// <summary>
        /// string转换byte[]
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static byte[] Stringtobytes(string strData)
        {
            // Empty or null text gives null rather than an empty array, so callers must check for
            // null.
            if (string.IsNullOrEmpty(strData))
            {
                return null;
            }
            return Encoding.UTF8.GetBytes(strData);
        }
        /// <summary>
        /// byte[]转换string
        /// </summary>
        /// <param name="bData"></param>
        /// <returns></returns>
        public static string Bytestostring(byte[] bData)
        {
            // In the reverse direction, a null or empty array maps to the empty string.
            if (bData == null || bData.Length == 0)
            {
                return "";
            }
            return Encoding.UTF8.GetString(bData);
        }
    }
}
