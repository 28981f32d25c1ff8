/*
 * Converts print-job pass data between run-length-compressed colour blocks held in Source,
 * per-pass row lists in TiffPassData, and 1-bit TIFF images, and assembles the byte command
 * sequences that open a job. The constructors choose, from a model string, the colour-byte tables,
 * nozzle layout, row width in bytes and several command bytes, and every later method reads that
 * shared state. On one path, DeCompressPassToTiff decodes all passes, FillNozzleAndPicLine maps
 * each nozzle to a picture line, and DeleteHeadWhite trims leading blank rows and re-spaces the
 * passes. ResetSource then re-encodes the edited rows into Source with CompressB2M. The TIFF
 * writers go through SavePerSampleTiff using LibTiff.NET, and the header builders concatenate
 * command arrays whose bytes several setters patch in place.
 */
namespace Common
{
    using BitMiracle.LibTiff.Classic;
    using Log;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Instances carry mutable state: WidthBytes, the row lists, TiffPassData and the command
    /// arrays all change as methods run, so results depend on call order; for example, any header
    /// built after GetHead800Command carries that method's edits.
    /// </summary>
    public class ESPL
    {
        /// <summary>
        /// Last value given to RightMargin; assigning it also widens WidthBytes.
        /// </summary>
        private float _RightMargin;
        /// <summary>
        /// Length of every row buffer the class allocates. It starts as the dot width rounded up to
        /// bytes (1001 dots give 126); the model constructors scale it, ProcessOneLineData(list)
        /// may double it, and RightMargin adds to it.
        /// </summary>
        public int WidthBytes;
        public int VerificateLine;
        /// <summary>
        /// Prefix joined directly to "M.tif" by the SavePassDataToTiff methods, so it must end with
        /// its own separator.
        /// </summary>
        public string tiffPath;
        /// <summary>
        /// Maps colour keys to the byte that source blocks carry in ColorName; its enumeration
        /// decides which keys DeCompressPassToTiff, DeleteHeadWhite, SourceBytesToByteList and the
        /// save methods handle. It stays null after the parameterless constructor and after an
        /// unmatched model in the first constructor.
        /// </summary>
        public Dictionary<string, byte> DefaultColorOrder;
        /// <summary>
        /// Second key-to-byte table, read by SetPassColorCommand and GetColorNameByOutputDic; for
        /// "4450" and "3200" its keys (K1 to Y2) differ from the default table's single-letter
        /// keys.
        /// </summary>
        public Dictionary<string, byte> UpdateColorOrder;
        private int _sample;
        private int _xRes;
        private int _yRes;
        /// <summary>
        /// Image height; SavePerSampleTiff overwrites it with the row count of each image it
        /// writes.
        /// </summary>
        private int _heightDot;
        private int _widthDot;
        private string _fileName;
        /// <summary>
        /// Passes of the job; each PrnDataLine holds an advance value and a list of colour blocks
        /// whose rows may be run-length encoded.
        /// </summary>
        public List<PrnDataLine> Source;
        private int _advancedStep;
        /// <summary>
        /// Units per inch that SetAdvanced(float) and SetPassLeftMargin use to turn millimetres
        /// into command values.
        /// </summary>
        public int VUnit = 360;
        public int HUnit = 360;
        /// <summary>
        /// Starts as "518", so the second constructor's switch falls into the 518 case whenever its
        /// parameter matches none of its if branches.
        /// </summary>
        private string _printerModelName = "518";
        /// <summary>
        /// Output names for each colour list; the first constructor replaces the four single-head
        /// names with a minute-resolution timestamp prefix for 4450, 1800 and 3200.
        /// </summary>
        public string c1_out = "c1.tiff";
        public string m1_out = "m1.tiff";
        public string y1_out = "y1.tiff";
        public string k1_out = "k1.tiff";
        public string c2_out = "c2.tiff";
        public string m2_out = "m2.tiff";
        public string y2_out = "y2.tiff";
        public string k2_out = "k2.tiff";
        public int ResFactor = 14400;
        public int UnitResFactor = 1440;
        /// <summary>
        /// Nozzles per head; together with HeadPerColor it divides the vertical resolution to give
        /// YPass.
        /// </summary>
        public int YNozzleNum = 180;
        /// <summary>
        /// Picture-line step between neighbouring nozzles, used by FillNozzleAndPicLine and the
        /// TIFF writers; "518" at 720 dpi gives 720 / (180 * 2) = 2.
        /// </summary>
        public int YPass = 1;
        public int HeadPerColor = 2;
        /// <summary>
        /// The command sequences are per-instance arrays. The header builders copy them out in
        /// fixed orders, and several methods overwrite bytes at fixed offsets, so those edits last
        /// for the life of the instance.
        /// </summary>
        public byte[] ExitPackageMode = new byte[] { 0, 0, 0, 27, 1, 64, 69, 74, 76, 32, 49, 50, 56, 52, 46, 52, 10, 64, 69, 74, 76, 32, 32, 32, 32, 32, 10 };
        public byte[] InitPrinter = new byte[] { 27, 64, 27, 64 };
        public byte[] InitPrinterSingle = new byte[] { 27, 64 };
        public byte[] EnterRemoteMode = new byte[] { 27, 40, 82, 8, 0, 0, 82, 69, 77, 79, 84, 69, 49, 80, 77, 2, 0, 0, 0 };
        public byte[] JobStart = new byte[] { 27, 40, 82, 8, 0, 0, 82, 69, 77, 79, 84, 69, 49, 74, 83, 1, 0, 0, 27, 0, 0, 0 };
        public byte[] TICommand = new byte[] { 84, 73, 8, 0, 0, 7, 226, 10, 10, 13, 15, 23 };
        public byte[] IKCommand = new byte[] { 73, 75, 2, 0, 0, 49 };
        public byte[] FPCommand = new byte[] { 70, 80, 3, 0, 0, 176, 255 };
        public byte[] DPCommand = new byte[] { 68, 80, 2, 0, 0, 0 };
        public byte[] SNCommand = new byte[] { 83, 78, 1, 0, 0 };
        public byte[] MICommand = new byte[] { 77, 73, 4, 0, 0, 1, 0, 12 };
        public byte[] USCommand = new byte[] { 85, 83, 3, 0, 0, 0, 1, 85, 83, 3, 0, 0, 1, 0, 85, 83, 3, 0, 0, 2, 0, 85, 83, 3, 0, 0, 5, 0 };
        public byte[] USCommand2 = new byte[] { 85, 83, 3, 0, 0, 0, 0, 85, 83, 3, 0, 0, 1, 0, 85, 83, 3, 0, 0, 2, 1 };
        public byte[] DRCommand = new byte[] { 68, 82, 4, 0, 0, 0, 0, 0 };
        public byte[] PPCommand = new byte[] { 80, 80, 3, 0, 0, 1, 1 };
        public byte[] B1Command = new byte[] { 27, 0, 0, 0 };
        public byte[] GraphicCommand = new byte[] { 27, 40, 71, 1, 0, 1 };
        /// <summary>
        /// The second constructor overwrites bytes 5 to 9 for each recognised model.
        /// </summary>
        public byte[] UnitCommand = new byte[] { 27, 40, 85, 5, 0, 4, 4, 4, 160, 5 };
        public byte[] UCommand = new byte[] { 27, 85, 0 };
        /// <summary>
        /// GetHead800Command rewrites bytes 3, 6 and 7 of this array and emits all but its last
        /// byte.
        /// </summary>
        public byte[] MicroWaveCommand = new byte[] { 27, 40, 105, 1, 0, 0, 27, 25, 49 };
        public byte[] KWCommand = new byte[] { 27, 40, 75, 2, 0, 0, 2 };
        /// <summary>
        /// The second constructor sets bytes 5 to 8 for each recognised model.
        /// </summary>
        public byte[] ResCommand = new byte[] { 27, 40, 68, 4, 0, 64, 56, 80, 40 };
        /// <summary>
        /// Setting HeightDot writes the height little-endian into bytes 5 to 8 here and into bytes
        /// 9 to 12 of PageFormatCommand and PaperDimensionCommand.
        /// </summary>
        public byte[] PageLengthCommand = new byte[] { 27, 40, 67, 4, 0, 112, 8, 0, 0 };
        public byte[] PageFormatCommand = new byte[] { 27, 40, 99, 8, 0, 154, 254, 255, 255, 112, 8, 0, 0 };
        /// <summary>
        /// Setting WidthDot writes the dot width into bytes 5 to 8.
        /// </summary>
        public byte[] PaperDimensionCommand = new byte[] { 27, 40, 83, 8, 0, 160, 5, 0, 0, 112, 8, 0, 0 };
        public byte[] PrintMedthodCommand = new byte[] { 27, 40, 109, 1, 0, 37 };
        /// <summary>
        /// Byte 6 is set by SetInkDotType and, for each recognised model, by the second
        /// constructor.
        /// </summary>
        public byte[] DropSizeCommand = new byte[] { 27, 40, 101, 2, 0, 0, 17 };
        /// <summary>
        /// Bytes 5 to 8 receive the value from SetAdvanced; ReadTiffToBytes copies all nine bytes
        /// into the pass it creates.
        /// </summary>
        public byte[] Advanced = new byte[] { 27, 40, 118, 4, 0, 0, 0, 0, 0 };
        /// <summary>
        /// Bytes 5 to 8 receive the value from SetPassLeftMargin.
        /// </summary>
        public byte[] LFCommand = new byte[] { 27, 40, 36, 4, 0, 0, 0, 0, 0 };
        /// <summary>
        /// Byte 2 takes a colour byte, and bytes 5 to 6 and 7 to 8 take the low 16 bits of width
        /// and height, all from SetPassColorCommand.
        /// </summary>
        public byte[] ColorCommand = new byte[] { 27, 105, 2, 1, 2, 0, 0, 0, 0 };
        /// <summary>
        /// Per-colour row lists filled by ProcessOneLineData(string) and SourceBytesToByteList,
        /// which fill the first-head lists; a null entry is written as a blank row.
        /// </summary>
        public List<byte[]> c1_bytes = new List<byte[]>();
        public List<byte[]> m1_bytes = new List<byte[]>();
        public List<byte[]> y1_bytes = new List<byte[]>();
        public List<byte[]> k1_bytes = new List<byte[]>();
        public List<byte[]> c2_bytes = new List<byte[]>();
        public List<byte[]> m2_bytes = new List<byte[]>();
        public List<byte[]> y2_bytes = new List<byte[]>();
        public List<byte[]> k2_bytes = new List<byte[]>();
        /// <summary>
        /// Written last by WriteHeadCommand, after the colour commands.
        /// </summary>
        public byte[] JobEndESC = new byte[] { 12, 27, 64, 27, 40, 82, 8, 0, 0, 82, 69, 77, 79, 84, 69, 49, 76, 68, 0, 0, 27, 0, 0, 0, 27, 64, 27, 40, 82, 8, 0, 0, 82, 69, 77, 79, 84, 69, 49, 76, 68, 0, 0, 74, 69, 1, 0, 0, 27, 0, 0, 0 };

        /// <summary>
        /// Binds the C runtime memcpy with cdecl. It copies count bytes with no bounds check, so
        /// both regions must hold count bytes and must not overlap; CompressB2M relies on it for
        /// literal chunks.
        /// </summary>
        [DllImport("msvcrt.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void MemCopy(byte* dest, byte* src, int count);

        /// <summary>
        /// Same memcpy binding, with the source given as a managed byte array.
        /// </summary>
        [DllImport("msvcrt.dll", EntryPoint = "memcpy", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void MemCopySrcArray(byte* dest, byte[] src, int count);

        /// <summary>
        /// Leaves every field at its initial value; both colour tables stay null, so they must be
        /// set before any method that enumerates them is called.
        /// </summary>
        public ESPL()
        {
        }

        /// <summary>
        /// Stores the job geometry and source passes, then sets the nozzle layout, row width, YPass
        /// and both colour tables for each model. Unlike the second constructor, it assigns the
        /// backing fields directly, so the page and paper command bytes keep their initial values.
        /// </summary>
        public ESPL(string fileName, int xRes, int yRes, int widthDot, int heightDot, string printerModelName, List<PrnDataLine> source)
        {
            this._fileName = fileName;
            this._xRes = xRes;
            this._yRes = yRes;
            this._widthDot = widthDot;
            // Rounds the dot width up to whole bytes: 1001 dots give (1001 + 7) / 8 = 126.
            this.WidthBytes = (widthDot + 7) / 8;
            this._heightDot = heightDot;
            this._printerModelName = printerModelName;
            this.Source = source;
            string stamp;
            // A model string that matches none of these cases leaves both colour tables null and
            // keeps the default head values.
            switch (this._printerModelName)
            {
                case "518":
                    this.YNozzleNum = 180;
                    this.HeadPerColor = 2;
                    // Only the local copy is doubled. Rows are allocated for twice the caller's
                    // width, while _widthDot, which is used as the TIFF image width, keeps the
                    // caller's value.
                    widthDot *= 2;
                    this.WidthBytes = (widthDot + 7) / 8;
                    // Integer division: yRes 720 gives 720 / 360 = 2, and any yRes below 360 gives
                    // 0.
                    this.YPass = this._yRes / (this.YNozzleNum * this.HeadPerColor);
                    // Each second-head byte equals its first-head byte plus 0x40, for example C1 2
                    // and C2 0x42.
                    this.DefaultColorOrder = new Dictionary<string, byte> { 
                        { "K1", 0 }, { "K2", 0x40 }, { "C1", 2 }, { "C2", 0x42 }, { "M1", 1 }, { "M2", 0x41 }, { "Y1", 4 }, { "Y2", 0x44 }
                     };
                    this.UpdateColorOrder = new Dictionary<string, byte> { 
                        { "K1", 0 }, { "K2", 7 }, { "C1", 9 }, { "C2", 2 }, { "M1", 10 }, { "M2", 0x40 }, { "Y1", 4 }, { "Y2", 1 }
                     };
                    break;
                // 4450 keeps YNozzleNum 180, HeadPerColor 2 and YPass 1 from the field
                // initialisers.
                case "4450":
                    this.DefaultColorOrder = new Dictionary<string, byte> { 
                        { "K", 0 }, { "C", 2 }, { "M", 1 }, { "Y", 4 }
                     };
                    this.UpdateColorOrder = new Dictionary<string, byte> { 
                        { "Y1", 4 }, { "M1", 1 }, { "C1", 0 }, { "K1", 7 }, { "K2", 10 }, { "C2", 0x40 }, { "M2", 9 }, { "Y2", 2 }
                     };
                    // Minute-resolution stamp, so two runs in the same minute produce the same
                    // names, and SavePerSampleTiff deletes the existing file before writing.
                    stamp = DateTime.Now.ToString("yyyy_MM_dd_HH_mm");
                    this.c1_out = stamp + "_c.tiff";
                    this.m1_out = stamp + "_m.tiff";
                    this.y1_out = stamp + "_y.tiff";
                    this.k1_out = stamp + "_k.tiff";
                    break;
                case "1800":
                    this.DefaultColorOrder = new Dictionary<string, byte> { 
                        { "K", 0 }, { "C", 2 }, { "M", 1 }, { "Y", 4 }, { "LC", 0x12 }, { "LM", 0x11 }
                     };
                    this.UpdateColorOrder = new Dictionary<string, byte> { 
                        { "K", 0 }, { "C", 2 }, { "M", 1 }, { "Y", 4 }, { "LC", 0x12 }, { "LM", 0x11 }
                     };
                    this.YNozzleNum = 90;
                    // Divides only by the nozzle count, without HeadPerColor: yRes 720 gives 720 /
                    // 90 = 8.
                    this.YPass = yRes / this.YNozzleNum;
                    stamp = DateTime.Now.ToString("yyyy_MM_dd_HH_mm");
                    this.c1_out = stamp + "_c.tiff";
                    this.m1_out = stamp + "_m.tiff";
                    this.y1_out = stamp + "_y.tiff";
                    this.k1_out = stamp + "_k.tiff";
                    break;
                case "3200":
                    this.YNozzleNum = 720;
                    this.HeadPerColor = 1;
                    this._yRes = yRes;
                    // Rows for 3200 are four times the caller's width: 1000 dots give (4000 + 7) /
                    // 8 = 500 bytes.
                    widthDot *= 4;
                    this.WidthBytes = (widthDot + 7) / 8;
                    // One head of 720 nozzles, so yRes 1440 gives YPass 2.
                    this.YPass = this._yRes / (this.YNozzleNum * this.HeadPerColor);
                    this.DefaultColorOrder = new Dictionary<string, byte> { 
                        { "K", 0 }, { "C", 2 }, { "M", 1 }, { "Y", 4 }, { "BK", 0x40 }
                     };
                    this.UpdateColorOrder = new Dictionary<string, byte> { 
                        { "Y1", 4 }, { "M1", 1 }, { "C1", 0 }, { "K1", 7 }, { "K2", 10 }, { "C2", 0x40 }, { "M2", 9 }, { "Y2", 2 }
                     };
                    stamp = DateTime.Now.ToString("yyyy_MM_dd_HH_mm");
                    this.c1_out = stamp + "_c.tiff";
                    this.m1_out = stamp + "_m.tiff";
                    this.y1_out = stamp + "_y.tiff";
                    this.k1_out = stamp + "_k.tiff";
                    break;
            }
        }

        /// <summary>
        /// Overwrites byte 6 of DropSizeCommand, the same byte the second constructor sets per
        /// model; the next header built or written carries the new value.
        /// </summary>
        public void SetInkDotType(byte type)
        {
            this.DropSizeCommand[6] = type;
        }

        /// <summary>
        /// Sets resolution and page geometry through the properties, whose setters patch the page
        /// and paper commands, then overwrites ResCommand, DropSizeCommand and UnitCommand bytes
        /// for the model. Names other than "518", "800" and "P408" skip that block, so sizes,
        /// resolutions and those bytes keep their initial values.
        /// </summary>
        public ESPL(int xRes, int yRes, int widthDot, int heightDot, string printerModelName)
        {
            if (printerModelName == "518")
            {
                this.XRes = xRes;
                this.YRes = yRes;
                this.ResCommand[5] = 0x40;
                this.ResCommand[6] = 0x38;
                this.ResCommand[7] = 80;
                this.ResCommand[8] = 20;
                this.DropSizeCommand[6] = 0x12;
                this.WidthDot = widthDot;
                this.WidthBytes = (widthDot + 7) / 8;
                // 518 rows are twice the plain width: 1000 dots give 125 * 2 = 250 bytes. WidthDot
                // has already written the undoubled dot count into PaperDimensionCommand.
                this.WidthBytes *= 2;
                this.HeightDot = heightDot;
                this._printerModelName = printerModelName;
                this.UnitCommand[5] = 8;
                this.UnitCommand[6] = 8;
                this.UnitCommand[7] = 4;
                this.UnitCommand[8] = 0x80;
                this.UnitCommand[9] = 0x16;
            }
            else if (printerModelName == "800")
            {
                this.XRes = xRes;
                this.YRes = yRes;
                this.ResCommand[5] = 0x40;
                this.ResCommand[6] = 0x38;
                this.ResCommand[7] = 160;
                this.ResCommand[8] = 40;
                this.DropSizeCommand[6] = 0x33;
                this.WidthDot = widthDot;
                this.WidthBytes = (widthDot + 7) / 8;
                this.HeightDot = heightDot;
                this._printerModelName = printerModelName;
                this.UnitCommand[5] = 8;
                this.UnitCommand[6] = 8;
                this.UnitCommand[7] = 4;
                this.UnitCommand[8] = 0x80;
                this.UnitCommand[9] = 0x16;
            }
            else if (printerModelName == "P408")
            {
                this.XRes = xRes;
                this.YRes = yRes;
                this.ResCommand[5] = 0x80;
                this.ResCommand[6] = 0x70;
                this.ResCommand[7] = 160;
                this.ResCommand[8] = 40;
                this.DropSizeCommand[6] = 0x12;
                this.WidthDot = widthDot;
                this.WidthBytes = (widthDot + 7) / 8;
                this.HeightDot = heightDot;
                this._printerModelName = printerModelName;
                this.UnitCommand[5] = 8;
                this.UnitCommand[6] = 8;
                this.UnitCommand[7] = 8;
                this.UnitCommand[8] = 0x80;
                this.UnitCommand[9] = 0x16;
            }
            // Switches on the field, not the parameter. The field keeps its initial "518" unless
            // one of the branches above assigned it, so an unmatched name receives the 518 tables.
            switch (this._printerModelName)
            {
                case "518":
                case "528":
                    this.DefaultColorOrder = new Dictionary<string, byte> { 
                        { "K1", 0 }, { "K2", 0x40 }, { "C1", 2 }, { "C2", 0x42 }, { "M1", 1 }, { "M2", 0x41 }, { "Y1", 4 }, { "Y2", 0x44 }
                     };
                    this.UpdateColorOrder = new Dictionary<string, byte> { 
                        { "K1", 0 }, { "K2", 7 }, { "C1", 9 }, { "C2", 2 }, { "M1", 10 }, { "M2", 0x40 }, { "Y1", 4 }, { "Y2", 1 }
                     };
                    break;
                case "P408":
                    this.DefaultColorOrder = new Dictionary<string, byte> { 
                        { "K", 0 }, { "C", 2 }, { "M", 1 }, { "Y", 4 }
                     };
                    this.UpdateColorOrder = new Dictionary<string, byte> { 
                        { "Y1", 4 }, { "M1", 1 }, { "C1", 0 }, { "K1", 7 }, { "K2", 10 }, { "C2", 0x40 }, { "M2", 9 }, { "Y2", 2 }
                     };
                    break;
                case "800":
                    this.DefaultColorOrder = new Dictionary<string, byte> { 
                        { "K", 0 }, { "C", 2 }, { "LC", 0x12 }, { "M", 1 }, { "LM", 0x11 }, { "Y", 4 }
                     };
                    this.UpdateColorOrder = new Dictionary<string, byte> { 
                        { "K", 0 }, { "C", 2 }, { "LC", 0x12 }, { "M", 1 }, { "LM", 0x11 }, { "Y", 4 }
                     };
                    break;
            }
        }

        /// <summary>
        /// Splits one colour block of pass i into LineHeight rows of WidthBytes each and appends
        /// them to the matching first-head list. Only K, C, M and Y are kept; rows for any other
        /// name are dropped. CompressMode 1 means the data must be decoded; any other mode is
        /// copied as raw rows.
        /// </summary>
        private unsafe void ProcessOneLineData(int i, int j, string ColorName)
        {
            // Decoded size is LineWidth bytes per row times LineHeight rows, for example 90 * 180
            // = 16200.
            int count = this.Source[i].DataList[j].LineWidth * this.Source[i].DataList[j].LineHeight;
            byte[] sourceArray = null;
            if (this.Source[i].DataList[j].CompressMode == 1)
            {
                sourceArray = new byte[count];
                // DeCompressB2M writes into the fixed array without growing it, so the block must
                // decode to no more than count bytes.
                this.DeCompressB2M(this.Source[i].DataList[j].ColorData, this.Source[i].DataList[j].ColorDataSize, sourceArray);
            }
            else
            {
                // Raw data is used as stored, so ColorData must hold at least LineWidth *
                // LineHeight bytes.
                sourceArray = this.Source[i].DataList[j].ColorData;
            }
            int offset = 0;
            for (int k = 0; k < this.Source[i].DataList[j].LineHeight; k++)
            {
                byte[] destination = new byte[this.WidthBytes];
                offset = k * this.Source[i].DataList[j].LineWidth;
                // Converts the left margin into a byte offset by dividing by 4, so 40 gives byte
                // 10; that offset plus LineWidth must fit inside WidthBytes, or Array.Copy throws.
                int index = this.Source[i].DataList[j].LeftMarginSize / 4;
                Array.Copy(sourceArray, offset, destination, index, this.Source[i].DataList[j].LineWidth);
                switch (ColorName)
                {
                    case "K":
                        this.k1_bytes.Add(destination);
                        break;
                    case "C":
                        this.c1_bytes.Add(destination);
                        break;
                    case "M":
                        this.m1_bytes.Add(destination);
                        break;
                    case "Y":
                        this.y1_bytes.Add(destination);
                        break;
                }
            }
        }

        /// <summary>
        /// Splits block j of pass i into rows and appends them to list. Unlike the string overload,
        /// it ignores the left margin, copies each row to byte 0, and may widen WidthBytes.
        /// </summary>
        public unsafe void ProcessOneLineData(int i, int j, List<byte[]> list)
        {
            int count = this.Source[i].DataList[j].LineWidth * this.Source[i].DataList[j].LineHeight;
            byte[] sourceArray = null;
            // For 3200, only CompressMode 2 is decoded; for other models, any non-zero mode is.
            if (this._printerModelName == "3200")
            {
                if (this.Source[i].DataList[j].CompressMode == 2)
                {
                    sourceArray = new byte[count];
                    this.DeCompressB2M(this.Source[i].DataList[j].ColorData, this.Source[i].DataList[j].ColorDataSize, sourceArray);
                }
                else
                {
                    sourceArray = this.Source[i].DataList[j].ColorData;
                }
            }
            else if (this.Source[i].DataList[j].CompressMode != 0)
            {
                sourceArray = new byte[count];
                this.DeCompressB2M(this.Source[i].DataList[j].ColorData, this.Source[i].DataList[j].ColorDataSize, sourceArray);
            }
            else
            {
                sourceArray = this.Source[i].DataList[j].ColorData;
            }
            int offset = 0;
            for (int k = 0; k < this.Source[i].DataList[j].LineHeight; k++)
            {
                // WidthBytes is class state, so doubling it here enlarges every later row and
                // blank row, including those for other blocks. It doubles at most twice before the
                // copy, for example 100 to 200 to 400 for a LineWidth of 350; a line more than
                // four times wider still makes Array.Copy throw.
                if (this.WidthBytes < this.Source[i].DataList[j].LineWidth)
                {
                    this.WidthBytes *= 2;
                    if (this.WidthBytes < this.Source[i].DataList[j].LineWidth)
                    {
                        this.WidthBytes *= 2;
                    }
                }
                byte[] destination = new byte[this.WidthBytes];
                offset = k * this.Source[i].DataList[j].LineWidth;
                Array.Copy(sourceArray, offset, destination, 0, this.Source[i].DataList[j].LineWidth);
                list.Add(destination);
            }
        }

        /// <summary>
        /// Counts set bits by clearing the lowest one on each pass of the loop: 0xB0 (1011 0000)
        /// takes three passes and returns 3.
        /// </summary>
        private int BitCount(byte n)
        {
            int count = 0;
            while (n != 0)
            {
                count++;
                n = (byte) (n & (n - 1));
            }
            return count;
        }

        /// <summary>
        /// Returns the index of the first row with any set bit. It returns 0 both when row 0 has
        /// ink and when no row has ink, and DeleteHeadWhite treats both cases as nothing to trim.
        /// </summary>
        public int FindBlackData(List<byte[]> list)
        {
            int found = 0;
            for (int i = 0; i < list.Count; i++)
            {
                byte[] line = list[i];
                int bits = 0;
                for (int j = 0; j < line.Length; j++)
                {
                    bits += this.BitCount(line[j]);
                }
                if (bits > 0)
                {
                    found = i;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Scans like FindBlackData but from the last row; it returns 0 when no row has ink, when
        /// only row 0 has ink, and for an empty list.
        /// </summary>
        public int FindBlackDataEnd(List<byte[]> list)
        {
            int found = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                byte[] line = list[i];
                int bits = 0;
                for (int j = 0; j < line.Length; j++)
                {
                    bits += this.BitCount(line[j]);
                }
                if (bits > 0)
                {
                    found = i;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Writes the rows held in TiffPassData back into Source for passes 0 to changepass - 1.
        /// Each block's rows are joined, compressed, terminated and stored with the pass's new
        /// margin and advance. Passes are matched by index, and DeleteHeadWhite has sorted
        /// TiffPassData by FirstNozzleLine, so Source[i] receives whichever pass sorted into slot
        /// i. Both lists need at least changepass + 1 entries.
        /// </summary>
        public void ResetSource(int changepass)
        {
            if (changepass <= 0)
            {
                return;
            }
            for (int i = 0; i < changepass; i++)
            {
                List<ColorDataLine> dataList = this.Source[i].DataList;
                for (int j = 0; j < dataList.Count; j++)
                {
                    byte colorName = dataList[j].ColorName;
                    // A colour byte that is not in DefaultColorOrder yields "None", which is not a
                    // key of ColorDatas, so the next lookup throws.
                    string colorNameByDefaultDic = this.GetColorNameByDefaultDic(colorName);
                    ColorDataLine line = dataList[j];
                    List<byte[]> passLines = this.TiffPassData[i].ColorDatas[colorNameByDefaultDic];
                    // LineWidth becomes the length of the first row, which assumes every row in
                    // the list has that length. LineHeight is left unchanged; DeleteHeadWhite
                    // keeps each list's row count by padding.
                    int length = passLines[0].Length;
                    line.LineWidth = length;
                    List<byte> allBytes = new List<byte>();
                    for (int k = 0; k < passLines.Count; k++)
                    {
                        allBytes.AddRange(passLines[k]);
                    }
                    byte[] input = allBytes.ToArray();
                    int xlength = input.Length;
                    // Rows that do not shrink cost one header byte per 128 literal bytes, plus the
                    // terminator.
                    byte[] compressed = new byte[xlength + (xlength / 128) + 4];
                    // xlength goes in as the input length and comes back as the encoded length.
                    this.CompressB2M(input, compressed, ref xlength);
                    // Appends one byte after the coded data and counts it in ColorDataSize.
                    // DeCompressB2M stops when its position reaches inputsize - 1, so this byte
                    // marks the end and is never decoded.
                    compressed[xlength] = 13;
                    line.ColorData = compressed;
                    line.ColorDataSize = xlength + 1;
                    // Only colours present in the original pass have a margin entry; blank-filled
                    // colours keep the block's previous LeftMargin.
                    if (this.TiffPassData[i].LeftMarginColorDatas.Keys.Contains(colorNameByDefaultDic))
                    {
                        line.LeftMargin = this.TiffPassData[i].LeftMarginColorDatas[colorNameByDefaultDic];
                    }
                }
                this.Source[i].AdvanceInt = this.TiffPassData[i].Offset;
            }
            // Also writes the offset for the slot just past the rewritten range. DeleteHeadWhite
            // recomputes Offset for slots 1 to 6, so with changepass 6 this carries the last
            // recomputed value.
            this.Source[changepass].AdvanceInt = this.TiffPassData[changepass].Offset;
        }

        /// <summary>
        /// Decodes every pass of Source into a PassData whose ColorDatas holds one row list per
        /// DefaultColorOrder key, then maps nozzles and trims leading blank rows. It returns the
        /// number of passes DeleteHeadWhite re-spaced, which is 6.
        /// </summary>
        public int DeCompressPassToTiff()
        {
            this.TiffPassData = new List<PassData>();
            for (int i = 0; i < this.Source.Count; i++)
            {
                // Offset starts as the pass's AdvanceInt, and PassNo records the original
                // position, which the later sort does not change.
                PassData passData = new PassData {
                    PassNo = i,
                    Offset = this.Source[i].AdvanceInt,
                    ColorDatas = new Dictionary<string, List<byte[]>>(),
                    LeftMarginColorDatas = new Dictionary<string, byte[]>()
                };
                // Blank-fill height comes from the first block of the first pass, so a pass that
                // lacks a colour gets that many rows whatever the height of its own blocks;
                // Source[0] must have at least one block.
                int lineHeight = this.Source[0].DataList[0].LineHeight;
                foreach (KeyValuePair<string, byte> pair in this.DefaultColorOrder)
                {
                    string key = pair.Key;
                    bool flag = false;
                    for (int j = 0; j < this.Source[i].DataList.Count; j++)
                    {
                        if (this.Source[i].DataList[j].ColorName == pair.Value)
                        {
                            List<byte[]> list = new List<byte[]>();
                            this.ProcessOneLineData(i, j, list);
                            // Dictionary.Add throws if one pass holds two blocks with the same
                            // colour byte.
                            passData.ColorDatas.Add(key, list);
                            passData.LeftMarginColorDatas.Add(key, this.Source[i].DataList[j].LeftMargin);
                            flag = true;
                        }
                    }
                    // A missing colour still gets a full set of blank rows, so every later lookup
                    // by key succeeds; it gets no LeftMarginColorDatas entry.
                    if (!flag)
                    {
                        List<byte[]> emptyLines = new List<byte[]>();
                        for (int k = 0; k < lineHeight; k++)
                        {
                            // Blank rows take WidthBytes as it stands now, which an earlier
                            // ProcessOneLineData call may already have doubled.
                            byte[] emptyLine = new byte[this.WidthBytes];
                            emptyLines.Add(emptyLine);
                        }
                        passData.ColorDatas.Add(key, emptyLines);
                    }
                }
                this.TiffPassData.Add(passData);
            }
            // Must run before DeleteHeadWhite, which reads NozzleAndPicLine when it moves a pass's
            // first line.
            this.FillNozzleAndPicLine();
            return this.DeleteHeadWhite();
        }

        /// <summary>
        /// Gives each pass a map from nozzle index to picture line. Picture lines accumulate the
        /// pass offsets, with pass 0's offset taken as 0, and nozzle j lands YPass lines below
        /// nozzle j - 1. It needs the keys "M1" and "M2", which among the tables set here only the
        /// 518 default table has.
        /// </summary>
        public void FillNozzleAndPicLine()
        {
            int picLine = 0;
            int count = this.TiffPassData.Count;
            string key = "M";
            for (int i = 0; i < count; i++)
            {
                this.TiffPassData[i].NozzleAndPicLine = new Dictionary<int, int>();
                int offset = this.TiffPassData[i].Offset;
                if (i == 0)
                {
                    offset = 0;
                }
                picLine += offset;
                List<byte[]> list = this.TiffPassData[i].ColorDatas[key + "1"];
                List<byte[]> list2 = this.TiffPassData[i].ColorDatas[key + "2"];
                // Nozzle count is the M1 rows plus the M2 rows, for example 180 + 180 = 360 per
                // pass.
                int nozzleCount = list.Count + list2.Count;
                for (int j = 0; j < nozzleCount; j++)
                {
                    int line = (j * this.YPass) + picLine;
                    if (j == 0)
                    {
                        this.TiffPassData[i].FirstNozzleLine = line;
                    }
                    this.TiffPassData[i].NozzleAndPicLine.Add(j, line);
                }
            }
        }

        /// <summary>
        /// Rebuilds the M plane from the M1 and M2 rows of every pass as one image and writes it to
        /// tiffPath + "M.tif". Each nozzle's row is ORed into the picture line given by
        /// FillNozzleAndPicLine's formula, so overlapping passes merge their ink; a line index
        /// beyond the canvas throws.
        /// </summary>
        public void SavePassDataToTiffDouble(int dataheight)
        {
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            int nozzleIndex = 0;
            int picLine = 0;
            int count = this.TiffPassData.Count;
            string key = "M";
            List<byte[]> sampleBytes = new List<byte[]>();
            // The canvas holds count * dataheight * 2 blank rows, for example 10 passes of height
            // 180 give 3600 rows.
            for (int j = 0; j < (count * dataheight) * 2; j++)
            {
                byte[] item = new byte[this.WidthBytes];
                sampleBytes.Add(item);
            }
            for (int k = 0; k < count; k++)
            {
                int offset = this.TiffPassData[k].Offset;
                if (k == 0)
                {
                    offset = 0;
                }
                picLine += offset;
                List<byte[]> list = this.TiffPassData[k].ColorDatas[key + "1"];
                List<byte[]> list2 = this.TiffPassData[k].ColorDatas[key + "2"];
                int nozzleCount = list.Count + list2.Count;
                for (int l = 0; l < nozzleCount; l++)
                {
                    int index = (l * this.YPass) + picLine;
                    if (!dictionary.Keys.Contains(index))
                    {
                        dictionary.Add(index, nozzleIndex);
                    }
                    nozzleIndex++;
                    // Nozzles alternate between heads: even l reads M2 row l / 2 and odd l reads
                    // M1 row (l - 1) / 2, so nozzles 0, 1, 2 and 3 take M2[0], M1[0], M2[1] and
                    // M1[1].
                    if ((l % 2) == 1)
                    {
                        int firstIndex = (l - 1) / 2;
                        // Zip stops at the shorter array, so the stored row becomes the shorter of
                        // the canvas row and the source row.
                        sampleBytes[index] = sampleBytes[index].Zip(list[firstIndex], (b1, b2) => ((byte) (b1 | b2))).ToArray();
                    }
                    else
                    {
                        int secondIndex = l / 2;
                        sampleBytes[index] = sampleBytes[index].Zip(list2[secondIndex], (b1, b2) => ((byte) (b1 | b2))).ToArray();
                    }
                }
            }
            this.SavePerSampleTiff(this.tiffPath + key + ".tif", sampleBytes);
        }

        /// <summary>
        /// Same layout as the double-head writer but for a single "M" list: nozzle l of a pass is
        /// ORed into line l * YPass plus the running offset. The two log calls separate lines
        /// already written by an earlier nozzle from new ones.
        /// </summary>
        public void SavePassDataToTiffSingle(int dataheight)
        {
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            int nozzleIndex = 0;
            int picLine = 0;
            int count = this.TiffPassData.Count;
            string key = "M";
            List<byte[]> sampleBytes = new List<byte[]>();
            for (int j = 0; j < (count * dataheight) * 2; j++)
            {
                byte[] item = new byte[this.WidthBytes];
                sampleBytes.Add(item);
            }
            for (int k = 0; k < count; k++)
            {
                int offset = this.TiffPassData[k].Offset;
                if (k == 0)
                {
                    offset = 0;
                }
                picLine += offset;
                List<byte[]> list = this.TiffPassData[k].ColorDatas[key];
                int nozzleCount = list.Count;
                for (int l = 0; l < nozzleCount; l++)
                {
                    int index = (l * this.YPass) + picLine;
                    if (dictionary.Keys.Contains(index))
                    {
                        Log.WriteLogByRemind("Pass Num:" + k.ToString() + ",Nozzle Num:" + l.ToString() + ",Add Print Pic Line:" + index.ToString());
                    }
                    else
                    {
                        dictionary.Add(index, nozzleIndex);
                        Log.WriteLogBySystem("Pass Num:" + k.ToString() + ",Nozzle Num:" + l.ToString() + ",Add Print Pic Line:" + index.ToString());
                    }
                    nozzleIndex++;
                    sampleBytes[index] = sampleBytes[index].Zip(list[l], (b1, b2) => ((byte) (b1 | b2))).ToArray();
                }
            }
            this.SavePerSampleTiff(this.tiffPath + key + ".tif", sampleBytes);
        }

        /// <summary>
        /// Trims leading blank rows from the first six passes so their ink starts at the top, then
        /// sorts the passes by their new first nozzle line and recomputes the offsets. It indexes
        /// passes 0 to 6, so TiffPassData must hold at least seven.
        /// </summary>
        public int DeleteHeadWhite()
        {
            for (int i = 0; i < this.TiffPassData.Count; i++)
            {
                // RiseDataDic is rebuilt on every call.
                this.TiffPassData[i].RiseDataDic = new Dictionary<string, RiseData>();
                foreach (KeyValuePair<string, byte> pair in this.DefaultColorOrder)
                {
                    string key = pair.Key;
                    RiseData data = new RiseData {
                        ColorName = key
                    };
                    List<byte[]> list = this.TiffPassData[i].ColorDatas[key];
                    int firstBlackLine = this.FindBlackData(list);
                    // If a colour's first ink is at row 60, starti is 0, endi 59 and
                    // WhiteNozzleCount 60. Ink at row 0, or no ink at all, leaves endi at 0, which
                    // later means no trim; WhiteNozzleCount then stays as RiseData initialises it.
                    data.starti = 0;
                    if (firstBlackLine > 0)
                    {
                        data.endi = (firstBlackLine - 1);
                        data.WhiteNozzleCount = ((data.endi - data.starti) + 1);
                    }
                    else
                    {
                        data.endi = 0;
                    }
                    this.TiffPassData[i].RiseDataDic.Add(key, data);
                    Log.WriteLogBySystem("Pass:" + i + " " + key + ",white nozzle line endi:" + firstBlackLine);
                }
            }
            // Only passes 0 to lastPass are trimmed, and slots up to lastPass + 1 get new offsets.
            int lastPass = 5;
            foreach (KeyValuePair<string, byte> pair in this.DefaultColorOrder)
            {
                string colorName = pair.Key;
                List<RiseData> riseList = new List<RiseData>();
                for (int k = 0; k < this.TiffPassData.Count; k++)
                {
                    RiseData item = this.TiffPassData[k].RiseDataDic[colorName];
                    riseList.Add(item);
                }
                // Each later pass trims riseOffset (17) fewer rows than the pass
                // before it. A reduction that would exceed that pass's own blank rows is only
                // logged, and endi is left unchanged.
                int riseOffset = 17;
                int firstEnd = riseList[0].endi;
                // Pass 0 alone decides whether this colour is shifted; if it has no leading blank
                // rows, passes 1 to 5 keep their own endi.
                if (firstEnd != 0)
                {
                    for (int k = 0; k <= lastPass; k++)
                    {
                        // Records the step on every one of the six entries, including pass 0.
                        riseList[k].Offset = riseOffset;
                        if (k > 0)
                        {
                            // With pass 0 endi 59 and 80 blank rows in each later pass, endi
                            // becomes 42, 25, 8, -9 and -26 for passes 1 to 5; the negative values
                            // fail the endi > 0 test below and those passes are not trimmed.
                            int newEnd = riseList[k - 1].endi - riseOffset;
                            if (newEnd >= riseList[k].WhiteNozzleCount)
                            {
                                Log.WriteLogByRemind("delete too much white line..");
                            }
                            else
                            {
                                riseList[k].endi = newEnd;
                            }
                        }
                    }
                }
            }
            foreach (KeyValuePair<string, byte> pair in this.DefaultColorOrder)
            {
                string colorName = pair.Key;
                for (int k = 0; k <= lastPass; k++)
                {
                    RiseData data = this.TiffPassData[k].RiseDataDic[colorName];
                    // Trims only when endi is positive and the span does not exceed the pass's
                    // measured blank rows.
                    if ((data.endi > 0) && (((data.endi - data.starti) + 1) <= data.WhiteNozzleCount))
                    {
                        List<byte[]> lines = this.TiffPassData[k].ColorDatas[colorName];
                        // Removing from the highest index down keeps the lower indexes valid; the
                        // same number of blank rows is then appended, so the list keeps its length
                        // and the ink moves up by endi + 1 rows.
                        for (int l = data.endi; l >= data.starti; l--)
                        {
                            lines.RemoveAt(l);
                        }
                        int removed = (data.endi - data.starti) + 1;
                        for (int l = 0; l < removed; l++)
                        {
                            byte[] item = new byte[this.WidthBytes];
                            lines.Add(item);
                        }
                        // Only the first colour, in DefaultColorOrder order, that trims a pass
                        // sets its FirstNozzleLine.
                        if (!this.TiffPassData[k].hasUpdateOffset)
                        {
                            int nozzle = (data.endi + 1) * 2;
                            this.TiffPassData[k].FirstNozzleLine = this.TiffPassData[k].NozzleAndPicLine[nozzle];
                            this.TiffPassData[k].hasUpdateOffset = true;
                        }
                    }
                }
            }
            // OrderBy is stable, so passes with equal FirstNozzleLine keep their order; untrimmed
            // passes keep the line FillNozzleAndPicLine gave them.
            this.TiffPassData = this.TiffPassData.OrderBy(t => t.FirstNozzleLine).ToList();
            this.TiffPassData[0].Offset = 0;
            for (int j = 1; j <= (lastPass + 1); j++)
            {
                // Offsets become the gaps between consecutive first lines, so 240 and 250 give 10;
                // slots after lastPass + 1 keep their previous Offset.
                int offset = this.TiffPassData[j].FirstNozzleLine - this.TiffPassData[j - 1].FirstNozzleLine;
                this.TiffPassData[j].Offset = offset;
            }
            return (lastPass + 1);
        }

        /// <summary>
        /// Exchanges two entries of list in place; both positions must be valid indexes.
        /// </summary>
        private void SwapPassData(List<PassData> list, int pos1, int pos2)
        {
            PassData data = list[pos1];
            list[pos1] = list[pos2];
            list[pos2] = data;
        }

        /// <summary>
        /// Decodes every pass into the first-head K, C, M and Y row lists in DefaultColorOrder
        /// order, so those lists grow across all passes. A colour absent from a pass adds one null
        /// entry, written later as a single blank row, while a present colour adds LineHeight rows,
        /// so the lists can differ in length.
        /// </summary>
        public void SourceBytesToByteList()
        {
            for (int i = 0; i < this.Source.Count; i++)
            {
                foreach (KeyValuePair<string, byte> pair in this.DefaultColorOrder)
                {
                    bool flag = false;
                    string key = pair.Key;
                    for (int j = 0; j < this.Source[i].DataList.Count; j++)
                    {
                        if (this.Source[i].DataList[j].ColorName == pair.Value)
                        {
                            this.ProcessOneLineData(i, j, key);
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        switch (key)
                        {
                            case "K":
                                this.k1_bytes.Add(null);
                                break;
                            case "C":
                                this.c1_bytes.Add(null);
                                break;
                            case "M":
                                this.m1_bytes.Add(null);
                                break;
                            case "Y":
                                this.y1_bytes.Add(null);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverse lookup by linear search: it returns the first key found with that byte, or
        /// "None" if there is none, and throws if DefaultColorOrder is null.
        /// </summary>
        public string GetColorNameByDefaultDic(byte colorbyte)
        {
            string key = "None";
            foreach (KeyValuePair<string, byte> pair in this.DefaultColorOrder)
            {
                byte value = pair.Value;
                if (value == colorbyte)
                {
                    key = pair.Key;
                    break;
                }
            }
            return key;
        }

        /// <summary>
        /// Same reverse lookup over UpdateColorOrder.
        /// </summary>
        public string GetColorNameByOutputDic(byte colorbyte)
        {
            string key = "None";
            foreach (KeyValuePair<string, byte> pair in this.UpdateColorOrder)
            {
                byte value = pair.Value;
                if (value == colorbyte)
                {
                    key = pair.Key;
                    break;
                }
            }
            return key;
        }

        /// <summary>
        /// Writes the K, C, M and Y lists to rootpath joined directly with each output name. Keys
        /// such as K1 or LC are skipped, so with the 518 table nothing is written.
        /// </summary>
        public void SaveBytesToTiff(string rootpath)
        {
            foreach (KeyValuePair<string, byte> pair in this.DefaultColorOrder)
            {
                string key = pair.Key;
                switch (key)
                {
                    case "K":
                        this.SavePerSampleTiff(rootpath + this.k1_out, this.k1_bytes);
                        break;
                    case "C":
                        this.SavePerSampleTiff(rootpath + this.c1_out, this.c1_bytes);
                        break;
                    case "M":
                        this.SavePerSampleTiff(rootpath + this.m1_out, this.m1_bytes);
                        break;
                    case "Y":
                        this.SavePerSampleTiff(rootpath + this.y1_out, this.y1_bytes);
                        break;
                }
            }
        }

        /// <summary>
        /// Opens and closes the four fixed input paths, then rebuilds Source as one pass with one
        /// empty block. It writes the current colour lists to the output file names relative to the
        /// working directory.
        /// </summary>
        public void ReadTiffToBytes()
        {
            Tiff.Open(@"C:\k1.tiff", "r")?.Close();
            Tiff.Open(@"C:\c1.tiff", "r")?.Close();
            Tiff.Open(@"C:\m1.tiff", "r")?.Close();
            Tiff.Open(@"C:\y1.tiff", "r")?.Close();
            this.Source = new List<PrnDataLine>();
            PrnDataLine item = new PrnDataLine {
                Advance = new byte[9]
            };
            item.DataList = new List<ColorDataLine>();
            // The new pass takes the current nine bytes of Advanced as its advance, and its one
            // block has a zeroed nine-byte ColorHead and no colour data.
            Array.Copy(this.Advanced, item.Advance, 9);
            ColorDataLine colorLine = new ColorDataLine {
                ColorHead = new byte[9]
            };
            item.DataList.Add(colorLine);
            this.Source.Add(item);
            foreach (KeyValuePair<string, byte> pair in this.DefaultColorOrder)
            {
                string key = pair.Key;
                switch (key)
                {
                    case "K":
                        this.SavePerSampleTiff(this.k1_out, this.k1_bytes);
                        break;
                    case "C":
                        this.SavePerSampleTiff(this.c1_out, this.c1_bytes);
                        break;
                    case "M":
                        this.SavePerSampleTiff(this.m1_out, this.m1_bytes);
                        break;
                    case "Y":
                        this.SavePerSampleTiff(this.y1_out, this.y1_bytes);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes rows as one uncompressed 1-bit strip, replacing any existing file. The height is
        /// rows.Count, stored into _heightDot directly, so the page bytes that the HeightDot setter
        /// maintains are not changed.
        /// </summary>
        private void SavePerSampleTiff(string FileName, List<byte[]> rows)
        {
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
            Tiff tiff = Tiff.Open(FileName, "w");
            this._heightDot = rows.Count;
            tiff.SetField(TiffTag.IMAGEWIDTH, this._widthDot);
            tiff.SetField(TiffTag.IMAGELENGTH, this._heightDot);
            tiff.SetField(TiffTag.BITSPERSAMPLE, 1);
            tiff.SetField(TiffTag.SAMPLESPERPIXEL, 1);
            tiff.SetField(TiffTag.ROWSPERSTRIP, this._heightDot);
            tiff.SetField(TiffTag.COMPRESSION, Compression.NONE);
            // MINISWHITE makes a 0 bit white, so set bits show as ink.
            tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISWHITE);
            tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
            tiff.SetField(TiffTag.XRESOLUTION, this._xRes);
            tiff.SetField(TiffTag.YRESOLUTION, this._yRes);
            tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
            for (int i = 0; i < rows.Count; i++)
            {
                // A null row, as SourceBytesToByteList adds for a missing colour, becomes a zeroed
                // row of WidthBytes, that is, blank.
                if (rows[i] == null)
                {
                    byte[] buffer = new byte[this.WidthBytes];
                    tiff.WriteScanline(buffer, i);
                }
                else
                {
                    tiff.WriteScanline(rows[i], i);
                }
            }
            tiff.FlushData();
            tiff.Close();
        }

        /// <summary>
        /// Splits input into units: a byte below 0x80 gives a data length, and the unit spans that
        /// many bytes plus extra, normally 3, with the first zero length setting extra to 5 for
        /// that one unit. For example, length byte 4 with extra 3 gives a 7-byte unit and moves the
        /// position on by 8. The units go into a local list, and the loop ends when the position
        /// lands exactly on inputsize - 1.
        /// </summary>
        private void DeCompressTiff(byte[] pinput, int inputsize, byte[] poutprn)
        {
            List<CompressDataUnit> list = new List<CompressDataUnit>();
            int position = 0;
            int extra = 3;
            bool first = true;
            while (position <= (inputsize - 1))
            {
                if (pinput[position] < 0x80)
                {
                    if (first && (pinput[position] == 0))
                    {
                        extra = 5;
                        first = false;
                    }
                    CompressDataUnit item = new CompressDataUnit {
                        length = pinput[position]
                    };
                    position++;
                    byte[] unitData = new byte[item.length + extra];
                    Array.Copy(pinput, position, unitData, 0, item.length + extra);
                    item.data = unitData;
                    position = (position + item.length) + extra;
                    list.Add(item);
                    extra = 3;
                }
                else
                {
                    extra += 2;
                }
                if (position == (inputsize - 1))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Decodes the same format as DeCompressB2M but collects bytes in a growing list, so the
        /// output size need not be known; poutprn receives a new array of the decoded length.
        /// </summary>
        private void DeCompressB2MVariable(byte[] pinput, int inputsize, out byte[] poutprn)
        {
            int position = 0;
            List<byte> list = new List<byte>();
            try
            {
                do
                {
                    int index;
                    if (pinput[position] >= 0x80)
                    {
                        int repeat = 0x101 - pinput[position];
                        for (int i = 0; i < repeat; i++)
                        {
                            list.Add(pinput[position + 1]);
                        }
                        position += 2;
                    }
                    else
                    {
                        int literal = pinput[position] + 1;
                        index = 0;
                        while (index < literal)
                        {
                            list.Add(pinput[position + index + 1]);
                            index++;
                        }
                        position = ((position + literal) + 1);
                    }
                }
                while (position != (inputsize - 1));
                poutprn = list.ToArray();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Decodes the run-length format CompressB2M writes. A header of 0x80 or more means 257
        /// minus the header copies of the next byte; a smaller header means header + 1 literal
        /// bytes follow. For example, FD 41 02 10 20 30 plus one end byte decodes to four 0x41
        /// bytes then 10 20 30. The loop ends when the position equals inputsize - 1, and poutprn
        /// must be large enough for the whole result.
        /// </summary>
        private void DeCompressB2M(byte[] pinput, int inputsize, byte[] poutprn)
        {
            int position = 0;
            int written = 0;
            try
            {
                do
                {
                    int index;
                    if (pinput[position] >= 0x80)
                    {
                        int repeat = 0x101 - pinput[position];
                        for (int i = 0; i < repeat; i++)
                        {
                            poutprn[written] = pinput[position + 1];
                            written++;
                        }
                        position += 2;
                    }
                    else
                    {
                        int literal = pinput[position] + 1;
                        index = 0;
                        while (index < literal)
                        {
                            poutprn[written] = pinput[(position + index) + 1];
                            written++;
                            index++;
                        }
                        position = ((position + literal) + 1);
                    }
                }
                while (position != (inputsize - 1));
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Concatenates the command arrays into a new zeroed 1000-byte buffer in a fixed order and
        /// returns the used length, 226 bytes with the arrays as initialised. Bytes patched earlier
        /// by the setters or by GetHead800Command appear as patched.
        /// </summary>
        public void GetHeadCommand(out byte[] OutData, out int length)
        {
            OutData = new byte[1000];
            int destinationIndex = 0;
            Array.Copy(this.ExitPackageMode, 0, OutData, destinationIndex, this.ExitPackageMode.Length);
            destinationIndex += this.ExitPackageMode.Length;
            Array.Copy(this.InitPrinter, 0, OutData, destinationIndex, this.InitPrinter.Length);
            destinationIndex += this.InitPrinter.Length;
            Array.Copy(this.EnterRemoteMode, 0, OutData, destinationIndex, this.EnterRemoteMode.Length);
            destinationIndex += this.EnterRemoteMode.Length;
            Array.Copy(this.TICommand, 0, OutData, destinationIndex, this.TICommand.Length);
            destinationIndex += this.TICommand.Length;
            Array.Copy(this.IKCommand, 0, OutData, destinationIndex, this.IKCommand.Length);
            destinationIndex += this.IKCommand.Length;
            Array.Copy(this.DPCommand, 0, OutData, destinationIndex, this.DPCommand.Length);
            destinationIndex += this.DPCommand.Length;
            Array.Copy(this.SNCommand, 0, OutData, destinationIndex, this.SNCommand.Length);
            destinationIndex += this.SNCommand.Length;
            Array.Copy(this.MICommand, 0, OutData, destinationIndex, this.MICommand.Length);
            destinationIndex += this.MICommand.Length;
            Array.Copy(this.USCommand, 0, OutData, destinationIndex, this.USCommand.Length);
            destinationIndex += this.USCommand.Length;
            Array.Copy(this.DRCommand, 0, OutData, destinationIndex, this.DRCommand.Length);
            destinationIndex += this.DRCommand.Length;
            Array.Copy(this.PPCommand, 0, OutData, destinationIndex, this.PPCommand.Length);
            destinationIndex += this.PPCommand.Length;
            Array.Copy(this.B1Command, 0, OutData, destinationIndex, this.B1Command.Length);
            destinationIndex += this.B1Command.Length;
            Array.Copy(this.GraphicCommand, 0, OutData, destinationIndex, this.GraphicCommand.Length);
            destinationIndex += this.GraphicCommand.Length;
            Array.Copy(this.UnitCommand, 0, OutData, destinationIndex, this.UnitCommand.Length);
            destinationIndex += this.UnitCommand.Length;
            Array.Copy(this.UCommand, 0, OutData, destinationIndex, this.UCommand.Length);
            destinationIndex += this.UCommand.Length;
            Array.Copy(this.MicroWaveCommand, 0, OutData, destinationIndex, this.MicroWaveCommand.Length);
            destinationIndex += this.MicroWaveCommand.Length;
            Array.Copy(this.KWCommand, 0, OutData, destinationIndex, this.KWCommand.Length);
            destinationIndex += this.KWCommand.Length;
            Array.Copy(this.ResCommand, 0, OutData, destinationIndex, this.ResCommand.Length);
            destinationIndex += this.ResCommand.Length;
            Array.Copy(this.DropSizeCommand, 0, OutData, destinationIndex, this.DropSizeCommand.Length);
            destinationIndex += this.DropSizeCommand.Length;
            Array.Copy(this.PageLengthCommand, 0, OutData, destinationIndex, this.PageLengthCommand.Length);
            destinationIndex += this.PageLengthCommand.Length;
            Array.Copy(this.PageFormatCommand, 0, OutData, destinationIndex, this.PageFormatCommand.Length);
            destinationIndex += this.PageFormatCommand.Length;
            Array.Copy(this.PaperDimensionCommand, 0, OutData, destinationIndex, this.PaperDimensionCommand.Length);
            destinationIndex += this.PaperDimensionCommand.Length;
            Array.Copy(this.PrintMedthodCommand, 0, OutData, destinationIndex, this.PrintMedthodCommand.Length);
            destinationIndex += this.PrintMedthodCommand.Length;
            length = destinationIndex;
        }

        /// <summary>
        /// Same assembly as GetHeadCommand, but without IKCommand, and with KWCommand, ResCommand,
        /// PrintMedthodCommand and DropSizeCommand placed after the page and paper commands, in
        /// that order.
        /// </summary>
        public void GetHead518Command(out byte[] OutData, out int length)
        {
            OutData = new byte[1000];
            int destinationIndex = 0;
            Array.Copy(this.ExitPackageMode, 0, OutData, destinationIndex, this.ExitPackageMode.Length);
            destinationIndex += this.ExitPackageMode.Length;
            Array.Copy(this.InitPrinter, 0, OutData, destinationIndex, this.InitPrinter.Length);
            destinationIndex += this.InitPrinter.Length;
            Array.Copy(this.EnterRemoteMode, 0, OutData, destinationIndex, this.EnterRemoteMode.Length);
            destinationIndex += this.EnterRemoteMode.Length;
            Array.Copy(this.TICommand, 0, OutData, destinationIndex, this.TICommand.Length);
            destinationIndex += this.TICommand.Length;
            Array.Copy(this.DPCommand, 0, OutData, destinationIndex, this.DPCommand.Length);
            destinationIndex += this.DPCommand.Length;
            Array.Copy(this.SNCommand, 0, OutData, destinationIndex, this.SNCommand.Length);
            destinationIndex += this.SNCommand.Length;
            Array.Copy(this.MICommand, 0, OutData, destinationIndex, this.MICommand.Length);
            destinationIndex += this.MICommand.Length;
            Array.Copy(this.USCommand, 0, OutData, destinationIndex, this.USCommand.Length);
            destinationIndex += this.USCommand.Length;
            Array.Copy(this.DRCommand, 0, OutData, destinationIndex, this.DRCommand.Length);
            destinationIndex += this.DRCommand.Length;
            Array.Copy(this.PPCommand, 0, OutData, destinationIndex, this.PPCommand.Length);
            destinationIndex += this.PPCommand.Length;
            Array.Copy(this.B1Command, 0, OutData, destinationIndex, this.B1Command.Length);
            destinationIndex += this.B1Command.Length;
            Array.Copy(this.GraphicCommand, 0, OutData, destinationIndex, this.GraphicCommand.Length);
            destinationIndex += this.GraphicCommand.Length;
            Array.Copy(this.UnitCommand, 0, OutData, destinationIndex, this.UnitCommand.Length);
            destinationIndex += this.UnitCommand.Length;
            Array.Copy(this.UCommand, 0, OutData, destinationIndex, this.UCommand.Length);
            destinationIndex += this.UCommand.Length;
            Array.Copy(this.MicroWaveCommand, 0, OutData, destinationIndex, this.MicroWaveCommand.Length);
            destinationIndex += this.MicroWaveCommand.Length;
            Array.Copy(this.PageLengthCommand, 0, OutData, destinationIndex, this.PageLengthCommand.Length);
            destinationIndex += this.PageLengthCommand.Length;
            Array.Copy(this.PageFormatCommand, 0, OutData, destinationIndex, this.PageFormatCommand.Length);
            destinationIndex += this.PageFormatCommand.Length;
            Array.Copy(this.PaperDimensionCommand, 0, OutData, destinationIndex, this.PaperDimensionCommand.Length);
            destinationIndex += this.PaperDimensionCommand.Length;
            Array.Copy(this.KWCommand, 0, OutData, destinationIndex, this.KWCommand.Length);
            destinationIndex += this.KWCommand.Length;
            Array.Copy(this.ResCommand, 0, OutData, destinationIndex, this.ResCommand.Length);
            destinationIndex += this.ResCommand.Length;
            Array.Copy(this.PrintMedthodCommand, 0, OutData, destinationIndex, this.PrintMedthodCommand.Length);
            destinationIndex += this.PrintMedthodCommand.Length;
            Array.Copy(this.DropSizeCommand, 0, OutData, destinationIndex, this.DropSizeCommand.Length);
            destinationIndex += this.DropSizeCommand.Length;
            length = destinationIndex;
        }

        /// <summary>
        /// Builds the 800 header: after the first exit and init pair it adds JobStart, repeats
        /// ExitPackageMode with a single init, uses FPCommand and USCommand2, places IKCommand
        /// after DRCommand, and omits TICommand and PrintMedthodCommand.
        /// </summary>
        public void GetHead800Command(out byte[] OutData, out int length)
        {
            OutData = new byte[1000];
            int destinationIndex = 0;
            Array.Copy(this.ExitPackageMode, 0, OutData, destinationIndex, this.ExitPackageMode.Length);
            destinationIndex += this.ExitPackageMode.Length;
            Array.Copy(this.InitPrinter, 0, OutData, destinationIndex, this.InitPrinter.Length);
            destinationIndex += this.InitPrinter.Length;
            Array.Copy(this.JobStart, 0, OutData, destinationIndex, this.JobStart.Length);
            destinationIndex += this.JobStart.Length;
            Array.Copy(this.ExitPackageMode, 0, OutData, destinationIndex, this.ExitPackageMode.Length);
            destinationIndex += this.ExitPackageMode.Length;
            Array.Copy(this.InitPrinterSingle, 0, OutData, destinationIndex, this.InitPrinterSingle.Length);
            destinationIndex += this.InitPrinterSingle.Length;
            Array.Copy(this.EnterRemoteMode, 0, OutData, destinationIndex, this.EnterRemoteMode.Length);
            destinationIndex += this.EnterRemoteMode.Length;
            Array.Copy(this.DPCommand, 0, OutData, destinationIndex, this.DPCommand.Length);
            destinationIndex += this.DPCommand.Length;
            Array.Copy(this.SNCommand, 0, OutData, destinationIndex, this.SNCommand.Length);
            destinationIndex += this.SNCommand.Length;
            Array.Copy(this.MICommand, 0, OutData, destinationIndex, this.MICommand.Length);
            destinationIndex += this.MICommand.Length;
            Array.Copy(this.FPCommand, 0, OutData, destinationIndex, this.FPCommand.Length);
            destinationIndex += this.FPCommand.Length;
            Array.Copy(this.DRCommand, 0, OutData, destinationIndex, this.DRCommand.Length);
            destinationIndex += this.DRCommand.Length;
            Array.Copy(this.IKCommand, 0, OutData, destinationIndex, this.IKCommand.Length);
            destinationIndex += this.IKCommand.Length;
            Array.Copy(this.USCommand2, 0, OutData, destinationIndex, this.USCommand2.Length);
            destinationIndex += this.USCommand2.Length;
            // Changes the last byte of the PPCommand field itself, so every later header from this
            // instance, including WriteHeadCommand's, carries 0xFF there.
            this.PPCommand[this.PPCommand.Length - 1] = 0xff;
            Array.Copy(this.PPCommand, 0, OutData, destinationIndex, this.PPCommand.Length);
            destinationIndex += this.PPCommand.Length;
            Array.Copy(this.B1Command, 0, OutData, destinationIndex, this.B1Command.Length);
            destinationIndex += this.B1Command.Length;
            Array.Copy(this.GraphicCommand, 0, OutData, destinationIndex, this.GraphicCommand.Length);
            destinationIndex += this.GraphicCommand.Length;
            Array.Copy(this.UnitCommand, 0, OutData, destinationIndex, this.UnitCommand.Length);
            destinationIndex += this.UnitCommand.Length;
            Array.Copy(this.KWCommand, 0, OutData, destinationIndex, this.KWCommand.Length);
            destinationIndex += this.KWCommand.Length;
            // Also edits MicroWaveCommand in place at bytes 3, 6 and 7, then copies all but its
            // final byte.
            this.MicroWaveCommand[3] = 3;
            this.MicroWaveCommand[this.MicroWaveCommand.Length - 2] = 0;
            this.MicroWaveCommand[this.MicroWaveCommand.Length - 3] = 0;
            Array.Copy(this.MicroWaveCommand, 0, OutData, destinationIndex, this.MicroWaveCommand.Length - 1);
            destinationIndex += this.MicroWaveCommand.Length - 1;
            Array.Copy(this.UCommand, 0, OutData, destinationIndex, this.UCommand.Length);
            destinationIndex += this.UCommand.Length;
            Array.Copy(this.DropSizeCommand, 0, OutData, destinationIndex, this.DropSizeCommand.Length);
            destinationIndex += this.DropSizeCommand.Length;
            Array.Copy(this.ResCommand, 0, OutData, destinationIndex, this.ResCommand.Length);
            destinationIndex += this.ResCommand.Length;
            Array.Copy(this.PageLengthCommand, 0, OutData, destinationIndex, this.PageLengthCommand.Length);
            destinationIndex += this.PageLengthCommand.Length;
            Array.Copy(this.PageFormatCommand, 0, OutData, destinationIndex, this.PageFormatCommand.Length);
            destinationIndex += this.PageFormatCommand.Length;
            Array.Copy(this.PaperDimensionCommand, 0, OutData, destinationIndex, this.PaperDimensionCommand.Length);
            destinationIndex += this.PaperDimensionCommand.Length;
            length = destinationIndex;
        }

        /// <summary>
        /// Streams the same sequence as GetHeadCommand to fs, then ColorCommand once per
        /// DefaultColorOrder entry with the same bytes each time (whatever SetPassColorCommand last
        /// set), then JobEndESC; no raster data is written between them.
        /// </summary>
        public void WriteHeadCommand(FileStream fs)
        {
            fs.Write(this.ExitPackageMode, 0, this.ExitPackageMode.Length);
            fs.Write(this.InitPrinter, 0, this.InitPrinter.Length);
            fs.Write(this.EnterRemoteMode, 0, this.EnterRemoteMode.Length);
            fs.Write(this.TICommand, 0, this.TICommand.Length);
            fs.Write(this.IKCommand, 0, this.IKCommand.Length);
            fs.Write(this.DPCommand, 0, this.DPCommand.Length);
            fs.Write(this.SNCommand, 0, this.SNCommand.Length);
            fs.Write(this.MICommand, 0, this.MICommand.Length);
            fs.Write(this.USCommand, 0, this.USCommand.Length);
            fs.Write(this.DRCommand, 0, this.DRCommand.Length);
            fs.Write(this.PPCommand, 0, this.PPCommand.Length);
            fs.Write(this.B1Command, 0, this.B1Command.Length);
            fs.Write(this.GraphicCommand, 0, this.GraphicCommand.Length);
            fs.Write(this.UnitCommand, 0, this.UnitCommand.Length);
            fs.Write(this.UCommand, 0, this.UCommand.Length);
            fs.Write(this.MicroWaveCommand, 0, this.MicroWaveCommand.Length);
            fs.Write(this.KWCommand, 0, this.KWCommand.Length);
            fs.Write(this.ResCommand, 0, this.ResCommand.Length);
            fs.Write(this.DropSizeCommand, 0, this.DropSizeCommand.Length);
            fs.Write(this.PageLengthCommand, 0, this.PageLengthCommand.Length);
            fs.Write(this.PageFormatCommand, 0, this.PageFormatCommand.Length);
            fs.Write(this.PaperDimensionCommand, 0, this.PaperDimensionCommand.Length);
            fs.Write(this.PrintMedthodCommand, 0, this.PrintMedthodCommand.Length);
            for (int i = 0; i < this.DefaultColorOrder.Count; i++)
            {
                fs.Write(this.ColorCommand, 0, this.ColorCommand.Length);
            }
            fs.Write(this.JobEndESC, 0, this.JobEndESC.Length);
        }

        /// <summary>
        /// Converts millimetres to VUnit steps, truncating toward zero: 10 mm gives 10 / 25.4 * 360
        /// = 141.7, stored as 141, and 25.4 mm gives 360. The result goes into Advanced bytes 5 to
        /// 8.
        /// </summary>
        public void SetAdvanced(float mmLeft)
        {
            float inches = mmLeft / 25.4f;
            int units = (int) (inches * this.VUnit);
            byte[] bytes = new byte[4];
            this.ConvertIntLowBytes(units, ref bytes);
            Array.Copy(bytes, 0, this.Advanced, 5, 4);
        }

        /// <summary>
        /// Stores a step count as given, with no unit conversion.
        /// </summary>
        public void SetAdvanced(int line)
        {
            byte[] bytes = new byte[4];
            this.ConvertIntLowBytes(line, ref bytes);
            Array.Copy(bytes, 0, this.Advanced, 5, 4);
        }

        /// <summary>
        /// Same conversion using HUnit, stored in LFCommand bytes 5 to 8; 5 mm gives 70.87, stored
        /// as 70.
        /// </summary>
        public void SetPassLeftMargin(float mmLeft)
        {
            float inches = mmLeft / 25.4f;
            int units = (int) (inches * this.HUnit);
            byte[] bytes = new byte[4];
            this.ConvertIntLowBytes(units, ref bytes);
            Array.Copy(bytes, 0, this.LFCommand, 5, 4);
        }

        /// <summary>
        /// color must be a key of UpdateColorOrder, or the indexer throws. Only the low 16 bits of
        /// w and h are kept: 300 is stored as 2C 01, and 70000 wraps to 4464.
        /// </summary>
        public void SetPassColorCommand(string color, int w, int h)
        {
            byte colorByte = this.UpdateColorOrder[color];
            this.ColorCommand[2] = colorByte;
            byte[] bytes = new byte[4];
            this.ConvertIntLowBytes(w, ref bytes);
            Array.Copy(bytes, 0, this.ColorCommand, 5, 2);
            this.ConvertIntLowBytes(h, ref bytes);
            Array.Copy(bytes, 0, this.ColorCommand, 7, 2);
        }

        /// <summary>
        /// Writes the value into bytes in little-endian order, low byte first, as the command
        /// payloads expect. For example, 1000 (0x3E8) becomes E8 03 00 00. Negative values keep
        /// their two's-complement bytes.
        /// </summary>
        private void ConvertIntLowBytes(int value, ref byte[] bytes)
        {
            bytes[0] = (byte) value;
            bytes[1] = (byte) (value >> 8);
            bytes[2] = (byte) (value >> 16);
            bytes[3] = (byte) (value >> 24);
        }

        /// <summary>
        /// Run-length encodes input into output in the format DeCompressB2M reads. Each round emits
        /// a literal stretch up to the next three equal bytes, in chunks of up to 128 with header
        /// count - 1, then the run that starts there, in chunks of up to 128 as header 1 - count
        /// followed by the byte. For example, 41 41 41 41 42 encodes as FD 41 00 42.
        /// </summary>
        private unsafe void CompressB2M(byte[] input, byte[] output, ref int xlength)
        {
            byte repeatByte;
            long runLength;
            long chunk;
            int outputLength = 0;
            // Pins both arrays so the raw pointers stay valid during the walk and the MemCopy
            // calls; output must be large enough for the result, as ResetSource sizes it.
            fixed (byte* inputStart = input, outputStart = output)
            {
                byte* current = inputStart;
                byte* target = outputStart;
                while (xlength > 0)
                {
                    byte* runStart = current;
                    // Steps two ahead so that current[-2], current[-1] and current[0] are the
                    // three bytes compared. At the end of input, the step back leaves the last two
                    // bytes for the repeat step, so 41 42 43 44 encodes as 01 41 42 00 43 00 44.
                    current += 2;
                    xlength -= 2;
                    while ((xlength > 0) && ((current[-2] != current[-1]) || (current[-1] != current[0])))
                    {
                        current++;
                        xlength--;
                    }
                    current -= 2;
                    xlength += 2;
                    runLength = current - runStart;
                    while (runLength > 0L)
                    {
                        chunk = (runLength > 128L) ? 128L : runLength;
                        // A full chunk of 128 literal bytes gets header 127, and MemCopy copies
                        // the bytes straight from input.
                        target[0] = (byte) (chunk - 1L);
                        MemCopy(target + 1, runStart, (int) chunk);
                        target += chunk + 1L;
                        outputLength += (int) (chunk + 1L);
                        runStart += chunk;
                        runLength -= chunk;
                    }
                    if (xlength <= 0)
                    {
                        break;
                    }
                    runStart = current;
                    repeatByte = current[0];
                    current++;
                    xlength--;
                    // The run grows while bytes equal repeatByte; a lone byte becomes a run of 1
                    // with header 0, which the decoder reads as a one-byte literal.
                    if (xlength > 0)
                    {
                        int remaining = xlength;
                        while ((remaining > 0) && (current[0] == repeatByte))
                        {
                            current++;
                            remaining--;
                        }
                        xlength = remaining;
                    }
                    runLength = current - runStart;
                    while (runLength > 0L)
                    {
                        chunk = (runLength > 128L) ? 128L : runLength;
                        // A 128-byte chunk gets header 1 - 128 = -127, stored as 0x81; 300 equal
                        // bytes b give 81 b 81 b D5 b.
                        target[0] = (byte) (1L - chunk);
                        outputLength++;
                        target[1] = repeatByte;
                        outputLength++;
                        target += 2;
                        runLength -= chunk;
                    }
                }
                // On return, xlength holds the encoded size instead of the input size.
                xlength = outputLength;
            }
        }

        /// <summary>
        /// The setter adds the margin's bytes to WidthBytes on every assignment, so assigning twice
        /// widens twice: 0.5 with XRes 720 adds (360 + 7) / 8 = 45 bytes. _widthDot is then set to
        /// WidthBytes * 8 directly, so PaperDimensionCommand keeps its earlier width.
        /// </summary>
        public float RightMargin
        {
            get
            {
                return this._RightMargin;
            }
            set
            {
                this._RightMargin = value;
                this.WidthBytes += (((int)((this._RightMargin * this.XRes) + 7f)) / 8);
                this._widthDot = this.WidthBytes * 8;
            }
        }

        /// <summary>
        /// Per-pass row data built by DeCompressPassToTiff; DeleteHeadWhite replaces it with a list
        /// sorted by FirstNozzleLine.
        /// </summary>
        public List<PassData> TiffPassData { get; set; }

        public int Sample
        {
            get
            {
                return this._sample;
            }
            set
            {
                this._sample = value;
            }
        }

        public int XRes
        {
            get
            {
                return this._xRes;
            }
            set
            {
                this._xRes = value;
            }
        }

        public int YRes
        {
            get
            {
                return this._yRes;
            }
            set
            {
                this._yRes = value;
            }
        }

        /// <summary>
        /// The setter also writes the height little-endian into PageLengthCommand bytes 5 to 8 and
        /// into bytes 9 to 12 of PageFormatCommand and PaperDimensionCommand.
        /// </summary>
        public int HeightDot
        {
            get
            {
                return this._heightDot;
            }
            set
            {
                this._heightDot = value;
                byte[] bytes = new byte[4];
                this.ConvertIntLowBytes(this._heightDot, ref bytes);
                Array.Copy(bytes, 0, this.PageLengthCommand, 5, 4);
                Array.Copy(bytes, 0, this.PageFormatCommand, 9, 4);
                Array.Copy(bytes, 0, this.PaperDimensionCommand, 9, 4);
            }
        }

        /// <summary>
        /// The setter also writes the dot width into PaperDimensionCommand bytes 5 to 8; the first
        /// constructor and RightMargin set _widthDot without doing this.
        /// </summary>
        public int WidthDot
        {
            get
            {
                return this._widthDot;
            }
            set
            {
                this._widthDot = value;
                byte[] bytes = new byte[4];
                this.ConvertIntLowBytes(this._widthDot, ref bytes);
                Array.Copy(bytes, 0, this.PaperDimensionCommand, 5, 4);
            }
        }

        public string FileName
        {
            get
            {
                return this._fileName;
            }
            set
            {
                this._fileName = value;
            }
        }

        /// <summary>
        /// Setting the name does not reapply the model tables or command bytes; only the
        /// constructors do that.
        /// </summary>
        public string PrinterModelName
        {
            get
            {
                return this._printerModelName;
            }
            set
            {
                this._printerModelName = value;
            }
        }

        public int AdvancedStep
        {
            get
            {
                return this._advancedStep;
            }
            set
            {
                this._advancedStep = value;
            }
        }
    }
}
