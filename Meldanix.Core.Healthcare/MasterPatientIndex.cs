using System;
using System.Linq;
using Meldanix.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Localization;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Represents a Master Patient Index in the database.
	/// </summary>
	public class MasterPatientIndex :
      CoreDataObjectContainerDataSourceBased<mstrptindex>
	{
        #region Constructor.

        /// <summary>
        /// Initializes a new instance of an empty MasterPatientIndex.
        /// </summary>
        public MasterPatientIndex()
        {
            //Do nothing.
        }

        /// <summary>
        /// Initializes a new instance of MasterPatientIndex with an existing mstrptindex table object.
        /// </summary>
        public MasterPatientIndex( string dataSourceName, mstrptindex dataObject )
        {
            base.DataSourceName = dataSourceName;
            base.dataObject = dataObject;
        }

        #endregion

        /// <summary>
        /// Patient first name.
        /// </summary>
        public string FirstName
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

        /// <summary>
        /// Gender ID.
        /// </summary>
        public long Gender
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

        /// <summary>
        /// Master Patient Index database ID.
        /// </summary>
        public long ID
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

        /// <summary>
        /// Patient last name.
        /// </summary>
        public string LastName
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

        /// <summary>
        /// Master Patient Index identifier.
        /// </summary>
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

        /// <summary>
        /// Patient middle name.
        /// </summary>
        public string MiddleName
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

        /// <summary>
        /// Patient race ID.
        /// </summary>
        public long RaceID
        {
            get
            {
                return dataObject.ptracenum;
            }
        }

        /// <summary>
        /// Patient social security number.
        /// </summary>
        public string SSN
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
        /// Patient date of birth.
        /// </summary>
        public DateTime DateOfBirth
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

        /// <summary>
        /// Patient date of death.
        /// </summary>
        public DateTime DeceasedDate
        {
            get
            {
                return dataObject.ptdeceaseddate;
            }
            set
            {
                dataObject.ptdeceaseddate = value;
            }
        }

		/// <summary>
		/// The Assigning Authority Code assigned to the Master Patient Index Number
		/// </summary>
		public string AssigningAuthority
		{
			get
			{
				return dataObject.hl7root;
			}
		}

		/// <summary>
		/// Gets the MPI object for the given mpi id.
		/// </summary>
		/// <param name="mpiID">Master Patient Index ID.</param>
		/// <returns>MasterPatientIndex object.</returns>
		public static MasterPatientIndex GetMasterPatientIndex( string dataSourceName, long mpiID )
		{
			return new MasterPatientIndexDataAccess( dataSourceName ).GetMasterPatientIndex( mpiID );
		}

        /// <summary>
        /// Gets the MasterPatientIndex object for a given MasterPatientIndexNumber and, when supplied, Assigning Authority.
        /// Throws when more than one or no matching MasterPatientIndex exists.
        /// </summary>
        /// <param name="mpiNumber">Master Patient Index number.</param>
        /// <param name="assigningAuthority">The Assigning Authority.</param>
        /// <returns>MasterPatientIndex object.</returns>
        public static MasterPatientIndex GetMasterPatientIndex(string dataSourceName, string mpiNumber, string assigningAuthority)
		{
			MasterPatientIndexList mpis = new MasterPatientIndexList();
			MasterPatientIndex mpi = null;

			if ( assigningAuthority == null )
			{
				// A null authority matches on number alone. An empty string does not count as null
				// and goes through the authority-code lookup instead.
				mpis = new MasterPatientIndexDataAccess( dataSourceName ).GetMasterPatientIndex( mpiNumber );
            }
            else
			{
				mpis = new MasterPatientIndexDataAccess( dataSourceName ).GetMasterPatientIndex( mpiNumber, CodedEntry.GetAssigningAuthorityCode( dataSourceName, assigningAuthority ) );
			}

			// A number shared by several indexes under the same filter is ambiguous, so this fails
			// rather than picking one.
			if ( mpis.Count > 1 )
			{
                throw new InvalidOperationException( Strings.GetString( "STR_RC_INVALID_MPI_AND_ASSIGNING_AUTHORITY" ) );
			}
            mpi = mpis.FirstOrDefault();
            // A match whose number is empty counts as not found, the same as no match at all.
            if (mpi == null || StringUtils.IsNullOrEmpty( mpi.MasterPatientIndexNumber ))
            {
                throw new InvalidOperationException(Strings.GetString( "STR_RC_MPI_NOT_FOUND_FOR_MPINUMBER" ));
            }
			return mpi;
		}
	}

	/// <summary>
	/// Represents a list of MasterPatientIndexes.
	/// </summary>
	public class MasterPatientIndexList : DataObjectList<MasterPatientIndex>
	{
		/// <summary>
		/// Initializes a new instance of an empty <see cref="MasterPatientIndexList"/>.
		/// </summary>
		public MasterPatientIndexList()
		{
		}
	}
}
