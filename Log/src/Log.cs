/*
 * Queues log messages from any thread and has one background thread turn them into a daily HTML
 * file, with optional thumbnail images saved next to it. The public WriteLogBy... methods stamp a
 * LogMessage with the current time and pass it to WriteLog. WriteLog puts it on the file queue and
 * keeps recent entries for the on-screen list that ReadLogBy10 returns. BeginLog starts the
 * writer, which about every 300 ms drains the queue, formats each entry and appends the batch to
 * the current day's file; it deletes expired files at start and on each new day. ReadErrMessage
 * loads numbered error texts from an Excel sheet so that WriteLogByError(int) can look them up;
 * the queues and the error table are static and shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Log
{
    /// <summary>
    /// 日志类
    /// </summary>
    public static class  Log
    {
        /// <summary>
        /// Size of the saved thumbnails, also written as the width and height of the img tag that
        /// links them, so a thumbnail is shown at the size it was saved.
        /// </summary>
        private static Size siLogImage = new Size(136, 102);
        /// <summary>
        /// The writer thread started by BeginLog; CloseThread checks it for null, so calling
        /// CloseThread before BeginLog does nothing.
        /// </summary>
        private static Thread th;

        /// <summary>
        /// 日志默认保留天数
        /// </summary>
        private static int KeepDays = 21;

        /// <summary>
        /// 日志队列
        /// </summary>
        static Queue<LogMessage> myLogQueue = new Queue<LogMessage>();

        /// <summary>
        /// 供ShowLogControl 的日志队列
        /// </summary>
        static Queue<LogMessage> myLogQueueBy10 = new Queue<LogMessage>();

        /// <summary>
        /// 日志队列的锁对象
        /// </summary>
        static object objScribeLocker = new object();

        /// <summary>
        /// 日志的根路径
        /// </summary>
        public static string RootLogPath = Application.StartupPath + "\\Log";


        /// <summary>
        /// Maps a boxed int error ID to its message text; filled by ReadErrMessage and read by
        /// GetErrMessageByID, so IDs resolve only after a sheet has been loaded.
        /// </summary>
        static Hashtable htErrMessage = new Hashtable();


        /// <summary>
        /// 写一条日志
        /// </summary>
        /// <param name="lm">日志类</param>
        private static void WriteLog(LogMessage lm)
        {
            // Every queue access in this class takes this one lock, so callers on any thread can
            // enqueue while the writer thread dequeues.
            lock (objScribeLocker)
            {
                myLogQueue.Enqueue(lm);
            }

            // Formula messages skip the on-screen list here; the writer thread adds them when it
            // dequeues them, so they show up there only while BeginLog's thread is running.
            if (lm.mt != MessageType.FormulaMessage)
            {

                // The on-screen list keeps the 50 most recent messages. When a 51st arrives, the
                // oldest one is dropped first. The count is checked under the same lock.
                lock (objScribeLocker)
                {
                    if (myLogQueueBy10.Count >= 50)
                    {
                        myLogQueueBy10.Dequeue();
                    }
                    myLogQueueBy10.Enqueue(lm);
                }
            }
        }

        /// <summary>
        /// 根据错误编号写日志
        /// </summary>
        /// <param name="iErrorID">错误编号</param>
        /// <param name="im">图片</param>
        public static void WriteLogByError(int iErrorID, Image im)
        {
           
            string strerr;
            LogMessage lm;
            // Known ID: "(错误编号:id)" is appended to the looked-up text. Unknown ID: the ID is
            // formatted with "000000", so 42 becomes "000042", inside a fixed message.
            if (GetErrMessageByID(iErrorID, out strerr))
            {
                strerr = strerr + "(错误编号:" + iErrorID.ToString() + ")";
                // The image flag follows whether an image was given; the writer thread saves a
                // thumbnail only when the flag is true.
                if (im == null)
                {
                    lm = new LogMessage(MessageType.ErrorMessage, DateTime.Now, strerr, false, im);
                }
                else
                {
                    lm = new LogMessage(MessageType.ErrorMessage, DateTime.Now, strerr, true, im);
                }

            }
            else
            {
                strerr = "错误列表中无" + iErrorID.ToString("000000") + "错误ID(错误编号:800005)";
                // In this branch the flag is always false, so an image passed with an unknown ID
                // is never saved.
                lm = new LogMessage(MessageType.ErrorMessage, DateTime.Now, strerr, false, im);
            }
              WriteLog(lm);
        }

        /// <summary>
        /// 根据错误编号异常日志
        /// </summary>
        /// <param name="iErrorID"></param>
        public static void WriteLogByError(int iErrorID)
        {
            // Same as the overload above with no image, so the entry is text only.
            WriteLogByError(iErrorID, null);
        }

        /// <summary>
        /// 写一条出错日志 
        /// </summary>
        /// <param name="strError">消息</param>
        ///  <param name="im">图片</param>
        public static void WriteLogByError(string strError, Image im)
        {
            LogMessage lm;
            // Each overload below uses the same pattern: the flag is true exactly when an image is
            // given, and the message type chooses the label and color in the HTML.
            if (im == null)
            {
                lm = new LogMessage(MessageType.ErrorMessage, System.DateTime.Now, strError, false, im);
            }
            else
            {
                lm = new LogMessage(MessageType.ErrorMessage, System.DateTime.Now, strError, true, im);
            }
            WriteLog(lm);
        }


        /// <summary>
        /// 写一条出错日志 
        /// </summary>
        /// <param name="strErr">消息</param>
        public static void WriteLogByError(string strErr)
        {
            // Text-only error entry; the message is used exactly as given, with no ID lookup.
            LogMessage lm = new LogMessage(MessageType.ErrorMessage, System.DateTime.Now, strErr, false, null);
            WriteLog(lm);
        }

        /// <summary>
        /// 写一条提示日志 
        /// </summary>
        /// <param name="strMessage">消息</param>
        /// <param name="im"></param>
        public static void WriteLogByRemind(string strMessage, Image im)
        {
            LogMessage lm;
            if (im == null)
            {
                 lm = new LogMessage(MessageType.RemindMessage, System.DateTime.Now, strMessage, false, im);
            }
            else
            {
                 lm = new LogMessage(MessageType.RemindMessage, System.DateTime.Now, strMessage, true, im);
            }
            WriteLog(lm);
        }


        /// <summary>
        /// 写一条提示日志 
        /// </summary>
        /// <param name="strMessage">消息</param>
        public static void WriteLogByRemind(string strMessage)
        {
            // Delegates with a null image, so the entry is written without a thumbnail.
            WriteLogByRemind(strMessage, null);
        }

        /// <summary>
        /// 写一条用户日志
        /// </summary>
        /// <param name="strMessage">消息</param>
        /// <param name="im">图片</param>
        public static void WriteLogByUser(string strMessage, Image im)
        {
            LogMessage lm;
            if (im == null)
            {
                lm = new LogMessage(MessageType.UserMessage, System.DateTime.Now, strMessage, false, im);
            }
            else
            {
                lm = new LogMessage(MessageType.UserMessage, System.DateTime.Now, strMessage, true, im);
            }
            WriteLog(lm);
        }

        /// <summary>
        /// 写一条用户日志
        /// </summary>
        /// <param name="strMessage">消息</param>
        public static void WriteLogByUser(string strMessage)
        {
            WriteLogByUser(strMessage, null);
        }

        /// <summary>
        /// 写一条系统日志
        /// </summary>
        /// <param name="strMessage">消息</param>
        /// <param name="im">图片</param>
        public static void WriteLogBySystem(string strMessage, Image im)
        {
            LogMessage lm;
            if (im == null)
            {
                 lm = new LogMessage(MessageType.SystemMessage, System.DateTime.Now, strMessage, false, im);
            }
            else
            {
                 lm = new LogMessage(MessageType.SystemMessage, System.DateTime.Now, strMessage, true, im);
            }
            WriteLog(lm);
        }

        /// <summary>
        /// 写一条系统日志
        /// </summary>
        /// <param name="strMessage">消息</param>
        public static void WriteLogBySystem(string strMessage)
        {
            WriteLogBySystem(strMessage, null);
        }

        /// <summary>
        /// 写一条配方日志
        /// </summary>
        /// <param name="strMessage">消息</param>
        /// <param name="im">图片</param>
        public static void WriteLogByFormula(string strMessage, Image im)
        {
            LogMessage lm;
            if (im == null)
            {
                lm = new LogMessage(MessageType.FormulaMessage, System.DateTime.Now, strMessage, false, im);
            }
            else
            {
                lm = new LogMessage(MessageType.FormulaMessage, System.DateTime.Now, strMessage, true, im);
            }
            WriteLog(lm);
        }

        /// <summary>
        ///  写一条配方日志
        /// </summary>
        /// <param name="strMessage">消息</param>
        public static void WriteLogByFormula(string strMessage)
        {
            WriteLogByFormula(strMessage, null);
        }

        /// <summary>
        /// 写一条校正日志 
        /// </summary>
        /// <param name="strMessage">消息</param>
        /// <param name="im">图片</param>
        public static void WriteLogByCalibration(string strMessage,Image im)
        {
            LogMessage lm;
            if (im == null)
            {
                lm = new LogMessage(MessageType.CalibrationMessage, System.DateTime.Now, strMessage, false, im);
            }
            else
            {
                lm = new LogMessage(MessageType.CalibrationMessage, System.DateTime.Now, strMessage, true, im);
            }
            WriteLog(lm);
        }

        /// <summary>
        /// 写一条校正日志 
        /// </summary>
        /// <param name="strMessage">消息</param>
        public static void WriteLogByCalibration(string strMessage)
        {
            WriteLogByCalibration(strMessage,null);
        }

        /// <summary>
        /// 开启日志线程
        /// </summary>
        public static void BeginLog()
        {
            // Messages written before this call stay queued and are written once the thread
            // starts. As a background thread it does not keep the process alive on exit.
            th = new Thread(RunWriteHTML);
            th.IsBackground = true;
            th.Start();
        }

        /// <summary>
        /// 关闭线程
        /// </summary>
        public static void CloseThread()
        {
            if (th != null)
            {
                // Ends the writer thread; entries still in the queue at that point are not written
                // by this code.
                th.Abort();
            }
        }
        /// <summary>
        /// Writer loop: drains the queue into one HTML string, checks for a day change, then
        /// appends and flushes that string as a single write per batch.
        /// </summary>
        static void RunWriteHTML()
        {
            // Runs before the folder is created; DeleteOverDaysLog simply returns when the folder
            // does not exist yet.
            DeleteOverDaysLog();//先把过期日志删除

            // Each batch string begins with this html/body opening and gets a closing tag before
            // being written, so the file holds one html block per batch.
            string strHtml = "<html>\r\n<body style='word-wrap:break-word;font-family:宋体;font-size:10pt'>\r\n";//HTML的头部
            if (!Directory.Exists(Log.RootLogPath))//判断是否已创建日志文件夹
            {
                Directory.CreateDirectory(Log.RootLogPath);
            }
            LogMessage lmsg;//消息
            // The file name carries the date the writer started. After each batch it is compared
            // with today's date to detect a new day.
            string strLogPath = Log.RootLogPath + "\\log" + DateTime.Now.ToString("yyyy-MM-dd") + ".html";//用来判断是否是当天，如果不是执行新建流
            // Opened in append mode, so restarting the program on the same day adds to the
            // existing file.
            StreamWriter sw = new StreamWriter(strLogPath, true, Encoding.UTF8);//第一个初始化
            while (true)
            {
                // Polls instead of waiting on a signal; when the queue is empty the thread only
                // sleeps, so new entries reach the file within about one sleep interval.
                if (myLogQueue.Count > 0)
                {
                    while (myLogQueue.Count != 0)
                    {
                        lock (objScribeLocker)
                        {
                            lmsg = myLogQueue.Dequeue();
                        }
                        // The formula entries that WriteLog left out of the on-screen list are
                        // added to it here.
                        if (lmsg.mt == MessageType.FormulaMessage)
                        {
                            lock (objScribeLocker)
                            {
                                // The on-screen list keeps its 50 most recent messages here too.
                                if (myLogQueueBy10.Count >= 50)
                                {
                                    myLogQueueBy10.Dequeue();
                                }
                                myLogQueueBy10.Enqueue(lmsg);

                            }
                        }
                        // Errors are shown in red and reminders in blue; all other types use the
                        // default color, and each line holds the time to the second, the type
                        // label and the text.
                        if (lmsg.mt == MessageType.ErrorMessage)//如果是错误信息
                        {
                            strHtml = strHtml + "<p style='color:red'>" + lmsg.dt.ToString("yyyy-MM-dd HH:mm:ss") + "  [ " + GetLogTypeByString(lmsg.mt) + " ]  " + lmsg.strMessage + "</p>" + "\r\n";
                        }
                        else if (lmsg.mt == MessageType.RemindMessage)
                        {
                            strHtml = strHtml + "<p style='color:blue'>" + lmsg.dt.ToString("yyyy-MM-dd HH:mm:ss") + "  [ " + GetLogTypeByString(lmsg.mt) + " ]  " + lmsg.strMessage + "</p>" + "\r\n";
                        }
                        else
                        {
                            strHtml = strHtml + "<p>" + lmsg.dt.ToString("yyyy-MM-dd HH:mm:ss") + "  [ " + GetLogTypeByString(lmsg.mt) + " ]  " + lmsg.strMessage + "</p>" + "\r\n";
                        }
                        if (lmsg.blIsImage)//如果有图片
                        {
                            try
                            {
                                // Works on a clone of the caller's image, which is disposed below
                                // after the thumbnail is saved.
                                Image im = (Image)lmsg.im.Clone();
                                // Images are stored per day under StartupPath\Log\Image. The link
                                // below is relative to the page, so it resolves only while
                                // RootLogPath is that same Log folder.
                                if (!Directory.Exists(Application.StartupPath + "\\Log\\Image\\" + lmsg.dt.ToString("yyyy-MM-dd")))
                                {
                                    Directory.CreateDirectory(Application.StartupPath + "\\Log\\Image\\" + lmsg.dt.ToString("yyyy-MM-dd"));
                                }
                                // The file name has the timestamp only to the millisecond, so two
                                // image entries in the same millisecond share a name: the second
                                // thumbnail is not saved and its link shows the first one.
                                if (!File.Exists(Application.StartupPath + "\\Log\\Image\\" + lmsg.dt.ToString("yyyy-MM-dd") + "\\" + lmsg.dt.ToString("HHmmssfff") + ".png"))
                                {
                                    using (Image image1 = im.GetThumbnailImage(siLogImage.Width, siLogImage.Height, null, IntPtr.Zero))
                                    {
                                        image1.Save(Application.StartupPath + "\\Log\\Image\\" + lmsg.dt.ToString("yyyy-MM-dd") + "\\" + lmsg.dt.ToString("HHmmssfff") + ".png");
                                    }
                                }
                                im.Dispose();
                                // Relative link, so it resolves from the HTML file's folder;
                                // clicking opens the thumbnail in a new window.
                                strHtml = strHtml + "<a href='Image\\" + lmsg.dt.ToString("yyyy-MM-dd") + "\\" + lmsg.dt.ToString("HHmmssfff") + ".png" + "' target=_blank><img src='Image\\" + lmsg.dt.ToString("yyyy-MM-dd") + "\\" + lmsg.dt.ToString("HHmmssfff") + ".png" + "' width='" + siLogImage.Width + "' height='" + siLogImage.Height + "'></a>" + "\r\n";
                            }
                            catch (Exception)
                            {
                                
                            }
                        }

                    }
                    // Today's date is taken after the whole batch has been built, so a batch that
                    // crosses midnight is written to the new day's file.
                    var strLogPath1 = Log.RootLogPath + "\\log" + DateTime.Now.ToString("yyyy-MM-dd") + ".html";
                    if (strLogPath1 != strLogPath)//如果不相同，则已到新的一天
                    {
                        strLogPath = strLogPath1;
                        sw.Close();//关掉之前的log
                        sw.Dispose();
                           // Old files are also pruned at each day change, so a program that runs
                           // for weeks still deletes them.
                           DeleteOverDaysLog();
                        sw = new StreamWriter(strLogPath, true, Encoding.UTF8);
                    }
                    strHtml = strHtml + "</body>" + "\r\n" + "</html>" + "\r\n";
                    // Written and flushed as one string, so each batch lands in the file as a
                    // whole before the next one starts.
                    sw.Write(strHtml);//写进去后在下个循环反回来重写一遍表头
                    sw.Flush();
                       
                    // Reset for the next batch; this header has no line breaks, unlike the first
                    // one.
                    strHtml = "<html><body style='word-wrap:break-word;font-family:宋体;font-size:10pt'>";//前面被清空则赋值
                }
                Thread.Sleep(300);
            }

        }

        /// <summary>
        /// 删除过期日志
        /// </summary>
        public static void DeleteOverDaysLog()
        {
            DirectoryInfo dir = new DirectoryInfo(RootLogPath);
            if (!dir.Exists)
            {
                return;
            }
            // Searches subfolders as well, but only .html files; the png thumbnails under Image
            // are never deleted here.
            FileInfo[] files = dir.GetFiles("*.html", SearchOption.AllDirectories);
            foreach (var item in files)
            {
                var str1 = item.Name.Replace(".html", "");//先取出日期
                // Replace removes every "log" from the name, leaving only the date part. Each
                // .html file under the root must be named this way with a date DateTime.Parse
                // accepts.
                var str2 = str1.Replace("log", "");//则该字符串为2013-08-23进行转换
                var d = DateTime.Parse(str2);//过期日期
                var now = DateTime.Now;
                // The parsed date is midnight, so this counts days since the start of that day.
                // With KeepDays 21, a file from 21 days ago gives 21 and is deleted, while one
                // from 20 days ago gives 20 and is kept.
                var intdays = now.Subtract(d);//进行减法
                if (intdays.Days >= KeepDays)
                    item.Delete();

            }
        }

        /// <summary>
        /// 取出Log队列中最近的日志数据作为ShowLogControl的信息源
        /// </summary>
        /// <returns></returns>
        public static LogMessage[] ReadLogBy10()
        {
            lock (objScribeLocker)
            {
                // Returns a copy of the list taken under the lock, oldest first, so the caller can
                // iterate it while writers keep adding.
                return myLogQueueBy10.ToArray();
            }
        }

        /// <summary>
        /// 根据消息类型转换为中文档
        /// </summary>
        /// <param name="mt"></param>
        /// <returns></returns>
        public static string GetLogTypeByString(MessageType mt)
        {
            // Labels shown between brackets in each HTML line; a value outside the enum gives an
            // empty label.
            string str = "";
            switch (mt)
            {
                case MessageType.ErrorMessage:
                    str = "异常信息";
                    break;
                case MessageType.UserMessage:
                    str = "用户信息";
                    break;
                case MessageType.SystemMessage:
                    str = "系统信息";
                    break;
                case MessageType.CalibrationMessage:
                    str = "校准信息";
                    break;
                case MessageType.FormulaMessage:
                    str = "配方信息";
                    break;
                case MessageType.RemindMessage:
                    str = "提醒消息";
                    break;
                default:
                    break;
            }
            return str;
        
        }

        /// <summary>
        /// 根据错误编号获取错误信息
        /// </summary>
        /// <param name="iID">错误编号</param>
        /// <returns></returns>
        public static  bool GetErrMessageByID(int iID, out string strMessage)
        {
            // The Hashtable indexer returns null for a missing key, so an unknown ID returns false
            // with an empty message.
            object objValue = htErrMessage[iID];
            if (objValue != null)
            {
                strMessage = objValue.ToString();
                return true;
            }
            else
            {
                strMessage = "";
                return false;
            }
        }

        /// <summary>
        /// 读取错误信息
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public static void ReadErrMessage(string strPath)
        {
            // ExcelToDataSet returns null after logging an error when the file cannot be read, and
            // then nothing is loaded.
            using (DataSet ds = ExcelToDataSet(strPath))
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Only the first sheet is read: column 1 holds the ID and column 2 the
                        // text, and column 0 is not used.
                        string strKey = ds.Tables[0].Rows[i][1].ToString();
                        string strMessage = ds.Tables[0].Rows[i][2].ToString();
                        // Blank IDs are skipped; non-numeric IDs throw in Convert.ToInt32 and an
                        // ID already present throws in Hashtable.Add, and both are silently
                        // skipped by the catch. Loading a second file therefore keeps the first
                        // text for any repeated ID.
                        if (strKey != "")
                        {
                            try
                            {
                                int iKey = Convert.ToInt32(strKey);
                                // Zero and negative IDs are not stored.
                                if (iKey > 0)
                                {
                                    htErrMessage.Add(iKey, strMessage);
                                }
                            }
                            catch (Exception)
                            {
                            }

                        }
                    }


                }
            }

        }

        #region  Excel操作

        /// <summary>
        /// 根据Excel文件读取信息
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static DataSet ExcelToDataSet(string filename)
        {
            try
            {
                //数据库连接 
                OleDbConnectionStringBuilder csb = new OleDbConnectionStringBuilder();
                // Jet 4.0 with "Excel 8.0" reads the older binary Excel workbook format, and the
                // query below expects a sheet named Sheet1.
                csb.Provider = "Microsoft.Jet.OLEDB.4.0";
                csb["Extended Properties"] = "Excel 8.0";
                csb.DataSource = filename;
                string constr = csb.ConnectionString;
                OleDbConnection conn = new OleDbConnection(constr);
            

                //创建查询。 
                string strSql = " SELECT * FROM [Sheet1$]";

                conn.Open();
                //创建数据适配器。 
                OleDbDataAdapter odda = new OleDbDataAdapter(strSql, conn);

                //创建 DataSet 对象。 
                DataSet Dsexcle = new DataSet();

                //填充数据集。 
                odda.Fill(Dsexcle);
                conn.Close();
                return Dsexcle;

            }
            catch (Exception)
            {
                // Logs through the normal queue, so this failure appears in the HTML log once the
                // writer runs; the fixed text includes its own error number.
                WriteLogByError("读取错误列表文件失败(错误编号800004)");
                return null;
            }
           
        }
        #endregion

    }

    /// <summary>
    /// 日志类
    /// </summary>
    public struct LogMessage
    {
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime dt;
        /// <summary>
        /// 日志类型
        /// </summary>
        public MessageType mt;
        /// <summary>
        /// 是否有图片
        /// </summary>
        public bool blIsImage;
        /// <summary>
        /// 内容
        /// </summary>
        public string strMessage;
        /// <summary>
        /// 图片
        /// </summary>
        public Image im;

        /// <summary>
        /// 是否相同
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality compares only time, type and text; the image and its flag are ignored.
            LogMessage lm = (LogMessage)obj;
            if (lm.dt != dt)
            {
                return false;
            }
            if (lm.mt != mt)
            {
                return false;
            }
            if (lm.strMessage != strMessage)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 日志类构造
        /// </summary>
        /// <param name="mt">日志类型</param>
        /// <param name="dt">时间</param>
        /// <param name="strMessage">日志内容</param>
        /// <param name="blIsImage">是否有图片</param>
        /// <param name="img">图片</param>
        public LogMessage(MessageType mt, DateTime dt, string strMessage, bool blIsImage, Image img)
        {
            this.mt = mt;
            this.dt = dt;
            this.strMessage = strMessage;
            this.blIsImage = blIsImage;
            this.im = img;
        }
        /// <summary>
        /// 日志类构造
        /// </summary>
        /// <param name="mt">日志类型</param>
        /// <param name="strMessage">日志内容</param>
        public LogMessage(MessageType mt, string strMessage)
        {
            this.mt = mt;
            // Stamped with the current time and carries no image, so the writer never saves a
            // thumbnail for it.
            this.dt = System.DateTime.Now;
            this.strMessage = strMessage;
            this.blIsImage = false;
            this.im = null;
           
        }


    }

    /// <summary>
    /// 日志消息类型
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// 0错误信息
        /// </summary>
        ErrorMessage = 0,
        /// <summary>
        /// 1用户日志
        /// </summary>
        UserMessage = 1,
        /// <summary>
        /// 2系统日志
        /// </summary>
        SystemMessage = 2,
        /// <summary>
        /// 3校准信息
        /// </summary>
        CalibrationMessage = 3,
        /// <summary>
        /// 4配方日志
        /// </summary>
        FormulaMessage = 4,
        /// <summary>
        /// 5提醒消息
        /// </summary>
        RemindMessage = 5,
    }
}
