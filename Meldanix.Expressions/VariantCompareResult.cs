namespace Meldanix.Expressions
{
    /// <summary>
    /// The outcome of <see cref="IVariantAPI.Compare"/>.
    /// </summary>
    public enum VariantCompareResult
    {
        LessThan = -1,
        Equal = 0,
        GreaterThan = 1,

        /// <summary>The name some callers use for <see cref="LessThan"/>.</summary>
        Less = LessThan,
        /// <summary>The name some callers use for <see cref="GreaterThan"/>.</summary>
        Greater = GreaterThan,
    }
}
