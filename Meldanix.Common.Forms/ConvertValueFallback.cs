namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a form field shows when a value from its source (such as a workflow property) does
    /// not convert to the field's type.
    /// </summary>
    public enum ConvertValueFallback
    {
        /// <summary>Not configured.</summary>
        Unspecified = 0,
        /// <summary>The raw value is kept and shown as an invalid value.</summary>
        InvalidValue = 1,
    }
}
