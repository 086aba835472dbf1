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
using System;

using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// <para>The exception that is thrown when a deficiency is not found in
    /// the IDeficiencyPopViewModel.</para>
    /// </summary>
    [Serializable]
    internal sealed class DeficiencyNotFoundException : MeldanixException
    {
        #region Constants

        /// <summary>
        /// Formatted with the deficiency ID as the only placeholder; no error code is passed, so
        /// callers can tell this error apart only by its type.
        /// </summary>
        private const string _exceptionMessage = "DeficiencyID {0} not found in View Model";
        private const string _errorCode = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DeficiencyNotFoundException"/> class.
        /// </summary>
        /// <param name="deficiencyID">The Deficiency ID.</param>
        public DeficiencyNotFoundException(long deficiencyID)
            : base(
            string.Format(
            _exceptionMessage,
            deficiencyID),
            _errorCode)
        {
        }
    }
}
