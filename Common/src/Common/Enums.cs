/*
 * Shared enums and a delegate: startup load states, printer port protocols, and byte codes
 * identifying ink cartridges in three color layouts.
 */
namespace Common
{
    public enum InitState
    {
        Start = 0,
        Success = 1,
        Failure = 2,
    }
    //加载中状态类型
    public enum InitStateType
    {
        LoadSystemSetFile = 0, //系统配置
        LoadPrinterListFile = 1,//加载打印机列表文件

    }
    public delegate void UpdateButtonState(int type);

    public enum PortType
    {
        TCP,
        UDP
    }
    /// <summary>
    /// 墨盒类型
    /// </summary>
    public enum ColorByte : byte
    {
        /// <summary>
        /// 0xff means no cartridge in all three color enums and differs from every real code.
        /// </summary>
        None = 0xff,
        K = 0x00,
        C = 0x02,
        M = 0x01,
        Y = 0x04,
        LM = 0x11,
        LC = 0x12,
    }
    /// <summary>
    /// 408墨舱类型
    /// </summary>
    public enum ColorByte408 : byte
    {
        None = 0xff,
        Y1 = 0x04,
        M1 = 0x01,
        /// <summary>
        /// Codes differ from ColorByte, where C is 0x02, so values must not be cast between these
        /// enums.
        /// </summary>
        C1 = 0x00,
        K1 = 0x07,
        K2= 0x0A,
        C2 = 0x40,
        M2 = 0x09,
        Y2 = 0x02
    }

    /// <summary>
    /// 518墨舱类型
    /// </summary>
    public enum ColorByte518 : byte
    {
        None = 0xff,
        Y1 = 0x04,
        M1 = 0x01,
        C1 = 0x02,
        K1 = 0x00,
        /// <summary>
        /// Each second-set code is its first-set code plus 0x40, for example C2 0x42 = C1 0x02 +
        /// 0x40.
        /// </summary>
        K2 = 0x40,
        C2 = 0x42,
        M2 = 0x41,
        Y2 = 0x44
    }

}
