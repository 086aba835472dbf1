/*
 * Declares a document as adapters present it: its ID, type, keywords, keyword records and its page
 * through GetPage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public interface IDocumentAdapter
    {
        IDocumentPageAdapter GetPage();
        KeywordList Keywords { get; }
        KeywordRecordList KeywordRecords { get; }
        Int64 ID { get; }
        IDocumentType DocumentType { get; }
    }
}
