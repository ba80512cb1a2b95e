// Stand-in replacement of the ObjectPersistenceLib library, written for this project from its callers.
using System;

namespace ObjectPersistenceLib
{
    /// <summary>
    /// 把属性绑定到窗体上的一个控件的某个属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class Control2PropertyAttibutes : Attribute
    {
        /// <summary>
        /// 获取或设置控件名称
        /// </summary>
        public string ControlName { get; set; }

        /// <summary>
        /// 获取或设置控件类型
        /// </summary>
        public Type ControlType { get; set; }

        /// <summary>
        /// 获取或设置控件的属性名称
        /// </summary>
        public string PropertyName { get; set; }
    }
}
