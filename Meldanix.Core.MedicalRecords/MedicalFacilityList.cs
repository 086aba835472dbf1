/*
 * Holds a list of medical facilities with no two entries sharing an ID, looks facilities up by
 * name or by HL7 name ignoring case, and works out once whether any member has chart access locked
 * down. Add skips any facility whose ID is already present, so each name lookup sees at most one
 * entry per ID.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Summary description for MedicalFacilityList.
	/// </summary>
	public class MedicalFacilityList : DataObjectList< MedicalFacility >
	{
		/// <summary>
		/// Null means not computed yet; HasLockedDownFacility fills it on first read and reuses
		/// that answer on later reads.
		/// </summary>
		private bool? _hasLockedDownFacility;
        private Session _session;
        
		/// <summary>
		/// Constructor
		/// </summary>
		public MedicalFacilityList()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MedicalFacilityList( Session session )
		{
			_session = session;
		}

        /// <summary>
        /// Returns whether this List has a locked-down Facility.It is the consumer's responsibility
        /// to clear the list via "Lookup.ClearCache(CacheKey.MedicalFacilitiesForUser, session);"
        /// if they update Medical Facility settings, else they wont get accurate results.
        /// </summary>
        public bool HasLockedDownFacility
        {
            get
            {
                if (_hasLockedDownFacility == null)
                {
                    _hasLockedDownFacility = false;
                    foreach (MedicalFacility mf in this)
                    {
                        if (mf.LockdownChartAccess)
                        {
                            _hasLockedDownFacility = true;
                            break;
                        }
                    }
                }
                // It is never null at this point because the branch above assigns it, so
                // Convert.ToBoolean just unwraps the nullable.
                return (Convert.ToBoolean(_hasLockedDownFacility));
            }

        }

	    public object Session
		{
			get{ return _session; }
            // Any value that is not a Session is stored as null.
            set{ _session = value as Session;}
		}

		public override void Add( MedicalFacility item )
		{
			// A duplicate ID is ignored without error, so adding the same facility twice leaves
			// one entry.
			if ( this.Find( item.ID ) == null )
			{
				base.Add( item );
			}
		}

		public MedicalFacility GetMedicalFacilityForHL7Name( string facilityName )
		{
            MedicalFacility facility = null;
            foreach (MedicalFacility mf in this)
			{
				// The comparison ignores case and the first match wins; if nothing matches, null
				// is returned.
				if( string.Compare( mf.HL7Name, facilityName, true ) == 0 )
				{
                    facility = mf;
                    break;
				}
			}

			return facility;
		}

		public MedicalFacility GetMedicalFacilityByName( string facilityName )
		{
			MedicalFacility facility = null;
            foreach (MedicalFacility mf in this)
            {
				if( string.Compare( mf.Name, facilityName, true ) == 0 )
				{
                    facility = mf;
                    break;
				}
			}

			return facility;
		}
	}
}
