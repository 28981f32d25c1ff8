/*
 * Windows system helpers for a WPF program: delayed work on the dispatcher, wrap-around range
 * checks, forced logoff, reboot and power-off, monitor power control, screen size, WMI drive
 * listing and recursive file scanning. The exit path first enables the shutdown privilege on the
 * process token and then calls ExitWindowsEx. The Reboot, PowerOff and LogOff wrappers only log
 * the request and pick flags. Scanning works in two layers: ScanFile overloads walk folders
 * collecting paths or FileInfo objects, skipping hidden entries and small files, and the ScanDir
 * overloads then filter that list by extension and an exclusion key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using MelvaVio.PublicClass;

namespace MelvaVio.Common
{
    public class IrSystemFunction
    {
        /// <summary>
        /// Values match the lParam that SC_MONITORPOWER takes; ScreenOn and ScreenOff pass them.
        /// </summary>
        private enum MonitorMode
        {
            ON = -1,
            OFF = 2
        }

        /// <summary>
        /// Mirrors the native token-privileges structure holding a single privilege: a count, the
        /// 64-bit privilege id and its attribute flags. It is packed without padding so that its
        /// layout matches what AdjustTokenPrivileges reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        }

        /// <summary>
        /// These token access rights and the enabled attribute are used when turning on the
        /// shutdown privilege in DoExitWin.
        /// </summary>
        internal const int SePrivilegeEnabled = 0x00000002;
        internal const int TokenQuery = 0x00000008;
        internal const int TokenAdjustPrivileges = 0x00000020;
        internal const string SeShutdownName = "SeShutdownPrivilege";
        /// <summary>
        /// These are flags for ExitWindowsEx; callers OR an action with EwxForce. For example,
        /// EwxReboot | EwxForce is 0x2 | 0x4 = 0x6.
        /// </summary>
        internal const int EwxLogoff = 0x00000000;
        internal const int EwxShutdown = 0x00000001;
        internal const int EwxReboot = 0x00000002;
        internal const int EwxForce = 0x00000004;
        internal const int EwxPoweroff = 0x00000008;
        internal const int EwxForceifhung = 0x00000010;

        //参数值：-1是开，1是待机，2是关。
        private const int ScMonitorpower = 0xF170;
        /// <summary>
        /// This message id is sent together with ScMonitorpower to request a monitor power change.
        /// </summary>
        private const int WmSyscommand = 0x0112;

        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool OpenProcessToken(
            IntPtr h,
            int acc,
            ref IntPtr phtok);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool LookupPrivilegeValue(
            string host,
            string name,
            ref long pluid);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool AdjustTokenPrivileges(
            IntPtr htok,
            bool disall,
            ref TokPriv1Luid newst,
            int len,
            IntPtr prev,
            IntPtr relen);

        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool ExitWindowsEx(int doFlag, int rea);

        /// <summary>
        /// Declared with int handle and parameters, which is what ScreenOn and ScreenOff pass.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SendMessage(int hWnd,
            int msg, int wParam, int lParam);
        /// <summary>
        /// 异步延迟执行
        /// </summary>
        /// <param name="action"></param>
        /// <param name="millisecond">延迟时间（毫秒）</param>
        public static void DoWork(Action action, int millisecond = 300)
        {
            // The delegate's BeginInvoke runs DoWorkAsync on a thread-pool thread, so the caller
            // returns at once. The dispatcher is captured here on the calling thread, so call this
            // from the thread that should run the action.
            new Action<Dispatcher, Action, int>(DoWorkAsync).BeginInvoke(Dispatcher.CurrentDispatcher, action, millisecond, null, null);
        }
        private static void DoWorkAsync(Dispatcher dispatcher, Action action, int millisecond)
        {
            // The sleep blocks only the pool thread. The action is then queued on the captured
            // dispatcher and runs on that dispatcher's thread.
            System.Threading.Thread.Sleep(millisecond);
            dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// 检查数字必须在范围内
        /// </summary>
        public static int CheckIntegerRange(int intInput, int intMin, int intMax, bool isEqualsMin = true,
            bool isEqualsMax = false)
        {
            // Out-of-range values wrap to the other end rather than being clamped. With min 0, max
            // 10 and the defaults, the range is 0 to 9: -1 returns 9, 10 returns 0 and 5 returns
            // 5. Setting isEqualsMax makes 10 valid and sends -1 to 10. Setting isEqualsMin to
            // false makes 0 wrap to 9 and sends values above the range to 1.
            if (isEqualsMin)
            {
                if (intInput < intMin) return isEqualsMax ? intMax : (intMax - 1);
            }
            else
            {
                if (intInput <= intMin) return isEqualsMax ? intMax : (intMax - 1);
            }
            if (isEqualsMax)
            {
                if (intInput <= intMax) return intInput;
                return isEqualsMin ? intMin : (intMin + 1);
            }
            if (intInput < intMax) return intInput;
            return isEqualsMin ? intMin : (intMin + 1);
        }

        public static void DoExitWin(int intFlag)
        {
            // The shutdown privilege has to be enabled on this process's token before
            // ExitWindowsEx is called, because shutdown and reboot requests need it.
            TokPriv1Luid tkp;
            IntPtr proc = GetCurrentProcess();
            var htok = IntPtr.Zero;
            OpenProcessToken(proc, TokenAdjustPrivileges | TokenQuery, ref htok);
            tkp.Count = 1;
            // Luid is zeroed before being passed by ref because C# requires the field to be
            // assigned first; LookupPrivilegeValue then fills in the real id.
            tkp.Luid = 0;
            tkp.Attr = SePrivilegeEnabled;
            LookupPrivilegeValue(null, SeShutdownName, ref tkp.Luid);
            // A zero buffer length with null previous-state pointers means the old privilege state
            // is not saved.
            AdjustTokenPrivileges(htok, false, ref tkp, 0, IntPtr.Zero, IntPtr.Zero);
            ExitWindowsEx(intFlag, 0);
            // The token handle is closed after the exit call. The handle from GetCurrentProcess is
            // a pseudo-handle and is not closed.
            CloseHandle(htok);
        }

        /// <summary>
        /// 重启计算机
        /// </summary>
        public static void Reboot()
        {
            IrCommon.WriteInfo("----请求重启计算机", "");
            // EwxForce makes Windows close applications without waiting for them, so unsaved work
            // in other programs can be lost.
            DoExitWin(EwxReboot | EwxForce);
        }

        /// <summary>
        /// 关机
        /// </summary>
        public static void PowerOff()
        {
            IrCommon.WriteInfo("----请求关闭计算机", "");
            // Requests power-off rather than a plain shutdown, also forced.
            DoExitWin(EwxForce | EwxPoweroff);
        }

        /// <summary>
        /// 注销
        /// </summary>
        public static void LogOff()
        {
            IrCommon.WriteInfo("----请求注销计算机", "");
            // EwxLogoff is 0, so the flag value passed is simply EwxForce, 4.
            DoExitWin(EwxLogoff | EwxForce);
        }

        /// <summary>
        /// 得到屏幕宽
        /// </summary>
        public static double ScreenWidth()
        {
            // WPF reports the primary screen size in device-independent units, which differ from
            // pixels when display scaling is not 100%.
            return SystemParameters.PrimaryScreenWidth;
        }

        /// <summary>
        /// 得到屏幕高
        /// </summary>
        public static double ScreenHeight()
        {
            return SystemParameters.PrimaryScreenHeight;
        }

        /// <summary>
        /// 关闭监视器
        /// </summary>
        public static void ScreenOff()
        {
            // Sent to window handle -1 with the OFF mode value 2. SendMessage waits until the
            // message has been handled.
            SendMessage(-1, WmSyscommand, ScMonitorpower, (int)MonitorMode.OFF); //关闭显示器电源
        }

        /// <summary>
        /// 开启监视器
        /// </summary>
        public static void ScreenOn()
        {
            // Sends the same message with mode value -1 to turn the monitor back on.
            SendMessage(-1, WmSyscommand, ScMonitorpower, (int)MonitorMode.ON); //开启显示器电源
        }

        /// <summary>
        /// DriveType 驱动器列表
        /// 0    未知
        /// 1    无根目录
        /// 2    可移动磁盘
        /// 3    硬盘
        /// 4    网络驱动器
        /// 5    光盘
        /// 6    RAM 磁盘
        /// </summary>
        public static List<string> GetDiskList(int type = 3)
        {
            // Queries every logical disk and keeps the names whose DriveType equals type. The
            // comparison is done on the text form of both numbers.
            SelectQuery query = new SelectQuery("win32_logicaldisk");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            var lstData = new List<string>();
            try
            {
                // An exception during enumeration is logged, and the names found up to that point
                // are returned.
                foreach (ManagementObject mem in searcher.Get())
                {
                    if (mem["DriveType"].ToString() == type.ToString())
                    {
                        lstData.Add(mem["Name"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("SystemFunction.GetDiskList:" + ex.Message, "");
            }
            // The searcher is disposed on both paths, because the catch does not rethrow.
            searcher.Dispose();
            return lstData;
        }

        /// <summary>
        /// 扫描目录
        /// </summary>
        /// <param name="lstData">结果</param>
        /// <param name="strFilePath">扫描目录</param>
        /// <param name="strFileType">文件类型(小写)</param>
        /// <param name="intMinFileLength">最小文件大小（小于时忽略）</param>
        /// <param name="strFilterKey"></param>
        public static void ScanDir(List<string> lstData, string strFilePath, string[] strFileType, int intMinFileLength = 0, string strFilterKey = "")
        {
            // Nothing is added for an empty or missing directory. Results are appended and lstData
            // is never cleared.
            if (string.IsNullOrEmpty(strFilePath))
            {
                return;
            }
            if (!Directory.Exists(strFilePath))
            {
                return;
            }
            DirectoryInfo dir = new DirectoryInfo(strFilePath);
            var list = new List<string>();
            // First collects every non-hidden file below the directory, sorted within each folder,
            // and only then filters that list.
            ScanFile(list, dir, intMinFileLength);
            for (var i = 0; i < list.Count; i++)
            {
                // Only the lowercased path is tested against the extensions, so strFileType
                // entries must be lowercase. The exclusion key is tested case-sensitively against
                // the original path. With types {".jpg"} and key "thumb", C:\Pics\A.JPG is added
                // and C:\thumb\b.jpg is not.
                var filename = list[i].ToLower();
                var fullname = list[i];
                for (var j = 0; j < strFileType.Length; j++)
                {
                    var ftype = strFileType[j];
                    if (filename.EndsWith(ftype))
                    {
                        //判断后缀
                        if (string.IsNullOrEmpty(strFilterKey))
                        {
                            lstData.Add(fullname);
                            // The break keeps a path that matches several extensions from being
                            // added more than once.
                            break;
                        }
                        if (!fullname.Contains(strFilterKey))
                        {
                            lstData.Add(fullname);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 扫描目录
        /// </summary>
        /// <param name="lstData">结果</param>
        /// <param name="strFilePath">扫描目录</param>
        /// <param name="strFileType">文件类型(小写)</param>
        /// <param name="intMinFileLength">最小文件大小（小于时忽略）</param>
        public static void ScanDir(List<object> lstData, string strFilePath, string[] strFileType, int intMinFileLength = 0, string strFilterKey = "")
        {
            // Applies the same filtering as the List<string> overload. The working list is
            // List<string>, so the sorting string scanner is the one called, and matches are
            // stored as strings.
            if (string.IsNullOrEmpty(strFilePath))
            {
                return;
            }
            if (!Directory.Exists(strFilePath))
            {
                return;
            }
            DirectoryInfo dir = new DirectoryInfo(strFilePath);
            var list = new List<string>();
            ScanFile(list, dir, intMinFileLength);
            for (var i = 0; i < list.Count; i++)
            {
                var filename = list[i].ToLower();
                var fullname = list[i];
                for (var j = 0; j < strFileType.Length; j++)
                {
                    var ftype = strFileType[j];
                    if (filename.EndsWith(ftype))
                    {
                        //判断后缀
                        if (string.IsNullOrEmpty(strFilterKey))
                        {
                            lstData.Add(fullname);
                            break;
                        }
                        if (!fullname.Contains(strFilterKey))
                        {
                            lstData.Add(fullname);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 扫描文件
        /// </summary>
        /// <param name="cs">结果</param>
        /// <param name="strFilePath">扫描文件</param>
        /// <param name="strFileType">文件类型(小写)</param>
        /// <param name="intMinFileLength">最小文件大小（小于时忽略）</param>
        public static bool ScanFile(ref string cs, string strFilePath, string[] strFileType, int intMinFileLength = 0, string strFilterKey = "")
        {
            // Checks one existing file against the same extension and exclusion rules as ScanDir.
            // cs is changed only when true is returned.
            if (string.IsNullOrEmpty(strFilePath))
            {
                return false;
            }
            if (!File.Exists(strFilePath))
            {
                return false;
            }
            var filename = strFilePath.ToLower();
            for (var j = 0; j < strFileType.Length; j++)
            {
                var ftype = strFileType[j];
                if (filename.EndsWith(ftype))
                {
                    //判断后缀
                    if (string.IsNullOrEmpty(strFilterKey))
                    {
                        cs = strFilePath;
                        return true;
                    }
                    if (!strFilePath.Contains(strFilterKey))
                    {
                        cs = strFilePath;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 扫描指定目录下指定类型所有文件（含隐藏文件）和文件夹（含子文件、子文件夹）
        /// </summary>
        public static void ScanFile(List<string> lstData, DirectoryInfo dir, int intMinFileLength = 0)
        {
            try
            {
                // Files in each folder are sorted by full path before being added, and a folder's
                // own files come before anything from its subfolders.
                FileInfo[] allFrames = dir.GetFiles();
                Array.Sort(allFrames, new MyDateSorter());
                foreach (FileInfo file in allFrames)
                {
                    //如果是隐藏文件则忽略
                    if ((file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    {
                        continue;
                    }
                    // Hidden files are skipped. A positive intMinFileLength keeps only files of at
                    // least that many bytes, while 0 or less keeps every file.
                    if (intMinFileLength > 0)
                    {
                        if (file.Length >= intMinFileLength)
                        {
                            lstData.Add(file.FullName);
                        }
                    }
                    else
                    {
                        lstData.Add(file.FullName);
                    }
                }
                //扫描子文件夹
                DirectoryInfo[] subDir = dir.GetDirectories();
                // Recursion is depth-first, and hidden subfolders are not entered. Each level has
                // its own try, so an unreadable subfolder is logged and skipped while its siblings
                // are still scanned.
                foreach (DirectoryInfo folder in subDir)
                {
                    //如果是隐藏文件夹则忽略
                    if ((folder.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    {
                        continue;
                    }
                    ScanFile(lstData, folder, intMinFileLength);
                }
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("SystemFunction.ExploreDirectory:" + ex.Message, "");
            }
        }

        /// <summary>
        /// 扫描指定目录下指定类型所有文件（含隐藏文件）和文件夹（含子文件、子文件夹）
        /// </summary>
        public static void ScanFile(List<object> lstData, DirectoryInfo dir, int intMinFileLength = 0)
        {
            try
            {
                // Walks folders the same way as the List<string> overload, but adds files in the
                // order GetFiles returns them, without sorting.
                FileInfo[] allFrames = dir.GetFiles();
                foreach (FileInfo file in allFrames)
                {
                    //如果是隐藏文件则忽略
                    if ((file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    {
                        continue;
                    }
                    if (intMinFileLength > 0)
                    {
                        if (file.Length >= intMinFileLength)
                        {
                            lstData.Add(file.FullName);
                        }
                    }
                    else
                    {
                        lstData.Add(file.FullName);
                    }
                }
                //扫描子文件夹
                DirectoryInfo[] subDir = dir.GetDirectories();
                foreach (DirectoryInfo folder in subDir)
                {
                    //如果是隐藏文件夹则忽略
                    if ((folder.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    {
                        continue;
                    }
                    ScanFile(lstData, folder, intMinFileLength);
                }
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("SystemFunction.ExploreDirectory:" + ex.Message, "");
            }
        }

        /// <summary>
        /// 扫描指定目录下所有文件（含隐藏文件）
        /// </summary>
        public static void ScanFile(List<FileInfo> lstData, DirectoryInfo dir, int intMinFileLength = 0)
        {
            // This overload goes only one level deep: files in dir plus files in its direct
            // subfolders. Files shorter than a positive intMinFileLength are left out.
            try
            {
                //获取用户根目录下所有文件信息(不包含隐藏文件)
                GetFile(lstData, dir, intMinFileLength);
                //扫描子文件夹
                DirectoryInfo[] subDir = dir.GetDirectories();
                // Each direct subfolder gets its own try, so one that cannot be read is skipped
                // without logging and the rest are still read. Hidden subfolders are not skipped
                // here, though hidden files inside them are.
                foreach (DirectoryInfo folder in subDir)
                {
                    try
                    {
                        GetFile(lstData, folder, intMinFileLength);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the top folder's files or subfolder list cannot be read. Files
                // already added stay in lstData.
                IrCommon.WriteError("SystemFunction.ExploreDirectory:" + ex.Message, "");
            }
        }


        private static void GetFile(List<FileInfo> lstData, DirectoryInfo dir, int intMinFileLength = 0)
        {
            // Exceptions from GetFiles are not caught here and go to the calling ScanFile's
            // handlers.
            FileInfo[] allFrames = dir.GetFiles();
            Array.Sort(allFrames, new MyDateSorter());
            foreach (FileInfo file in allFrames)
            {
                // Each file has its own try, so a file whose attributes or length cannot be read
                // is reported through ToDebug and the remaining files are still processed.
                try
                {
                    //如果是隐藏文件则忽略
                    if ((file.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    {
                        continue;
                    }
                    if (intMinFileLength > 0)
                    {
                        if (file.Length >= intMinFileLength)
                        {
                            lstData.Add(file);
                        }
                    }
                    else
                    {
                        lstData.Add(file);
                    }
                }
                catch (Exception ex)
                {
                    ex.ToDebug("");
                }
            }
        }

        public class MyDateSorter : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                // Nulls sort first. Non-null items are cast to FileInfo, so the array must hold
                // only FileInfo objects. The ordinal comparison is case-sensitive: C:\B.txt sorts
                // before C:\a.txt because 'B' (66) is below 'a' (97).
                if (x == null && y == null) return 0;
                if (x == null) return -1;
                if (y == null) return 1;
                var firstFile = (FileInfo)x;
                var secondFile = (FileInfo)y;
                return string.Compare(firstFile.FullName, secondFile.FullName, StringComparison.Ordinal);
            }
        }
    }
}
