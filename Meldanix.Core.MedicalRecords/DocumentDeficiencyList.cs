/*
 * Holds document deficiencies and keeps one entry per deficiency ID, preferring an entry whose
 * page number agrees with its item page. The filter methods copy matching entries into a new list
 * through that same Add, so the de-duplication rule also holds in filtered results. GetAsXml turns
 * the list into a DeficiencyCollection XML string. It first loads every referenced document in one
 * batch through GetDocuments, which uses the list's Session. That session must therefore be set
 * before XML is built.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using System.Xml;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// A data object list containing DocumentDeficiency objects.
    /// </summary>
    /// <nav>products,medical_records,med_rec_session,med_rec_object</nav>
    public class DocumentDeficiencyList : DataObjectList<DocumentDeficiency>, ICoreSessionState
    {
        #region Member Variables

        /// <summary>
        /// Backing store for both Session and SessionObject, which read and write the same field.
        /// </summary>
        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// <nav>exclude</nav>
        /// </summary>
        public DocumentDeficiencyList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentDeficiencyList"></see> class.
        /// </summary>
        public DocumentDeficiencyList(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// <nav>exclude</nav>
        /// </summary>
        /// <param name="documentDeficiencyList">A document deficiency list to initialize the object.</param>
        public DocumentDeficiencyList(List<DocumentDeficiency> documentDeficiencyList)
            : base(documentDeficiencyList)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The session for the list.
        /// </summary>
        /// <nav>exclude</nav>
        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// <nav>exclude</nav>
        /// </summary>
        public object SessionObject
        {
            get { return _session; }
            // The 'as' cast means that assigning anything other than a Session leaves the field
            // null rather than throwing.
            set { _session = value as Session; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// <nav>exclude</nav>
        /// </summary>
        public override void Add(DocumentDeficiency item)
        {
            // Duplicates are detected by deficiency ID. Of two entries with the same ID, only one
            // is ever kept.
            DocumentDeficiency foundItem = Find(item.ID);
            if (foundItem == null)
            {
                base.Add(item);
                return;
            }
            
            // Item already exists in the collection, see if its page number is outdated
            if (foundItem.PageNumber != foundItem.ItemPageNum + 1 && item.PageNumber == item.ItemPageNum + 1)
            {
                base.Remove(foundItem);
                base.Add(item);
            }
        }

        /// <summary>
        /// Filters the documents on the basis of their Type
        /// </summary>
        /// <param name="filterType">The filters.</param>
        public DocumentDeficiencyList FilterByType(DeficiencyFilterType filterType)
        {
            return FilterByType(filterType, false);
        }

        /// <summary>
        /// Filters the by type.
        /// </summary>
        /// <param name="filterType">Type of the filter.</param>
        /// <param name="exclude">if set to <c>true</c> [exclude].</param>
        public DocumentDeficiencyList FilterByType(DeficiencyFilterType filterType, bool exclude)
        {
            // The result is built with the parameterless constructor, so its Session is unset.
            // Entries go through the overridden Add.
            DocumentDeficiencyList dlist = new DocumentDeficiencyList();

            foreach (DocumentDeficiency dDef in this)
            {
                switch (filterType)
                {
                    case DeficiencyFilterType.PhysicianQuery:
                        // Physician queries match here. exclude false keeps queries and exclude
                        // true keeps non-queries.
                        if (exclude != dDef.IsPhysicianQuery)
                        {
                            dlist.Add(dDef);
                        }
                        break;
                    case DeficiencyFilterType.UnknownDeficiency:
                        // Physician queries are never kept by this case. Among the rest, exclude
                        // false keeps Type Undefined and exclude true keeps any defined type.
                        if (!dDef.IsPhysicianQuery && (exclude == (DeficiencyType.Undefined != dDef.Type)))
                        {
                            dlist.Add(dDef);
                        }
                        break;
                    case DeficiencyFilterType.ProcedureReportNeeded:
                        // Matches ProcedureReport and TrustedProcedureReport.
                        if (exclude == ((dDef.Type != DeficiencyType.ProcedureReport) && (dDef.Type != DeficiencyType.TrustedProcedureReport)))
                        {
                            dlist.Add(dDef);
                        }
                        break;
                    case DeficiencyFilterType.AllReports:
                        // Same as ProcedureReportNeeded but also matches ReportNeeded.
                        if (exclude == ((dDef.Type != DeficiencyType.ProcedureReport) && (dDef.Type != DeficiencyType.TrustedProcedureReport) && (dDef.Type != DeficiencyType.ReportNeeded)))
                        {
                            dlist.Add(dDef);
                        }
                        break;
                    default:
                        // Any other filter is compared to the deficiency type by integer value.
                        // This relies on the two enums sharing numbers for these members.
                        if (exclude == ((int)dDef.Type != (int)filterType))
                        {
                            dlist.Add(dDef);
                        }
                        break;
                }
            }
            return dlist;
        }

        /// <summary>
        /// Filters the by document type ID.
        /// </summary>
        /// <param name="documentTypeID">The document type ID.</param>
        public DocumentDeficiencyList FilterByDocumentTypeID(long documentTypeID)
        {
            return FilterByDocumentTypeID(documentTypeID, false);
        }

        /// <summary>
        /// Filters the by document type ID.
        /// </summary>
        /// <param name="documentTypeID">The document type ID.</param>
        /// <param name="exclude">if set to <c>true</c> [exclude].</param>
        public DocumentDeficiencyList FilterByDocumentTypeID(long documentTypeID, bool exclude)
        {
            DocumentDeficiencyList dlist = new DocumentDeficiencyList();

            foreach (DocumentDeficiency dDef in this)
            {
                // Same exclude convention as FilterByType. exclude false keeps entries whose
                // DocumentTypeID equals the argument.
                if (exclude == (dDef.DocumentTypeID != documentTypeID))
                {
                    dlist.Add(dDef);
                }
            }
            return dlist;
        }

        /// <summary>
        /// Finds the for chart ID.
        /// </summary>
        /// <param name="chartID">The chart ID.</param>
        public DocumentDeficiency FindForChartID(long chartID)
        {
            // Returns the first entry whose ChartID matches, by list order.
            return Find(delegate(DocumentDeficiency dd)
            {
                return (dd.ChartID == chartID);
            });
        }

        /// <summary>
        /// Gets as XML.
        /// </summary>
        public string GetAsXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlNode rootElement = doc.CreateElement("DeficiencyCollection");
            doc.AppendChild(rootElement);

            // go get all the docs that go with these deficiencies.
            MedicalRecordsDocumentList docs = GetDocuments();

            // for each deficiency in the collection, write it out to xml
            for (int i = 0; i < Count; i++)
            {
                var currDef = this[i];
                var currDoc = docs.Find(currDef.DocumentID);

                XmlNode deficiencyNode = doc.CreateElement("DocumentDeficiency");
                appendChildToNode(doc, deficiencyNode, "DeficiencyID", System.Convert.ToString(currDef.ID));
                // Free-text fields are wrapped in CDATA sections, while IDs and the status go in
                // as escaped inner text.
                appendChildToNode(doc, deficiencyNode, "DeficiencyType", doc.CreateCDataSection(currDef.TypeAbbreviation));
                appendChildToNode(doc, deficiencyNode, "Status", currDef.StatusAbbreviation);
                appendChildToNode(doc, deficiencyNode, "DeficiencyMessage", doc.CreateCDataSection(currDef.DeficiencyMessage));
                appendChildToNode(doc, deficiencyNode, "DocumentID", System.Convert.ToString(currDef.DocumentID));
                appendChildToNode(doc, deficiencyNode, "DocumentName", doc.CreateCDataSection(currDoc.Name));
                appendChildToNode(doc, deficiencyNode, "DocumentType", doc.CreateCDataSection(currDoc.DocumentTypeName));
                appendChildToNode(doc, deficiencyNode, "NoteID", System.Convert.ToString(currDef.NoteID));
                // Convert.ToString formats the date with the current culture.
                appendChildToNode(doc, deficiencyNode, "DateAdded", System.Convert.ToString(currDef.DateAdded));

                appendChildToNode(doc, deficiencyNode, "ChartID", System.Convert.ToString(currDef.ChartID));
                appendChildToNode(doc, deficiencyNode, "PhysicianAssignedID", System.Convert.ToString(currDef.PhysicianAssignedID));
                appendChildToNode(doc, deficiencyNode, "DelinquencyLevel", System.Convert.ToString(currDef.DelinquencyLevel));
                appendChildToNode(doc, deficiencyNode, "FacilityID", System.Convert.ToString(currDef.FacilityID));

                rootElement.AppendChild(deficiencyNode);
            }
            // For an empty list the result is only the empty root element.
            return doc.InnerXml;
        }

        #endregion

        #region Private Methods

        private MedicalRecordsDocumentList GetDocuments()
        {
            // IDs are taken in list order, so deficiencies sharing a document repeat its ID in the
            // array.
            long[] docIds = new long[Count];

            // Load up the docIDs array
            for (int i = 0; i < Count; i++)
            {
                docIds[i] = this[i].DocumentID;
            }

            // Needs Session to be set, which lists built by the filter methods or the
            // parameterless constructor do not have.
            DocumentDataAccess da = new DocumentDataAccess(Session);
            return da.GetDocuments(docIds);
        }

        
        /// <summary>
        /// Sets InnerText, so XML special characters in the value are escaped.
        /// </summary>
        static private void appendChildToNode(XmlDocument document, XmlNode node, string name, string value)
        {
            XmlNode newNode = document.CreateElement(name);
            newNode.InnerText = value;
            node.AppendChild(newNode);
        }

        /// <summary>
        /// Wraps a prebuilt node, such as a CDATA section, inside a new element named name.
        /// </summary>
        static private void appendChildToNode(XmlDocument document, XmlNode node, string name, XmlNode child)
        {
            XmlNode newNode = document.CreateElement(name);
            newNode.AppendChild(child);

            node.AppendChild(newNode);
        }

        #endregion
    }
}
