/*
 * Gathers the program's shared settings and a broad set of helper calls behind one static surface.
 * Static fields hold paths, the debug flag, log retention and the single IrLog instance. Most
 * methods forward straight to IrConvertFormat, IrGraphics, IrDataValidator, IrSystemFunction,
 * IrDispatcher, IrFileManage, IrIni and IrHareware. A smaller set does its own work: defaulted
 * number parsing, starting, stopping and finding processes, capturing a control or the screen to
 * an image file, point distance and angle, and building WPF animations for a Storyboard. The
 * process and image methods catch their failures and log them through WriteError or the ToDebug
 * extension, both of which end in LogInterfase; they then return null or false, or simply return,
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Image = System.Drawing.Image;
using MelvaVio.PublicClass;
using Point = System.Windows.Point;

namespace MelvaVio.Common
{
    /// <summary>
    /// Declared as a plain, non-static class so it can serve as a base type; IrAdvanced derives
    /// from it and inherits unqualified access to every static member.
    /// </summary>
    public class IrCommon
    {
        #region [[Static variable]]
        /// <summary>
        /// 程序的路径
        /// </summary>
        public static string StrAppPath = "";
        /// <summary>
        /// INI文件的路径
        /// </summary>
        public static string StrIniPath = "";
        /// <summary>
        /// 日志文件夹
        /// </summary>
        public static string StrLogFolder = AppDomain.CurrentDomain.BaseDirectory + @"Debug\";
        /// <summary>
        /// 是否是debug模式
        /// </summary>
        public static bool IsDebug = true;
        /// <summary>
        /// 保存日志天数
        /// </summary>
        public static int IntKeepLogDays = 30;
        /// <summary>
        /// 创建日志类实体
        /// </summary>
        public static IrLog LogInterfase = new IrLog();
        /// <summary>
        /// 默认配置文件
        /// </summary>
        public static string StrIniFile = string.Format("{0}Setting.ini", AppDomain.CurrentDomain.BaseDirectory);
        #endregion

        #region [[String function]]
        /// <summary>
        /// 字符串转为颜色
        /// </summary>
        /// <param name="sColor"></param>
        /// <returns></returns>
        public static System.Windows.Media.Color StringToColor(string sColor)
        {
            // How a malformed or null colour string is handled is decided inside
            // IrConvertFormat.StringToColor; this method only forwards the string.
            return Common.IrConvertFormat.StringToColor(sColor);
        }

        /// <summary>
        /// 颜色(8位：ARGB,6位：RGB)字符串转为颜色画刷
        /// </summary>
        /// <param name="sColor">颜色(8位：ARGB,6位：RGB)字符串</param>
        /// <returns></returns>
        public static System.Windows.Media.Brush StringToColorBrush(string sColor)
        {
            // Each call creates a new SolidColorBrush around the colour that StringToColor
            // returns, so two calls with the same string give two separate brush objects.
            return new SolidColorBrush(StringToColor(sColor));
        }

        /// <summary>
        /// 字符串转换为整形，预设为0，如果出错，直接获得预设值
        /// </summary>
        /// <param name="cs">字符串</param>
        /// <param name="defalut">0</param>
        /// <returns></returns>
        public static int StringToInt(String cs, int defalut = 0)
        {
            int ret;
            // Int32.TryParse with its default style accepts surrounding whitespace and a leading
            // sign, but no decimal point or thousands separator; " 42 " gives 42, while "4.2",
            // "1,000", null and "2147483648" all fail.
            bool state = Int32.TryParse(cs, out ret);
            // Equals boxes both bools and compares them, so this branch runs exactly when the
            // parse succeeded; on failure the caller's default (0 unless one is given) comes back
            // instead.
            if (!Equals(state, false))
            {
                return ret;
            }
            return defalut;
        }

        /// <summary>
        /// 字符串转换为浮点数，预设为0，如果出错，直接获得预设值
        /// </summary>
        /// <param name="cs">字符串</param>
        /// <param name="defalut">0.0</param>
        /// <returns></returns>
        public static float StringToFloat(String cs, float defalut = 0)
        {
            float ret;
            // float.TryParse reads the string with the current culture, so whether "1.5" or "1,5"
            // is the decimal form depends on the machine's regional settings; any failed parse,
            // null included, returns the default.
            bool state = float.TryParse(cs, out ret);
            if (!Equals(state, false))
            {
                return ret;
            }
            return defalut;
        }
        /// <summary>
        /// 16进制字符串转byte[]
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public static byte[] StringToBytes(string strData)
        {
            // Hex text is turned into bytes by IrConvertFormat.Stringtobytes, which also decides
            // what happens with odd-length or non-hex input.
            return IrConvertFormat.Stringtobytes(strData);
        }
        /// <summary>
        /// 16进制byte[]转字符串
        /// </summary>
        /// <param name="bData"></param>
        /// <returns></returns>
        public static string BytesToString(byte[] bData)
        {
            // The reverse direction of StringToBytes; the hex text layout comes from
            // IrConvertFormat.Bytestostring.
            return IrConvertFormat.Bytestostring(bData);
        }
        /// <summary>
        /// 字符串转换为双精度浮点数，预设为-9999，如果出错，直接获得预设值
        /// </summary>
        /// <param name="cs">字符串</param>
        /// <param name="defalut">-9999.00</param>
        /// <returns></returns>
        public static double StringToDouble(String cs, double defalut = -9999)
        {
            double ret;
            // The default here is -9999 rather than 0, so a bad string can be told apart from a
            // real zero; an input of "-9999" returns the same value as a failed parse, so "abc"
            // and "-9999" both give -9999.
            var state = double.TryParse(cs, out ret);
            if (!state)
            {
                return defalut;
            }
            return ret;
        }
        /// <summary>
        /// 转换成千分位
        /// </summary>
        /// <param name="strInput">输入字符串</param>
        /// <returns></returns>
        public static string StringToMoney(string strInput)
        {
            return IrConvertFormat.StringToMoney(strInput);
        }

        /// <summary>
        /// 任意进制之间的转换
        /// </summary>
        /// <param name="value">值（以字符串的形式表示）</param>
        /// <param name="from">原进制</param>
        /// <param name="to">目标进制</param>
        /// <returns>用字符串表示的转换后的值</returns>
        public static string ConvertBase(string value, int from, int to)
        {
            return IrConvertFormat.ConvertBase(value, from, to);
        }

        #endregion

        #region [[Picture function]]
        /// <summary>
        /// 字节数组转BitmapImage
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        public static BitmapImage GetBitmapImageFormByte(byte[] byteArray)
        {
            return IrGraphics.GetBitmapImageFormByte(byteArray);
        }
        /// <summary>
        /// bitmapImage转换为byte[]
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static byte[] GetByteFormBitmapImage(BitmapImage bmp)
        {
            return IrGraphics.GetByteFormBitmapImage(bmp);
        }
        #endregion

        #region [[String extend]]
        /// <summary>
        /// 字符串长度小于指定长度,前面补0
        /// </summary>
        /// <param name="strInput">原字符串</param>
        /// <param name="intLength">长度</param>
        /// <param name="right">默认补在前面right=false</param>
        /// <param name="c">默认用0来补</param>
        /// <returns>返回处理后的结果</returns>
        public static string RepairString(string strInput, int intLength, bool right = false, char c = '0')
        {
            return IrConvertFormat.RepairString(strInput, intLength, right, c);
        }

        /// <summary>
        /// 将字符串按指定分割符分组
        /// </summary>
        /// <param name="strSn"></param>
        /// <param name="strSplit"></param>
        /// <param name="intGroup"></param>
        /// <param name="intlen"></param>
        /// <returns></returns>
        public static string FormatString(string strSn, string strSplit = "-", int intGroup = 4, int intlen = 4)
        {
            return IrConvertFormat.FormatString(strSn, strSplit, intGroup, intlen);
        }
        /// <summary>
        /// 字符串左侧截取指定长度。若指定长度大于字符串总长度，则返回整个字符串
        /// </summary>
        /// <param name="cs">总字符串</param>
        /// <param name="cs1">被截取的字符串</param>
        /// <returns>截取字符串</returns>
        public static String LeftString(String cs, String cs1)
        {
            // Finds the first ordinal (case-sensitive, culture-free) occurrence of cs1 and keeps
            // everything before it, so LeftString("ab-cd-ef", "-") gives "ab"; an empty cs1 is
            // found at index 0 and yields an empty string, and a null argument throws.
            if (cs.IndexOf(cs1, System.StringComparison.Ordinal) >= 0)
                return cs.Substring(0, cs.IndexOf(cs1, System.StringComparison.Ordinal));
            // When cs1 does not occur, the whole input comes back unchanged.
            return cs;
        }

        #endregion

        #region [[Check input valid]]
        /// <summary>
        /// 检查整形数据是否在范围之内
        /// </summary>
        /// <param name="intInput">要检查的整数</param>
        /// <param name="intMin">范围最小值</param>
        /// <param name="intMax">范围最大值</param>
        /// <param name="isEqualsMin">包含最小值(default = true)</param>
        /// <param name="isEqualsMax">包含最大值(default = false)</param>
        /// <returns>1:等于intMin，2:包含于intMin-intMax,3:等于intMax，-1:小于intMin，-2:大于IntMax</returns>
        public static int CheckIntegerRange(int intInput, int intMin, int intMax, bool isEqualsMin = true, bool isEqualsMax = false)
        {
            // The meaning of the return codes and how isEqualsMin and isEqualsMax move the
            // boundaries are settled in IrSystemFunction.CheckIntegerRange.
            return IrSystemFunction.CheckIntegerRange(intInput, intMin, intMax, isEqualsMin, isEqualsMax);
        }
        /// <summary>
        /// 判断是否是整形
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsInt(string sInput)
        {
            return Common.IrDataValidator.IsInt(sInput);
        }
        /// <summary>
        /// 判断是否是双精度型
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsDouble(string sInput)
        {
            return Common.IrDataValidator.IsDouble(sInput);
        }


        /// <summary>
        /// 判断是否是双精度型(新的)
        /// </summary>
        /// <param name="sInput">要检查的输入</param>
        /// <returns></returns>
        public static bool IsDigit(string sInput)
        {
            // Gives the same answer as IsDouble, because both calls end in
            // IrDataValidator.IsDouble.
            return IsDouble(sInput);
        }
        /// <summary>
        /// 检查是否参数为Email
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsEmail(string sInput)
        {
            return Common.IrDataValidator.IsEmail(sInput);
        }
        /// <summary>
        /// 检查是否参数为日期格式
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsDate(string sInput)
        {
            return Common.IrDataValidator.IsDate(sInput);
        }

        /// <summary>
        /// 判断是否是时间格式: yyyy-MM-dd HH:mm:ss
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsAnsiSqlDate(string sInput)
        {
            return Common.IrDataValidator.IsAnsiSqlDate(sInput);
        }

        /// <summary>
        /// 检查是否是.txt文本名称
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static bool IsTxtFileName(string sInput)
        {
            return Common.IrDataValidator.IsTxtFileName(sInput);
        }
        /// <summary>
        /// 判断指定坐标是否是透明区域
        /// </summary>
        /// <param name="imgT"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool IsTransparentFromPickColor(System.Windows.Controls.Image imgT, double x, double y)
        {
            // Belongs to the same pixel-lookup family as PickColor below; IrGraphics maps the
            // coordinates onto the image.
            return IrGraphics.IsTransparentFromPickColor(imgT, x, y);
        }
        #endregion

        #region [[Application running function]]

        /// <summary>
        /// 非阻塞方式的延迟
        /// </summary>
        /// <param name="millisecond">延迟时长</param>
        public static void DoEvents(int millisecond = 500)
        {
            // IrDispatcher.DoEvents first puts the calling thread to sleep for the whole interval
            // and only then drains pending dispatcher work once, so on the UI thread the window
            // stops responding during the wait.
            IrDispatcher.DoEvents(millisecond);
        }
        /// <summary>
        /// 非阻塞方式执行一个方法
        /// </summary>
        /// <param name="action">带执行的方法</param>
        /// <param name="millisecond">方法执行前的延迟时长</param>
        public static void DoWork(Action action, int millisecond = 300)
        {
            // Both how the action is scheduled and how the delay is applied before it runs are
            // decided by IrSystemFunction.DoWork.
            IrSystemFunction.DoWork(action, millisecond);
        }
        /// <summary>
        /// 运行App
        /// </summary>
        /// <param name="filename">app路径</param>
        /// <param name="arguments">参数</param>
        /// <returns></returns>
        public static Process RunApp(string filename, string arguments = null)
        {
            try
            {
                // File.Exists needs a real path to an existing file, so a bare program name that
                // only the shell could resolve, such as "notepad", makes this return null without
                // starting anything.
                if (File.Exists(filename))
                {
                    // A null or empty arguments string selects the single-parameter Process.Start
                    // overload.
                    Process pro = string.IsNullOrEmpty(arguments) ? Process.Start(filename) : Process.Start(filename, arguments);
                    // Waits 3000 ms through DoEvents before handing the Process back, giving the
                    // started program time to come up; the caller is held for that full time.
                    DoEvents(3000);
                    return pro;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                ("RunApp.运行一个程序失败:" + ex.Message).ToDebug();
                // Exceptions from Process.Start are logged through the ToDebug extension, which
                // writes via WriteDebug, and are reported as a null return, the same as a missing
                // file.
                return null;
            }
        }

        /// <summary>
        /// 自我重启
        /// </summary>
        public static void ReStartApp()
        {
            try
            {
                // Shutdown is requested before the replacement starts. The new instance is then
                // launched from the current process's own executable path through RunApp,
                // including its 3-second wait, and only after that is the info line logged. If
                // Application.Current is null, the exception is caught and logged and nothing is
                // started.
                Application.Current.Shutdown();
                var sFile = Process.GetCurrentProcess().MainModule.FileName;
                RunApp(sFile);
                WriteInfo(sFile+"自我重启");
            }
            catch (Exception ex)
            {
                ("ReStartApp:" + ex.Message).ToDebug();
            }
        }
        /// <summary>
        /// 停止app
        /// </summary>
        /// <param name="appname">编程名称：notepad</param>
        /// <param name="isCompel">默认false,是否强制结束，false，温和结束</param>
        public static void KillApp(string appname, bool isCompel = false)
        {
            try
            {

                // An empty name returns at once; a null name throws at ToLower and ends up in the
                // catch below.
                if (appname == "")
                    return;
                // Process names are looked up without an extension, so the name is lowercased and
                // every ".exe" occurrence removed; "Notepad.EXE" becomes "notepad".
                appname = appname.ToLower().Replace(".exe", "");
                Process[] processes = Process.GetProcessesByName(appname);

                if (processes.Length > 0)
                {
                    foreach (Process p in processes)
                    {
                        // The current process is skipped, so calling this with the program's own
                        // name ends only other instances, never itself.
                        if (p.Id != Process.GetCurrentProcess().Id)
                        {
                            // A process that has already exited skips both kill paths, because the
                            // title check below also requires HasExited to be false.
                            if (p.HasExited == false)
                            {
                                // Forced mode kills every running match, whatever its window
                                // title.
                                if (isCompel)
                                {

                                    p.Kill();
                                    WriteInfo(string.Format("结束进程:{0}.exe  标题:{1}。  结束成功", appname, p.MainWindowTitle));
                                    // continue keeps the gentle-mode check below from running on a
                                    // process that was just killed.
                                    continue;
                                }
                            }
                            // In gentle mode (isCompel false), any process whose main window title
                            // contains either of the two phrases is spared and every other live
                            // match is killed; a second instance with an ordinary title is ended,
                            // while one showing either phrase keeps running.
                            if (!(p.MainWindowTitle.Contains("系统登录")
                                || p.MainWindowTitle.Contains("正在更新中"))
                                && p.HasExited == false
                                )
                            {
                                // Any exception here, such as access being denied for one process,
                                // jumps to the catch outside the loop and leaves the remaining
                                // matches in the array unprocessed.
                                p.Kill();
                                WriteInfo(string.Format("结束进程:{0}.exe  标题:{1}。  结束成功", appname, p.MainWindowTitle));
                            }
                        }
                    }

                }



            }
            catch (Exception ex)
            {
                ("KillApp:" + ex.Message).ToDebug();
            }
        }

        /// <summary>
        ///  查找这个进程是否存在，是，表示是运行的
        /// </summary>
        /// <param name="arrayProcessName">进程名称 ,分割</param>
        /// <returns>存在与否</returns>
        public static bool FindApp(string arrayProcessName)
        {
            // The argument is a comma-separated list; each entry is lowercased, trimmed and
            // stripped of ".exe", so "Foo.exe, bar" checks "foo" and then "bar". A null argument
            // throws here, since nothing in this method catches.
            string[] strArray = arrayProcessName.ToLower().Split(',');
            foreach (var appnametemp in strArray)
            {
                
                string appnameTemp = appnametemp.Trim();
                appnameTemp = appnameTemp.Replace(".exe", "");
                Process[] processes = Process.GetProcessesByName(appnameTemp);

                // The first name with any running process returns true and later names are not
                // checked. Unlike KillApp, the current process counts, so searching for this
                // program's own name succeeds while it runs.
                if (processes.Length > 0)
                {
                    return true;
                }
                else
                    (appnameTemp).ToDebug("未找到进程:");

            }
                   // Reached only when no listed name matched; each miss has already been logged
                   // through ToDebug.
                   return false;

        }

        #endregion

        #region [[File function]]
        /// <summary>
        /// 读取指定目录下文件
        /// </summary>
        /// <param name="lstData">存储文件名列表</param>
        /// <param name="strFilePath">扫描文件路径</param>
        /// <param name="strFileType">需要提取的文件类型</param>
        /// <param name="intMinFileLength"></param>
        /// <param name="strFilterKey"></param>
        public static void ReadFilesFromDir(List<string> lstData, string strFilePath, string[] strFileType, int intMinFileLength = 0, string strFilterKey = "")
        {
            // The scanning rules (file types, minimum length, filter key) are all applied by
            // IrSystemFunction.ScanDir; the caller's list is passed through as given.
            IrSystemFunction.ScanDir(lstData, strFilePath, strFileType, intMinFileLength, strFilterKey);
        }

        /// <summary>
        /// 读取指定目录下文件
        /// </summary>
        /// <param name="lstData"></param>
        /// <param name="strFilePath"></param>
        /// <param name="strFileType"></param>
        /// <param name="intMinFileLength"></param>
        /// <param name="strFilterKey"></param>
        public static void ReadFilesFromDir(List<object> lstData, string strFilePath, string[] strFileType, int intMinFileLength = 0, string strFilterKey = "")
        {

            // The same scan, as an overload for a List<object> target.
            IrSystemFunction.ScanDir(lstData, strFilePath, strFileType, intMinFileLength, strFilterKey);
        }

        /// <summary>
        /// 读取单个文件
        /// </summary>
        /// <param name="filename">返回读取的文件路径</param>
        /// <param name="strFilePath">文件所在路径</param>
        /// <param name="strFileType">要读取的文件名</param>
        /// <param name="intMinFileLength"></param>
        /// <param name="strFilterKey"></param>
        /// <returns></returns>
        public static bool ReadFileFromFileName(ref string filename, string strFilePath, string[] strFileType, int intMinFileLength = 0, string strFilterKey = "")
        {
            // filename is passed by ref so that ScanFile can hand back the found path while the
            // bool reports success.
            return IrSystemFunction.ScanFile(ref filename, strFilePath, strFileType, intMinFileLength, strFilterKey);
        }

        /// <summary>
        /// 读取文件数据到字符转
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static string ReadStringFromFile(string sFileName)
        {
            return IrFileManage.ReadFileToString(sFileName);
        }
        /// <summary>
        /// 读取文件到byte[]
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static byte[] ReadBytesFromFile(string sFileName)
        {
            // Reads the file directly with File.ReadAllBytes rather than through IrFileManage, so
            // a missing or locked file throws to the caller instead of being caught.
            return File.ReadAllBytes(sFileName);
        }
        /// <summary>
        /// 将text写入路径文件
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static bool SaveFileOf(string strFileName, string strText)
        {
            // The text write and its success flag come straight from IrFileManage.SaveFileOf.
            return IrFileManage.SaveFileOf(strFileName, strText);
        }

        /// <summary>
        /// Byte-array overload that takes the same IrFileManage route for binary content.
        /// </summary>
        public static bool SaveFileOf(string strFileName, byte[] buffer)
        {
            return IrFileManage.SaveFileOf(strFileName, buffer);
        }

        /// <summary>
        /// 读取指定路径资源为ImageBrush
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="uKind"></param>
        /// <returns></returns>
        public static ImageBrush GetImageBrushFromFile(string strFilePath, UriKind uKind = UriKind.Absolute)
        {
            return IrGraphics.GetImageBrushFromFile(strFilePath, uKind);
        }

        /// <summary>
        /// 读取指定路径资源为BitmapImage
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="uKind"></param>
        /// <returns></returns>
        public static BitmapImage GetBitmapImageFromFile(string strFilePath, UriKind uKind = UriKind.Absolute)
        {
            return IrGraphics.GetBitmapImageFromFile(strFilePath, uKind);
        }

        /// <summary>
        /// 网络提取资源到BitmapImage
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="uKind"></param>
        /// <returns></returns>
        public static BitmapImage GetBitmapImageFromUrl(string strFilePath, UriKind uKind = UriKind.Absolute)
        {
            return IrGraphics.GetBitmapImageFromUrl(strFilePath, uKind);
        }

        #endregion

        #region [[INi read and write]]
        /// <summary>
        /// 读取ini bool
        /// </summary>
        /// <param name="strKey">索引</param>
        /// <param name="isDefault">异常返回默认值</param>
        /// <param name="filename">文件的集合名称夹</param>
        /// <param name="strSection">默认Main</param>
        /// <returns></returns>
        public static bool ReadBoolean(string strKey, bool isDefault = false, string filename = "", string strSection = "Main")
        {
            // The defaults (an empty filename and the "Main" section) are passed to IrIni
            // unchanged; which file an empty filename selects is decided there, and the same holds
            // for every read and write below.
            return Common.IrIni.ReadBoolean(strKey, isDefault, filename, strSection);

        }

        /// <summary>
        /// 读取ini double
        /// </summary>
        /// <param name="strKey">索引</param>
        /// <param name="dblDefault">异常返回默认值</param>
        /// <param name="filename">文件的集合名称夹</param>
        /// <param name="strSection">默认Main</param>
        /// <returns></returns>
        public static double ReadDouble(string strKey, double dblDefault = 0, string filename = "", string strSection = "Main")
        {
            return Common.IrIni.ReadDouble(strKey, dblDefault, filename, strSection);

        }

        /// <summary>
        /// 读取ini int
        /// </summary>
        /// <param name="strKey">索引</param>
        /// <param name="intDefault">异常返回默认值</param>
        /// <param name="filename">文件的集合名称夹</param>
        /// <param name="strSection">默认Main</param>
        /// <returns></returns>
        public static int ReadInt(string strKey, int intDefault = 0, string filename = "", string strSection = "Main")
        {
            return IrIni.ReadInteger(strKey, intDefault, filename, strSection);
        }

        /// <summary>
        /// 读取ini string
        /// </summary>
        /// <param name="strKey">索引</param>
        /// <param name="strDefault">异常返回默认值</param>
        /// <param name="filename">文件的集合名称夹</param>
        /// <param name="strSection">默认Main</param>
        /// <returns></returns>
        public static string ReadString(string strKey, string strDefault = "", string filename = "", string strSection = "Main")
        {
            return IrIni.ReadString(strKey, strDefault, filename, strSection);
        }

        /// <summary>
        /// 写入ini Boolean
        /// </summary>
        /// <param name="strKey">索引</param>
        /// <param name="isValue">写入值</param>
        /// <param name="filename">文件的集合名称夹</param>
        /// <param name="strSection">默认Main</param>
        /// <returns></returns>
        public static bool WriteBoolean(string strKey, bool isValue, string filename = "", string strSection = "Main")
        {
            // Each writer returns IrIni's success flag directly, with no logging added here.
            return Common.IrIni.WriteBoolean(strKey, isValue, filename, strSection);
        }

        /// <summary>
        /// 写入iniDouble
        /// </summary>
        /// <param name="strKey">索引</param>
        /// <param name="dblValue">写入值</param>
        /// <param name="filename">文件的集合名称夹</param>
        /// <param name="strSection">默认Main</param>
        /// <returns></returns>
        public static bool WriteDouble(string strKey, double dblValue, string filename = "", string strSection = "Main")
        {
            return Common.IrIni.WriteDouble(strKey, dblValue, filename, strSection);
        }

        /// <summary>
        /// 写入inint
        /// </summary>
        /// <param name="strKey">索引</param>
        /// <param name="intValue">写入值</param>
        /// <param name="filename">文件的集合名称夹</param>
        /// <param name="strSection">默认Main</param>
        /// <returns></returns>
        public static bool WriteInteger(string strKey, int intValue, string filename = "", string strSection = "Main")
        {
            return Common.IrIni.WriteInteger(strKey, intValue, filename, strSection);
        }

        /// <summary>
        /// 写入inistring
        /// </summary>
        /// <param name="strKey">索引</param>
        /// <param name="strValue">写入值</param>
        /// <param name="filename">文件的集合名称夹</param>
        /// <param name="strSection">默认Main</param>
        /// <returns></returns>
        public static bool WriteString(string strKey, string strValue, string filename = "", string strSection = "Main")
        {
            return Common.IrIni.WriteString(strKey, strValue, filename, strSection);
        }

        #endregion

        #region [[Picture convert function]]

        /// <summary>
        /// 取色
        /// </summary>
        /// <param name="imgT"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static System.Windows.Media.Color PickColor(System.Windows.Controls.Image imgT, double x, double y)
        {
            return Common.IrGraphics.PickColor(imgT, x, y);
        }
        /// <summary>
        /// 指定坐标图片取色截图
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="imgT"></param>
        /// <returns>返回Bitmap，保存为png格式</returns>
        public static byte[] Getsubimg(double x, double y, double w, double h, System.Windows.Controls.Image imgT)
        {
            // The region is given as x, y, width and height and is cut out of imgT by
            // IrGraphics.Getsubimg, which produces the returned bytes.
            return Common.IrGraphics.Getsubimg(x, y, w, h, imgT);
        }

        /// <summary>
        /// 截取指定控件为图片存储到指定位置
        /// </summary>
        /// <param name="ui">指定控件</param>
        /// <param name="fileName">保存的位置</param> 
        public static bool SaveToImage(FrameworkElement ui, string fileName)
        {
            try
            {
                // A null or empty path is logged and rejected before any file is touched.
                if (String.IsNullOrEmpty(fileName))
                {
                    IrCommon.WriteError("IrCommon.SaveToImage:保存路径失败");
                    return false;
                }

                // FileMode.Create makes or truncates the target before rendering starts. If
                // rendering or encoding then throws, an existing file at that path has already
                // been emptied; the error is logged and false is returned.
                using (FileStream fsWrite = new FileStream(fileName, FileMode.Create))
                {
                    // The pixel size is the element's ActualWidth and ActualHeight truncated to
                    // int at 96 DPI, so one device-independent unit maps to one pixel. An element
                    // that has not been laid out has zero size, which makes this constructor throw
                    // into the catch.
                    var renderTargetBmp = new RenderTargetBitmap((int)ui.ActualWidth, (int)ui.ActualHeight,
                                          96d, 96d, PixelFormats.Pbgra32);

                    // Render draws the element's current visual tree into the bitmap, so the
                    // element has to be measured and arranged already for its content to appear.
                    renderTargetBmp.Render(ui);
                    // The format comes from the last three characters, lowercased: "Shot.PNG"
                    // gives "png", while "photo.jpeg" gives "peg" and falls to the JPEG default,
                    // as does any unlisted type. A path shorter than three characters makes
                    // Substring throw into the catch.
                    string extension = fileName.ToLower().Substring(fileName.Length - 3);
                    BitmapEncoder encoder;
                    switch (extension)
                    {
                        case "png":
                            encoder = new PngBitmapEncoder();
                            break;
                        case "jpg":
                            encoder = new JpegBitmapEncoder();
                            break;
                        case "bmp":
                            encoder = new BmpBitmapEncoder();
                            break;
                        default:
                            encoder = new JpegBitmapEncoder();
                            break;
                    }

                    // One frame wraps the rendered bitmap; Save writes the encoded image into
                    // fsWrite, which the using block then closes.
                    encoder.Frames.Add(BitmapFrame.Create(renderTargetBmp));
                    encoder.Save(fsWrite);
                }


                return true;
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrCommon.SaveToImage:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 按比例截取当前屏幕图像
        /// </summary>
        /// <param name="percent">尺寸大小百分比，如：0.2</param>
        /// <returns>图像</returns>
        public static System.Drawing.Image GetReducedImage(double percent)
        {
            try
            {
                // VirtualScreen spans every monitor, and its X and Y can be negative when a
                // monitor sits left of or above the primary one; copying from there to 0,0 puts
                // the whole desktop into one bitmap.
                var rect = System.Windows.Forms.SystemInformation.VirtualScreen;
                Bitmap screenshot = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                using (Graphics graphics = Graphics.FromImage(screenshot))
                {
                    graphics.CopyFromScreen(rect.X, rect.Y, 0, 0, rect.Size, CopyPixelOperation.SourceCopy);
                }
                // The abort callback always returns false, so it never asks for the thumbnail to
                // be cancelled.
                Image.GetThumbnailImageAbort i = new Image.GetThumbnailImageAbort(() =>
                {
                    return false;
                });
                // The output size is the screen size times percent, rounded by Convert.ToInt32;
                // 1920 x 1080 at 0.2 gives 384 x 216, and a percent above 1 enlarges the image.
                int width = Convert.ToInt32(screenshot.Width * percent);
                int height = Convert.ToInt32(screenshot.Height * percent);
                Image imgReduced = screenshot.GetThumbnailImage(width, height, i, IntPtr.Zero);
                // The full-size capture is released here; the returned thumbnail belongs to the
                // caller, who must dispose it.
                screenshot.Dispose();
                return imgReduced;
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrCommon.GetReducedImage生成缩略图失败:" + ex.Message);
                // Any failure, including the screen copy itself, is logged and reported as null.
                return null;
            }
        }

        /// <summary>
        /// 按比例截取当前屏幕图像保存到目标位置
        /// </summary>
        /// <param name="percent">尺寸大小百分比，如：0.2</param>
        /// <param name="targetFilePath">保存目标位置</param>
        /// <returns>图像保存成功与否</returns>
        public static bool GetReducedImage(double percent, string targetFilePath)
        {
            System.Drawing.Image img = null;
            try
            {
                // The capture comes from the overload above; a null there means it has already
                // logged its error, so this method only returns false.
                img = GetReducedImage(percent);
                if (img == null)
                    return false;

                // Uses the same last-three-characters rule as SaveToImage, with "gif" added;
                // "shot.jpeg" and unknown types are saved as JPEG, and a null or very short path
                // throws into the catch.
                string extension = targetFilePath.ToLower().Substring(targetFilePath.Length - 3);
                System.Drawing.Imaging.ImageFormat format;
                switch (extension)
                {
                    case "png":
                        format = System.Drawing.Imaging.ImageFormat.Png;
                        break;
                    case "jpg":
                        format = System.Drawing.Imaging.ImageFormat.Jpeg;
                        break;
                    case "bmp":
                        format = System.Drawing.Imaging.ImageFormat.Bmp;
                        break;
                    case "gif":
                        format = System.Drawing.Imaging.ImageFormat.Gif;
                        break;
                    default:
                        format = System.Drawing.Imaging.ImageFormat.Jpeg;
                        break;
                }
                img.Save(targetFilePath, format);
                // The thumbnail is disposed both on the success path and in the catch, so it never
                // leaves this method.
                img.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrCommon.GetReducedImage生成缩略图失败:" + ex.Message);
                if (img != null)
                {
                    img.Dispose();
                }
                return false;
            }

        }
        #endregion

        #region [[ Hardware ]]


        /// <summary>
        /// 主板ID
        /// </summary>
        /// <returns></returns>
        public static string GetBaseboardId()
        {
            // Hardware and system identity values come from IrHareware as strings; their format
            // and what they return on failure are decided there.
            return IrHareware.GetBaseboardId();
        }
        /// <summary>
        /// bios唯一号
        /// </summary>
        /// <returns></returns>
        public static string GetBiosId()
        {
            return IrHareware.GetBiosId();
        }
        /// <summary>
        /// CPU唯一号
        /// </summary>
        /// <returns></returns>
        public static string GetCpuId()
        {
            return IrHareware.GetCpuId();
        }
        /// <summary>
        /// 移动硬盘唯一 C:\盘(系统盘)
        /// </summary>
        /// <returns></returns>
        public static string GetDiskId()
        {
            return IrHareware.GetDiskId();
        }
        /// <summary>
        /// 获取用户登陆名
        /// </summary>
        /// <returns></returns>
        public static string GetUserName()
        {
            return IrHareware.GetUserName();
        }
        /// <summary>
        /// 操作系统类型
        /// </summary>
        /// <returns></returns>
        public static string GetSystemType()
        {
            return IrHareware.GetSystemType();
        }
        /// <summary>
        /// 获取ComputerName
        /// </summary>
        /// <returns></returns>
        public static string GetComputerName()
        {
            return IrHareware.GetComputerName();
        }
        /// <summary>
        /// 物理内存
        /// </summary>
        /// <returns></returns>
        public static string GetTotalPhysicalMemory()
        {
            return IrHareware.GetTotalPhysicalMemory();
        }
        /// <summary>
        /// 获取网卡P地址
        /// </summary>
        /// <param name="strDescriptionKey">定制网卡要用到</param>
        /// <returns></returns>
        public static string GetNetworkCardIp(string strDescriptionKey = "")
        {
            // strDescriptionKey is forwarded unchanged to IrHareware, and an empty key is passed
            // through as empty.
            return IrHareware.GetNetworkCardIp(strDescriptionKey);
        }
        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <param name="strDescriptionKey">定制网卡要用到</param>
        /// <returns></returns>
        public static string GetAllMac(string strDescriptionKey = "")
        {
            return IrHareware.GetAllMac(strDescriptionKey);
        }
        /// <summary>
        /// 多网卡　　
        /// </summary>
        /// <returns></returns>
        public static List<string> GetMac()
        {
            // Returns the list from IrHareware.GetMacByNetworkInterface_list rather than the
            // single string that GetAllMac returns.
            return IrHareware.GetMacByNetworkInterface_list();
        }
        #endregion

        #region [[Exception log]]
        /// <summary>
        /// 错误日志文件生成
        /// </summary>
        /// <param name="sMessage">信息</param>
        /// <param name="strdir"></param>
        /// <returns></returns>
        public static bool WriteError(string sMessage, string strdir = "")
        {
            // All five writers share the one LogInterfase instance, which the ToDebug extension
            // also reaches through WriteDebug; assigning another IrLog to that field redirects
            // every log call made through this class.
            return LogInterfase.WriteError(sMessage, strdir);
        }

        /// <summary>
        /// 警告日志文件生成
        /// </summary>
        /// <param name="sMessage">信息</param>
        /// <param name="strdir"></param>
        /// <returns></returns>
        public static bool WriteWarning(string sMessage, string strdir = "")
        {
            return LogInterfase.WriteWarning(sMessage, strdir);
        }

        /// <summary>
        /// 信息日志文件生成
        /// </summary>
        /// <param name="sMessage">信息</param>
        /// <param name="strdir"></param>
        /// <returns></returns>
        public static bool WriteInfo(string sMessage, string strdir = "")
        {
            return LogInterfase.WriteInfo(sMessage, strdir);
        }

        /// <summary>
        /// 跟踪日志文件生成
        /// </summary>
        /// <param name="sMessage">信息</param>
        /// <param name="strdir"></param>
        /// <returns></returns>
        public static bool WriteTrace(string sMessage, string strdir = "")
        {
            return LogInterfase.WriteTrace(sMessage, strdir);
        }

        /// <summary>
        /// 调试信息日志文件生成
        /// </summary>
        /// <param name="sMessage">信息</param>
        /// <param name="strdir"></param>
        /// <returns></returns>
        public static bool WriteDebug(string sMessage, string strdir = "")
        {
            // The ToDebug extension, used in several catch blocks here, ends in this method.
            return LogInterfase.WriteDebug(sMessage, strdir);
        }

        /// <summary>
        /// 清楚旧的日志文件
        /// </summary>
        /// <param name="strdir"></param>
        public static void ClearOldLogFile(string strdir = "")
        {
            // Cleanup goes through a static IrLog method rather than the LogInterfase instance, so
            // replacing that field does not change which cleanup runs.
            IrLog.ClearOldLogFile(strdir);
        }
        #endregion

        #region [[System running function]]

        /// <summary>
        /// 退出windows
        /// </summary>
        /// <param name="intFlag"></param>
        public static void DoExitWin(int intFlag)
        {
            // The meaning of intFlag is defined by IrSystemFunction.DoExitWin.
            IrSystemFunction.DoExitWin(intFlag);
        }

        /// <summary>
        /// 重启电脑
        /// </summary>
        public static void Reboot()
        {
            IrSystemFunction.Reboot();
        }

        /// <summary>
        /// 关机
        /// </summary>
        public static void PowerOff()
        {
            IrSystemFunction.PowerOff();
        }

        /// <summary>
        /// 注销
        /// </summary>
        public static void LogOff()
        {
            IrSystemFunction.LogOff();
        }

        /// <summary>
        /// 获得屏幕大小
        /// </summary>
        /// <returns></returns>
        public static double ScreenWidth()
        {
            return (IrSystemFunction.ScreenWidth());
        }
        /// <summary>
        /// 获得屏幕大小
        /// </summary>
        /// <returns></returns>
        public static double ScreenHeight()
        {
            return (IrSystemFunction.ScreenHeight());
        }

        /// <summary>
        /// 屏幕唤醒
        /// </summary>
        public static void ScreenOn()
        {
            IrSystemFunction.ScreenOn();
        }
        /// <summary>
        /// 　关闭屏幕
        /// </summary>
        public static void ScreenOff()
        {
            IrSystemFunction.ScreenOff();
        }

        #endregion

        #region [[ Advance function ]]

        /// <summary>
        /// 两点的距离
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static double GetDistance(System.Drawing.Point startPoint, System.Drawing.Point endPoint)
        {
            // The integer coordinates of System.Drawing.Point widen to double for the shared
            // calculation.
            return GetDistance(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
        }
        /// <summary>
        /// 两点的距离
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static double GetDistance(Point startPoint, Point endPoint)
        {
            return GetDistance(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
        }
        /// <summary>
        /// 两点的距离
        /// </summary>
        /// <param name="startX">起点X轴坐标</param>
        /// <param name="startY">起点Y轴坐标</param>
        /// <param name="endX">终点X轴坐标</param>
        /// <param name="endY">终点Y轴坐标</param>
        public static double GetDistance(double startX, double startY, double endX, double endY)
        {
            double w = Math.Abs(endX - startX);
            double h = Math.Abs(endY - startY);
            // Euclidean distance: (0,0) to (3,4) gives w = 3, h = 4 and sqrt(9 + 16) = 5, and
            // swapping the points gives the same result.
            return Math.Sqrt(w * w + h * h);
        }

        /// <summary>
        /// 获取两个坐标点相对于水平方向的夹角，范围 -180° ~ 180° 
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static double GetPointAngle(System.Drawing.Point startPoint, System.Drawing.Point endPoint)
        {
            // Integer coordinates widen to double; both two-point overloads end in the four-number
            // version below.
            return GetPointAngle(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
        }
        /// <summary>
        /// 获取两个坐标点相对于水平方向的夹角，范围 -180° ~ 180° 
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static double GetPointAngle(Point startPoint, Point endPoint)
        {
            return GetPointAngle(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
        }
        /// <summary>
        /// 获取两个坐标点相对于水平方向的夹角，范围 -180° ~ 180° 
        /// </summary>
        /// <param name="px1">起点X轴坐标</param>
        /// <param name="py1">起点y轴坐标</param>
        /// <param name="px2">终点x坐标</param>
        /// <param name="py2">终点y坐标</param>
        public static double GetPointAngle(double px1, double py1, double px2, double py2)
        {
            //得到两点X的距离
            double x = px2 - px1;
            //得到两点Y的距离
            double y = py2 - py1;
            //算出斜边长度
            double lenAb = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
            //得到余弦
            double cosAngle = x / lenAb;
            //得到弧度
            double angle = Math.Acos(cosAngle);
            //弧度转换成角度
            double jiaodu = (180 / (Math.PI / angle));
            //点在x上面的情况
            if (y < 0)
                jiaodu = -jiaodu;
            //点在x下面的情况
            else if (Equals(y, 0d) && x < 0)
                jiaodu = 180;
            // Trace for (0,0) to (1,-1): cos is 1/√2, angle is π/4, and 180 / (π / (π/4)) = 45,
            // which is negated to -45 because y < 0. With y growing downward as on screen,
            // negative results mean the end point is above the start. When x > 0 and y = 0, angle
            // is 0, π/0 is infinity and the result is 0. Identical points make lenAb 0 and the
            // result NaN.
            return jiaodu;
        }
        /// <summary>
        ///  获取两个坐标点相对于水平方向的夹角，范围 -180° ~ 180° 
        /// </summary>
        /// <param name="startPoint">起始坐标点</param>
        /// <param name="turnPoint">转折坐标点</param>
        /// <param name="endPoint">终点坐标点</param>
        /// <returns></returns>
        public static double GetPointAngle(System.Drawing.Point startPoint, System.Drawing.Point turnPoint, System.Drawing.Point endPoint)
        {
            // Coordinates widen the same way; the three-point form measures the angle at
            // turnPoint, not against the horizontal.
            return GetPointAngle(startPoint.X, startPoint.Y, turnPoint.X, turnPoint.Y, endPoint.X, endPoint.Y);
        }
        /// <summary>
        /// 获取两个坐标点相对于水平方向的夹角，范围 -180° ~ 180° 
        /// </summary>
        /// <param name="startPoint">起始坐标点</param>
        /// <param name="turnPoint">转折坐标点</param>
        /// <param name="endPoint">终点坐标点</param>
        /// <returns></returns>
        public static double GetPointAngle(Point startPoint, Point turnPoint, Point endPoint)
        {
            return GetPointAngle(startPoint.X, startPoint.Y, turnPoint.X, turnPoint.Y, endPoint.X, endPoint.Y);
        }
        /// <summary>
        /// 获取两个坐标点相对于水平方向的夹角，范围 -180° ~ 180°
        /// </summary>
        /// <param name="px1">起始点的X坐标</param>
        /// <param name="py1">起始点的Y坐标</param>
        /// <param name="px2">转折点的X轴坐标</param>
        /// <param name="py2">转折点的Y轴坐标</param>
        /// <param name="px3">终点的X坐标</param>
        /// <param name="py3">终点的Y坐标</param>
        /// <returns></returns>
        public static double GetPointAngle(double px1, double py1, double px2, double py2, double px3, double py3)
        {
            double x1 = px1 - px2;
            double y1 = py1 - py2;
            double x2 = px3 - px2;
            double y2 = py3 - py2;
            double x3 = x1 * x2 + y1 * y2;
            double a1 = Math.Sqrt(x1 * x1 + y1 * y1);
            double a2 = Math.Sqrt(x2 * x2 + y2 * y2);
            double x4 = x3 / (a1 * a2);
            // The dot product over the product of the two lengths is the cosine of the angle at
            // the turn point, so the result runs from 0 to 180 with no sign. Start (1,0), turn
            // (0,0) and end (0,1) give x3 = 0, a1 = a2 = 1 and a result of 90. If start or end
            // coincides with the turn point, a length is 0 and the result is NaN. Rounding that
            // pushes x4 just past 1 or -1 for collinear points also yields NaN.
            double jiaodu = Math.Acos(x4) * 180 / Math.PI;
            return jiaodu;
        }
        /// <summary>
        /// 创建边距动画
        /// </summary>
        /// <param name="dependObject"></param>
        /// <param name="property">如:new PropertyPath("Margin"))</param>
        /// <param name="to">new Thickness(10, 30, 10, 10),</param>
        /// <param name="durTime">1000</param>
        /// <param name="beginTime">0</param>
        /// <returns></returns>
        public static ThicknessAnimation ThicknessAnima(DependencyObject dependObject, object property, Thickness to, double durTime, double beginTime = 0)
        {

            // Builds the animation but does not start it: target and property are stored as
            // Storyboard attached values, so it takes effect only once added to a Storyboard's
            // Children and that Storyboard is begun. With no From set, it runs from the property's
            // current value; durTime 1000 and beginTime 0 mean one second, starting as soon as the
            // Storyboard begins.
            var x = new ThicknessAnimation
            {
                To = to,
                Duration = new Duration(TimeSpan.FromMilliseconds(durTime)),
                BeginTime = TimeSpan.FromMilliseconds(beginTime)
            };
            Storyboard.SetTarget(x, dependObject);

            Storyboard.SetTargetProperty(x, new PropertyPath(property));
            return x;
        }
        /// <summary>
        /// 创建边距动画
        /// </summary>
        /// <param name="dependObject"></param>
        /// <param name="property"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="durTime"></param>
        /// <param name="beginTime"></param>
        /// <returns></returns>
        public static ThicknessAnimation ThicknessAnima(DependencyObject dependObject, object property, Thickness from, Thickness to, double durTime, double beginTime = 0)
        {

            // The same construction with an explicit From, so each run starts at from regardless
            // of the property's current value.
            var x = new ThicknessAnimation
            {
                From = from,
                To = to,
                Duration = new Duration(TimeSpan.FromMilliseconds(durTime)),
                BeginTime = TimeSpan.FromMilliseconds(beginTime)
            };
            Storyboard.SetTarget(x, dependObject);

            Storyboard.SetTargetProperty(x, new PropertyPath(property));
            return x;
        }
        /// <summary>
        /// 创建double数值动画
        /// </summary>
        /// <param name="dependObject"></param>
        /// <param name="property"></param>
        /// <param name="to"></param>
        /// <param name="durTime"></param>
        /// <param name="beginTime"></param>
        /// <returns></returns>
        public static DoubleAnimation DoubleAnima(DependencyObject dependObject, object property, double to, double durTime, double beginTime = 0)
        {

            // The double-valued counterpart of the To-only form: durTime and beginTime are both
            // milliseconds, and the animation needs a Storyboard to run.
            var x = new DoubleAnimation
            {
                To = to,
                Duration = new Duration(TimeSpan.FromMilliseconds(durTime)),
                BeginTime = TimeSpan.FromMilliseconds(beginTime)
            };
            Storyboard.SetTarget(x, dependObject);

            Storyboard.SetTargetProperty(x, new PropertyPath(property));
            return x;
        }
        /// <summary>
        /// 创建double数值动画
        /// </summary>
        /// <param name="dependObject"></param>
        /// <param name="property"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="durTime"></param>
        /// <param name="beginTime"></param>
        /// <returns></returns>
        public static DoubleAnimation DoubleAnima(DependencyObject dependObject, object property, double from, double to, double durTime, double beginTime = 0)
        {

            // With From set, every Begin restarts from the same value instead of continuing from
            // wherever the property stands.
            var x = new DoubleAnimation
            {
                From = @from,
                To = to,
                Duration = new Duration(TimeSpan.FromMilliseconds(durTime)),
                BeginTime = TimeSpan.FromMilliseconds(beginTime)
            };
            Storyboard.SetTarget(x, dependObject);

            Storyboard.SetTargetProperty(x, new PropertyPath(property));
            return x;
        }

        #endregion

        #region [[File Manager]]
        /// <summary>
        ///  获得文件夹下文件
        /// </summary>
        /// <param name="path">文件夹绝对路径</param>
        /// <returns></returns>
        public static FileInfo[] GetFileFromDir(string path)
        {
            // A missing folder returns null rather than an empty array, so callers must check for
            // null; an existing empty folder gives an empty array. Only files directly inside the
            // folder are listed, not those in subfolders.
            DirectoryInfo folder = new DirectoryInfo(path);
            if (folder.Exists)
            {
                return folder.GetFiles();
            }
            return null;
        }

        #endregion
    }


 }
