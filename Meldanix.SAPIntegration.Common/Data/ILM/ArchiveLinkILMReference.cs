using System;
using System.Text;
using System.Reflection;

namespace Meldanix.SAPIntegration.Common.Data.ILM
{
    /// <summary>
    /// Plain string holder for ILM retention and legal-hold metadata. No field is parsed or
    /// validated, so dates stay in whatever text format the caller supplies.
    /// </summary>
    public class ArchiveLinkILMReference
    {
        private string _al_obj_id;
        private string _al_table;
        private string _al_obj_type;
        private string _al_crep_id;
        private string _al_doc_type;
        private string _al_store_date;
        private string _al_doc_class;
        private string _al_mime_type;
        private string _al_doc_id;
        private string _al_sid;
        private string _compulsory_destruction_date;
        private string _expiration_date;
        private string _start_of_retention;
        private string _legal_hold;
        private string _legalHoldCaseId;
        private string _origin;
        private string _resourceName;

        /// <summary>
        /// Archive ID (content repository ID) under which the object is stored.
        /// </summary>
        public string al_obj_id
        {
            get { return this._al_obj_id; }
            set { this._al_obj_id = value; }
        }

        /// <summary>
        /// Archivelink table (SAP table) in the application system 
        /// containing information relating to the object to which the Object (ILM) was assigned.
        /// </summary>
        public string al_table
        {
            get { return this._al_table; }
            set { this._al_table = value; }
        }

        /// <summary>
        /// Document type (internal SAP object identifier, e.g. doc type, form ID, etc.)
        /// in the application system containing information relating to the object
        /// to which the Object (ILM) was assigned.
        /// </summary>
        public string al_obj_type
        {
            get { return this._al_obj_type; }
            set { this._al_obj_type = value; }
        }

        /// <summary>
        /// Content repository ID under which the object is stored
        /// </summary>
        public string al_crep_id 
        {
            get { return this._al_crep_id; }
            set { this._al_crep_id = value; }
        }

        /// <summary>
        /// Document type of the stored document
        /// </summary>
        public string al_doc_type
        {
            get { return this._al_doc_type; }
            set { this._al_doc_type = value; }
        }

        /// <summary>
        /// Storage date of the stored object within the content repository
        /// </summary>
        public string al_store_date
        {
            get { return this._al_store_date; }
            set { this._al_store_date = value; }
        }

        /// <summary>
        /// Document class of the stored document
        /// </summary>
        public string al_doc_class
        {
            get { return this._al_doc_class; }
            set { this._al_doc_class = value; }
        }

        /// <summary>
        /// MIME type that describes the attached document type
        /// </summary>
        public string al_mime_type
        {
            get { return this._al_mime_type; }
            set { this._al_mime_type = value; }
        }

        /// <summary>
        /// ID of the document (AS ID of a document already in the SAP application system)
        /// </summary>
        public string al_doc_id
        {
            get { return this._al_doc_id; }
            set { this._al_doc_id = value; }
        }

        /// <summary>
        /// The ID of supporting system (for example the client in which the document was created)
        /// </summary>
        public string al_sid
        {
            get { return this._al_sid; }
            set { this._al_sid = value; }
        }

        /// <summary>
        /// Date when the retentionnperiod has run out.
        /// </summary>
        public string compulsory_destruction_date
        {
            get { return this._compulsory_destruction_date; }
            set { this._compulsory_destruction_date = value; }
        }

        /// <summary>
        /// Last day of the rentention period, when the data can no longer
        /// be used by the application.
        /// </summary>
        public string expiration_date
        {
            get { return this._expiration_date; }
            set { this._expiration_date = value; }
        }

        /// <summary>
        /// Preactive, beginning of the retention period.
        /// </summary>
        public string start_of_retention
        {
            get { return this._start_of_retention; }
            set { this._start_of_retention = value; }
        }

        /// <summary>
        /// Legal hold
        /// </summary>
        public string legal_hold
        {
            get { return this._legal_hold; }
            set { this._legal_hold = value; }
        }

        /// <summary>
        /// Origin
        /// </summary>
        public string origin
        {
            get { return this._origin; }
            set { this._origin = value; }
        }

        /// <summary>
        /// Legal hold Case ID
        /// </summary>
        public string legalHoldCaseId
        {
            get { return this._legalHoldCaseId; }
            set { this._legalHoldCaseId = value; }
        }

        /// <summary>
        /// Resource Name
        /// </summary>
        public string resourceName
        {
            get { return this._resourceName; }
            set { this._resourceName = value; }
        }
        /// <summary>
        /// Lists every public property through reflection, one line per property, with null shown
        /// as "(null)". A new property appears in the output automatically.
        /// </summary>
        public override string ToString()
        {
            PropertyInfo[] propertyList = GetType().GetProperties();

            var sb = new StringBuilder();
            foreach (var prop in propertyList)
            {
                var val = prop.GetValue(this, null) ?? "(null)";

                sb.AppendLine(
                    "=== Property.Name '" + prop.Name + "' : " + val.ToString() + " ===");
            }

            return (sb.ToString());
        }
    } // class ArchiveLinkILMReference
}
