/*
 * These tests run IrCommon, IrFileManage and IrSystemFunction against the real file system,
 * processes, network interfaces, screen and clock. Each file test works in a fresh folder from
 * TestSetup.NewFolder. Log checks first point the static IrCommon.StrLogFolder at such a folder,
 * because the log location and the days to keep are shared by all callers. Static state is changed
 * only around an assertion and restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using MelvaVio.Common;
using MelvaVio.PublicClass;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Files, the file log, processes, machine info, the screen thumbnail, geometry and event
    /// pumping, through IrCommon.
    /// </summary>
    public class FileAndSystemTests
    {
        #region Files

        [Fact]
        public void FilesAreSavedReadAndListed()
        {
            string folder = TestSetup.NewFolder();
            // The nested folders give the directory scans a second and a third level to reach or
            // skip.
            Directory.CreateDirectory(folder + "sub/deeper");
            Assert.True(IrCommon.SaveFileOf(folder + "a.txt", "中文 text"));
            Assert.True(IrCommon.SaveFileOf(folder + "b.PRN", new byte[] { 1, 2, 3 }));
            File.WriteAllText(folder + "sub/c.prn", "12345678");
            File.WriteAllText(folder + "sub/deeper/d.prn", "x");
            // A dot-named file: it appears in neither the recursive list nor the one-level scan
            // below.
            File.WriteAllText(folder + "sub/.hidden.prn", "12345678");

            Assert.Equal("中文 text", IrCommon.ReadStringFromFile(folder + "a.txt"));
            // The first three bytes are the UTF-8 form of the first character, so the text is
            // saved without a byte-order mark.
            Assert.Equal(new byte[] { 0xE4, 0xB8, 0xAD }, IrFileManage.ReadFileToBytes(folder + "a.txt").Take(3));
            Assert.Equal(new byte[] { 1, 2, 3 }, IrCommon.ReadBytesFromFile(folder + "b.PRN"));

            var names = new List<string>();
            IrCommon.ReadFilesFromDir(names, folder, new[] { ".prn" });
            // The extension match ignores case (b.PRN) and the scan goes through every level in
            // this order.
            Assert.Equal(new[] { folder + "b.PRN", folder + "sub/c.prn", folder + "sub/deeper/d.prn" }, names);
            var objects = new List<object>();
            // The list may be typed as object. With a 4 and "deeper" as further arguments, only
            // a.txt and sub/c.prn come back; they are sorted because the order is not asserted.
            IrCommon.ReadFilesFromDir(objects, folder, new[] { ".prn", ".txt" }, 4, "deeper");
            Assert.Equal(new[] { folder + "a.txt", folder + "sub/c.prn" }, objects.Cast<string>().OrderBy(n => n, StringComparer.Ordinal));

            string found = "none";
            // The ref argument is replaced only when the file's extension matches.
            Assert.True(IrCommon.ReadFileFromFileName(ref found, folder + "sub/c.prn", new[] { ".prn" }));
            Assert.Equal(folder + "sub/c.prn", found);
            // This looks at the top folder only, so nothing from sub is listed.
            Assert.Equal(new[] { "a.txt", "b.PRN" }, IrCommon.GetFileFromDir(folder).Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal));
            var oneLevel = new List<FileInfo>();
            // This scan reaches one level down (c.prn), but not the deeper folder or the dot-named
            // file.
            IrSystemFunction.ScanFile(oneLevel, new DirectoryInfo(folder));
            Assert.Equal(new[] { "a.txt", "b.PRN", "c.prn" }, oneLevel.Select(f => f.Name));
        }

        [Fact]
        public void MissingFilesAndFoldersGiveEmptyResults()
        {
            string folder = TestSetup.NewFolder();
            // A failed save writes a log line, checked at the end of this test, into this folder.
            IrCommon.StrLogFolder = folder + "logs/";
            File.WriteAllText(folder + "c.prn", "x");

            Assert.Equal("", IrCommon.ReadStringFromFile(folder + "missing.txt"));
            Assert.Empty(IrFileManage.ReadFileToBytes(folder + "missing.txt"));
            // Unlike the two calls above, this byte read throws on a missing file instead of
            // returning an empty result.
            Assert.Throws<FileNotFoundException>(() => IrCommon.ReadBytesFromFile(folder + "missing.txt"));
            Assert.False(IrCommon.SaveFileOf(folder + "no/such/a.txt", "x"));
            Assert.False(IrCommon.SaveFileOf(folder + "b.bin", (byte[])null));
            Assert.Null(IrCommon.GetFileFromDir(folder + "missing"));
            var names = new List<string> { "kept" };
            IrCommon.ReadFilesFromDir(names, folder + "missing", new[] { ".prn" });
            IrCommon.ReadFilesFromDir(names, folder, new[] { ".prn" }, 0, "c.prn");
            // A missing folder, or the 0 and "c.prn" arguments, add nothing and leave the existing
            // entries in place.
            Assert.Equal(new[] { "kept" }, names);
            string found = "none";
            Assert.False(IrCommon.ReadFileFromFileName(ref found, folder + "c.prn", new[] { ".txt" }));
            Assert.Equal("none", found);
            Assert.Contains("IrFileManage.SaveFileOf:", File.ReadAllText(IrCommon.StrLogFolder + DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
        }

        #endregion

        #region File log

        [Fact]
        public void FileLogWritesTaggedLinesAndRaisesEvents()
        {
            IrCommon.StrLogFolder = TestSetup.NewFolder();
            var raised = new List<string>();
            IrLog.ErrorHande onError = m => raised.Add("error " + m);
            IrLog.WarningHande onWarning = m => raised.Add("warning " + m);
            // LogInterfase is static, so the handlers are removed in finally to keep them out of
            // other tests.
            IrCommon.LogInterfase.Errorevent += onError;
            IrCommon.LogInterfase.Warninevent += onWarning;
            try
            {
                Assert.True(IrCommon.WriteError("e1"));
                Assert.True(IrCommon.WriteWarning("w1"));
                Assert.True(IrCommon.WriteInfo("i1"));
                Assert.True(IrCommon.WriteTrace("t1"));
                Assert.True(IrCommon.WriteDebug("d1"));
                Assert.True("x1".ToDebug("pre:"));
                // An empty error message returns false and writes no line, yet still raises the
                // error event with an empty text (third entry below).
                Assert.False(IrCommon.WriteError(""));
            }
            finally
            {
                IrCommon.LogInterfase.Errorevent -= onError;
                IrCommon.LogInterfase.Warninevent -= onWarning;
            }

            Assert.Equal(new[] { "error e1", "warning w1", "error " }, raised);
            string[] lines = File.ReadAllLines(IrCommon.StrLogFolder + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            // Each line starts with "[Level|", so the text between the bracket and the bar is the
            // level. The extension method writes at Debug level.
            Assert.Equal(new[] { "Error", "Warning", "Info", "Trace", "Debug", "Debug" }, lines.Select(l => l.Substring(1, l.IndexOf('|') - 1)));
            Assert.Matches(@"^\[Debug\|\d{4}-\d\d-\d\d \d\d:\d\d:\d\d:\d{3}\]:  pre:x1$", lines[5]);
        }

        [Fact]
        public void OldLogFilesAreClearedByTheirDateName()
        {
            string folder = TestSetup.NewFolder();
            IrCommon.StrLogFolder = folder;
            IrCommon.IntKeepLogDays = 7;
            try
            {
                string[] days = { DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd") + ".log", DateTime.Today.AddDays(-6).ToString("yyyy-MM-dd") + ".log" };
                foreach (string day in days)
                {
                    File.WriteAllText(folder + day, "old");
                }

                IrCommon.ClearOldLogFile();

                // With 7 days kept, the file dated exactly 7 days back is removed and the one from
                // 6 days back stays.
                Assert.Equal(new[] { false, true }, days.Select(d => File.Exists(folder + d)));
            }
            finally
            {
                // Sets the keep time back to 30 days for the tests that follow.
                IrCommon.IntKeepLogDays = 30;
            }
        }

        #endregion

        #region Processes

        [Fact]
        public void AProgramIsStartedFoundAndKilled()
        {
            string program = TestSetup.NewFolder() + "irtestsleep";
            // A copy of sleep under a name of its own means that finding and killing by name
            // reaches only this test's processes. chmod makes the copy runnable.
            File.Copy("/bin/sleep", program);
            Process.Start("chmod", "+x " + program).WaitForExit();

            Process started = IrCommon.RunApp(program, "60");
            try
            {
                Assert.NotNull(started);
                // FindApp takes a comma-separated list and matches irtestsleep.exe against the
                // running irtestsleep, so the ".exe" suffix and case do not stop a match.
                Assert.True(IrCommon.FindApp("nothing-like-it, irtestsleep.exe"));

                // Killing by a mixed-case name with ".exe" still ends the process, which the next
                // assertion waits for.
                IrCommon.KillApp("IrTestSleep.exe");

                Assert.True(started.WaitForExit(5000));
                Assert.False(IrCommon.FindApp("irtestsleep"));
            }
            finally
            {
                if (!started.HasExited)
                {
                    started.Kill();
                }
            }
            // A program that does not exist gives null instead of throwing.
            Assert.Null(IrCommon.RunApp(program + "-missing"));

            // Forced mode ends every process of the name, not only the first.
            Process[] pair = { Process.Start(program, "60"), Process.Start(program, "60") };
            IrCommon.KillApp("irtestsleep", true);
            Assert.All(pair, p => Assert.True(p.WaitForExit(5000)));
        }

        #endregion

        #region Machine info, screen thumbnail, event pumping

        [Fact]
        public void MacAddressesComeFromTheNetworkInterfaces()
        {
            // The addresses come in the order the interfaces are listed. The computer name is read
            // from the ComputerName variable set here.
            Assert.Equal(NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString()), IrCommon.GetMac());
            Environment.SetEnvironmentVariable("ComputerName", "PRINT-PC");
            Assert.Equal("PRINT-PC", IrCommon.GetComputerName());
        }

        [Fact]
        public void ScreenThumbnailIsScaledAndSaved()
        {
            string file = TestSetup.NewFolder() + "screen.png";
            Rectangle screen = System.Windows.Forms.SystemInformation.VirtualScreen;

            using (Image thumbnail = IrCommon.GetReducedImage(0.25))
            {
                // The thumbnail is the virtual screen scaled by the factor and rounded with
                // Convert.ToInt32.
                Assert.Equal(Convert.ToInt32(screen.Width * 0.25), thumbnail.Width);
                Assert.Equal(Convert.ToInt32(screen.Height * 0.25), thumbnail.Height);
            }
            Assert.True(IrCommon.GetReducedImage(0.5, file));
            // The saved file begins with the PNG signature bytes.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(file).Take(4));
            // A factor of 0 gives null.
            Assert.Null(IrCommon.GetReducedImage(0));
        }

        [Fact]
        public void DoEventsWaitsTheGivenTime()
        {
            Stopwatch watch = Stopwatch.StartNew();
            IrCommon.DoEvents(200);
            // DoEvents returns no sooner than the given 200 ms; the 5000 ms upper bound only
            // allows for a slow machine.
            Assert.InRange(watch.ElapsedMilliseconds, 200, 5000);
        }

        #endregion

        #region Geometry

        [Fact]
        public void DistancesAndAnglesOfPoints()
        {
            Assert.Equal(5, IrCommon.GetDistance(new Point(0, 0), new Point(3, 4)));
            Assert.Equal(5, IrCommon.GetDistance(new System.Windows.Point(1, 1), new System.Windows.Point(4, 5)));
            // Angles are in degrees, from the first point toward the second, with y growing
            // upward: (1, 1) gives 45 and (1, -1) gives -45.
            Assert.Equal(45, IrCommon.GetPointAngle(new Point(0, 0), new Point(1, 1)), 9);
            Assert.Equal(-45, IrCommon.GetPointAngle(new System.Windows.Point(0, 0), new System.Windows.Point(1, -1)), 9);
            Assert.Equal(180, IrCommon.GetPointAngle(0, 0, -2, 0));
            // The three-point overload gives the angle at the middle point: 90 for a right angle
            // and 180 for a straight line.
            Assert.Equal(90, IrCommon.GetPointAngle(new Point(1, 0), new Point(0, 0), new Point(0, 1)), 9);
            Assert.Equal(180, IrCommon.GetPointAngle(new System.Windows.Point(-1, 0), new System.Windows.Point(0, 0), new System.Windows.Point(1, 0)), 9);
            // Two identical points give NaN, not 0.
            Assert.True(double.IsNaN(IrCommon.GetPointAngle(2, 2, 2, 2)));
        }

        #endregion
    }
}
