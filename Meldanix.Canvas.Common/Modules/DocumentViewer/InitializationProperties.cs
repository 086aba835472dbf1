/*
 * Each property reads and writes a value through the ModelBase GetValue and SetValue calls, keyed
 * by the property's own name, so no property has a field of its own. The Element constructor hands
 * its element to the base, and the DocumentID constructor sets only that one value.
 */
using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer
{
    /// <summary>
    /// What a viewer asks to open: the document, revision and rendition (0 for the latest or
    /// default), and how to open it.
    /// </summary>
    public class InitializationProperties : ModelBase
    {
        public InitializationProperties()
        {
        }

        /// <summary>
        /// Hands the element to the base class, and the properties below then read it through
        /// GetValue under their key names.
        /// </summary>
        public InitializationProperties(Element e)
            : base(e)
        {
        }

        /// <summary>
        /// Sets only DocumentID, so revision and rendition keep whatever the base gives for an
        /// unset value.
        /// </summary>
        public InitializationProperties(long documentID)
        {
            DocumentID = documentID;
        }

        public long DocumentID
        {
            // The key string must match the one in the setter, or a written value would not be
            // read back.
            get { return GetValue<long>("DocumentID"); }
            set { SetValue("DocumentID", value); }
        }

        public long RevisionID
        {
            get { return GetValue<long>("RevisionID"); }
            set { SetValue("RevisionID", value); }
        }

        public long RenditionID
        {
            get { return GetValue<long>("RenditionID"); }
            set { SetValue("RenditionID", value); }
        }

        public bool ForceReadOnly
        {
            get { return GetValue<bool>("ForceReadOnly"); }
            set { SetValue("ForceReadOnly", value); }
        }

        public bool IsFullText
        {
            get { return GetValue<bool>("IsFullText"); }
            set { SetValue("IsFullText", value); }
        }

        public bool CanViewDeletedDocument
        {
            get { return GetValue<bool>("CanViewDeletedDocument"); }
            set { SetValue("CanViewDeletedDocument", value); }
        }

        public int TextEncoding
        {
            get { return GetValue<int>("TextEncoding"); }
            set { SetValue("TextEncoding", value); }
        }

        public long XmlStyleSheet
        {
            get { return GetValue<long>("XmlStyleSheet"); }
            set { SetValue("XmlStyleSheet", value); }
        }
    }
}
