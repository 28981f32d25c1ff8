/*
 * Extends IrCommon with two static counters shared program-wide and an instance mil-to-millimetre
 * conversion.
 */
using System.Windows.Controls;
using MelvaVio.Common;
namespace MelvaVio.PublicClass
{
    /// <summary>
    /// 扩展处理
    /// </summary>
    public class IrAdvanced: IrCommon
    {
        #region 变量
        /// <summary>
        /// 记录动作数次
        /// </summary>
        public static int IntActionCount = 0;
        /// <summary>
        /// 机构裁刀ID
        /// </summary>
        public static int IntCutItemId = 0;
        #endregion
        #region 方法
        public float MilToMm(float value)
        {
            // One mil is 0.0254 mm, so 100 mil gives 2.54 mm.
            return value * 0.0254f;
        }
        #endregion
    }
}
