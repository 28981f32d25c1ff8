/*
 * Reads and writes typed values in INI files through the Windows GetPrivateProfileString and
 * WritePrivateProfileString APIs. Each public reader turns its default into text, passes it to
 * ReadIni and parses the returned string. A missing file, a missing key or a value that won't
 * parse therefore all come back as the default. Writers format the value as text and go through
 * WriteIni, which writes only into files that already exist. An empty file name means
 * IrCommon.StrIniFile, and the section defaults to Main.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace MelvaVio.Common
{
    public class IrIni
    {
        #region dll
        /// <summary>
        /// Fills retVal with the key's value, or with def when the key is absent, and returns the
        /// number of characters copied.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        static extern int WritePrivateProfileString(string section, string key, string val, string filePath);
        #endregion

        /// <summary>
        /// 读取Ini字符串
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="strDefault">默认值</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节,默认是Main</param>
        /// <returns></returns>
        static string ReadIni(string strKey, string strDefault, string filename, string strSection = "Main")
        {
            try
            {
                // Only the empty string is swapped for the default file. A null name is passed on,
                // File.Exists then reports false, and the default is returned.
                if (filename != null && filename.Length == 0)
                {
                    filename = IrCommon.StrIniFile;
                }
                if (File.Exists(filename))
                {
                    // Values are read into a 1024-character buffer, so longer values come back cut
                    // short.
                    StringBuilder sbLine = new StringBuilder(1024);
                    GetPrivateProfileString(strSection, strKey, strDefault, sbLine, 1024, filename);
                    return sbLine.ToString();
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("IrIni.ReadIni:" + ex.StackTrace);
            }
            // Reached when the file does not exist or the call throws.
            return strDefault;
        }
        /// <summary>
        /// 读取Ini布尔
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="isDefault">默认值</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节,默认是Main</param>
        /// <returns></returns>
        public static bool ReadBoolean(string strKey, bool isDefault = false, string filename = "", string strSection = "Main")
        {
            try
            {
                // The default is formatted as True or False, which bool.Parse accepts. A stored
                // value such as yes or 1 throws, and the default is returned.
                return bool.Parse(ReadIni(strKey, string.Format("{0}", isDefault), filename, strSection));
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("IrIni.ReadBoolean" + ex.StackTrace);
            }
            return isDefault;
        }
        /// <summary>
        /// 读取Ini双浮点
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="dblDefault">默认值</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节,默认是Main</param>
        /// <returns></returns>
        public static double ReadDouble(string strKey, double dblDefault = 0, string filename = "", string strSection = "Main")
        {
            try
            {
                // Formatting and parsing both use the current culture, so values written by
                // WriteDouble under the same culture read back the same.
                return double.Parse(ReadIni(strKey, string.Format("{0}", dblDefault), filename, strSection));
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("IrIni.ReadDouble:" + ex.StackTrace);
            }
            return dblDefault;
        }
        /// <summary>
        /// 读取Ini整型
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="intDefault">默认值</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节,默认是Main</param>
        /// <returns></returns>
        public static int ReadInteger(string strKey, int intDefault = 0, string filename = "", string strSection = "Main")
        {
            try
            {
                // A value such as 3.5, or one beyond the int range, fails to parse and yields
                // intDefault.
                return int.Parse(ReadIni(strKey, string.Format("{0}", intDefault), filename, strSection));
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("IrIni.ReadInteger:" + ex.StackTrace);
            }
            return intDefault;
        }
        /// <summary>
        /// 读取Ini字符串
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="strDefault">默认值</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节,默认是Main</param>
        /// <returns></returns>
        public static string ReadString(string strKey, string strDefault = "", string filename = "", string strSection = "Main")
        {
            try
            {
                return ReadIni(strKey, strDefault, filename, strSection);
            }
            catch (Exception)
            {
                // ReadIni already catches its own exceptions, so this handler only repeats the
                // fallback.
                return strDefault;
            }
        }

        /// <summary>
        /// 向Ini文件写数据
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="strValue">数据</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节</param>
        /// <returns></returns>
        static bool WriteIni(string strKey, string strValue, string filename = "", string strSection = "Main")
        {
            try
            {
                if (filename != null && filename.Length == 0)
                {
                    filename = IrCommon.StrIniFile;
                }
                // A missing file is not created. The write is skipped and false is returned.
                if (File.Exists(filename))
                {
                    long rs = WritePrivateProfileString(strSection, strKey, strValue, filename);
                    // WritePrivateProfileString returns nonzero on success.
                    return rs > 0;
                }
            }
            catch (System.Exception ex)
            {
                IrCommon.WriteError("IrIni.writeIni:" + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// 向Ini文件写布尔数据
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="isValue">数据</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节</param>
        /// <returns></returns>
        public static bool WriteBoolean(string strKey, bool isValue, string filename = "", string strSection = "Main")
        {
            // Writes True or False, the form ReadBoolean parses back.
            return WriteIni(strKey, string.Format("{0}", isValue), filename, strSection);
        }
        /// <summary>
        /// 向Ini文件写双浮点数据
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="dblValue">数据</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节</param>
        /// <returns></returns>
        public static bool WriteDouble(string strKey, double dblValue, string filename = "", string strSection = "Main")
        {
            return WriteIni(strKey, string.Format("{0}", dblValue), filename, strSection);
        }
        /// <summary>
        /// 向Ini文件写整数
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="intValue">数据</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节</param>
        /// <returns></returns>
        public static bool WriteInteger(string strKey, int intValue, string filename = "", string strSection = "Main")
        {
            return WriteIni(strKey, string.Format("{0}", intValue), filename, strSection);
        }
        /// <summary>
        /// 向Ini文件写字符数据
        /// </summary>
        /// <param name="strKey">关键字</param>
        /// <param name="strValue">数据</param>
        /// <param name="filename">文件名,无路径</param>
        /// <param name="strSection">节</param>
        /// <returns></returns>
        public static bool WriteString(string strKey, string strValue, string filename = "", string strSection = "Main")
        {
            // The string is written as given, with no conversion.
            return WriteIni(strKey, strValue, filename, strSection);
        }
    }
}
