using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// List of Medical Departments
    /// </summary>
    public class MedicalDepartmentList : Meldanix.Data.Legacy.DataObjectList<MedicalDepartment>
    {
        /// <summary>
        /// Adds only when no department with the same ID is present; duplicates are dropped without
        /// error.
        /// </summary>
        public override void Add( MedicalDepartment item )
        {
            // We guard against duplicates because the default datasource is used by the 
            // server consoles (Multi ImageRight and application pool for IRWeb
            // if we do not guard against this we may get an ArgumentException for
            // duplicate keys when we create a lot of medical departments
            if( this.Find( item.ID ) == null)
            { 
                base.Add( item );
            }
        }

        /// <summary>
        /// The comparison ignores case, and the first match in list order is returned; returns null
        /// when nothing matches.
        /// </summary>
        public MedicalDepartment GetMedicalDepartmentForHL7Name(string medicalDepartmentName) 
        {
            MedicalDepartment result = null;
            foreach( MedicalDepartment em in this ) 
            {
                if( string.Compare( em.HL7Name, medicalDepartmentName, true ) == 0 )
                {
                    result = em;
                    break;
                }                    
            }
            return result;
        }

        /// <summary>
        /// Matches on the display name, ignoring case; the first match wins and null means no
        /// match.
        /// </summary>
        public MedicalDepartment GetMedicalDepartmentByName( string medicalDepartmentName )
        {
            MedicalDepartment result = null;
            foreach( MedicalDepartment em in this )
            {
                if( string.Compare( em.Name, medicalDepartmentName, true ) == 0 )
                {
                    result = em;
                    break;
                }
            }
            return result;
        }

		#region Constructor
		public MedicalDepartmentList()
		{
		}
		#endregion
    }
}
