using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Controls;
namespace MelvaVio.PublicClass
{
    /// <summary>
    /// Extension methods that pass conversions and debug output on to IrCommon.
    /// </summary>
    public static class IrPublicExpand
    {
        /// <summary>
        /// string 类型转换到 int类型
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int ToInt(this string str)
        {
            // Null or unparsable text gives 0 rather than throwing.
            return Common.IrCommon.StringToInt(str, 0);
        }
        /// <summary>
        /// 转换为float
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static float ToFloat(this string str)
        {
            return Common.IrCommon.StringToFloat(str);
        }
        /// <summary>
        /// 是否为NULL或者空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this string str)
        {
            return String.IsNullOrEmpty(str);
        }
        /// <summary>
        /// TextBoxt局部扩展取值
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        public static int ToInt(this System.Windows.Forms.TextBox textBox)
        {
            // The text is trimmed first, so surrounding spaces still parse. The TextBox itself
            // must not be null.
            return Common.IrCommon.StringToInt(textBox.Text.Trim());
        }

        /// <summary>
        /// 仅仅输出异常的Message信息
        /// </summary>
        /// <param name="ex">异常</param>
        /// <param name="prefix">异常前缀</param>
        public static void ToDebug(this Exception ex, string prefix = "")
        {
            // Only the message is logged. The stack trace and inner exceptions are dropped.
            ToDebug(ex.Message, prefix);
        }

        /// <summary>
        /// 调试输出
        /// </summary>
        /// <param name="str">需输出的内容</param>
        /// <param name="prefix">输出的前缀</param>
        /// <returns></returns>
        public static bool ToDebug(this string str, string prefix = "")
        {
            return Common.IrCommon.WriteDebug(prefix + str);
        }

        /// <summary>
        /// 释放类集合
        /// </summary>
        /// <param name="uiElementCollection">集合</param>
        /// <returns></returns>
        public static bool ClearAll(this UIElementCollection uiElementCollection)
        {
            try
            {
                // Only children that implement IDisposable are disposed. The rest are just removed
                // by Clear below.
                foreach (var child in uiElementCollection.OfType<IDisposable>().Where(child => child != null))
                {

                    child.Dispose();
                }

                // Clear runs after disposal, so each element is disposed while the collection
                // still holds it.
                uiElementCollection.Clear();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the collection may be left partly cleared.
                ex.ToDebug("ClearAll:");
            }
            // Returns true even when an exception was caught.
            return true;
        }
    }
}
