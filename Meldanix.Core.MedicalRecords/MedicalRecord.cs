/*
 * Wraps a medical record row, and optionally its master patient index row, as patient
 * demographics, identifiers and address fields. It also offers static lookups by ID, medical
 * record number, assigning authority, master patient index and document. Lookups by number
 * upper-case their input when the data source enables case-insensitive chart fields, then hand off
 * to MedicalRecordIdentifier or MedicalIdentifierBase. Instance helpers read a named column as a
 * display string, say which chart metadata types can be autofilled, and add the assigning
 * authority's description to the record number, which needs Session to be set.
 */
using Meldanix;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Summary description for MedicalRecord.
	/// </summary>
	public class MedicalRecord : CoreDataObjectContainerSessionBased< medrec >, IDataIndexed, IMedicalKeyset, IMedicalRecord
	{
		/// <summary>
		/// Master patient index row. Only the internal constructor that takes it sets this field,
		/// and PatientDeceasedDate and RaceID read from it.
		/// </summary>
		private mstrptindex _masterPatientIndexDataObject;

		public MedicalRecord() : base()
		{
		}

		public MedicalRecord( Session session )
		{
			this.Session = session;
		}

		internal MedicalRecord( Session session, medrec dataObject )
		{
			this.dataObject = dataObject;
			this.Session = session;
		}

		/// <summary>
		/// This overload sets Session, so members that use Session, such as
		/// MedicalRecordNumberWithAssigningAuthorityDescription, can use it.
		/// </summary>
		internal MedicalRecord( Session session, medrec dataObject, mstrptindex masterPatientIndexDataObject )
		{
			this.dataObject = dataObject;
			this.Session = session;
			_masterPatientIndexDataObject = masterPatientIndexDataObject;
		}
  
		public string Address1
		{
			get
			{
				return dataObject.address1;
			}
			set
			{
				dataObject.address1 = value;
			}
		}
 		
		public string Address2
		{
			get
			{
				return dataObject.address2;
			}
			set
			{
				dataObject.address2 = value;
			}
		}
 		
		public string Address3
		{
			get
			{
				return dataObject.address3;
			}
			set
			{
				dataObject.address3 = value;
			}
		}
 		
		public string Birthplace
		{
			get
			{
				return dataObject.birthplace;
			}
			set
			{
				dataObject.birthplace = value;
			}
		}
 		
		public string City
		{
			get
			{
				return dataObject.city;
			}
			set
			{
				dataObject.city = value;
			}
		}
 		
		public string ContactName
		{
			get
			{
				return dataObject.mrcontactname;
			}
			set
			{
				dataObject.mrcontactname = value;
			}
		}
 		
		public long FacilityID
		{
			get
			{
				return dataObject.facilitynum;
			}
			set
			{
				dataObject.facilitynum = value;
			}
		}
 		
		public string HomePhone
		{
			get
			{
				return dataObject.homephone;
			}
			set
			{
				dataObject.homephone = value;
			}
		}
 		
		/// <summary>
		/// Unique ID for this record
		/// </summary>
		public long ID
		{
			get
			{
				return dataObject.mrnum;
			}
			set
			{
				dataObject.mrnum = value;
			}
		}
 		
		/// <summary>
		/// This field is used to link a set of medical records
		/// which have the same patient identification attributes
		/// for auto-fill.
		/// </summary>
		public long MasterPatientIndexID
		{
			get
			{
				return dataObject.mpinum;
			}
			set
			{
				dataObject.mpinum = value;
			}
		}
 		
		[Obsolete("Using MedicalRecord.MasterPatientIndexNumber can lead to false positive results when using Assigning Authority.  Use MasterPatientIndex.MasterPatientIndexNumber instead.")]
		public string MasterPatientIndexNumber
		{
			get
			{
				return dataObject.mpinumber;
			}
			set
			{
				dataObject.mpinumber = value;
			}
		}
 		
		public string MedicalRecordNumber
		{
			get
			{
				return dataObject.medrecnumber;
			}
			set
			{
				dataObject.medrecnumber = value;
			}
	    }

		public string MedicalRecordNumberWithAssigningAuthorityDescription
        {
			get
            {
				// Session must be set, because the data source name comes from it; for example,
				// number 12345 with no assigning authority code gives just 12345.
				return FormatMedicalRecordNumberWithAssigningAuthorityDescription(Session.DataSourceName, MedicalRecordNumber, AssigningAuthorityCode);
            }
        }
	

		/// <summary>
		/// Maps to the same mrnum column as ID, so setting either one changes both.
		/// </summary>
		public long MedicalRecordNumberID
		{
			get
			{
				return dataObject.mrnum;
			}
			set
			{
				dataObject.mrnum = value;
			}
		}

		public string Name
		{
			get
			{
				// Always empty; no name column is mapped for this record.
				return String.Empty;
			}
		}
        
		public DateTime PatientDOB
		{
			get
			{
				return dataObject.ptdob;
			}
			set
			{
				dataObject.ptdob = value;
			}
		}

		public DateTime PatientDeceasedDate
		{
			get
			{
				// Reads the master patient index row, not the record row.
				return _masterPatientIndexDataObject.ptdeceaseddate;
			}
		}
 		
		public string PatientFirstName
		{
			get
			{
				return dataObject.ptfirstname;
			}
			set
			{
				dataObject.ptfirstname = value;
			}
		}
 		
		public long PatientGender
		{
			get
			{
				return dataObject.ptsex;
			}
			set
			{
				dataObject.ptsex = value;
			}
		}

		public string PatientMiddleName
		{
			get
			{
				return dataObject.ptmiddlename;
			}
			set
			{
				dataObject.ptmiddlename = value;
			}
		}
 		
		public string PatientLastName
		{
			get
			{
				return dataObject.ptlastname;
			}
			set
			{
				dataObject.ptlastname = value;
			}
		}
 		
		public string PatientSSN
		{
			get
			{
				return dataObject.ptssn;
			}
			set
			{
				dataObject.ptssn = value;
			}
		}

		/// <summary>
		/// HL7 Source description.
		/// </summary>
		public string HL7Source
		{
			get
			{
				return dataObject.hl7source;
			}
			set
			{
				dataObject.hl7source = value;
			}
		}
 		
		/// <summary>
		/// AssigningAuthorityCode and MedicalRecordAssigningAuthority both read hl7root, and only
		/// this property can set it.
		/// </summary>
		public string AssigningAuthorityCode
		{
			get
			{
				return dataObject.hl7root;
			}
			set
			{
				dataObject.hl7root = value;
			}
		}
 		
		public string State
		{
			get
			{
				return dataObject.stateabbr;
			}
			set
			{
				dataObject.stateabbr = value;
			}
		}
 		
		public string WorkPhone
		{
			get
			{
				return dataObject.workphone;
			}
			set
			{
				dataObject.workphone = value;
			}
		}
 		
		public string ZipCode
		{
			get
			{
				return dataObject.zipcode;
			}
			set
			{
				dataObject.zipcode = value;
			}
		}

		public long RaceID
		{
			get
			{
				return this._masterPatientIndexDataObject.ptracenum;			
			}
		}	   
		
		/// <summary>
		/// Getter
		/// </summary>
		public string CellPhone
		{
			get
			{
				// Read-only here; this class has no setter for cellphone.
				return dataObject.cellphone;
			}
		}

		public string MedicalRecordAssigningAuthority
		{
			get
			{
				return dataObject.hl7root;
			}
		}

		/// <summary>
		/// Returns underlying tie to table
		/// </summary>
		public DataObject BackingDataObject
		{
			get
			{
				// Returns the dataObject field itself, the row that every property reads and
				// writes.
				return dataObject;
			}
		}

		/// <summary>
		/// The meta-data type of the primary identifier for this implementation
		/// </summary>
		public ChartMetaDataType PrimaryIdentifierMetaDataType
		{
			get
			{
                // Fixed value: the medical record number is the primary identifier for this type.
                return ChartMetaDataType.MedicalRecordNumber;
			}
		}
        
		/// <summary>
		/// If true, Master Patiend index Id for mpi and MRN are the same
		/// </summary>
		public bool ChildOfMPI( IMasterPatientIndex mpi )
		{
			Guard.VerifyArgumentNotNull( mpi );
			// The match is by ID only: the record belongs to mpi when its mpinum equals mpi.ID.
			return mpi.ID == MasterPatientIndexID;
		}
        
		internal IMedRecExternalID GetExternalMedicalIdentifer( Session session )
		{
			// Finds the medical record number entry in the data source's chart metadata, then
			// builds an external identifier that loads from this record with that entry.
			var cmd = ChartMetaData.GetChartMetaData( session.DataSourceName )[ ChartMetaDataType.MedicalRecordNumber ];
			IExternalIDProvider _ILoadExternalID = new LoadExternalIDFromMRN( this, cmd );
			return new MedRecExternalIdentifier( _ILoadExternalID );
		}


		/// <summary>
		/// Finds MedicalRecord based on ID
		/// </summary>
		public static MedicalRecord FromID( Session session, long id )
		{
			// Hands off to MedicalIdentifierBase, typed on this class and its medrec row.
			return MedicalIdentifierBase< MedicalRecord, medrec >.FromID( session, id );
		}

		/// <summary>
		/// Finds medical records based on medical record number
		/// </summary>
		public static MedicalRecordList FromMedicalRecordNumber( Session session, string medicalRecordNumber )
		{
			Guard.StringIsNotNullOrWhitespace( medicalRecordNumber, "medicalRecordNumber" );

			// When the data source enables case-insensitive chart fields, the number is
			// upper-cased before the lookup; for example, "ab12" becomes "AB12".
			if( MedicalSystemSettings.GetMedicalSystemSettings( session.DataSourceName ).EnableCaseInsensitiveChartFields ) 
			{
				medicalRecordNumber = medicalRecordNumber.ToUpper();
			}

			return MedicalRecordIdentifier.FromMedicalRecordNumber( session, medicalRecordNumber );
		}

		/// <summary>
		/// Finds medical records based on medical record number and assigning authority.
		/// </summary>
		public static MedicalRecord FromMedicalRecordNumber( Session session, string medicalRecordNumber, string assigningAuthority )
        {
			// Uses the same normalisation as the single-argument overload, but also passes the
			// assigning authority and returns one record instead of a list.
			Guard.StringIsNotNullOrWhitespace( medicalRecordNumber, "medicalRecordNumber" );

			if( MedicalSystemSettings.GetMedicalSystemSettings( session.DataSourceName ).EnableCaseInsensitiveChartFields ) 
			{
				medicalRecordNumber = medicalRecordNumber.ToUpper();
			}

			return MedicalRecordIdentifier.FromMedicalRecordNumber( session, medicalRecordNumber, assigningAuthority );
		}

		/// <summary>
		/// From The Document Table
		/// </summary>
		internal static MedicalRecord FromDocument( Session session, Document document )
		{
			return MedicalIdentifierBase< MedicalRecord, medrec >.FromDocument( session, document );
		}

		/// <summary>
		/// An empty assigning authority is the default, and the MPI number is passed through
		/// without the upper-casing that the other number lookups apply.
		/// </summary>
		public static MedicalRecordList FromMPINumber(Session session,string mpiNumber,string assigningAuthority="")
		{
			return MedicalRecordIdentifier.FromMPINumber( session, mpiNumber,assigningAuthority);
		}

		/// <summary>
		/// Reads charts through data access scoped to the session, using the mrnum passed in rather
		/// than this instance's ID.
		/// </summary>
		internal static ChartList GetChartsForMedicalRecord( Session session, long mrnum )
		{
			MedicalRecordDataAccess dataAccess = new MedicalRecordDataAccess( session );
			return dataAccess.GetChartsForMedicalRecord( mrnum );
		}
        
		internal static bool HasMedicalRecords(string datasourceName)
		{
			MedicalRecordDataAccess dataAccess=new MedicalRecordDataAccess(datasourceName);
			// Reports whether the data source holds any medical records, using data access built
			// from the name alone.
			return dataAccess.HasMedicalRecords();
		}

		internal static MedicalRecordList FromMPIID( Session session, long mpiID )
		{
			return MedicalRecordIdentifier.FromMPIID( session, mpiID );
		}

		internal static MedicalRecord FromMPIIDSingle( Session session, long mpiID )
		{
			// Returns one record for the index, where FromMPIID returns a list.
			return MedicalRecordIdentifier.FromMPIIDSingle( session, mpiID );
		}

		internal static MedicalRecordList FromMPIIDList( Session session, IEnumerable< long > mpiIdList )
		{
			// These batch forms take sequences of IDs and both hand off to
			// MedicalRecordIdentifier.
			return MedicalRecordIdentifier.FromMPIIDList( session, mpiIdList );
		}

		internal static MedicalRecordList FromMRNIDList( Session session, IEnumerable< long > mrnIdList )
		{
			return MedicalRecordIdentifier.FromMRNIDList( session, mrnIdList );
		}

		internal static MedicalRecordList FromMasterPatientIndexNumber(Session session, string masterPatientIndexNumber)
		{
			Guard.StringIsNotNullOrWhitespace( masterPatientIndexNumber, "masterPatientIndexNumber" );
			
			// Upper-cased under the same setting as record numbers; for example, "mpi7" becomes
			// "MPI7".
			if( MedicalSystemSettings.GetMedicalSystemSettings( session.DataSourceName ).EnableCaseInsensitiveChartFields ) 
			{
				masterPatientIndexNumber = masterPatientIndexNumber.ToUpper();
			}

			return MedicalRecordIdentifier.FromMasterPatientIndexNumber( session, masterPatientIndexNumber );
		}

		public string GetColumnValue( string columnName )
		{
			Guard.StringIsNotNullOrEmpty( columnName, "columnName" );

			object value = null;
			// Column names must match exactly, including case; the first column with that name is
			// used.
			var column = dataObject.ColumnValues.FirstOrDefault( ( ColumnValue column1 ) => column1.ColumnName == columnName );
			if( column != null )
			{
				value = column.Value;
			}
			else
			{
				// The column name is not defined as a column of the MedicalRecord class,
				// so no value can found.
				return null;
			}

			// cast date fields to string with OnBase date format
			if( value is DateTime )
			{
				DateTime dt = (DateTime)value;
				// The platform's empty-date value maps to null; any other date is formatted as
				// date only, using the configured date format.
				if( BelviZaEmptyTime.IsBelviZaNull( dt ) )
					return null;
				else
					return dt.ToString( DateTimeFormatUtility.GetDateFormatString( DateTimeFormat.DateOnly ) );
			}
			else
			{
				// Other values become strings; a null value becomes an empty string, because
				// Convert.ToString returns an empty string for a null object.
				return Convert.ToString( value );
			}
		}

		/// <summary>
		/// Reports whether a chart meta-data value can be used for autofill.
		/// </summary>
		public bool IsValidAutoFillField( ChartMetaDataType type )
		{
			//Possible chart autofill types box-checked below...
			if( type == ChartMetaDataType.PatientFirstName ||
				type == ChartMetaDataType.PatientLastName ||
				type == ChartMetaDataType.PatientMiddleName ||
				type == ChartMetaDataType.PatientSSN ||
				type == ChartMetaDataType.PatientSex ||
				type == ChartMetaDataType.PatientDOB ||
				type == ChartMetaDataType.MedicalRecordNumber ||
				type == ChartMetaDataType.CellPhone ||
				type == ChartMetaDataType.MedicalRecordAssigningAuthority )
			{
				// Nine types qualify: first, last and middle name, SSN, sex, DOB, record number,
				// cell phone and record assigning authority; any other type returns false.
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Formats medical payload data feeds that include assigning authority
		/// with the medical record number.
		/// </summary>
		internal static string FormatMedicalRecordNumberWithAssigningAuthorityDescription(string dataSourceName, string medicalRecordNumber, string assigningAuthorityCode)
		{
			// A null or empty code gives the bare number; otherwise the code's coded-entry
			// description goes in brackets, so number 12345 with a code described as D becomes
			// "12345 [D]".
			if (assigningAuthorityCode.IsNotNullOrEmpty())
				return string.Format("{0} [{1}]", medicalRecordNumber, CodedEntry.GetCodedEntryDescription(dataSourceName, CodedEntryType.AssigningAuthority, assigningAuthorityCode));
			else
				return medicalRecordNumber;
		}
	}
}
