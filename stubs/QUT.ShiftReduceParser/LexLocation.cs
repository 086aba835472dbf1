// Stand-in for QUT.Gppg.LexLocation (the GPPG runtime is not served for net48).
namespace QUT.Gppg
{
    /// <summary>
    /// The start and end line and column of a piece of source text.
    /// </summary>
    public class LexLocation : IMerge<LexLocation>
    {
        public LexLocation()
        {
        }

        public LexLocation(int startLine, int startColumn, int endLine, int endColumn)
        {
            StartLine = startLine;
            StartColumn = startColumn;
            EndLine = endLine;
            EndColumn = endColumn;
        }

        public int StartLine { get; }

        public int StartColumn { get; }

        public int EndLine { get; }

        public int EndColumn { get; }

        /// <summary>
        /// The span from the start of this location to the end of <paramref name="last"/>.
        /// </summary>
        public LexLocation Merge(LexLocation last)
        {
            return new LexLocation(StartLine, StartColumn, last.EndLine, last.EndColumn);
        }
    }
}
