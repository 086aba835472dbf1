using System.Collections.Generic;

namespace Meldanix.PDF
{
    /// <summary>
    /// Comments to add to a document, in the order they are added.
    /// </summary>
    public class PDFCommentSet : List<PDFComment>
    {
        public PDFComment Add(int pageNumber, string text)
        {
            var comment = new PDFComment { PageNumber = pageNumber, Text = text };
            Add(comment);
            return comment;
        }
    }
}
