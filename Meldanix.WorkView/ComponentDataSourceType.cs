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

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Attribute = 10,
        Class = 11,
        ComponentDataSourceAttachment = 12,
        ComponentDataSourceDataset = 13,
        ComponentDataSourceFilterDataset = 14,
        ComponentDataSourcePlatform = 15,
        ComponentDataSourcePresentationAction = 16,
        ComponentDataSourceSchema = 17,
        ComponentDataSourceTableData = 18,
        ContentDataSource = 19,
        ContextActionSet = 20,
        Filter = 21,
        LegacyAttribute = 22,
        Object = 23,
        Query = 24,
        Screen = 25,
        UserDefined = 26,
        View = 27,
        WorkflowTask = 28,
        V3Processor = 29,
        // Names 120's configuration items use; no caller or data shows their numbers, so they take unused ones.
        ConfigurationDataFolder = 30,
        FormTemplate = 31,
        RecMan = 32,
        WSObjectType = 33,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DataSourceClass = 34,
        // The name the configuration repository's application lock check (017) gives a class source.
        ComponentClass = WVClass,
        // The names the configuration repository's component handler (017) gives a component's
        // legacy screen and view sources.
        V2Screen = WVScreen,
        V3View = WVView,
    }
}
