#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Zero is Undefined, so an unset source type is told apart from a real one; the WV members
    /// count up from 1.
    /// </summary>
    public enum ComponentDataSourceType
    {
        /// <summary>
        /// Data Source type has not been specified
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Object of a class
        /// </summary>
        WVClass = 1,

        WVScreen = 2,

        WVView = 3,

        WVAttribute = 4,

        WVFilter = 5,

        WVDocFolder = 6,

        WVAction = 7,

        WVDataSet = 8,

        WFTaskList = 9,
    }
}
