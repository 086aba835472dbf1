namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum DataProviderColumnMode {
        RuntimeColumnNameParameter = 0,
        Display = 1,
        EXP_INPUT = 2,
        EXP_OUTPUT = 3,
        Column = 4,
        Columns = 5,
        Configuration = 6,
        DataProviderColumns = 7,
        DefaultParameters = 8,
        DisplayColumn = 9,
        DisplayOnly = 10,
        Filter = 11,
        Input = 12,
        InputColumn = 13,
        InputDefinitions = 14,
        InputParam = 15,
        NewColumn = 16,
        Prompt = 17,
        Select = 18,
        Static = 19,
    }
}
