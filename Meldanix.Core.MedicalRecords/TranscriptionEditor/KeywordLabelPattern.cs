/*
 * Plain data holders that map header labels to keyword IDs, grouped by header slot: first, primary
 * and even for RTF, first only for text.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.TranscriptionEditor
{
    /// <summary>
    /// To pass the validators in ExtensionMethods, KeywordLabel must end with ':' and every entry
    /// in KeywordIds must be a known keyword ID. The order of KeywordIds sets the order of the
    /// values that GetKeywordValues returns.
    /// </summary>
    public class KeywordLabelPattern
    {
        public string KeywordLabel { get; set; }
        public IEnumerable<long> KeywordIds { get; set; }
        public string KeywordPatternFormat { get; set; }
    }

    public class RtfHeaderKeywordLabelPatternSet
    {
        public IEnumerable<KeywordLabelPattern> HeaderFirst { get; set; }
        public IEnumerable<KeywordLabelPattern> HeaderPrimary { get; set; }
        public IEnumerable<KeywordLabelPattern> HeaderEven { get; set; }
    }

    public class TextHeaderKeywordLabelPatternSet
    {
        public IEnumerable<KeywordLabelPattern> HeaderFirst { get; set; }
    }
}
