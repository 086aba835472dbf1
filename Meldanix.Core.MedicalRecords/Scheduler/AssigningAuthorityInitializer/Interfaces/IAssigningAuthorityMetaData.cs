using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces
{
    /// <summary>
    ///     Object to contain settings for the Assigning Authority Initializer.  This object is used to
    ///     pass information between the Environment layer and the Presentation layer.
    ///     Each object represents the data for a single task.
    /// </summary>
    internal interface IAssigningAuthorityMetaData
    {
        /// <summary>
        ///     The type of meta data
        /// </summary>
        ChartMetaDataType Type { get; }

        /// <summary>
        ///     The keyword type containing the primary id
        /// </summary>
        long PrimaryKeywordTypeID { get; }

        /// <summary>
        ///     The keyword type containing the assigning authority
        /// </summary>
        long AssigningAuthorityKeywordTypeID { get; }

        /// <summary>
        ///     The column name containing the primary patient identifier
        /// </summary>
        string PrimaryIDColumn { get; }

        /// <summary>
        ///     The value to save in the assigning authority.
        /// </summary>
        string DefaultAssigningAuthorityValue { get; }

        /// <summary>
        ///     Indicates the default value should be compared to parameters set in
        ///     Application Manager
        /// </summary>
        bool ProcessFieldInitialization { get; }

        /// <summary>
        ///     Indicates that the system has already saved a default value and should keep it
        /// </summary>
        bool DefaultValueLocked { get; }

        /// <summary>
        /// Type of primary identifier the assigning authority is initialized for.
        /// </summary>
        AssigningAuthorityInitializerIdentifierType PrimaryIdentifierType { get; }

        /// <summary>
        /// Marks the default value as saved so that later runs keep it instead of re-evaluating it;
        /// after this DefaultValueLocked reads true.
        /// </summary>
        void LockDefaultValue();
    }
}
