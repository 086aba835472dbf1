using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Localization;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Represents a Medical Record in the database
	/// </summary>
  public class MedicalRecord :
	  CoreDataObjectContainerDataSourceBased<medrec>,
	  IDataIndexedById
  {
		#region Constructors
		/// <summary>
		/// Initializes a new instance of <see cref="MedicalRecord"/>
		/// </summary>
		public MedicalRecord()
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="MedicalRecord"/> with an existing medrec table object.
		/// </summary>
		public MedicalRecord( string dataSourceName, medrec dataObject )
    {
      // Wraps the given row object rather than copying it.
      base.DataSourceName = dataSourceName;
      base.dataObject = dataObject;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Address1 Value.
		/// </summary>
		public string Address1
		{
			get
			{
				return dataObject.address1;
			}
		}

		/// <summary>
		/// Address2 Value.
		/// </summary>
		public string Address2
		{
			get
			{
				return dataObject.address2;
			}
		}

		/// <summary>
		/// Address3 Value.
		/// </summary>
		public string Address3
		{
			get
			{
				return dataObject.address3;
			}
		}

		/// <summary>
		/// HL7 Root Value.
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

		/// <summary>
		/// Cell Phone Number
		/// </summary>
		public string CellPhone
		{
			get
			{
				return dataObject.cellphone;
			}
		}

		/// <summary>
		/// City Value.
		/// </summary>
		public string City
		{
			get
			{
				return dataObject.city;
			}
		}

		/// <summary>
		/// Home Phone Number.
		/// </summary>
		public string HomePhone
		{
			get
			{
				return dataObject.homephone;
			}
		}

		/// <summary>
		/// Medical Record ID.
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
		/// Master patient index ID.
		/// </summary>
		public long MasterPatientIndexID
		{
			get
			{
				return dataObject.mpinum;
			}
		}

		/// <summary>
		/// Master patient index number.
		/// </summary>
		public string MasterPatientIndexNumber
		{
			get
			{
				return dataObject.mpinumber;
			}
		}

		/// <summary>
		/// Medical record number.
		/// </summary>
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

		/// <summary>
		/// Medical Record Number with the Assigning Authority
		/// </summary>
		public string MedicalRecordNumberWithAssigningAuthorityDescription
		{
			get
			{
				// The description is built through a lookup in the data source each time this is
				// read.
				return CodedEntry.FormatValueWithAssigningAuthorityDescription( DataSourceName, MedicalRecordNumber, AssigningAuthorityCode );
			}
		}

		/// <summary>
		/// State Abbreviation.
		/// </summary>
		public string State
		{
			get
			{
				return dataObject.stateabbr;
			}
		}

		/// <summary>
		/// Work Phone Number
		/// </summary>
		public string WorkPhone
		{
			get
			{
				return dataObject.workphone;
			}
		}

		/// <summary>
		/// Zipcode value.
		/// </summary>
		public string Zip
		{
			get
			{
				return dataObject.zipcode;
			}
		}
		#endregion

		#region Public Static Methods

		/// <summary>
		/// Gets the MPIID of the single medical record matching a given medical record number
		/// </summary>
		public static long GetMasterPatientIndexID( string dataSourceName, string medicalRecordNumber, string assigningAuthority )
    {
	    MedicalRecordList medicalRecordList = null;
	    // A null authority searches by number across all authorities. Otherwise the authority is
	    // first turned into its code.
	    if (assigningAuthority == null)
	    {
		    medicalRecordList = GetMedicalRecords( dataSourceName, medicalRecordNumber );
	    }
	    else
	    {
		    medicalRecordList = GetMedicalRecords( dataSourceName, medicalRecordNumber, CodedEntry.GetAssigningAuthorityCode( dataSourceName, assigningAuthority ) );
	    }
	    // Both zero matches and several matches throw, so the returned index id always comes from
	    // a single record.
	    if (medicalRecordList.Count != 1)
	    {
		    throw new InvalidOperationException( Strings.GetString( "STR_RC_MPI_NOT_FOUND_FOR_MRN" ) );
	    }
	    return medicalRecordList.First().MasterPatientIndexID;
    }
    #endregion


    #region Internal Static Methods

    /// <summary>
    /// Gets the MedicalRecord objects for the given mpi id.
    /// </summary>
    /// <param name="mpiID">Master Patient Index ID.</param>
    /// <returns>MedicalRecords object.</returns>
    internal static MedicalRecordList GetMedicalRecords( string dataSourceName, long mpiID )
    {
      return new MedicalRecordDataAccess( dataSourceName ).GetMedicalRecords( mpiID );
      }

      /// <summary>
      /// Gets the MedicalRecord objects for the given medical record number.
      /// </summary>
      /// <param name="medicalRecordNumber">Medical record number.</param>
      /// <returns>MedicalRecords object.</returns>
      internal static MedicalRecordList GetMedicalRecords( string dataSourceName, string medicalRecordNumber )
    {
      return new MedicalRecordDataAccess( dataSourceName ).GetMedicalRecords( medicalRecordNumber );
    }
    #endregion

    /// <summary>
    /// Gets the MedicalRecord objects for the given medical record number and Assigning Authority.
    /// </summary>
    /// <param name="medicalRecordNumber">Medical record number.</param>
    /// <param name="assigningAuthority">The Assigning Authority</param>
    /// <returns>MedicalRecords object.</returns>
    public static MedicalRecordList GetMedicalRecords( string dataSourceName, string medicalRecordNumber,
                                                       string assigningAuthority )
    {
      return new MedicalRecordDataAccess( dataSourceName ).GetMedicalRecords( medicalRecordNumber, assigningAuthority );
    }

	}

	/// <summary>
	/// Represents a list of Medical Records.
	/// </summary>
	public class MedicalRecordList : DataObjectList<MedicalRecord>
	{
		/// <summary>
		/// Initializes a new instance of <see cref="MedicalRecordList"/>
		/// </summary>
		public MedicalRecordList()
		{
		}
	}
}
