/*
 * Extension method that treats a null collection the same as one with Count zero, so callers need
 * no separate null check.
 */
using System.Collections.Generic;

namespace DorriRo.Core.UtilityMethod
{
    /// <summary>
    /// 集合扩展方法
    /// </summary>
    public static class ListExtension
    {
        /// <summary>
        /// 集合为null或没有数据
        /// </summary>
        public static bool IsEmpty<T>(this ICollection<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
