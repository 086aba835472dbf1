using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Common.DataCapture.Interface;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Contains the properties of a single AI form field.
    /// </summary>
    public sealed class AIFormField : CoreDataObjectContainerDataSourceBased<Schema.zoneformfields>, IDataIndexedById, IAIFormField
    {
        /// <summary>
        /// Form fields are loaded per session, not per data source, because the data access object
        /// is built from the session.
        /// </summary>
        private static SessionLoader<AIFormFieldList> _sessionLoader = new SessionLoader<AIFormFieldList>(loadSession);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        private static AIFormFieldList loadSession(Session session)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(session);
            return dataAccess.GetAllAIFormFields();
        }

        public static AIFormFieldList GetFormFieldsByFormID(Session session, long formId)
        {
            // The full list of form fields is cached for the session under AIFormFields. Only the
            // filtered copy below is returned to the caller.
            AIFormFieldList allFormFields = CoreUtility.GetSessionCollection<AIFormFieldList>(session, _sessionLoader, CacheKey.AIFormFields);

            // A new list is returned, so callers may change it without touching the session cache.
            // An unknown form ID gives an empty list.
            AIFormFieldList formFields = new AIFormFieldList();
            formFields.AddRange(allFormFields.FindAll(x => x.FormID == formId));

            return formFields;
        }

        #endregion

        /// <summary>
        /// The ID of the form field.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.zoneformfieldnum; }
            set { this.dataObject.zoneformfieldnum = value; }
        }
        
        /// <summary>
        /// The ID of the form.
        /// </summary>
        public long FormID
        {
            get { return this.dataObject.zoneocrformnum; }
            set { this.dataObject.zoneocrformnum = value; }
        }
        
        /// <summary>
        /// The OCR page ID.
        /// </summary>
        public long FieldPageID
        {
            get { return this.dataObject.itempagenum; }
            set { this.dataObject.itempagenum = value; }
        }
        
        /// <summary>
        /// The keyword type ID of the form field, or -1 if there is no form field.
        /// </summary>
        public long KeywordTypeID
        {
            // -1 means there is no keyword type for this field. Check for it before looking the
            // keyword type up.
            get { return this.dataObject.keytypenum; }
            set { this.dataObject.keytypenum = value; }
        }
        
        /// <summary>
        /// The left coordinate of the field location on the page as measured from the left edge of the page.
        /// </summary>
        public long FieldLeft
        {
            get { return this.dataObject.zoneleft; }
            set { this.dataObject.zoneleft = value; }
        }
        
        /// <summary>
        /// The top coordinate of the location of the field on the page as measured from the top edge of the page.
        /// </summary>
        public long FieldTop
        {
            get { return this.dataObject.zonetop; }
            set { this.dataObject.zonetop = value; }
        }
        
        /// <summary>
        /// The right coordinate of the field location.
        /// </summary>
        public long FieldRight
        {
            get { return this.dataObject.zoneright; }
            set { this.dataObject.zoneright = value; }
        }
        
        /// <summary>
        /// The bottom coordinate of the field location.
        /// </summary>
        public long FieldBottom
        {
            get { return this.dataObject.zonebottom; }
            set { this.dataObject.zonebottom = value; }
        }
        
        /// <summary>
        /// The regular expression that matches the OCR text found.
        /// </summary>
        public string MatchRegEx
        {
            // Applied together with NegativeRegEx and TrashRegEx. All three are stored here as
            // plain pattern strings.
            get { return this.dataObject.matchexpression; }
            set { this.dataObject.matchexpression = value; }
        }
        
        /// <summary>
        /// The group ID of the form field.
        /// </summary>
        public long GroupID
        {
            get { return this.dataObject.groupid; }
            set { this.dataObject.groupid = value; }
        }
        
        /// <summary>
        /// The virtual basic script ID.
        /// </summary>
        // [DB Constraint] smallint
        public long VBScriptID
        {
            get { return this.dataObject.vbscriptnum; }
            set { this.dataObject.vbscriptnum = value; }
        }
        
        /// <summary>
        /// The globally unique identifier for this data.
        /// </summary>
        public string GUID
        {
            get { return this.dataObject.aggregateguid; }
            set { this.dataObject.aggregateguid = value; }
        }
        
        /// <summary>
        /// The regular expression that must not match the OCR text found.
        /// </summary>
        public string NegativeRegEx
        {
            get { return this.dataObject.negexpression; }
            set { this.dataObject.negexpression = value; }
        }
        
        /// <summary>
        /// The regular expression to remove from the value found before saving the data.
        /// </summary>
        public string TrashRegEx
        {
            // The matched text is removed before the value is saved, not used to accept or reject
            // the value.
            get { return this.dataObject.trashexpression; }
            set { this.dataObject.trashexpression = value; }
        }
        
        /// <summary>
        /// The sequence number of the field.
        /// </summary>
        // [DB Constraint] smallint
        public long SequenceID
        {
            // The column is a smallint, so values outside its range fail on save.
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }
        
        /// <summary>
        /// The name of the field group or null if not assigned to a group.
        /// </summary>
        public string FieldGroupName
        {
            // Null means the field is in no group, so check for null before using it as a name.
            get { return this.dataObject.zonegroupname; }
            set { this.dataObject.zonegroupname = value; }
        }
        
        /// <summary>
        /// The name of the keyword type set or null if not assigned to a set.
        /// </summary>
        public string KeywordTypeSetName
        {
            // Null means the field belongs to no keyword type set.
            get { return this.dataObject.keysetname; }
            set { this.dataObject.keysetname = value; }
        }
    }
} //Meldanix.Core
