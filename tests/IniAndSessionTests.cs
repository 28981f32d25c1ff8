/*
 * Tests the IrCommon INI helpers against real files in fresh temp folders, and tests the
 * session-exit and screen calls through what they print and log. Each INI test writes a known
 * file, runs the typed Write and Read calls, and then compares the values or the exact file text.
 * The exit test points the process's standard error at a temp file with libc dup, open and dup2,
 * so text that native code writes to descriptor 2 is caught and searched.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using MelvaVio.Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// INI settings through IrCommon (stubs/profile.c under Mono), session exit and screen power
    /// (stubs/session.c).
    /// </summary>
    public class IniAndSessionTests
    {
        [Fact]
        public void SettingsRoundTripInAFileOfOurOwn()
        {
            string file = TestSetup.NewFolder() + "app.ini";
            // The file is written with CRLF endings, a comment line and spaces around the equals
            // sign, so the final comparison shows what a rewrite keeps. The comment and blank line
            // stay, and the rewritten key loses its spaces.
            File.WriteAllText(file, "; device\r\n[Main]\r\nPort = COM1\r\n\r\n[Serial]\r\nBaud=4800\r\n");

            Assert.Equal("COM1", IrCommon.ReadString("Port", "none", file));
            Assert.True(IrCommon.WriteString("Port", "COM3", file));
            // Baud already exists in [Serial] and is replaced in place. Gap is new and lands after
            // it. [Head] doesn't exist yet, so it is appended at the end of the file with its
            // keys.
            Assert.True(IrCommon.WriteInteger("Baud", 9600, file, "Serial"));
            Assert.True(IrCommon.WriteDouble("Gap", 2.5, file, "Serial"));
            Assert.True(IrCommon.WriteBoolean("Enabled", true, file, "Head"));
            Assert.True(IrCommon.WriteString("Name", "打印机", file, "Head"));

            Assert.Equal("COM3", IrCommon.ReadString("Port", "none", file));
            Assert.Equal("打印机", IrCommon.ReadString("Name", "none", file, "Head"));
            Assert.Equal(9600, IrCommon.ReadInt("Baud", 0, file, "Serial"));
            Assert.Equal(2.5, IrCommon.ReadDouble("Gap", 0, file, "Serial"));
            Assert.True(IrCommon.ReadBoolean("Enabled", false, file, "Head"));
            // The whole text is compared, so order, line endings and formats all count: the
            // boolean is stored as True, the double as 2.5, and the non-ASCII value is decoded by
            // ReadAllText.
            Assert.Equal("; device\r\n[Main]\r\nPort=COM3\r\n\r\n[Serial]\r\nBaud=9600\r\nGap=2.5\r\n[Head]\r\nEnabled=True\r\nName=打印机\r\n",
                File.ReadAllText(file));
        }

        [Fact]
        public void MissingKeySectionOrFileGivesTheDefault()
        {
            string folder = TestSetup.NewFolder();
            string file = folder + "app.ini";
            File.WriteAllText(file, "[Main]\nCount=abc\n");

            Assert.Equal("x", IrCommon.ReadString("Nothing", "x", file));
            Assert.Equal(7, IrCommon.ReadInt("Count", 7, file));
            Assert.Equal(3, IrCommon.ReadInt("Count", 3, file, "Other"));
            Assert.True(IrCommon.ReadBoolean("Flag", true, file, "Other"));
            Assert.Equal(1.25, IrCommon.ReadDouble("Gap", 1.25, folder + "missing.ini"));
            // Writing to a missing file fails and does not create the file. Adding a new section
            // to an existing file works, as the round-trip test shows.
            Assert.False(IrCommon.WriteInteger("Count", 1, folder + "missing.ini"));
            Assert.False(File.Exists(folder + "missing.ini"));
        }

        [Fact]
        public void LongValuesAreCutToTheReadBuffer()
        {
            string file = TestSetup.NewFolder() + "app.ini";
            File.WriteAllText(file, "[Main]\n");
            string value = new string('v', 1500);

            Assert.True(IrCommon.WriteString("Long", value, file));
            // The 1500-character write succeeds, but a read returns only the first 1023
            // characters.
            Assert.Equal(value.Substring(0, 1023), IrCommon.ReadString("Long", "", file));
        }

        [Fact]
        public void AnEmptyFileNameUsesTheShippedSettingFile()
        {
            // The test host's app domain base has no trailing separator, unlike a program's, so the
            // default path is joined here as the program would get it.
            IrCommon.StrIniFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.ini");
            // These bytes are read before any write, so the finally block can restore the shipped
            // file byte for byte. This line throws if Setting.ini isn't beside the test binaries.
            byte[] shipped = File.ReadAllBytes(IrCommon.StrIniFile);
            try
            {
                Assert.True(IrCommon.WriteString("Port", "COM4"));
                Assert.True(IrCommon.WriteInteger("Copies", 2));
                Assert.True(IrCommon.WriteDouble("Speed", 0.75));
                Assert.True(IrCommon.WriteBoolean("Duplex", true));

                Assert.Equal("COM4", IrCommon.ReadString("Port"));
                Assert.Equal(2, IrCommon.ReadInt("Copies"));
                Assert.Equal(0.75, IrCommon.ReadDouble("Speed"));
                Assert.True(IrCommon.ReadBoolean("Duplex"));
                // An empty file name also resolves to StrIniFile, and since Other has no Port key
                // the default comes back.
                Assert.Equal("none", IrCommon.ReadString("Port", "none", "", "Other"));
            }
            finally
            {
                File.WriteAllBytes(IrCommon.StrIniFile, shipped);
            }
        }

        [Fact]
        public void SessionExitRunsThroughTheStandIn()
        {
            IrCommon.StrLogFolder = TestSetup.NewFolder();

            string reported = CaptureStandardError(() =>
            {
                IrCommon.Reboot();
                IrCommon.PowerOff();
                IrCommon.LogOff();
                IrCommon.ScreenOff();
            });

            // Each exit call prints its flag value, so Reboot, PowerOff and LogOff are told apart
            // by 6, 12 and 4, and ScreenOff by its lParam of 2.
            Assert.Contains("ExitWindowsEx(flags=6,", reported);
            Assert.Contains("ExitWindowsEx(flags=12,", reported);
            Assert.Contains("ExitWindowsEx(flags=4,", reported);
            Assert.Contains("lParam=2)", reported);
            // The log is named by today's date, so a run that crosses midnight looks in the wrong
            // file.
            string log = File.ReadAllText(IrCommon.StrLogFolder + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            Assert.Contains("----请求重启计算机", log);
            Assert.Contains("----请求关闭计算机", log);
            Assert.Contains("----请求注销计算机", log);
        }

        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int target);

        [DllImport("libc")]
        private static extern int open(string path, int flags, int mode);

        [DllImport("libc")]
        private static extern int close(int fd);

        /// <summary>
        /// Runs action with the process's standard error (file descriptor 2, where the native
        /// stand-in writes) sent to a file, and returns what was written.
        /// </summary>
        private static string CaptureStandardError(Action action)
        {
            // These are the libc open flags the constant names. No create flag is needed because
            // GetTempFileName has already made the file.
            const int writeOnlyTruncate = 0x1 | 0x200;
            string path = Path.GetTempFileName();
            // A second descriptor on the real standard error is kept so it can be put back
            // afterwards.
            int saved = dup(2);
            int fd = open(path, writeOnlyTruncate, 0);
            // Descriptor 2 now refers to the temp file and keeps it open by itself, so fd can be
            // closed next.
            dup2(fd, 2);
            close(fd);
            try
            {
                action();
            }
            finally
            {
                // This runs in finally so a throwing action doesn't leave the test host's standard
                // error pointed at the temp file.
                dup2(saved, 2);
                close(saved);
            }
            return File.ReadAllText(path);
        }
    }
}
