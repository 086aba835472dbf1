namespace Meldanix.Expressions
{
    /// <summary>
    /// A parameter of a language function.
    /// </summary>
    public interface ILanguageFunctionParameter
    {
        string Name { get; }

        bool IsOptional { get; }
    }
}
