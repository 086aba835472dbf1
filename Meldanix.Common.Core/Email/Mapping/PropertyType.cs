namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// Whether a mapped property takes one value (the mapped values joined) or the sequence of
    /// mapped values.
    /// </summary>
    public enum PropertyType
    {
        Scalar = 0,
        Enumerable = 1,
    }
}
