namespace Meldanix.Common.Forms
{
    /// <summary>
    /// How setting a form field value from text or another value went.
    /// </summary>
    public enum SetValueResult
    {
        /// <summary>The value was set.</summary>
        Success = 0,

        /// <summary>The value could not be converted to the field's data type; the value is unchanged.</summary>
        Failure = 1,

        /// <summary>
        /// The value converts, but does not fit the field's data type (a whole number with more
        /// digits than the type holds, a fraction for a whole number); the value is unchanged.
        /// </summary>
        InvalidData = 2
    }
}
