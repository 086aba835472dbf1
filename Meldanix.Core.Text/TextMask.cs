using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Defines a portion of a text line to be masked from the final text string,
    /// made up of a start position, end position and a char to replace the contents with.
    /// </summary>
    public class TextMask : DataObjectContainer<itemtypemask>
    {
        /// <summary>
        /// The start position of the mask, inclusive (first column is 1).
        /// </summary>
        public long StartColumn { get { return dataObject.maskstartcolumn; } }
        /// <summary>
        /// The end position of the mask, inclusive (last column is c - 1, where c is the length of the line).
        /// </summary>
        public long EndColumn { get { return dataObject.maskendcolumn; } }
        /// <summary>
        /// The character that the mask will replace what is in the StartColumn and EndColumn with.
        /// If these are equal, MaskChar will replace 1 character.
        /// </summary>
        public char MaskChar { get { return dataObject.maskchar[0]; } }
        /// <summary>
        /// The flags.
        /// </summary>
        public long Flags { get { return dataObject.flags; }
            set { dataObject.flags = value; } }
    }
}
