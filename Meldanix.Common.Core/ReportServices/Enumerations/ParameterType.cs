namespace Meldanix.Common.Core.ReportServices.Enumerations {
    /// <summary>
    /// How a configured report field takes its value: fixed in the configuration, asked of the
    /// user, supplied by the report, a data provider or the system, or only at run time. The
    /// value is stored as a number in the field's "parametertype" attribute.
    /// </summary>
    public enum ParameterType {
        Configuration = 0,
        User = 1,
        Report = 2,
        Query = 3,
        System = 4,
        DataProvider = 5,
        Single = 6,
        Range = 7,
        RunTimeOnly = 8,
        UserSelected = 9,
    }
}
