/*
 * A list of recognized documents, each holding its pages by ID.
 */
using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class RecognizedDocumentList : List<RecognizedDocument>
    {
    }
}
