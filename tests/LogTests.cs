/*
 * Tests the Log library's background writer, the recent-message window and the error-table lookup,
 * with one writer shared by every test in the class. The fixture points the page folder at a temp
 * folder, starts the writer and stops its thread at the end. Tests write messages, then poll
 * today's HTML page or read the window back. The window is static, so a test that checks counts
 * first writes enough messages to push out older ones.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Log;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the log writer once for these tests, on a page folder of their own.
    /// </summary>
    public sealed class LogWriterFixture : IDisposable
    {
        public LogWriterFixture()
        {
            Log.Log.RootLogPath = TestSetup.NewFolder() + "Log";
            Log.Log.BeginLog();
        }

        public string Page
        {
            get { return Log.Log.RootLogPath + "\\log" + DateTime.Now.ToString("yyyy-MM-dd") + ".html"; }
        }

        /// <summary>
        /// Today's page once it holds text, waiting up to ten seconds for the writer.
        /// </summary>
        public string WaitForPage(string text)
        {
            // 100 tries of 100 ms give the ten seconds. The page is read again on each try because
            // the writer may not have reached the text yet.
            for (int i = 0; i < 100; i++)
            {
                if (File.Exists(Page))
                {
                    string page = File.ReadAllText(Page);
                    if (page.Contains(text))
                    {
                        return page;
                    }
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("the writer did not write " + text);
        }

        public void Dispose()
        {
            Log.Log.CloseThread();
        }
    }

    /// <summary>
    /// The daily HTML page, the recent messages and the error table.
    /// </summary>
    public class LogTests : IClassFixture<LogWriterFixture>
    {
        private readonly LogWriterFixture writer;

        public LogTests(LogWriterFixture writer)
        {
            this.writer = writer;
        }

        [Fact]
        public void WriterPutsEachKindOnTodaysPage()
        {
            Log.Log.WriteLogByError("e-1");
            Log.Log.WriteLogByRemind("r-1");
            Log.Log.WriteLogBySystem("s-1");
            Log.Log.WriteLogByCalibration("c-1");
            Log.Log.WriteLogByFormula("f-1");
            using (var picture = new Bitmap(272, 204))
            {
                Log.Log.WriteLogByUser("u-1", picture);
                // u-1 is written last, so waiting for it alone assumes the writer handles messages
                // in the order they were queued.
                string page = writer.WaitForPage("u-1");

                // Time stamps look like yyyy-MM-dd HH:mm:ss. Errors are red, reminders blue and
                // the other kinds plain, each with its label in brackets between two spaces.
                string stamp = @"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d";
                Assert.Matches("<p style='color:red'>" + stamp + @"  \[ 异常信息 \]  e-1</p>", page);
                Assert.Matches("<p style='color:blue'>" + stamp + @"  \[ 提醒消息 \]  r-1</p>", page);
                Assert.Matches("<p>" + stamp + @"  \[ 系统信息 \]  s-1</p>", page);
                Assert.Matches("<p>" + stamp + @"  \[ 校准信息 \]  c-1</p>", page);
                Assert.Matches("<p>" + stamp + @"  \[ 配方信息 \]  f-1</p>", page);
                Assert.Matches("<p>" + stamp + @"  \[ 用户信息 \]  u-1</p>", page);

                // The picture's file name comes from the message time, so the time is taken from
                // the window's last u-1 entry. The link shows the 272 by 204 bitmap at half size.
                DateTime at = Log.Log.ReadLogBy10().Last(m => m.strMessage == "u-1").dt;
                string image = "Image\\" + at.ToString("yyyy-MM-dd") + "\\" + at.ToString("HHmmssfff") + ".png";
                Assert.Contains("<a href='" + image + "' target=_blank><img src='" + image + "' width='136' height='102'>", page);

                // libgdiplus saves past MONO_IOMAP, so the thumbnail is one file whose name holds
                // the backslashes, beside the program's folder.
                string startup = System.Windows.Forms.Application.StartupPath;
                // The file lands in the startup folder's parent, not under RootLogPath. Its name
                // is the startup folder's name joined to the Log and image parts by backslashes,
                // and unlink below takes that name as it stands.
                string landed = Path.Combine(Path.GetDirectoryName(startup), Path.GetFileName(startup) + "\\Log\\" + image);
                Assert.Contains(landed, Directory.GetFiles(Path.GetDirectoryName(startup)));
                unlink(landed);
            }
        }

        [Fact]
        public void OldPagesAreDeletedAfterTwentyOneDays()
        {
            string root = Log.Log.RootLogPath;
            Directory.CreateDirectory(root + "/old");
            // The page from 21 days back must go and the one from 20 days back must stay. The
            // 40-day page in a subfolder shows the sweep also reaches below the root.
            string[] days = { "log" + DateTime.Today.AddDays(-21).ToString("yyyy-MM-dd") + ".html",
                "log" + DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd") + ".html",
                "old/log" + DateTime.Today.AddDays(-40).ToString("yyyy-MM-dd") + ".html" };
            foreach (string day in days)
            {
                File.WriteAllText(root + "/" + day, "<html></html>");
            }

            Log.Log.DeleteOverDaysLog();

            Assert.Equal(new[] { false, true, false }, days.Select(d => File.Exists(root + "/" + d)));
        }

        [Fact]
        public void RecentWindowKeepsTheLastFiftyMessages()
        {
            for (int i = 0; i < 60; i++)
            {
                Log.Log.WriteLogByUser("w" + i);
            }

            // 60 writes go into a window of 50, so w0 to w9 drop out and the rest stay in order,
            // oldest first.
            Assert.Equal(Enumerable.Range(10, 50).Select(i => "w" + i), Log.Log.ReadLogBy10().Select(m => m.strMessage));
        }

        [Fact]
        public void FormulaMessagesJoinTheWindowOnceWritten()
        {
            // 50 user messages push any earlier tests' messages out, so the count below is exact.
            for (int i = 0; i < 50; i++)
            {
                Log.Log.WriteLogByUser("before formula");
            }
            string text = "formula " + Guid.NewGuid();
            Log.Log.WriteLogByFormula(text);
            // Unlike a user message, a formula message isn't in the window straight away. It
            // appears only once the writer has put it on the page, and then as the newest of the
            // 50.
            Assert.DoesNotContain(Log.Log.ReadLogBy10(), m => m.strMessage == text);

            writer.WaitForPage(text);
            LogMessage[] window = Log.Log.ReadLogBy10();
            Assert.Equal(50, window.Length);
            Assert.Equal(MessageType.FormulaMessage, window.Last().mt);
            Assert.Equal(text, window.Last().strMessage);
        }

        [Fact]
        public void WithoutTheErrorTableIdsAreLoggedAsUnknown()
        {
            // This name is in a fresh empty folder, so loading the table fails.
            Log.Log.ReadErrMessage(TestSetup.NewFolder() + "errors.xls");
            string text;
            Assert.False(Log.Log.GetErrMessageByID(42, out text));
            Assert.Equal("", text);

            Log.Log.WriteLogByError(42);

            LogMessage[] window = Log.Log.ReadLogBy10();
            // The failed table load is logged just before the lookup message, and that message
            // shows the id padded to six digits.
            Assert.Equal("读取错误列表文件失败(错误编号800004)", window[window.Length - 2].strMessage);
            Assert.Equal("错误列表中无000042错误ID(错误编号:800005)", window[window.Length - 1].strMessage);
            Assert.Equal(MessageType.ErrorMessage, window[window.Length - 1].mt);
        }

        [Fact]
        public void EachKindHasItsLabel()
        {
            // Kinds 0 to 5 each map to a label, and 9, outside the enum, gives an empty string.
            Assert.Equal(new[] { "异常信息", "用户信息", "系统信息", "校准信息", "配方信息", "提醒消息", "" },
                new[] { 0, 1, 2, 3, 4, 5, 9 }.Select(t => Log.Log.GetLogTypeByString((MessageType)t)));
        }

        [DllImport("libc")]
        private static extern int unlink(string path);
    }
}
