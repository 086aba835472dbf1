using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Common.DataCapture.Interface;
using Meldanix.Core.Data;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Contains the properties of a single AI form sub field
    /// </summary>
    public class AIFormSubField : CoreDataObjectContainerDataSourceBased<Schema.zoneformsubfield>, IAIFormSubField
    {
        /// <summary>
        /// Sub-fields of every form field in the data source are loaded together. The class is not
        /// sealed, unlike its neighbours.
        /// </summary>
        private static DatasourceLoader<AIFormSubFieldList> _datasourceLoader = new DatasourceLoader<AIFormSubFieldList>(loadDatasource);
        
        #region ========= UTILITY (STATIC) METHODS ==========

        private static AIFormSubFieldList loadDatasource(string datasourceName)
        {
            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);
            return dataAccess.GetAllAIFormSubFields();
        }

        public static AIFormSubFieldList GetFormSubFieldsByFormFieldID(string datasourceName, long formFieldId)
        {
            // Reads the full cached collection, even though the variable name suggests a filtered
            // one.
            AIFormSubFieldList allFormSubFieldsByFormFieldID = CoreUtility.GetDatasourceCollection<AIFormSubFieldList>(datasourceName, _datasourceLoader, CacheKey.AIFormSubFields);

            // The filtered copy is separate from the cache. A form field with no sub-fields gives
            // an empty list.
            AIFormSubFieldList formSubFieldsByFormFieldID = new AIFormSubFieldList();
            formSubFieldsByFormFieldID.AddRange(allFormSubFieldsByFormFieldID.FindAll(x => x.FormFieldID == formFieldId));

            return formSubFieldsByFormFieldID;
        }

        #endregion

        #region ========== [Public] METHODS ==========

        /// <summary>
        /// The ID of the form field.
        /// </summary>
        public long FormFieldID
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
        /// The sequence number of the field.
        /// </summary>
        /// This is the firing order for multiple subfield searches. It should start with the subfield type that is most likely to appear at the top of the designated region (address, account number, etc.) because each search should occur below the previous found item.
        public long SequenceID
        {
            // Sub-fields are searched in this order, and each search begins below the item found
            // before it. A wrong order can make later sub-fields fail to match.
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }

        /// <summary>
        /// The keyword type ID of the form field, or -1 if there is no form field.
        /// </summary>
        public long KeywordTypeID
        {
            // -1 means there is no keyword type.
            get { return this.dataObject.keytypenum; }
            set { this.dataObject.keytypenum = value; }
        }

        /// <summary>
        /// The regular expression that matches the OCR text found.
        /// </summary>
        public string MatchRegEx
        {
            get { return this.dataObject.matchexpression; }
            set { this.dataObject.matchexpression = value; }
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
        /// The globally unique identifier for this data.
        /// </summary>
        public string GUID
        {
            get { return this.dataObject.aggregateguid; }
            set { this.dataObject.aggregateguid = value; }
        }

        /// <summary>
        /// The suspect level of the subfield.
        /// </summary>
        public long SuspectLevel
        {
            // The suspect level set for this one sub-field. The form has its own SuspectLevel.
            get { return this.dataObject.suspectlevel; }
            set { this.dataObject.suspectlevel = value; }
        }

        #endregion
        
    }
} //Meldanix.Core
