using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections;
using Meldanix.Common;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Summary description for MedicalFacility.
	/// </summary>
	public class MedicalFacility : CoreDataObjectContainerDataSourceBased<medfacility>, IDataIndexed
	{
		/// <summary>
		/// One loader is shared by every instance; GetMedicalFacilities hands it to the
		/// per-datasource cache, so the table is read once per datasource until that cache entry is
		/// removed.
		/// </summary>
		private static readonly DatasourceLoader<MedicalFacilityList> _medicalFacilitiesLoader = new DatasourceLoader<MedicalFacilityList>( MedicalFacilitiesLoader );

		/// <summary>
		/// Filled on the first call to GetDocTypesForReanalysis and then reused for the life of
		/// this instance, so later rule changes are not seen by it.
		/// </summary>
		private DocumentTypeList _reanalysisDocTypes;

		public MedicalFacility()
			: base()
		{
		}
  
		/// <summary>
		/// Returns the ID of the MedicalFacility.
		/// </summary>
		public long ID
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
 		
		/// <summary>
		/// Returns the Name of the MedicalFacility.
		/// </summary>
		public string Name
		{
			get
			{
				return dataObject.facilityname;
			}
			set
			{
				dataObject.facilityname = value;
			}
		}
 		
		public string HL7Name
		{
			get
			{
				return dataObject.facilitynamehl7;
			}
			set
			{
				dataObject.facilitynamehl7 = value;
			}
		}
 		
		public long ActivePeriod
		{
			get
			{
				return dataObject.activeperiod;
			}
			set
			{
				dataObject.activeperiod = value;
			}
		}
 		
		public string ChartAutoName
		{
			get
			{
				return dataObject.chtautoname;
			}
			set
			{
				dataObject.chtautoname = value;
			}
		}

		/// <summary>
		/// Emergency access is allowed for physicians only.
		/// </summary>
		public bool AllowEmergencyAccessPhysiciansOnly
		{
			get
			{
				// allowemergencyacc holds one state: 0 none, 1 all users, 2 physicians only. The
				// two flags can never both be true.
				return dataObject.allowemergencyacc == 2;
			}
			set
			{
				// Setting false writes 0 whatever the current state, so clearing this also clears
				// AllowEmergencyAccessAllUsers.
				dataObject.allowemergencyacc = value ? 2 : 0;
			}
		}

		/// <summary>
		/// Emergency access is allowed for all users.
		/// </summary>
		public bool AllowEmergencyAccessAllUsers
		{
			get
			{
				return dataObject.allowemergencyacc == 1;
			}
			set
			{
				// Setting false writes 0, which also clears AllowEmergencyAccessPhysiciansOnly.
				// Setting true replaces a physicians-only value of 2.
				dataObject.allowemergencyacc = value ? 1 : 0;
			}
		}
 		
		public long RequestDays
		{
			get
			{
				return dataObject.requestdays;
			}
			set
			{
				dataObject.requestdays = value;
			}
		}
 		
		/// <summary>
		/// Do we use PIN verification?
		/// </summary>
		public bool UsePINVerification
		{
			get
			{
				return FlagUtility.IsFlagSet( dataObject.flags, MedicalFacilitySettings.UsePINVerification );
			}
		}

		public bool LockdownChartAccess
		{
			get
			{
				// Bit 1 of securityflags. This is read-only here. GetRestrictedFacilityList and
				// MedicalFacilityList.HasLockedDownFacility depend on it.
				return (dataObject.securityflags & 1) == 1;
			}
		}

		public bool DisableMissingDictationDeficiencies
		{
			get
			{
				// The flags bits used directly here are 1, 4, 8, 16, 32 and 256. The other
				// properties go through MedicalFacilitySettings values against the same field.
				return (dataObject.flags & 4) == 4;
			}
		}

		public bool WarnPhysicianWhenAcceptingMissingDocumentDeficiency
		{
			get
			{
				return (dataObject.flags & 1) == 1;
			}
		}

		public bool WarnPhysicianWhenAcceptingMissingDictationDeficiency
		{
			get
			{
				return (dataObject.flags & 8) == 8;
			}
		}

		public bool WarnPhysicianWhenAcceptingIncompleteFormDeficiency
		{
			get
			{
				return (dataObject.flags & 16) == 16;
			}
		}

		public bool AutoCompleteOneDeficiencyIfMultipleFound
		{
			get
			{
				return (dataObject.flags & 32) == 32;
			}
		}

		public bool WarnPhysicianWhenAcceptingMissingInfoDeficiency
		{
			get
			{
				return (dataObject.flags & 256) == 256;
			}
		}

		/// <summary>
		/// Should we include the "P.S." statement when creating deficiencies.
		/// </summary>
		public bool EnablePhysicianSpecifiedMeaningStatement
		{
			get
			{
				return FlagUtility.IsFlagSet( dataObject.flags, MedicalFacilitySettings.EnablePhysicianSpecifiedMeaningStatement );
			}
		}

		public bool RequireDictationJobID
		{
			get
			{
				return FlagUtility.IsFlagSet( dataObject.flags, MedicalFacilitySettings.RequireDictationJobID );
			}
		}
    
		public bool RequirePostCompletionPhysicianQueryReview
		{
			get
			{
				return FlagUtility.IsFlagSet( dataObject.flags, MedicalFacilitySettings.RequirePostCompletionPhysicianQueryReview );
			}
		}

		internal bool RequirePreCompletionPhysicianQueryReview
		{
			get
			{
				return FlagUtility.IsFlagSet( dataObject.flags, MedicalFacilitySettings.RequirePreCompletionPhysicianQueryReview );
			}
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
 		
		public string State
		{
			get
			{
				return dataObject.state;
			}
			set
			{
				dataObject.state = value;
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

		public string PhoneNumber
		{
			get
			{
				return dataObject.phonenumber;
			}
			set
			{
				dataObject.phonenumber = value;
			}
		}

		public string FaxNumber
		{
			get
			{
				return dataObject.faxnum;
			}
			set
			{
				dataObject.faxnum = value;
			}
		}
 
		/// <summary>
		/// get the medical facilities
		/// </summary>
		/// <param name="datasource">string</param>
		public static MedicalFacilityList GetMedicalFacilities( string datasource )
		{
			return CoreUtility.GetDatasourceCollection( datasource, _medicalFacilitiesLoader, CacheKey.MedicalFacilities );
		}

		private static MedicalFacilityList MedicalFacilitiesLoader( string datasource )
		{
			MedicalFacilityDataAccess dataAccess = new MedicalFacilityDataAccess( datasource );
			return dataAccess.All();			
		}

		/// <summary>
		/// Returns null when the id is not found. A miss with a positive id drops the cached
		/// facility list and reloads it once, so a facility added after caching can still be found.
		/// Ids of zero or less never force a reload.
		/// </summary>
		public static MedicalFacility FromID( Session session, long id )
		{
			MedicalFacility mf = GetMedicalFacilities( session.DataSourceName ).Find( id );
			if( mf == null && id > 0 )
			{
				DataSource.GetCache( session.DataSourceName ).RemoveItem(CacheKey.MedicalFacilities, true);
				mf = GetMedicalFacilities( session.DataSourceName ).Find( id );
			}
			return mf;
		}

		/// <summary>
		/// Gets the list of facilities that current user has permission to for the datasource.
		/// Uses the current user in session as the user.
		/// </summary>
		/// <param name="session">This session represents the current user, and the current datasource.</param>
		public static MedicalFacilityList GetAuthorizedFacilities( Session session )
		{
			// Cached per session, so changes to group membership or facility settings are not seen
			// until CacheKey.MedicalFacilitiesForUser is cleared.
			if( !session.Cache.ContainsKey( CacheKey.MedicalFacilitiesForUser ) )
			{
				UserGroupXFacilityList ugxf = UserGroupXFacility.GetUserGroupXFacilitiesForUser( session, session.User.ID );
				MedicalFacilityList mfl = GetRestrictedFacilityList( session, ugxf );
				session.Cache.AddItem( CacheKey.MedicalFacilitiesForUser, mfl, true );
			}
			return session.Cache.GetItem( CacheKey.MedicalFacilitiesForUser ) as MedicalFacilityList;
		}

		/// <summary>
		/// Gets the list of facilities that userId has permission to for the datasource.
		/// Uses the current datasource.
		/// </summary>
		/// <param name="session">Identifies the datasource</param>
		/// <param name="userID">User id for which we'll do the lookup.</param>
		public static MedicalFacilityList GetAuthorizedFacilities( Session session, long userID )
		{
			// Builds the facility list for every user at once and caches the table in the session.
			// Later calls only look up userID.
			if( !session.Cache.ContainsKey( CacheKey.MedicalFacilitiesForAllUsers ) )
			{
				//first cache all the userGroupXFacilities, then cache all the medfacilities along with the currentsetting's
				//usergroupxfacility id
				UserGroupXFacilityList ugxfl = UserGroupXFacility.GetUserGroupXFacilities( session );
				Hashtable userTable = new Hashtable( );
				long currentUserID = 0;
				UserGroupXFacilityList currentUserGroupXFacilityList = null;
				// Grouping relies on ugxfl listing each user's rows together. If one user's rows
				// were split up, Hashtable.Add would throw on the repeated user id.
				for( int i=0; i < ugxfl.Count; i++ )
				{
					UserGroupXFacility ugxf = ugxfl[ i ];
					// currentUserID starts at 0, so rows whose UserID is 0 before any other user
					// are not grouped. They are added to a null list.
					if( ugxf.UserID != currentUserID )
					{
						if( currentUserGroupXFacilityList != null )
						{
							MedicalFacilityList mfl = GetRestrictedFacilityList( session, currentUserGroupXFacilityList );
							userTable.Add( currentUserID, mfl );
						}

						// start a new user grouping
						currentUserID = ugxf.UserID;
						currentUserGroupXFacilityList = new UserGroupXFacilityList();
					}
					currentUserGroupXFacilityList.Add( ugxf );
				}
				
				// add the last one to the hashtable, if there is one
				if( currentUserGroupXFacilityList != null )
				{
					MedicalFacilityList mfl = GetRestrictedFacilityList( session, currentUserGroupXFacilityList );
					userTable.Add( currentUserID, mfl );
				}

				session.Cache.AddItem( CacheKey.MedicalFacilitiesForAllUsers, userTable, true );
			}
			Hashtable ht = session.Cache.GetItem( CacheKey.MedicalFacilitiesForAllUsers ) as Hashtable;
			MedicalFacilityList medfacilities = ht[ userID ] as MedicalFacilityList;

			//add valid but empty list to users not in cache(new users who don't belong to any facility)
			if( medfacilities == null )
			{
				// A user with no assignments still gets the non-lockdown facilities that
				// GetRestrictedFacilityList allows. The result is stored in the cached table so it
				// is worked out once.
				medfacilities = GetRestrictedFacilityList( session, new UserGroupXFacilityList() );
				ht[ userID ] = medfacilities;
			}

			return medfacilities;
		}

		/// <summary>
		/// Assigned facilities are always returned. Other non-lockdown facilities are added only if
		/// the user is not assigned to any lockdown facility and, when facility-based chart
		/// security is on, to no facility at all. Example: with security off, assigned to facility
		/// A (not locked) and facility B (locked), the result is A and B only. Without B, it is
		/// every unlocked facility.
		/// </summary>
		private static MedicalFacilityList GetRestrictedFacilityList( Session session, UserGroupXFacilityList assignedFacilities )
		{
			MedicalFacilityList allFacilityList = GetMedicalFacilities( session.DataSourceName );

			bool finishedLookup = false;
			MedicalFacilityList facilityList = new MedicalFacilityList();

			//lockdownChartAccess checks
			//if any of the user's assigned facilities has the lockdown flag set only those facilities are returned
			//if not facilities with the lockdown flag are excluded.
			MedicalFacilityList behindFacilitiesList = new MedicalFacilityList();

			foreach( MedicalFacility mf in allFacilityList )
			{
				bool isAssigned = assignedFacilities.HasFacility( mf.ID );
				if( isAssigned )
				{
					facilityList.Add( mf );
				}
				if( mf.LockdownChartAccess )
				{
					if( isAssigned )
					{
						//User does belong to this facility, so chuck out any RqstGroupXUserGroup settings to lockdown
						//rights for the user.
						finishedLookup = true;
					}
				} 
				else
				{
					// System settings are fetched again for each unlocked facility in the loop.
					if( !MedicalSystemSettings.GetMedicalSystemSettings( session.DataSourceName ).EnableChartSearchFacilityBasedSecurity )
					{
						//if chart-based security isn't enabled, assigned facilities don't matter.
						behindFacilitiesList.Add( mf );
					}
					else if( isAssigned )
					{
						//User does belong to this facility, so chuck out any RqstGroupXUserGroup settings to lockdown
						//rights for the user.
						finishedLookup = true;
					} else
					{
						//If chart-based security is enabled, then a user may not have access to
						//view charts that are behind this lockdown-enabled facility (only through
						//other assigned facilities, cache it for now and add it later if we don't get
						//a lockdown facility assignment 
						behindFacilitiesList.Add( mf );
					}				
				}
				
			}

			if( !finishedLookup )
			{
				// Add skips ids that are already there, so assigned facilities that were queued
				// here are not duplicated.
				foreach( MedicalFacility mf in behindFacilitiesList )
				{
					facilityList.Add( mf );
				}
			}

			return facilityList;			
		}

		/// <summary>
		/// Gets the DocumentTypes configured to be available for reanalysis during Chart Completion
		/// after chart-level events (like editing the PCP or Discharge/Service Dates).  Note that a
		/// can have configuration settings for multiple documenttypes for a given actiontype.  This
		/// method will collect them all in an enumeration and return them.  It does not consider the
		/// sate of the facility flag to configure reanalysis, which is done elsewhere.
		/// </summary>
		/// <param name="session">Lets us get the datasource.</param>
		/// <returns>DocumentTypeList</returns>
		internal DocumentTypeList GetDocTypesForReanalysis( Session session )
		{
			// A rule whose DocumentTypeID is missing throws, and leaves the cache unset, so the
			// next call tries again.
			if( _reanalysisDocTypes == null )
			{
				DocumentTypeList dtl = new DocumentTypeList();
				DocumentTypeList alldtl = DocumentType.GetDocumentTypes( session.DataSourceName );
				LooseDocReanalysisRuleDataAccess dao = new LooseDocReanalysisRuleDataAccess( session );
				LooseDocReanalysisRuleList ldrrul = dao.ForFacility( this );
				for( int i = 0; i < ldrrul.Count; ++i )
				{
					LooseDocReanalysisRule ldrr = ldrrul[ i ];
					if( ldrr.RequiresReanalysis )
					{
						DocumentType dt = alldtl.Find( ldrr.DocumentTypeID );
						if( dt != null )
						{
							dtl.Add( dt );
						}
						else
						{
							throw new MedicalRecordsException( string.Format( "Document Type #{0} configured for loosedocitrulenum #{1} could not be found! Please check your configuration.", ldrr.DocumentTypeID, ldrr.ID ) );
						}
					}
				}
				_reanalysisDocTypes = dtl;
			}
			return _reanalysisDocTypes;
		}
        
		/// <summary>
		/// get the doc types as per the Document Viewer tab assignments, used for Document Reanalysis
		/// </summary>
		internal DocumentTypeList GetDocumentTypesForAnalysis( Session session )
		{
			// The key is unique per facility within CacheKey.DocTypesForAnalysisPerFacility, so
			// each facility caches its own list per datasource.
			string key = "AnalysisDocTypes_" + this.ID.ToString();

			return CoreUtility.GetDatasourceCollection( session.DataSourceName, delegate(string s) 
			{
				DocumentTypeList dtlist = new DocumentTypeList();
				// The delegate reads ID and session from this call. The cached result is reused by
				// later callers with other sessions on the same datasource.
				UIPreference pref = UIPreference.GetUIPreferenceForFacilityID( ID, session.DataSourceName );
				UITabList tabs = UITab.GetTabsByUIPreferenceID( session, pref.ID );
				// Only analysis tabs count. A document type on several tabs is listed once, in the
				// order it is first met.
				foreach( UITab tab in tabs )
				{
					if( tab.IsAnalysisTab )
					{
						DocumentTypeList dtl = tab.GetDocumentTypes( session );
						foreach( DocumentType dt in dtl )
						{
							if( !dtlist.Contains( dt ) )
							{
								dtlist.Add( dt );
							}
						}
					}
				}
				return dtlist;
			}, CacheKey.DocTypesForAnalysisPerFacility, key );
		}
    }
}
