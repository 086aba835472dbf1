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
        Builder = Editor | Designer,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Legacy = 6,
        Responsive2 = 7,
        Unknown = 8,

        // The version numbers the names give, on the values above (callers compare the version with 1, 2 and 3;
        // V1 is the classic view, V2 the designer's, V3 the builder's).
        Classic = Editor,
        ClassicEditor = Editor,
        XPEditor = Designer,
        V1 = Editor,
        V2 = Designer,
        V3 = Builder,
        V3Editor = Builder,
        Version2 = Designer,
        Version3 = Builder,
    }
}
