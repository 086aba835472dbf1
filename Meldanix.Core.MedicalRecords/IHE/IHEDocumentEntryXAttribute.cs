/*
 * Wraps one stored attribute row of a document entry and exposes its entry ID, attribute ID and
 * value as read-only properties. FromID loads the rows linked to a given entry ID.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public class IHEDocumentEntryXAttribute
    {
        /// <summary>
        /// The original DocumentEntryXAttr class of the Onbase internally generated DocumentEntryXAttr.cs
        /// </summary>
        internal ihedocumententryxattr DocumentEntryXAttribute { get; }

        public IHEDocumentEntryXAttribute(ihedocumententryxattr docXattr)
        {
            // The row is held by reference, not copied.
            DocumentEntryXAttribute = docXattr;
        }

        public long DocumentEntryID
        {
            get
            {
                return DocumentEntryXAttribute.iheregistryobjnum;
            }
        }
        public string AttributeValue
        {
            get { return DocumentEntryXAttribute.iheattributevalue; }
        }
        /// <summary>
        /// IHEDocumentEntry.Equals uses this ID to pair attributes between two entries before
        /// comparing their values.
        /// </summary>
        public long AttributeID
        {
            get
            {
                return DocumentEntryXAttribute.iheattributenum;
            }
        }

        /// <summary>
        /// RetrieveDocumentAttributesAndCode calls this method with the entry's registry object
        /// number.
        /// </summary>
        public static IEnumerable<IHEDocumentEntryXAttribute> FromID(IDataAccessRoot root, long ID)
        {
            return root.DocumentEntryXAttributeDataAccess.FromID(ID);
        }
    }
}
