namespace Meldanix.WorkView
{
    public enum DatasetDisplayMode
    {
        /// <summary>
        /// The lowercase member names are kept because ToString output may be compared against
        /// them.
        /// </summary>
        None = 0,

        dropdown_box = 1,

        radio_buttons = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DropDown = 3,
        Full = 4,
        Label = 5,
        Lookup = 6,
        ReadOnly = 7,
    }
}
