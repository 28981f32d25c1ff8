/*
 * Saves whole object graphs to files with BinaryFormatter and loads them back, and defines the
 * serializable settings and job types that are stored this way. SerialOperate and DeserialOperate
 * report failure through their return value instead of throwing, so callers check for false or
 * null. Field defaults in PrintCtrlUIParams apply to newly constructed instances; a loaded
 * instance takes its values from the file.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common
{
    [global::System.Reflection.Obfuscation(Exclude=true)]
    public class SerializationMethod
    {
        /// <summary>
        /// FileMode.Create truncates any existing file at the path before writing. Any exception
        /// while opening or serializing makes the method return false.
        /// </summary>
        [global::System.Reflection.Obfuscation(Exclude = false)]
        public static bool SerialOperate(object obj, string strSerialPath)
        {
            System.IO.Stream mStream = null;
            try
            {
                mStream = new System.IO.FileStream(strSerialPath,
                                            System.IO.FileMode.Create);

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter mFormatter =
                            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                mFormatter.Serialize(mStream, obj);

                mStream.Close();
                mStream.Dispose();
                return true;
            }
            catch
            {
                // The stream is still null when the file could not be opened, hence the check
                // before closing.
                if (mStream != null)
                {
                    mStream.Close();
                }
                return false;
            }
        }
        /// <summary>
        /// Returns null when the file is missing or when deserialization throws, since mObj is only
        /// assigned on success; otherwise the caller casts the returned object to the expected
        /// type.
        /// </summary>
        [global::System.Reflection.Obfuscation(Exclude = false)]
        public static object DeserialOperate(string strName)
        {
            object mObj = null;
            if (System.IO.File.Exists(strName))
            {
                // Opened before the try, so an exception while opening, such as a locked file,
                // reaches the caller instead of producing null.
                System.IO.Stream mStream = new System.IO.FileStream(strName, System.IO.FileMode.Open);
                try
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter mFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                    mObj = mFormatter.Deserialize(mStream);

                    mStream.Close();
                    mStream.Dispose();
                    return mObj;
                }
                catch (System.Exception)
                {
                    mStream.Close();
                    mStream.Dispose();
                    return mObj;
                }
            }
            else
            {
                return null;
            }

        }

    }
    #region ui
    /// <summary>
    /// 打印控制管理对象
    /// </summary>
    [Serializable]
    [global::System.Reflection.Obfuscation(Exclude = false)]
    public class PrintCtrlUIParams
    {
       
        public int printHeadType;
        /// <summary>
        /// 实际偏移量(真实偏移量)
        /// 第一次运算时设置的
        /// </summary>
        public float flOffset;
        /// <summary>
        /// 走纸偏移量
        /// </summary>
        public float flFeedPaperOffset;

        /// <summary>
        /// 单标标签间隔顶标添加的偏移量
        /// </summary>
        public float flFirstPageAdd;

       /// <summary>
       /// 顶部间隙
       /// </summary>
        public float flTopMargin;
       /// <summary>
       /// 是否为第一个页面  没有乱序的页面
       /// </summary>
        public bool IsFirstPage = true;

        /// <summary>
        /// 单标
        /// </summary>
        public bool IsMoqieLable = true;
        /// <summary>
        /// 单层
        /// </summary>
        public bool IsSheet = true;

        /// <summary>
        /// 拼接
        /// </summary>
        public bool IsSeam = true;
        /// <summary>
        /// 标签间隙
        /// </summary>
        public float flLabelSpace=3; 
        public Dictionary<int, int> SeamOffsetList = new Dictionary<int, int>();

        /// <summary>
        /// 当前打印速度
        /// </summary>
        public int Speed = 1;

        public Dictionary<int, string> PrintterNameList = new Dictionary<int, string>();

        /// <summary>
        /// 记录走纸主机初始的默认颜色凭条，6色
        /// </summary>
        public string[] DefaultColorBytes = new string[] { "Y", "K", "LC", "LM", "M", "C" };
              

        /// <summary>
        /// 补白打印的位置
        /// </summary>
        public string CustomerPrinterName;

        public string PapaerName;



        /// <summary>
        /// Both job dimensions start at 0 until a job sets them.
        /// </summary>
        public float JobWidth = 0;
        public float JobHeight = 0;

        /// <summary>
        /// End white printing is off by default, and WhitePrintLength keeps its default of 20
        /// whether or not it is enabled.
        /// </summary>
        public bool IsEndWhitePrint = false;
        public int WhitePrintLength = 20;
    }
    #endregion

    /// <summary>
    /// Inside namespace Common, the unqualified name Task resolves to this empty class, not to
    /// System.Threading.Tasks.Task imported above.
    /// </summary>
    [Serializable]
    public class Task
    {
        
    }

    [Serializable]
    public class FileAndNum
    {

        public string FileName;
        public int num;
  
    }//FileAndNum

    [Serializable]
    public class PrintJobSave
    {

        public string PrinterName;
        /// <summary>
        /// Created empty with each instance, so files can be appended directly.
        /// </summary>
        public List<FileAndNum> PrnFileList=new List<FileAndNum>();

     
    }//PrintJobSave

    [Serializable]
    public class CompressDataUnit
    {
        /// <summary>
        /// A single byte, so it can only record values from 0 to 255.
        /// </summary>
        public byte length;
        public byte[] data;
    }
}
