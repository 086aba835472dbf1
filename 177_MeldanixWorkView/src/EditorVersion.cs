#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    public enum EditorVersion : long
    {
        /// <summary>
        /// Builder = 1 | 2 = 3, so a bitwise test for Editor or Designer also matches Builder.
        /// </summary>
        Editor = 0x1,
        Designer = 0x1 << 1,
        Builder = Editor | Designer
    }
}
