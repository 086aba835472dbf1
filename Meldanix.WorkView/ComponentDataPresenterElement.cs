#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// What a WorkView Data Presenter component shows, stored in its
    /// <see cref="ComponentProperty.DATA_PRESENTER_DATA_ELEMENT"/> property as the decimal value.
    /// </summary>
    public enum ComponentDataPresenterElement : long
    {
        // No caller or data shows the numbers; they start at 1 so that an unset value matches neither.
        WORK_LIST = 1,

        FOLDER = 2,
    }
}
