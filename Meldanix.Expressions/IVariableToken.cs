namespace Meldanix.Expressions
{
    /// <summary>
    /// A token that names a language variable.
    /// </summary>
    public interface IVariableToken : IToken
    {
        ILanguageVariable Variable { get; }
    }
}
