using System;

namespace Meldanix.Oem
{
    /// <summary>
    /// a core object for use in an OEM security layer.  Any clients planning to implement this interface should mark their Client assembly with this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class OemAssemblyAttribute : Attribute
    {
        public OemAssemblyAttribute()
        {
        }
    }
}
