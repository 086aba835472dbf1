/*
 * Holds one chart field type's assigning-authority settings, which the table processor uses to
 * choose rows and build updates. Type is fixed at construction and is mapped to an identifier
 * type. The other settings are filled in by the caller. LockDefaultValue persists the lock flag
 * for this type at most once per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
    internal class AssigningAuthorityMetaData : IAssigningAuthorityMetaData
    {
        public AssigningAuthorityMetaData(string dataSourceName, ChartMetaDataType type)
        {
            this.DataSourceName = dataSourceName;
            this.Type = type;
        }

        public string DataSourceName { get; }

        public ChartMetaDataType Type { get; }

        public long PrimaryKeywordTypeID { get; set; }

        public long AssigningAuthorityKeywordTypeID { get; set; }

        public string PrimaryIDColumn { get; set; }

        public string DefaultAssigningAuthorityValue { get; set; }

        public bool ProcessFieldInitialization { get; set; }

        public bool DefaultValueLocked { get; set; }

        /// <summary>
        /// Types other than dictated, coded and numeric map to None.
        /// </summary>
        public AssigningAuthorityInitializerIdentifierType PrimaryIdentifierType
        {
            get
            {
                switch (Type)
                {
                    case ChartMetaDataType.Dictated:
                        return AssigningAuthorityInitializerIdentifierType.Dictated;
                    case ChartMetaDataType.Coded:
                        return AssigningAuthorityInitializerIdentifierType.Coded;
                    case ChartMetaDataType.Numeric:
                        return AssigningAuthorityInitializerIdentifierType.Numeric;
                }

                return AssigningAuthorityInitializerIdentifierType.None;
            }
        }

        /// <summary>
        /// The lock is written by the numeric value of Type rather than a field ID. Setting
        /// DefaultValueLocked afterwards prevents repeat database writes from the same instance,
        /// and an instance created already locked never writes.
        /// </summary>
        public void LockDefaultValue()
        {
            if(!DefaultValueLocked)
            {
                ChartMetaDataDataAccess da = new(DataSourceName);
                da.UpdateAssigningAuthorityValueLockStatus((long)Type, true);

                DefaultValueLocked = true;
            }
        }
    }
}
