namespace Meldanix.Expressions.GPLEXYACC
{
    /// <summary>
    /// Where a piece of expression text stands: its text, character position, line and column.
    /// </summary>
    public interface ITokenTextAndPosition
    {
        string Text { get; }

        int Position { get; }

        int Line { get; }

        int Column { get; }
    }
}
