/*
 * Writes messages to the Windows Event Log under the source named by StrApplication. Each public
 * writer maps to a trace level, and WriteLog maps that level to an entry type. On first use
 * WriteLog registers the source, with a log of the same name, and then writes the entry; any
 * failure there is shown in a message box instead of being thrown. FormatException only builds
 * text and writes nothing.
 */
using System.Diagnostics;
using System.Windows;

namespace MelvaVio.Common
{
    public class IrSystemLog
    {
        /// <summary>
        /// This name is used as both the source and the log name. Changing it before a write
        /// changes where entries go, and a new name is registered on its first write.
        /// </summary>
        public static string StrApplication = "LasFocusLog";
        /// <summary>
        /// 写入错误日志
        /// </summary>
        public static void WriteError(string message)
        {
            WriteLog(TraceLevel.Error, message);
        }
        /// <summary>
        /// 写入警告日志
        /// </summary>
        public static void WriteWarning(string message)
        {
            WriteLog(TraceLevel.Warning, message);
        }
        /// <summary>
        /// 写入提示日志
        /// </summary>
        public static void WriteInfo(string message)
        {
            WriteLog(TraceLevel.Info, message);
        }
        /// <summary>
        /// 写入追踪日志
        /// </summary>
        public static void WriteTrace(string message)
        {
            WriteLog(TraceLevel.Verbose, message);
        }
        /// <summary>
        /// 错误异常格式转换
        /// </summary>
        public static string FormatException(System.Exception ex, string catchInfo)
        {
            var sb = new System.Text.StringBuilder();
            // Only the empty string is treated as "no context". A null catchInfo is not equal to
            // it, so nothing is appended for it but a line break still is, leaving the text to
            // start with a blank line.
            if (catchInfo != string.Empty)
            {
                sb.Append(catchInfo).Append("\r\n");
            }
            sb.Append(ex.Message).Append("\r\n").Append(ex.StackTrace);
            return sb.ToString();
        }
        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="level">枚举类型</param>
        /// <param name="messageText">消息文本</param>
        private static void WriteLog(TraceLevel level, string messageText)
        {
            try
            {
                EventLogEntryType logType;
                switch (level)
                {
                    case TraceLevel.Error:
                        logType = EventLogEntryType.Error;
                        break;
                    case TraceLevel.Warning:
                        logType = EventLogEntryType.Warning;
                        break;
                    case TraceLevel.Info:
                        logType = EventLogEntryType.Information;
                        break;
                    case TraceLevel.Verbose:
                        // Verbose, like any other unlisted level, is recorded as a SuccessAudit
                        // entry.
                        logType = EventLogEntryType.SuccessAudit;
                        break;
                    default:
                        logType = EventLogEntryType.SuccessAudit;
                        break;
                }
                // Creating an event source needs administrator rights, so on a normal account the
                // first write can fail here and end in the message box.
                if (!EventLog.SourceExists(StrApplication))
                {
                    EventLog.CreateEventSource(StrApplication, StrApplication);
                }
                EventLog.WriteEntry(StrApplication, messageText, logType);
            }
            catch (System.Exception ex)
            {
                // MessageBox.Show blocks the calling thread until the user closes it, and the
                // failure is never reported back to the caller.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
