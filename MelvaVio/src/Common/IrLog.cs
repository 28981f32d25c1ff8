/*
 * Appends timestamped, leveled lines to one log file per day and prunes old daily files.
 * WriteError and WriteWarning first raise Errorevent or Warninevent with the message, so
 * subscribers see it even if the write fails. The other level methods only write. All writers go
 * through WriteLog, which picks the folder, creates it if needed, and calls ClearOldLogFile when
 * the day's file does not yet exist. Failures are printed to the console and reported as false,
 * never thrown.
 */
using System;
using System.IO;

namespace MelvaVio.Common
{
    /// <summary>
    /// 记录程序日志
    /// </summary>
    public class IrLog
    {
        /// <summary>
        /// 错误事件
        /// </summary>
        public event ErrorHande Errorevent;
        /// <summary>
        /// 错误事件委托
        /// </summary>
        /// <param name="sMessage">错误</param>
        public delegate void ErrorHande(string sMessage);
        protected virtual void OnErrorevent(string sMessage)
        {
            // The null check skips raising the event when no handler is attached.
            if (Errorevent != null)
            {
                Errorevent(sMessage);
            }
        }
        /// <summary>
        /// 警告事件
        /// </summary>
        public event WarningHande Warninevent;
        /// <summary>
        /// 警告事件委托
        /// </summary>
        /// <param name="sMessage">警告</param>
        public delegate void WarningHande(string sMessage);
        protected virtual void OnWarninevent(string sMessage)
        {
           if( Warninevent != null)
           {
               Warninevent(sMessage);
           }
        }
        /// <summary>
        /// 写出错误信息
        /// </summary>
        /// <param name="sMessage">消息</param>
        /// <param name="strdir">日志文件夹,如果不赋值或者为文空,将自动调用系统默认的日志文件夹</param>
        /// <returns></returns>
        public bool WriteError(string sMessage, string strdir = "")
        {
            OnErrorevent(sMessage);
            return WriteLog(LogType.Error, sMessage, strdir);
        }

        /// <summary>
        /// 写出警告信息
        /// </summary>
        /// <param name="sMessage">消息</param>
        /// <param name="strdir">日志文件夹,如果不赋值或者为文空,将自动调用系统默认的日志文件夹</param>
        /// <returns></returns>
        public bool WriteWarning(string sMessage, string strdir = "")
        {
            OnWarninevent(sMessage);
            return WriteLog(LogType.Warning, sMessage, strdir);
        }
        /// <summary>
        /// 写出信息
        /// </summary>
        /// <param name="sMessage">消息</param>
        /// <param name="strdir">日志文件夹,如果不赋值或者为文空,将自动调用系统默认的日志文件夹</param>
        /// <returns></returns>
        public bool WriteInfo(string sMessage, string strdir = "")
        {
            return WriteLog(LogType.Info, sMessage, strdir);
        }
        /// <summary>
        /// 写出调用堆栈信息
        /// </summary>
        /// <param name="sMessage">消息</param>
        /// <param name="strdir">日志文件夹,如果不赋值或者为文空,将自动调用系统默认的日志文件夹</param>
        /// <returns></returns>
        public bool WriteTrace(string sMessage, string strdir = "")
        {
            return WriteLog(LogType.Trace, sMessage, strdir);
        }
        /// <summary>
        /// 写出调试信息
        /// </summary>
        /// <param name="sMessage">消息</param>
        /// <param name="strdir">日志文件夹,如果不赋值或者为文空,将自动调用系统默认的日志文件夹</param>
        /// <returns></returns>
        public bool WriteDebug(string sMessage, string strdir = "")
        {
            return WriteLog(LogType.Debug, sMessage, strdir);
        }
        /// <summary>
        /// 写出信息
        /// </summary>
        /// <param name="lgKind">信息类型</param>
        /// <param name="sMessage">消息</param>
        /// <param name="strdir">日志文件夹,如果不赋值或者为文空,将自动调用系统默认的日志文件夹</param>
        /// <returns></returns>
        public bool WriteLog(LogType lgKind, string sMessage, string strdir = "")
        {
            try
            {
                // A null or empty message writes nothing and returns false.
                if (string.IsNullOrEmpty(sMessage))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(strdir))
                {
                    strdir = IrCommon.StrLogFolder;
                }
                if (!Directory.Exists(strdir))
                {
                    Directory.CreateDirectory(strdir);
                }
                string strDate = DateTime.Now.ToString("yyyy-MM-dd");
                // The folder is joined to the date by plain concatenation, so it must end with a
                // path separator. A folder of Logs\ gives Logs\ followed by the yyyy-MM-dd date
                // and .log.
                string strFileName = string.Format(@"{0}{1}.log", strdir, strDate);

                if (!File.Exists(strFileName))
                {
                    // Pruning runs only on the first write of each day, when that day's file is
                    // not there yet. Called without an argument, it cleans the default folder
                    // whatever strdir was.
                    ClearOldLogFile();
                }
                string strLoginfo = "";
                switch (lgKind)
                {
                    case LogType.Info:
                        strLoginfo = "Info";
                        break;
                    case LogType.Debug:
                        strLoginfo = "Debug";
                        break;
                    case LogType.Error:
                        strLoginfo = "Error";
                        break;
                    case LogType.Warning:
                        strLoginfo = "Warning";
                        break;
                    case LogType.Trace:
                        strLoginfo = "Trace";
                        break;
                }
                // The true argument appends to the day's file, and the writer is disposed when the
                // return leaves the block.
                using (StreamWriter sw = new StreamWriter(strFileName, true))
                {
                    // Each line reads [Error|date time:milliseconds]:  message, with the level
                    // name first and millisecond precision.
                    sw.WriteLine("[{0}|{1}]:  {2}", strLoginfo, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"), sMessage);
                    return true;
                }

            }
            catch(Exception ex)
            {
                Console.WriteLine("IrLog.WriteLog:" + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// 删除过期文件
        /// </summary>
        /// <param name="strdir">日志文件夹,如果不赋值或者为文空,将自动调用系统默认的日志文件夹</param>
        public static void ClearOldLogFile(string strdir = "")
        {
            try
            {
                if (string.IsNullOrEmpty(strdir))
                {
                    strdir = IrCommon.StrLogFolder;
                }
                DirectoryInfo di = new DirectoryInfo(strdir);
                // Subfolders are searched too, so dated .log files anywhere below the folder are
                // pruned.
                FileInfo[] fis = di.GetFiles(@"*.log", SearchOption.AllDirectories);
                if (fis.Length <= 0)
                {
                    return;
                }
                string str;
                DateTime dtfile,dtNow;
                TimeSpan tp;                
                foreach (FileInfo fi in fis)
                {
                    str = fi.Name.Replace(".log", "");
                    // File names are parsed as dates. A name that does not parse throws, the catch
                    // ends the loop, and the remaining files wait for the next pass.
                    dtfile = DateTime.Parse(str);
                    dtNow = DateTime.Now;
                    tp = dtNow.Subtract(dtfile);
                    // Days counts whole days since midnight of the file's date. With a keep value
                    // of 7, a file dated seven days ago is deleted at any time today.
                    if (tp.Days >= IrCommon.IntKeepLogDays)
                    {
                        fi.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("IrLog.ClearOldLogFile:" + ex.Message);
            }
        }

        /// <summary>
        /// 日志类型枚举
        /// </summary>
        public enum LogType
        {
            /// <summary>
            /// 消息
            /// </summary>
            Info = 0,
            /// <summary>
            /// 调用模式
            /// </summary>
            Debug = 1,
            /// <summary>
            /// 警告
            /// </summary>
            Warning = 2,
            /// <summary>
            /// 错误
            /// </summary>
            Error = 3,
            /// <summary>
            /// 调用堆栈
            /// </summary>
            Trace = 4
        }
    }
}
