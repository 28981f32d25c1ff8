/*
 * Static helpers read whole files as UTF-8 text or raw bytes and write text or bytes back, each
 * write replacing the target. Failures never propagate. Each method logs through
 * IrCommon.WriteError and returns a fallback: an empty string, an empty array or false. Text
 * written by SaveFileOf(string, string) starts with a UTF-8 byte order mark, and ReadFileToBytes
 * strips that mark again when reading.
 */
using System;
using System.Text;
using System.IO;
using System.Management;

namespace MelvaVio.Common
{
    /// <summary>
    /// 文件管理类
    /// </summary>
    public class IrFileManage
    {       
        /// <summary>
        /// //文件读取至字符串
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static string ReadFileToString(string sFileName)
        {
            string sContent = "";
            try
            {
                // FileShare.ReadWrite lets the read succeed while another handle has the file open
                // for writing.
                using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    StreamReader sr = new StreamReader(fs, Encoding.UTF8);
                    sContent = sr.ReadToEnd();
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrFileManage.ReadFileToString:" + ex.Message);
            }

            // Any failure, such as a missing file, gives the empty string, so callers cannot tell
            // it apart from an empty file.
            return sContent;
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static Byte[] ReadFileToBytes(string sFileName)
        {
            byte[] buffer = new byte[0];
            try
            {
                using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    StreamReader sr = new StreamReader(fs, Encoding.UTF8);
                    long length = fs.Length;
                    Byte[] temp = new byte[length];
                    fs.Read(temp, 0, (int)length);  //一次性读取全部内容
                    sr.Close();
                    // These three bytes are the UTF-8 byte order mark. A file that starts with
                    // them is returned without them, so a 10-byte file with the mark yields 7
                    // bytes.
                    if (length >= 3 && temp[0] == 239 && temp[1] == 187 && temp[2] == 191)
                    {
                        buffer = new byte[length - 3];
                        for (int i = 3; i < temp.Length; i++)
                        {
                            buffer[i - 3] = temp[i];
                        }
                    }
                    else
                    {
                        buffer = new byte[length];
                        for (int i = 0; i < temp.Length; i++)
                        {
                            buffer[i] = temp[i];
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrFileManage.ReadFileToBytes:" + ex.Message);
            }
            // The result stays a zero-length array when opening or reading throws.
            return buffer;
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="strText"></param>
        /// <returns></returns>
        public static bool SaveFileOf(string strFileName, string strText)
        {
            try
            {
                // FileMode.Create truncates an existing file, so the new text fully replaces the
                // old contents.
                using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    // Encoding.UTF8 makes the writer emit a byte order mark before the text.
                    StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                    sw.Write(strText);
                    sw.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrFileManage.SaveFileOf:" + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static bool SaveFileOf(string strFileName, byte[] buffer)
        {
            try
            {
                using (FileStream fs = new FileStream(strFileName, FileMode.Create))
                {                    
                    // A null buffer throws here and ends up as a logged false result.
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                IrCommon.WriteError("IrFileManage.SaveFileOf:" + ex.Message);
            }
            return false;
        }
    }
}
