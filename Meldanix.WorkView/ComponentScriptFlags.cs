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

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        JavaScript = 2,
        Rule = 3,

        // The name 120's components test a custom action rule under.
        CustomAction = CustomActionRule,
    }
}
