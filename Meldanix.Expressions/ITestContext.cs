using System.Collections.Generic;

namespace Meldanix.Expressions
{
    /// <summary>
    /// The test values of an expression's variables, keyed by the variable's text.
    /// </summary>
    public interface ITestContext : IModuleEvaluateContext
    {
        IDictionary<string, ITestVariable> Variables { get; }
    }
}
