using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Meldanix.Common.Scanning;
using Meldanix.Localization;
using Meldanix.Common.Capture.XMLImport;

namespace Meldanix.Common
{
	/// <summary>
	/// Describes a configuration used for importing XML into OnBase
	/// </summary>
	[DataContract]
	public class ImportXMLConfiguration : ConfigurationBase
	{
		#region Properties

        /// <summary>
        /// Unique ID of the mapping
        /// </summary>
        [DataMember]
		public System.Guid UniqueMappingID
		{
			// These auto-properties bypass SetProperty, so changing them raises no
			// PropertyChanging or PropertyChanged events.
			get;
			set;
		}

		/// <summary>
		/// Name of the mapping
		/// </summary>
		[DataMember]
		public string MappingName
		{
			get;
			set;
		}

		/// <summary>
		/// Location on disk that the xml gets placed to be imported
		/// </summary>
		[DataMember]
		public string PollingLocation
		{
			get;
			set;
		}

		/// <summary>
		/// Node containing classification information from WIP
		/// </summary>
		[DataMember]
		public string ClassificationNodeName
		{
			get;
			set;
		}

		/// <summary>
		/// Node containing unique ID of WIP
		/// </summary>
		[DataMember]
		public string UniqueIDNodePath
		{
			get;
			set;
		}

        /// <summary>
        /// Custom Value of UniqueIDNode
        /// </summary>
        [DataMember]
        public long UniqueIDNodeValue
        {
            get;
            set;
        }

		/// <summary>
		/// Acutal File content
		/// </summary>
		[DataMember]
		public string FileNodeName
		{
			get;
			set;
		}


        /// <summary>
        /// Move the results of this integration?
        /// </summary>
        [DataMember]
        public bool MoveResults
        {
            get;
            set;
        }

        /// <summary>
        /// results location for the XML generated
        /// </summary>
        [DataMember]
        public string MovePath
        {
            get;
            set;
        }

        /// <summary>
        /// Attempt to transition the associated Onbase document
        /// from a workqueue
        /// </summary>
        [DataMember]
        public bool TransitionOnComplete
        {
            get;
            set;
        }

        /// <summary>
        /// Generate verification reports?
        /// </summary>
        [DataMember]
        public bool GenerateVerificationReports
        {
            get;
            set;
        }

        /// <summary>
        /// Node containing classification information
        /// </summary>
        [DataMember]
        public string ClassificationNode
        {
            get;
            set;
        }

        /// <summary>
        /// Add an XML rendition?
        /// </summary>
        [DataMember]
        public bool AddXMLRendition
        {
            get;
            set;
        }

        /// <summary>
        /// Instruct the Job to name an import IIX node containing
        /// the invoice date.
        /// </summary>
        [DataMember]
        public string InvoiceDateNode
        {
            get;
            set;
        }

        /// <summary>
        /// Instruct the job to set the date an imported document was entered
        /// into the system and return value should this be set?
        /// </summary>
        [DataMember]
        public bool IsInvoiceToDocumentDateSet
        {
            get;
            set;
        }

        /// <summary>
        /// Check for other IIX files in the import folder and process them
        /// </summary>
        [DataMember]
        public bool ImportPolling
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the type of integrations.
        /// </summary>
        [DataMember]
        public int IntegrationType
        {
            get;
            set;
        }

        /// <summary>
        /// Enumeration of the document classification candidates for this XML configuration.
        /// </summary>
        public List<MappingCandidate> DocClassCandidates
        {
            // This property has no [DataMember], so it is not serialized and is null after
            // deserialization. The same holds for DocumentTypeCandidates.
            get;
            set;
        }

        /// <summary>
        /// Enumeration of the document classification mappings for this XML configuration.
        /// </summary>
        [DataMember]
        public List<XMLClassificationMapping> DocumentTypeXMLClassifications
        {
            get;
            set;
        }

        /// <summary>
        /// Enumeration of the document type candidates for this XML configuration.
        /// </summary>
		public List<MappingCandidate> DocumentTypeCandidates
        {
            get;
            set;
        }

        /// <summary>
        /// Enumeration of the group classification mappings for this XML configuration.
        /// </summary>
        [DataMember]
        public List<XMLClassificationMapping> GroupXMLMapClassifications
        {
            get;
            set;
        }


        /// <summary>
        /// Returns true if the integration is a generic integration
        /// </summary>
        public bool IsGeneric
        {
            get
            {
                // Only the values 1 and 2 count as generic. Any other value, including the default
                // 0, does not.
                return (IntegrationType == 1 || IntegrationType == 2);
            }
        }

		/// <summary>
		/// Imported classifications for the document types
		/// When the WIP is being imported.
		/// </summary>
		public List<XMLClassificationMapping> DocumentClassificationMappings
		{
			get
			{
				var documentClassifications = this.DocumentTypeXMLClassifications;

				if (documentClassifications == null)
					return null;

				// Each call builds a new list that drops null mappings and those without
				// classification nodes. It returns null when the source is null and an empty list
				// when nothing qualifies.
				return documentClassifications.Where(mapping => mapping != null && mapping.ClassificationNodes != null && mapping.ClassificationNodes.Count > 0).ToList();
			}
		}

        /// <summary>
        /// Archive or Delete results of XML Import?
        /// </summary>
        [DataMember]
        public bool DeleteResults { get; set; } = true;
        #endregion

        #region constructors

		/// <summary>
		/// The DeleteResults = true initializer runs only through this constructor.
		/// DataContractSerializer skips constructors, so a payload without DeleteResults gives
		/// false.
		/// </summary>
		public ImportXMLConfiguration()
		{
		}

		#endregion
	}
}
