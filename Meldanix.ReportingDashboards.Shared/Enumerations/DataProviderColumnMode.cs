namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public enum DataProviderColumnMode {
        RuntimeColumnNameParameter = 0,
        Display = 1,
        EXP_INPUT = 2,
        EXP_OUTPUT = 3,
        /// <summary>Another name of EXP_OUTPUT (document composition reads its output mappings by it).</summary>
        Output = EXP_OUTPUT,
        /// <summary>Another name of Display (a display column).</summary>
        Column = Display,
        Columns = 5,
        Configuration = 6,
        DataProviderColumns = 7,
        DefaultParameters = 8,
        /// <summary>Another name of Display.</summary>
        DisplayColumn = Display,
        DisplayOnly = 10,
        Filter = 11,
        Input = 12,
        /// <summary>Another name of Input (an input parameter column).</summary>
        InputColumn = Input,
        InputDefinitions = 14,
        /// <summary>Another name of Input.</summary>
        InputParam = Input,
        NewColumn = 16,
        Prompt = 17,
        Select = 18,
        Static = 19,
        /// <summary>Another name of Filter (columns asked for with their runtime parameters).</summary>
        Parameterized = Filter,
    }
}
