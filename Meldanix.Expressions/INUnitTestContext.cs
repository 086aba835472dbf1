namespace Meldanix.Expressions
{
    /// <summary>
    /// A context that tests pass in to fix the value the Now function returns.
    /// </summary>
    public interface INUnitTestContext : IModuleEvaluateContext
    {
        /// <summary>
        /// The value Now returns in place of the system clock.
        /// </summary>
        object NowFunctionReturnValue { get; }
    }
}
