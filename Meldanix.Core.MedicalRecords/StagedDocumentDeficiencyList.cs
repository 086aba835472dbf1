/*
 * A list of staged document deficiencies that ignores any item whose ID is already present and
 * keeps a Session for data access. The same _session field is exposed through both Session and the
 * untyped SessionObject. Private helpers load the documents the entries point to and build XML
 * elements.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using System.Xml;

using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare;
using FenteLor;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Logging;
using Meldanix.Services.Common;

namespace Meldanix.Core.MedicalRecords
{
    #region Staged Document Deficiency List

    public class StagedDocumentDeficiencyList : DataObjectList<StagedDocumentDeficiency>, ICoreSessionState
    {
        private Session _session;

        #region Constructor

        public StagedDocumentDeficiencyList()
            : base()
        { }

        public StagedDocumentDeficiencyList(Session session)
        {
            Session = session;
        }

        public StagedDocumentDeficiencyList(List<StagedDocumentDeficiency> documentDeficiencyList)
            : base(documentDeficiencyList)
        { }

        #endregion

        #region Properties

        public Session Session
        {
            get
            {
                return _session;
            }
            set
            {
                _session = value;
            }
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Adding an item whose ID Find already locates does nothing, with no error, so each ID
        /// appears at most once.
        /// </summary>
        public override void Add(StagedDocumentDeficiency item)
        {
            if (Find(item.ID) == null)
            {
                base.Add(item);
            }
        }

        #endregion

        #region Private Methods

        private MedicalRecordsDocumentList GetDocuments()
        {
            // Holds one DocumentID per entry in list order, and repeats are kept: entries pointing
            // at documents 5, 5 and 9 give {5, 5, 9}.
            long[] docIDs = new long[this.Count];

            for (int i = 0; i < this.Count; i++)
            {
                docIDs[i] = this[i].DocumentID;
            }
            // Relies on Session having been set through the constructor or one of the two
            // properties.
            DocumentDataAccess dda = new DocumentDataAccess(Session);
            return dda.GetDocuments(docIDs);
        }

        private static void appendChildToNode(XmlDocument document, XmlNode node, string name, string value)
        {
            // Creates an element with the given name and text and appends it as the last child of
            // node.
            XmlNode newElement = document.CreateElement(name);
            newElement.InnerText = value;

            node.AppendChild(newElement);
        }

        private static void appendChildToNode(XmlDocument document, XmlNode node, string name, XmlNode child)
        {
            // Wraps the given child in a new element with the given name instead of setting text.
            XmlNode newElement = document.CreateElement(name);
            newElement.AppendChild(child);

            node.AppendChild(newElement);
        }

        #endregion

        #endregion


        #region ISessionState Members

        public object SessionObject
        {
            get { return _session; }
            // Because of the "as" cast, a value that is not a Session clears the session instead
            // of throwing.
            set { _session = value as Session; }
        }

        #endregion
    }
    #endregion
}
