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
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// <para>The exception that is thrown when an physician query deficiency is attempted to be completed.</para>
    /// </summary>
    internal sealed class PhysicianQueryDeficiencyCompletionException
                    : MeldanixException
    {
        #region Constants

        /// <summary>
        /// The message speaks of rejecting while the type speaks of completion; the placeholder
        /// takes the deficiency ID. This type has no Serializable attribute, unlike its siblings.
        /// </summary>
        private const string _exceptionMessage =
            "Cannot reject a physician query deficiency; DeficiencyID {0}";
        private const string _errorCode = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PhysicianQueryDeficiencyCompletionException"/> class.
        /// </summary>
        /// <param name="deficiencyID">The Deficiency ID.</param>
        public PhysicianQueryDeficiencyCompletionException(long deficiencyID)
            : base(
            string.Format(
            _exceptionMessage,
            deficiencyID),
            _errorCode)
        {
        }
    }
}
