/*
 * Plain data carriers for page and line output. PageInfo describes a page, and PrnDataLine holds
 * one advance step plus a list of ColorDataLine entries. The 5113 and 5710 line and page classes
 * carry command bytes alongside data. Two setters write their value into fixed header buffers, so
 * those byte arrays must be created before the property is assigned. Most types are marked
 * serializable; PassData, RiseData and ErrorMessageTip are not.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BitMiracle.LibTiff.Classic;

namespace Common
{
    [Serializable]
    public class PageInfo
    {
        public string PrnFlag;
        public int XRes;
        public int YRes;
        public int RasterXRes;
        public int RasterYRes;
        public int Width;
        public int Height;
        public int IsBidPrint;

        public int YScale;
        public byte DotType;
    }//PageInfo



    [Serializable]
    public class ColorDataLine
    {
        public byte[] LeftMargin;
        public Int32 LeftMarginSize;
        public byte ColorName;
        private int _LineWidth;
        /// <summary>
        /// Setting the width also copies it into ColorHead as a little-endian 16-bit value, with
        /// the low byte at index 5 and the high byte at index 6, so ColorHead needs at least seven
        /// bytes first. For 300 (0x012C), index 5 gets 44 and index 6 gets 1; values above 65535
        /// keep only their low 16 bits.
        /// </summary>
        public int LineWidth
        {
            get { return _LineWidth; }
            set
            {
                _LineWidth = value;
                // Zero or negative widths are kept in the field but leave the header bytes
                // unchanged.
                if (_LineWidth > 0)
                {
                    this.ColorHead[5] = (byte)_LineWidth;
                    this.ColorHead[6] = (byte)(_LineWidth >> 8);
                }
            }
        }
        public int LineHeight;
        public byte CompressMode;
        public byte[] ColorHead;
        public byte[] ColorData;
        public int ColorDataSize;
        public Int32 PreColorDataSize;
    }//ColorDataLine
    [Serializable]
    public class NameAndSize
    {
        public string PaperName;
        public int Width;
        public int Height;
        public NameAndSize(string PaperName1, int Width1, int Height1)
        {
            this.PaperName = PaperName1;
            this.Width = Width1;
            this.Height = Height1;
        }
    }
    [Serializable]
    public class PrnDataLine
    {
        public byte[] Advance;
        public byte[] AfterAdvance;

        private int _AdvanceInt;
        /// <summary>
        /// Negative values are clamped to 0 and then written little-endian into Advance at indexes
        /// 5 and 6, so Advance must hold at least seven bytes before assignment. For 1000 (0x03E8),
        /// index 5 gets 232 and index 6 gets 3; for -5, both bytes become 0.
        /// </summary>
        public int AdvanceInt
        {
            get { return _AdvanceInt; }
            set
            {
                _AdvanceInt = value;
                if (_AdvanceInt < 0)
                {
                    _AdvanceInt = 0;
                }
                this.Advance[5] = (byte)_AdvanceInt;
                this.Advance[6] = (byte)(_AdvanceInt >> 8);
            }
        }
        /// <summary>
        /// Created empty with each instance, so entries can be added without a null check.
        /// </summary>
        public List<ColorDataLine> DataList = new List<ColorDataLine>();
    }//PrnDataLine

    [Serializable]
    public class PageDataLine5113
    {
        public byte[] LineCommand;
        public int LineWidth;
        public int LineHeight;
        public byte CompressMode;
        public byte[] ColorData;
        public int DataSize;
    }//PageDataLine5113
    [Serializable]
    public class PageDataLine5710
    {
        public byte[] LineCommand;
        public int LineWidth;
        public int LineHeight;
        public byte CompressMode;
        public byte[] ColorData;
        public int DataSize;
    }//PageDataLine5710


    public class ErrorMessageTip
    {
        /// <summary>
        /// Holds a single message string and, unlike most types here, is not marked serializable.
        /// </summary>
        public string NoSelectPrinter;
    }//ErrorMessageTip



    [Serializable]
    public class PageData5710
    {
        public byte[] PageStart;
        public byte[] PageEnd;
       
    }


    [Serializable]
    public class PageBar
    {
        private float _Width;
        private float _Height;
        private byte _units;
        private int _LeftMargin;
        private int _TopMargin;
        private float _xRes;
        private float _yRes;
        private Font _font;
        private string _FontContext;

        /// <summary>
        /// Each property only wraps its backing field, with no validation or conversion.
        /// </summary>
        public float Width { get { return _Width; } set { _Width = value; } }
        public float Height { get { return _Height; } set { _Height = value; } }
        public byte Units { get { return _units; } set { _units = value; } }
        public int LeftMargin { get { return _LeftMargin; } set { _LeftMargin = value; } }
        public int TopMargin { get { return _TopMargin; } set { _TopMargin = value; } }
        public float XRes { get { return _xRes; } set { _xRes = value; } }
        public float YRes { get { return _yRes; } set { _yRes = value; } }
        public Font Font { get { return _font; } set { _font = value; } }
        public string FontContext { get { return _FontContext; } set { _FontContext = value; } }
    }//PageBar

    /// <summary>
    /// None of the dictionaries is created here; each stays null until assigned, so callers must
    /// set them before adding entries.
    /// </summary>
    public class PassData
    {
        /// <summary>
        /// 打印遍数
        /// </summary>
        public int PassNo { get; set; }
        /// <summary>
        ///偏移量
        /// </summary>
        public int Offset { get; set; }
        /// <summary>
        /// 已经计算出来像素差 --切换当前为HD模式
        /// </summary>
        public bool hasUpdateOffset { get; set; }
        /// <summary>
        ///色序 像素值 暂储bit byte[]
        /// </summary>
        public Dictionary<string, List<byte[]>> ColorDatas { get; set; }//Key 色序
        /// <summary>
        ///左边空白 像素值
        /// </summary>
        public Dictionary<string, byte[]> LeftMarginColorDatas { get; set; }
        /// <summary>
        /// 绘墨行数据--需顶墨的墨水名称
        /// </summary>
        public Dictionary<string, RiseData> RiseDataDic { get; set; }
        /// <summary>
        /// 喷头--第几行数据
        /// </summary>
        public Dictionary<int, int> NozzleAndPicLine { get; set; }
        /// <summary>
        /// 第一个喷头--在图片中第几行
        /// </summary>
        public int FirstNozzleLine { get; set; }
    }//PassData


    public class RiseData
    {
        // 顶墨的色名
        public string ColorName { get; set; }
        public int starti { get; set; }
        public int endi { get; set; }
        /// <summary>
        ///需WhiteNozzleCount个喷头---改行有数据 喷白bit 0 ,共有几个喷头实际值
        /// </summary>
        public int WhiteNozzleCount { get; set; }
        /// <summary>
        ///偏移量----Pass*30
        /// </summary>
        public int Offset { get; set; }
    }//RiseData

  
}
