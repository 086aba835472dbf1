namespace Meldanix.WorkView
{
    /// <summary>
    /// Values are powers of two so options combine as bit flags, for example 1 | 8 = 9 allows both
    /// same origin and scripts.
    /// </summary>
    public enum IFrameOption : int
    {
        sandbox_allow_same_origin = 1,
        sandbox_allow_top_navigation = 2,
        sandbox_allow_forms = 4,
        sandbox_allow_scripts = 8,
        Seamless = 16,
        ShowLabel = 32,
        sandbox_allow_presentation = 64,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Forms = 0x80,
        Presentation = 0x100,
        SameOrigin = 0x200,
        Scripts = 0x400,
        TopNavigation = 0x800,
    }
}
