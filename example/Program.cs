using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Common;
using MelvaVio.Common;

namespace Example
{
    /// <summary>
    /// One main job of each library, on input made here, printing what came back.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;

            // Common: trim a "518" pass source of seven passes, merge its M heads, build a header.
            List<PrnDataLine> source = MakeSource();
            var espl = new ESPL("example.prn", 720, 720, 16, 40, "518", source) { tiffPath = folder };
            int changed = espl.DeCompressPassToTiff();
            espl.ResetSource(changed);
            Console.WriteLine("Common: trimmed passes 0.." + (changed - 1) + ", new advances: "
                + string.Join(" ", source.Select(p => p.AdvanceInt)));
            espl.SavePassDataToTiffDouble(40);
            Console.WriteLine("Common: merged passes written to " + folder + "M.tif");
            byte[] header;
            int length;
            new ESPL(720, 720, 1001, 1000, "518").GetHead518Command(out header, out length);
            Console.WriteLine("Common: 518 header of " + length + " bytes");

            // Log: the writer puts the queued messages on today's page.
            Log.Log.BeginLog();
            Log.Log.WriteLogBySystem("example started");
            Log.Log.WriteLogByRemind("ink low");
            Log.Log.WriteLogByError("head not found");
            Thread.Sleep(1000);
            Log.Log.CloseThread();
            Console.WriteLine("Log: page " + Log.Log.RootLogPath + "\\log" + DateTime.Now.ToString("yyyy-MM-dd") + ".html");

            // MelvaVio: INI values in the default Setting.ini, an amount, a check, a log line.
            IrCommon.WriteString("Port", "COM3");
            IrCommon.WriteInteger("Copies", 2);
            Console.WriteLine("MelvaVio: Port=" + IrCommon.ReadString("Port") + " Copies=" + IrCommon.ReadInt("Copies")
                + " in " + IrCommon.StrIniFile);
            Console.WriteLine("MelvaVio: 1234.5 reads " + IrCommon.StringToMoney("1234.5"));
            Console.WriteLine("MelvaVio: IsEmail(\"ops@example.com\") = " + IrCommon.IsEmail("ops@example.com"));
            IrCommon.WriteInfo("example finished");
            Console.WriteLine("MelvaVio: log line in " + IrCommon.StrLogFolder + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        }

        /// <summary>
        /// Seven passes advancing 30 lines, each with eight uncompressed blocks of 40 rows; K1 starts
        /// with 30, 20 and 10 blank rows in passes 0 to 2, and M1 inks one dot per row.
        /// </summary>
        private static List<PrnDataLine> MakeSource()
        {
            byte[] colours = { 0x00, 0x40, 0x02, 0x42, 0x01, 0x41, 0x04, 0x44 };
            var source = new List<PrnDataLine>();
            for (int pass = 0; pass < 7; pass++)
            {
                var line = new PrnDataLine { Advance = new byte[] { 27, 40, 118, 4, 0, 0, 0, 0, 0 } };
                line.AdvanceInt = 30;
                foreach (byte colour in colours)
                {
                    int blank = colour == 0x00 && pass < 3 ? 30 - pass * 10 : 0;
                    byte[] data = new byte[40 * 4];
                    for (int row = blank; row < 40; row++)
                    {
                        data[row * 4] = colour == 0x01 ? (byte)(0x80 >> (row % 8)) : (byte)(row + 1);
                    }
                    line.DataList.Add(new ColorDataLine
                    {
                        ColorHead = new byte[] { 27, 105, colour, 0, 2, 0, 0, 0, 0 },
                        ColorName = colour,
                        LineWidth = 4,
                        LineHeight = 40,
                        ColorData = data,
                        ColorDataSize = data.Length,
                    });
                }
                source.Add(line);
            }
            return source;
        }
    }
}
