using System;

using Meldanix.Common.Core;


namespace Meldanix.Core.Text.Old
{
    /// <summary>
    /// Event data describing a parsed text line.
    /// </summary>
    public class TextLineParsedArgs : EventArgs
    {
        /// <summary>
        /// The line that was parsed.
        /// </summary>
        public string Line;
        /// <summary>
        /// The page number that the line is on.
        /// </summary>
        public long Page;
        /// <summary>
        /// The line number in relation to the document.
        /// </summary>
        public long LineNumber;
    }
}
