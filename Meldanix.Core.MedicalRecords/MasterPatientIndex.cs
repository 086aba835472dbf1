/*
 * Wraps a master patient index row so its MPI number, patient demographics and assigning authority
 * can be read, and mostly written, through properties that go directly to the backing data object.
 * Static factories hand lookups by ID, ID list, MPI number or document to the medical identifier
 * classes. GetExternalMedicalIdentifer builds an external identifier from the datasource's
 * ChartKey metadata. GetColumnValue and IsValidAutoFillField let generic chart-metadata code read
 * columns by name as strings and learn which metadata types this record can fill.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Meldanix.Common;
    using Meldanix.Common.Core.Healthcare;
    using Meldanix.Core.MedicalRecords.Data;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
    using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
    using Meldanix.Logging.Legacy;

    using Schema = FenteLor;

    /// <summary>
    ///     Data Object for Finding existing Master Patient Indexes in context with the ImageRight design.
    /// </summary>
    public class MasterPatientIndex
        : CoreDataObjectContainerSessionBased<Schema.mstrptindex>, Meldanix.Data.Legacy.IDataIndexed, Meldanix.Data.Legacy.IDataIndexedById,
        ICoreObjectIndexedById, Meldanix.Data.Legacy.IDataIndexedByName, ICoreObjectIndexedByName, IMedicalKeyset, IMasterPatientIndex
    {
        /// <summary>
        /// Marked Obsolete, so any use is flagged. Unlike the other constructor, it sets no
        /// session.
        /// </summary>
        [Obsolete]
        public MasterPatientIndex()
        {
        }

        /// <summary>
        /// Wraps an already loaded row through the base constructor and records the session on the
        /// instance.
        /// </summary>
        internal MasterPatientIndex( Session session, Schema.mstrptindex dataObject )
            : base( dataObject )
        {
            Session = session;
        }
        /// <summary>
        ///     /// The ID of the Master Patient Index 	
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.mpinum;
            }
            set
            {
                // Writes the row key directly on the backing object.
                dataObject.mpinum = value;
            }
        }

        /// <summary>
        ///     /// The Name of the Master Patient Index, always empty 	
        /// </summary>
        public string Name
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        ///     /// The MPI number 	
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
        ///     /// The patient's first name 	
        /// </summary>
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

        /// <summary>
        ///     /// The patient's middle name 	
        /// </summary>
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

        /// <summary>
        ///     /// The patient's last name 	
        /// </summary>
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

        /// <summary>
        ///     /// The patient's date of birth	
        /// </summary>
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

        /// <summary>
        ///     /// SSN of the patient for MPI match	
        /// </summary>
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
        ///     /// Gender of the patient	
        /// </summary>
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

        /// <summary>
        ///     /// The ID of the primary care physician for the patient 	
        /// </summary>
        public long PrimaryCarePhysicianID
        {
            get
            {
                return dataObject.primecarephysnum;
            }
            set
            {
                dataObject.primecarephysnum = value;
            }
        }

        /// <summary>
        ///     /// Special instructions 	
        /// </summary>
        public string PatientSpecialInstructions
        {
            get
            {
                return dataObject.ptspecialinst;
            }
            set
            {
                dataObject.ptspecialinst = value;
            }
        }

        /// <summary>
        ///     /// The deceased date	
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
        ///     /// Race of the Patient	
        /// </summary>
        public long PatientRaceID
        {
            // Read-only here, unlike most other demographic properties.
            get
            {
                return dataObject.ptracenum;
            }
        }

        /// <summary>
        ///     /// Assigning Authority for the MPI. Separate to the AA of the Chart this MPI is linked to
        /// </summary>
        public string MasterPatientIndexAssigningAuthority
        {
            get
            {
                // Comes from the row's hl7root column and cannot be changed through this object.
                return dataObject.hl7root;
            }
        }

        /// <summary>
        /// Returns the same row instance that the properties read and write, so a change made
        /// through either path shows in the other.
        /// </summary>
        public Meldanix.Data.DataObject BackingDataObject
        {
            get
            {
                return dataObject;
            }
        }

        public ChartMetaDataType PrimaryIdentifierMetaDataType
        {
            // Fixed to ChartKey, the same metadata type GetExternalMedicalIdentifer looks up, so
            // the primary identifier and the external ID rest on one metadata definition.
            get
            {
                return ChartMetaDataType.ChartKey;
            }
        }

        internal IMasterPatientIndexExternalID GetExternalMedicalIdentifer( Session session )
        {
            // The session supplies only the datasource name here. The instance's own Session is
            // not consulted.
            var metadataDict = ChartMetaData.GetChartMetaData( session.DataSourceName );

            // Only the ChartKey entry is used, which matches PrimaryIdentifierMetaDataType.
            var metadata = metadataDict[ChartMetaDataType.ChartKey];
            // The returned identifier obtains its value through this factory, which is given this
            // record and the ChartKey metadata.
            var factory = new LoadExternalIDFromMPI( this, metadata );

            return new MasterPatientIndexExternalIdentifier( factory );
        }

        internal static MasterPatientIndex FromID( Session session, long id )
        {
            // Uses the generic row-ID lookup shared by identifier types, typed to this class and
            // its mstrptindex row.
            return MedicalIdentifierBase<MasterPatientIndex, Schema.mstrptindex>.FromID( session, id );
        }

        internal static MasterPatientIndexList FromMPIIDList( Session session, IEnumerable<long> mpiIdList )
        {
            // Delegates the whole list lookup to MasterPatientIndexIdentifier and adds no
            // filtering of its own.
            return MasterPatientIndexIdentifier.FromMPIIDList( session, mpiIdList );
        }

        /// <summary>
        /// assigningAuthority defaults to an empty string and is passed on as given.
        /// </summary>
        internal static MasterPatientIndex FromMasterPatientIndexNumber( Session session, string masterPatientIndexNumber, string assigningAuthority = "" )
        {
            return MasterPatientIndexIdentifier.FromMasterPatientIndexNumber( session, masterPatientIndexNumber, assigningAuthority );
        }

        internal static MasterPatientIndex FromDocument( Session session, Document document )
        {
            // Uses the same generic identifier base as FromID, here resolving the record from a
            // document.
            return MedicalIdentifierBase<MasterPatientIndex, Schema.mstrptindex>.FromDocument( session, document );
        }

        /// <summary>
        /// Returns null both for an unknown column and for a DateTime that IsBelviZaNull marks as
        /// empty, so callers cannot tell these cases apart.
        /// </summary>
        public string GetColumnValue( string columnName )
        {
            // Validate Input.
            Guard.StringIsNotNullOrEmpty( columnName, "columnName" );

            // Find the column value
            object columnValue = null;

            // Searches the row's column values in order, comparing names with case-sensitive
            // ordinal equality. If names repeat, the first match wins.
            var column = dataObject.ColumnValues.FirstOrDefault( delegate( Meldanix.Data.ColumnValue candidate ) { return candidate.ColumnName == columnName; } );
            // An unknown column name yields null, as does an empty date further down.
            if( column == null )
            {
                return null;
            }

            columnValue = column.Value;

            // Check for datetime and convert to user format
            if( columnValue is DateTime )
            {
                // Only boxed DateTime values get date formatting. Every other value type goes
                // through Convert.ToString below.
                DateTime dt = (DateTime)columnValue;

                // A date flagged by IsBelviZaNull returns null rather than formatted text.
                if( dt.IsBelviZaNull() )
                {
                    return null;
                }

                // Formats with the pattern returned for DateTimeFormat.DateShort instead of the
                // value's default text.
                return dt.ToString( Meldanix.Common.DateTimeFormatUtility.GetDateFormatString( DateTimeFormat.DateShort ) );
            }

            // Convert.ToString gives an empty string for a null value, so a present column holding
            // null returns an empty string while a missing column returns null. Numbers are
            // formatted with the current culture.
            return Convert.ToString( columnValue );
        }

        /// <summary>
        /// Returns true for exactly seven metadata types: the chart key, the three name parts, SSN,
        /// date of birth and institutional ID. Every other type returns false.
        /// </summary>
        public bool IsValidAutoFillField( ChartMetaDataType type )
        {
            switch( type )
            {
                case ChartMetaDataType.ChartKey:
                case ChartMetaDataType.PatientFirstName:
                case ChartMetaDataType.PatientMiddleName:
                case ChartMetaDataType.PatientLastName:
                case ChartMetaDataType.PatientSSN:
                case ChartMetaDataType.PatientDOB:
                case ChartMetaDataType.PatientInstitutionalID:
                    return true;
                default:
                    return false;
            }
        }
    }
}
