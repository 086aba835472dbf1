using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Collections.Generic;
using Meldanix.DocumentComposition.Core.Composer;

namespace Meldanix.DocumentComposition.Core
{
    /// <summary>
    /// A class to store information related to a source/destination documents while interactive unity script is running. This allows us to
    /// cache a set of these fragments so we may start/stop composition despite them not being available within the composition engine itself.
    /// </summary>
    public class CompositionCache
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositionCache"/> class.
        /// </summary>
        public CompositionCache()
        {
            // DocumentParts is keyed by element instance, not by value, so lookups only succeed
            // with the same header, footer or body objects that were scanned.
            this.DocumentParts = new Dictionary<OpenXmlElement, Fragment>();
        }

        public Fragment MainDocumentFragment { get; set; }
        public Dictionary<OpenXmlElement, Fragment> DocumentParts { get; set; }
        /// <summary>
        /// The stream must stay open while cached, because the WordprocessingDocument and its parts
        /// read and write through it until ContinueCompose closes the package.
        /// </summary>
        public System.IO.MemoryStream DocumentStream { get; set; }
        public WordprocessingDocument WordprocessingDocument { get; set; }
        /// <summary>
        /// Unlike DocumentParts, this dictionary is not created in the constructor and is null
        /// until a caller assigns it.
        /// </summary>
        public Dictionary<long, WordprocessingDocument> WordprocessingDocuments { get; set; }
        public MainDocumentPart DocumentPart { get; set; }
        public StyleDefinitionsPart StyleXml { get; set; }
        public NumberingDefinitionsPart NumberingXml { get; set; }
        public Comments Comments { get; set; }
        public long DocTypeID { get; set; }
        public long TemplateID { get; set; }
        public long SourceDocID { get; set; }
    }
}
