/*
 * Holds print-head data. PrintHead keeps counts and measured values, and HeadParam keeps four
 * setting strings. Both are marked serializable, so they can be written out as binary objects.
 */
using System;

namespace Common
{
    [Serializable]
    public class PrintHead
    {
        public int ColNum { get; set; }
        public int NozzleNum { get; set; }
        public int YRes { get; set; }
        /// <summary>
        ///  像素值
        /// </summary>
        public double realHCM { get; set; }
        /// <summary>
        /// 喷头实际数据
        /// </summary>
        public double realInch { get; set; }
        /// <summary>
        /// Only the nozzle and column counts are set here; YRes, realHCM and realInch stay at zero
        /// until assigned.
        /// </summary>
        public PrintHead(int _nozzle,int _ColNum)
        {
            this.NozzleNum = _nozzle;
            this.ColNum = _ColNum;
        }
    }//PrintHead
    [Serializable]
    public class HeadParam
    {
        public string XYRes { get; set; }
        public string PVH { get; set; }
        public string dotsize { get; set; }

        public string SetRasterRes { get; set; }
        public HeadParam(string xyres, string pvh, string _dotsize, string _SetRasterRes)
        {
            this.XYRes = xyres;
            this.PVH = pvh;
            this.dotsize = _dotsize;

            SetRasterRes = _SetRasterRes;
        }
    }//HeadParam
}//namespace
