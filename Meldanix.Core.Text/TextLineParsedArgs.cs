/*
 * Event data for one parsed text line, given as characters and as bytes with their lengths, plus
 * its page and line number.
 */
using Meldanix.Common;
using System;

namespace Meldanix.Core.Text
{
    public class TextLineParsedArgs : EventArgs
    {
        public Char[] CharacterLine;
        public Int64 CharacterLineLength;

        public Byte[] ByteLine;
        public Int64 ByteLineLength;

        public Int64 Page;
        public Int64 LineNumber;
    }
}
