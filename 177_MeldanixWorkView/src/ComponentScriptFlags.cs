#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    public enum ComponentScriptFlags : long
    {
        None = 0,
        /// <summary>
        /// 1 &lt;&lt; 0 equals 1; None is zero, meaning no flags are set.
        /// </summary>
        CustomActionRule = 1 << 0,
    }
}
