namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// A date the user typed in a form, read in the user's culture, calendar and pattern: whether
    /// it was a date, and the date in the forms' storage format.
    /// </summary>
    public class NormalizeDateResult
    {
        public bool IsValid { get; set; }

        /// <summary>The date in the forms' storage format; empty when the value was no date.</summary>
        public string NormalizedValue { get; set; } = string.Empty;
    }
}
