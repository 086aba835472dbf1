namespace Meldanix.Expressions
{
    /// <summary>
    /// A token of an expression, as the lexer found it.
    /// </summary>
    public interface IToken
    {
        string Name { get; }

        string SubName { get; }

        string Text { get; }

        int Length { get; }

        int CharacterPosition { get; }

        int Line { get; }

        int Column { get; }

        object Value { get; }
    }
}
