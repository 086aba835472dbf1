namespace Meldanix.Expressions.GPLEXYACC
{
    /// <summary>
    /// A generated parser.
    /// </summary>
    public interface IGPPG
    {
        /// <summary>
        /// Parses the scanner's input; true on success.
        /// </summary>
        bool Parse();

        /// <summary>
        /// The value of the whole expression after a successful parse.
        /// </summary>
        object EvalResult { get; }
    }
}
