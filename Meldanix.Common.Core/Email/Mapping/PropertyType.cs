namespace Meldanix.Common.Core.Email.Mapping
{
    /// <summary>
    /// Whether a mapped property takes one value (the mapped values joined) or the sequence of
    /// mapped values. The core's mapping factory, the workflow task and its configuration spell
    /// the two kinds differently; each spelling of one kind shares its number.
    /// </summary>
    public enum PropertyType
    {
        Scalar = 0,
        Enumerable = 1,
        Single = Scalar,
        MultiValue = Enumerable,
    }
}
