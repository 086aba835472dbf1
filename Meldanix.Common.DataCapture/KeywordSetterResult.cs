namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// What <see cref="DataCaptureUtility.CreateKeyword"/> found wrong with an extracted value.
    /// Callers start from -1, no result, which stays when the value was set.
    /// </summary>
    public enum KeywordSetterResult
    {
        /// <summary>
        /// The value could not be set on a keyword of its type.
        /// </summary>
        NoStringMatch
    }
}
