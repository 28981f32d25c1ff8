/*
 * Each test builds print data in memory, hands it to ESPL, and checks what comes back by decoding
 * blocks, reading TIFF scanlines or searching header bytes. Source518 makes seven passes of eight
 * colour blocks with chosen blank leading rows, and compresses alternate blocks with Encode. The
 * trimming tests must call DeCompressPassToTiff before ResetSource, feeding the count from the
 * first call into the second. The merge and per-colour tests write into a fresh folder from
 * TestSetup.NewFolder and read the images back with ReadTiff. The header tests locate command
 * sequences inside the built header with Contains.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BitMiracle.LibTiff.Classic;
using Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Pass trimming, pass merge, per-colour TIFFs and command headers of ESPL.
    /// </summary>
    public class EsplTests
    {
        /// <summary>
        /// Each block has Rows rows of RowBytes bytes. Rows is also passed to ESPL as its height
        /// argument, so the merged TIFF is sized from it.
        /// </summary>
        private const int Rows = 60;
        private const int RowBytes = 4;
        /// <summary>
        /// Colour codes as they appear in ColorHead and ColorName; the tests treat M1 and M2
        /// together as the M heads.
        /// </summary>
        private const byte K1 = 0x00, C1 = 0x02, M1 = 0x01, M2 = 0x41;
        /// <summary>
        /// The block order within each pass. A block's index c goes into byte 1 of every inked row,
        /// so a decoded row shows its block: C1 at index 2 in pass 1 gives 1 * 16 + 2 = 18.
        /// </summary>
        private static readonly byte[] ColoursOf518 = { 0x00, 0x40, 0x02, 0x42, 0x01, 0x41, 0x04, 0x44 };

        #region Trimming and merging a "518" source of seven passes

        /// <summary>
        /// Blank leading rows: K1 has 50, 40 and 20 in passes 0..2 and C1 has 30 and 5 in passes 0
        /// and 1; the M heads are blank but for rows 0 and 8 of pass 3's M2 and row 0 of pass 4's
        /// M1; every other block has ink from row 0. Passes 1..6 advance 30 lines.
        /// </summary>
        private static List<PrnDataLine> Source518()
        {
            var source = new List<PrnDataLine>();
            for (int pass = 0; pass < 7; pass++)
            {
                var line = new PrnDataLine { Advance = new byte[] { 27, 40, 118, 4, 0, 0, 0, 0, 0 } };
                // The advance goes into AdvanceInt only. After trimming, the test reads the new
                // one from Advance bytes 5 and 6 as a little-endian value.
                line.AdvanceInt = pass == 0 ? 5 : 30;
                for (int c = 0; c < ColoursOf518.Length; c++)
                {
                    byte colour = ColoursOf518[c];
                    List<byte[]> rows;
                    if (colour == M1 || colour == M2)
                    {
                        rows = Blank(Rows);
                        if (pass == 3 && colour == M2)
                        {
                            rows[0][0] = 0x80;
                            rows[8][0] = 0xF0;
                        }
                        if (pass == 4 && colour == M1)
                        {
                            rows[0][0] = 0x0F;
                        }
                    }
                    else
                    {
                        // ElementAtOrDefault yields 0 past the end of the array, so K1 starts
                        // blank only in passes 0..2 and C1 only in passes 0 and 1.
                        int blank = colour == K1 ? new[] { 50, 40, 20 }.ElementAtOrDefault(pass)
                            : colour == C1 ? new[] { 30, 5 }.ElementAtOrDefault(pass) : 0;
                        rows = Blank(blank);
                        for (int r = blank; r < Rows; r++)
                        {
                            // Byte 0 holds the source row plus one (1..60), so after trimming the
                            // value shows which row moved where.
                            rows.Add(new byte[] { (byte)(r + 1), (byte)(pass * 16 + c), 0, 0 });
                        }
                    }
                    // (pass + c) % 2 switches compression between neighbouring blocks, so both
                    // stored forms go through trimming. LeftMargin carries the pass number, which
                    // shows which pass ended up in a slot.
                    line.DataList.Add(Block(colour, rows, (pass + c) % 2 == 0, pass));
                }
                source.Add(line);
            }
            return source;
        }

        [Fact]
        public void TrimmingResortsThePassesAndRecompressesThem()
        {
            List<PrnDataLine> source = Source518();
            var espl = new ESPL("job.prn", 720, 720, 16, Rows, "518", source);

            int changed = espl.DeCompressPassToTiff();
            espl.ResetSource(changed);

            // Passes sorted by their first printing line: 3 (90), 4 (120), 2 (124), 5 (150),
            // 1 (162), 6 (180) and 0 (200, after its 50 blank K1 rows).
            Assert.Equal(6, changed);
            // Each new advance is the gap between the first printing lines of neighbouring slots,
            // and the first slot gets 0. Slot 2, for example, gets 124 - 120 = 4.
            Assert.Equal(new[] { 0, 30, 4, 26, 12, 18, 20 }, source.Select(p => (int)p.Advance[5] | p.Advance[6] << 8));
            Assert.Equal(new[] { 3, 4, 2, 5, 1, 6, 0 }, espl.TiffPassData.Select(p => p.PassNo));

            // Slot 4 now holds pass 1: K1 loses its 33 staggered rows (49 - 17 + 1) and C1 its own 5
            // blank rows, since 29 - 17 would trim more than it has; blank rows fill the end.
            List<byte[]> k1 = Decoded(source[4].DataList[0]);
            // Pass 1's K1 had 40 blank rows, then ink on rows 40..59 (bytes 41..60). With 33 rows
            // removed, row 40 lands at index 7 and row 59 at index 26. Byte 16 is pass 1 * 16 +
            // block 0.
            Assert.Equal(Rows, k1.Count);
            Assert.All(k1.Take(7).Concat(k1.Skip(27)), row => Assert.All(row, b => Assert.Equal(0, b)));
            Assert.Equal(new byte[] { 41, 16, 0, 0 }, k1[7]);
            Assert.Equal(new byte[] { 60, 16, 0, 0 }, k1[26]);
            // C1 loses only its 5 blank rows, so source row 5 (byte 6) comes first. The 5 freed
            // rows at the end, from index 55 on, are blank.
            List<byte[]> c1 = Decoded(source[4].DataList[2]);
            Assert.Equal(new byte[] { 6, 18, 0, 0 }, c1[0]);
            Assert.All(c1.Skip(55), row => Assert.All(row, b => Assert.Equal(0, b)));
            Assert.Equal(new byte[] { 1 }, source[4].DataList[0].LeftMargin);
            Assert.Equal(RowBytes, source[4].DataList[0].LineWidth);
            // The recompressed data keeps the closing 13 that Encode writes and Decoded skips.
            Assert.Equal(13, source[4].DataList[0].ColorData[source[4].DataList[0].ColorDataSize - 1]);

            // Slot 2 holds pass 2 with 16 rows trimmed; slot 0 holds pass 3 untouched.
            Assert.Equal(new byte[] { 21, 32, 0, 0 }, Decoded(source[2].DataList[0])[4]);
            Assert.Equal(new byte[] { 1, 48, 0, 0 }, Decoded(source[0].DataList[0])[0]);
        }

        [Fact]
        public void TrimmingNeedsSevenPassesAndResetSourceAtLeastOne()
        {
            List<PrnDataLine> source = Source518();
            // With six passes left, DeCompressPassToTiff throws ArgumentOutOfRangeException, so
            // seven passes are required.
            source.RemoveAt(6);
            Assert.Throws<ArgumentOutOfRangeException>(() => new ESPL("job.prn", 720, 720, 16, Rows, "518", source).DeCompressPassToTiff());

            List<PrnDataLine> full = Source518();
            byte[] before = full[0].DataList[0].ColorData;
            var espl = new ESPL("job.prn", 720, 720, 16, Rows, "518", full);
            espl.DeCompressPassToTiff();
            // A count of 0 leaves the block data untouched, down to the same array instance.
            espl.ResetSource(0);
            Assert.Same(before, full[0].DataList[0].ColorData);
        }

        [Fact]
        public void DoubleHeadPassesMergeIntoOneTiff()
        {
            string folder = TestSetup.NewFolder();
            var espl = new ESPL("job.prn", 720, 720, 16, Rows, "518", Source518()) { tiffPath = folder };
            espl.DeCompressPassToTiff();

            // Rows is passed again as the block height used for the merge.
            espl.SavePassDataToTiffDouble(Rows);

            // Pass 3's M2 rows 0 and 8 land on lines 0 and 32; pass 4 (30 lines further) puts M1
            // row 0 on line 32 too, and the two are ORed.
            List<byte[]> lines = ReadTiff(folder + "M.tif", 16, 7 * Rows * 2);
            Assert.Equal(0x80, lines[0][0]);
            // 0xFF is pass 3's M2 0xF0 ORed with pass 4's M1 0x0F on the same line.
            Assert.Equal(0xFF, lines[32][0]);
            // Only the two M lines carry ink, so M.tif takes no data from the K and C blocks.
            Assert.Equal(2, lines.Count(l => l.Any(b => b != 0)));
        }

        [Fact]
        public void SingleHeadPassesMergeAndOverlapsAreReminded()
        {
            string folder = TestSetup.NewFolder();
            // The "1800" model with an empty source; the passes are placed straight into
            // TiffPassData, each with an Offset and its rows under key "M".
            var espl = new ESPL("job.prn", 720, 720, 16, 3, "1800", new List<PrnDataLine>()) { tiffPath = folder };
            espl.TiffPassData = new List<PassData>
            {
                SingleHeadPass(0, new byte[] { 0x01, 0 }, new byte[] { 0x02, 0 }, new byte[] { 0x04, 0 }),
                SingleHeadPass(8, new byte[] { 0x10, 0 }, new byte[] { 0x20, 0 }, new byte[] { 0x40, 0 }),
            };

            espl.SavePassDataToTiffSingle(13);

            // YPass is 720 / 90 = 8: pass 0 fills lines 0, 8, 16 and pass 1 lines 8, 16, 24.
            List<byte[]> lines = ReadTiff(folder + "M.tif", 16, 2 * 13 * 2);
            Assert.Equal(new byte[] { 0x01, 0x12, 0x24, 0x40 }, new[] { lines[0][0], lines[8][0], lines[16][0], lines[24][0] });
            // Each overlap is also queued in Log.Log as a remind message naming the pass, the
            // nozzle and the line.
            Assert.Contains(Log.Log.ReadLogBy10(), m => m.mt == Log.MessageType.RemindMessage
                && m.strMessage == "Pass Num:1,Nozzle Num:0,Add Print Pic Line:8");
        }

        #endregion

        #region Per-colour TIFFs of a 4-colour model

        [Fact]
        public void FourColourSourceIsWrittenOneTiffPerColour()
        {
            string folder = TestSetup.NewFolder();
            var source = new List<PrnDataLine>();
            for (int pass = 0; pass < 2; pass++)
            {
                var line = new PrnDataLine { Advance = new byte[9] };
                // Pass 1 has no Y block (4), so the Y image is one row shorter than the others (3
                // rows instead of 4).
                foreach (byte colour in pass == 0 ? new byte[] { 0, 2, 1, 4 } : new byte[] { 0, 2, 1 })
                {
                    var rows = new List<byte[]> { new byte[] { colour, (byte)pass }, new byte[] { 0xAB, 0xCD } };
                    // Pass 0 is stored plain and pass 1 compressed, so SaveBytesToTiff has to
                    // decode both forms.
                    ColorDataLine block = Block(colour, rows, pass == 1, pass);
                    block.LeftMarginSize = 8;
                    line.DataList.Add(block);
                }
                source.Add(line);
            }
            var espl = new ESPL("job.prn", 720, 720, 32, 0, "4450", source);

            // SourceBytesToByteList fills the per-colour row lists that SaveBytesToTiff then
            // writes, so it must run first.
            espl.SourceBytesToByteList();
            espl.SaveBytesToTiff(folder);

            // A left margin of 8 moves each row 2 bytes right; the pass without Y adds one blank row.
            List<byte[]> k = ReadTiff(folder + espl.k1_out, 32, 4);
            Assert.Equal(new byte[] { 0, 0, 0, 0 }, k[0]);
            Assert.Equal(new byte[] { 0, 0, 0xAB, 0xCD }, k[1]);
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, k[2]);
            Assert.Equal(new byte[] { 0, 0, 1, 1 }, ReadTiff(folder + espl.m1_out, 32, 4)[2]);
            Assert.Equal(new byte[] { 0, 0, 0, 0 }, ReadTiff(folder + espl.y1_out, 32, 3)[2]);
            Assert.Equal(new byte[] { 0, 0, 2, 0 }, ReadTiff(folder + espl.c1_out, 32, 4)[0]);
        }

        [Fact]
        public void ReadTiffToBytesRebuildsSourceAsOneEmptyPass()
        {
            string folder = TestSetup.NewFolder();
            var espl = new ESPL("job.prn", 720, 720, 16, 0, "4450", new List<PrnDataLine>());
            espl.k1_bytes.Add(new byte[] { 0x81, 0x18 });
            espl.SetAdvanced(300);
            string current = Environment.CurrentDirectory;
            // ReadTiffToBytes writes its images relative to the current directory. That directory
            // is process-wide, so it is restored in finally.
            Environment.CurrentDirectory = folder;
            try
            {
                espl.ReadTiffToBytes();
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }

            PrnDataLine pass = Assert.Single(espl.Source);
            // SetAdvanced(300) shows up as 0x2C, 0x01, the little-endian form of 300, in the
            // rebuilt pass's advance command.
            Assert.Equal(new byte[] { 27, 40, 118, 4, 0, 0x2C, 0x01, 0, 0 }, pass.Advance);
            Assert.Equal(new byte[9], Assert.Single(pass.DataList).ColorHead);
            Assert.Equal(new byte[] { 0x81, 0x18 }, ReadTiff(folder + espl.k1_out, 16, 1)[0]);
            // A Y image is written even though no Y rows were added.
            Assert.True(File.Exists(folder + espl.y1_out));
        }

        #endregion

        #region Command headers

        [Fact]
        public void HeaderOf518CarriesItsModelBytes()
        {
            var espl = new ESPL(720, 720, 1001, 1000, "518");
            // The ink dot type ends up as the last byte of the header's final 7-byte command.
            espl.SetInkDotType(0x10);

            byte[] header;
            int length;
            // The header array can be longer than the command; only the first length bytes count,
            // as the written-file test shows with Take(length).
            espl.GetHead518Command(out header, out length);

            Assert.Equal(220, length);
            Assert.Equal(espl.ExitPackageMode, header.Take(27));
            Assert.Equal(new byte[] { 27, 40, 101, 2, 0, 0, 0x10 }, header.Skip(length - 7).Take(7));
            Assert.True(Contains(header, new byte[] { 27, 40, 68, 4, 0, 0x40, 0x38, 80, 20 }));
            Assert.True(Contains(header, new byte[] { 27, 40, 85, 5, 0, 8, 8, 4, 0x80, 0x16 }));
            // 0xE8, 3 is 1000 in little-endian; the 9-byte sequence that follows holds 1001 and
            // then 1000.
            Assert.True(Contains(header, new byte[] { 27, 40, 67, 4, 0, 0xE8, 3, 0, 0 }));
            Assert.True(Contains(header, new byte[] { 27, 40, 83, 8, 0, 0xE9, 3, 0, 0, 0xE8, 3, 0, 0 }));
            Assert.Equal(252, espl.WidthBytes);
        }

        [Fact]
        public void HeaderOf800ChangesItsPaperAndMicroWeaveCommands()
        {
            var espl = new ESPL(720, 720, 1000, 1000, "800");

            byte[] header;
            int length;
            espl.GetHead800Command(out header, out length);

            Assert.Equal(258, length);
            Assert.True(Contains(header, new byte[] { 80, 80, 3, 0, 0, 1, 0xFF }));
            Assert.True(Contains(header, new byte[] { 27, 40, 105, 3, 0, 0, 0, 0, 27, 85, 0 }));
            Assert.True(Contains(header, new byte[] { 27, 40, 101, 2, 0, 0, 0x33, 27, 40, 68, 4, 0, 0x40, 0x38, 160, 40 }));
            Assert.Equal(new byte[] { 27, 40, 105, 3, 0, 0, 0, 0, 49 }, espl.MicroWaveCommand);
            Assert.Equal(6, espl.DefaultColorOrder.Count);
        }

        [Fact]
        public void WrittenHeaderIsTheBuiltOneWithColourCommandsAndJobEnd()
        {
            string file = TestSetup.NewFolder() + "head.prn";
            var espl = new ESPL(720, 720, 1000, 1000, "P408");
            // This gives a 9-byte colour command: code 10 for K2, then 252 and 180, each as a
            // 16-bit little-endian value.
            espl.SetPassColorCommand("K2", 252, 180);
            byte[] header;
            int length;
            espl.GetHeadCommand(out header, out length);

            using (var fs = new FileStream(file, FileMode.Create))
            {
                espl.WriteHeadCommand(fs);
            }

            byte[] colour = { 27, 105, 10, 1, 2, 252, 0, 180, 0 };
            // The file holds exactly the header's length bytes, then the colour command four
            // times, then JobEndESC.
            byte[] expected = header.Take(length).Concat(Enumerable.Repeat(colour, 4).SelectMany(c => c)).Concat(espl.JobEndESC).ToArray();
            Assert.Equal(226, length);
            Assert.Equal(expected, File.ReadAllBytes(file));
            Assert.True(Contains(header, new byte[] { 27, 40, 68, 4, 0, 0x80, 0x70, 160, 40 }));
            // An unknown colour name throws instead of being ignored.
            Assert.Throws<KeyNotFoundException>(() => espl.SetPassColorCommand("LC", 1, 1));
        }

        [Fact]
        public void AdvanceMarginAndSizeSettersPatchTheirBytes()
        {
            var espl = new ESPL(720, 720, 1001, 1000, "518");

            espl.SetAdvanced(10f);
            Assert.Equal(new byte[] { 141, 0, 0, 0 }, espl.Advanced.Skip(5));
            espl.SetAdvanced(300);
            Assert.Equal(new byte[] { 0x2C, 1, 0, 0 }, espl.Advanced.Skip(5));
            espl.SetPassLeftMargin(25.4f);
            Assert.Equal(new byte[] { 0x68, 1, 0, 0 }, espl.LFCommand.Skip(5));
            espl.HeightDot = 0x12345;
            // The height in dots is written little-endian into three commands: at byte 5 of the
            // page length command and at byte 9 of the page format command.
            Assert.Equal(new byte[] { 0x45, 0x23, 1, 0 }, espl.PageLengthCommand.Skip(5));
            Assert.Equal(new byte[] { 0x45, 0x23, 1, 0 }, espl.PageFormatCommand.Skip(9));
            espl.WidthDot = 2000;
            // The width in dots, 2000 = 0x7D0, comes before the height in the paper dimension
            // command.
            Assert.Equal(new byte[] { 0xD0, 7, 0, 0, 0x45, 0x23, 1, 0 }, espl.PaperDimensionCommand.Skip(5));

            // 0.5 inch at 720 dpi is 360 dots, 45 more bytes a row.
            espl.RightMargin = 0.5f;
            // The width in dots is always 8 times WidthBytes, so it moves with the bytes.
            Assert.Equal(297, espl.WidthBytes);
            Assert.Equal(297 * 8, espl.WidthDot);
        }

        #endregion

        #region helpers

        private static List<byte[]> Blank(int count)
        {
            // Zero-filled rows; count 0 gives an empty list.
            return Enumerable.Range(0, count).Select(i => new byte[RowBytes]).ToList();
        }

        private static ColorDataLine Block(byte colour, List<byte[]> rows, bool compressed, int pass)
        {
            // The rows are concatenated in order. LineWidth comes from rows[0], so every row must
            // be non-empty and of equal length.
            byte[] data = rows.SelectMany(r => r).ToArray();
            if (compressed)
            {
                data = Encode(data);
            }
            return new ColorDataLine
            {
                ColorHead = new byte[] { 27, 105, colour, 1, 2, 0, 0, 0, 0 },
                ColorName = colour,
                LineWidth = rows[0].Length,
                LineHeight = rows.Count,
                CompressMode = (byte)(compressed ? 1 : 0),
                ColorData = data,
                ColorDataSize = data.Length,
                LeftMargin = new[] { (byte)pass },
            };
        }

        /// <summary>
        /// The printer's run-length form, written as repeat runs of at most 128 bytes, a lone byte
        /// as a one-byte literal, and the closing 13.
        /// </summary>
        private static byte[] Encode(byte[] data)
        {
            var output = new List<byte>();
            for (int i = 0; i < data.Length;)
            {
                // Counts how many times data[i] repeats, capped at 128. A run is written as 0x101
                // - run: 3 gives 0xFE and 128 gives 0x81. A single byte is written as count 0,
                // meaning one literal byte. So {5, 5, 5, 7} becomes 0xFE, 5, 0, 7, 13.
                int run = 1;
                while (i + run < data.Length && data[i + run] == data[i] && run < 128)
                {
                    run++;
                }
                output.Add(run == 1 ? (byte)0 : (byte)(0x101 - run));
                output.Add(data[i]);
                i += run;
            }
            output.Add(13);
            return output.ToArray();
        }

        /// <summary>
        /// The rows of a block whose data ResetSource recompressed.
        /// </summary>
        private static List<byte[]> Decoded(ColorDataLine block)
        {
            var output = new List<byte>();
            byte[] data = block.ColorData;
            // Stops before the last byte, which is the closing 13. A count of 0x80 or above
            // repeats the next byte 0x101 - count times; a lower count copies count + 1 literal
            // bytes.
            for (int i = 0; i < block.ColorDataSize - 1;)
            {
                if (data[i] >= 0x80)
                {
                    output.AddRange(Enumerable.Repeat(data[i + 1], 0x101 - data[i]));
                    i += 2;
                }
                else
                {
                    output.AddRange(data.Skip(i + 1).Take(data[i] + 1));
                    i += data[i] + 2;
                }
            }
            // The decoded length must equal LineWidth * LineHeight before the bytes are cut back
            // into rows.
            Assert.Equal(block.LineWidth * block.LineHeight, output.Count);
            return Enumerable.Range(0, block.LineHeight).Select(r => output.Skip(r * block.LineWidth).Take(block.LineWidth).ToArray()).ToList();
        }

        private static PassData SingleHeadPass(int offset, params byte[][] rows)
        {
            // Puts the rows under key "M" at the given line offset, the form
            // SavePassDataToTiffSingle merges.
            return new PassData { Offset = offset, ColorDatas = new Dictionary<string, List<byte[]>> { { "M", rows.ToList() } } };
        }

        private static List<byte[]> ReadTiff(string file, int width, int height)
        {
            using (Tiff tiff = Tiff.Open(file, "r"))
            {
                Assert.Equal(width, tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt());
                Assert.Equal(height, tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt());
                var lines = new List<byte[]>();
                for (int i = 0; i < height; i++)
                {
                    // Scanlines of 16 pixels compare equal to 2-byte rows, so each pixel is one
                    // bit.
                    var line = new byte[tiff.ScanlineSize()];
                    tiff.ReadScanline(line, i);
                    lines.Add(line);
                }
                return lines;
            }
        }

        private static bool Contains(byte[] data, byte[] part)
        {
            // A sliding byte-by-byte search for part anywhere in data.
            return Enumerable.Range(0, data.Length - part.Length + 1).Any(i => data.Skip(i).Take(part.Length).SequenceEqual(part));
        }

        #endregion
    }
}
