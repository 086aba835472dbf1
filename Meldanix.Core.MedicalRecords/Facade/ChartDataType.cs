namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// How a chart view data item's value is to be shown: as text, a date and time, or an amount.
    /// </summary>
    public enum ChartDataType
    {
        Text = 0,
        DateTime = 1,
        Currency = 2,
    }
}
