namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    /// Returns a date format, chosen either from a date string or from a format type.
    /// </summary>
    public interface IDateFormatter
    {
        string GetDateFormat(string date);
        string GetDateFormat(DateFormatter.DateFormatType format);
    }
}
