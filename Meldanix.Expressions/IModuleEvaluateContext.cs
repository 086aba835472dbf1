namespace Meldanix.Expressions
{
    /// <summary>
    /// A context that a module hands to an evaluation; functions and variables find it again
    /// through <see cref="IEvaluateContext.GetContext{T}"/>.
    /// </summary>
    public interface IModuleEvaluateContext
    {
    }
}
