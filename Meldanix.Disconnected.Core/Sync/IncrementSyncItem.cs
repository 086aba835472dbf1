/*
 * Describes one document in an incremental sync: its ID, version, document type and the IDs it
 * cross-references. All of these are held as properties of the underlying Element, so the item can
 * be carried as element data. One constructor adopts an existing element's properties; the other
 * fills them from plain values.
 */
using System;
using System.Collections.Generic;

using Meldanix.Types;

namespace Meldanix.Disconnected.Core.Sync
{
    public sealed class IncrementSyncItem : Element
    {
        public IncrementSyncItem(Element element)
        {
            // Takes the given element's Properties as they are, so the typed getters below read
            // whatever that element held.
            Properties = element.Properties;
        }

        public IncrementSyncItem(long docId, long version, long docType, IEnumerable<long> xRefs)
        {
            DocumentID = docId;
            Version = version;
            CrossReferences = xRefs;
            DocumentTypeID = docType;
        }

        public long DocumentTypeID
        {
            get { return Convert.ToInt64(GetProperty("DocumentTypeID")); }
            set { SetProperty("DocumentTypeID", value); }
        }

        public long DocumentID
        {
            get { return Convert.ToInt64(GetProperty("DocumentID")); }
            set { SetProperty("DocumentID", value); }
        }

        public long Version
        {
            get { return Convert.ToInt64(GetProperty("Version")); }
            set { SetProperty("Version", value); }
        }

        public IEnumerable<long> CrossReferences
        {
            get
            {
                // Runs lazily, each time the sequence is enumerated, reading the "ID" entry of
                // every child element as a long.
                foreach (Element crossReference in GetProperty("CrossReferences") as ElementList)
                {
                    yield return Convert.ToInt64(crossReference["ID"]);
                }
            }
            set
            {
                // Builds a fresh child list with one "CrossReference" element per ID and replaces
                // any earlier list. For example, {5, 9} yields two elements whose ID entries are 5
                // and 9.
                ElementList crossReferences = new ElementList("CrossReference");
                crossReferences.IsChild = true;
                foreach (long xRef in value)
                {
                    Element crossReferenceElement = new Element("CrossReference");
                    crossReferenceElement["ID"] = xRef;
                    crossReferences.Add(crossReferenceElement);
                }
                SetProperty("CrossReferences", crossReferences);
            }
        }
    }
}
