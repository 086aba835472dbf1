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
    /// <para>The exception that is thrown when a physician is not found in
    /// the IDeficiencyPopViewModel.</para>
    /// </summary>
    [Serializable]
    internal sealed class PhysicianNotFoundException : MeldanixException
    {
        #region Constants

        /// <summary>
        /// The single placeholder takes the physician ID; no error code is passed, so this error is
        /// told apart only by its type and message.
        /// </summary>
        private const string _exceptionMessage = "PhysicianID {0} not found in View Model";
        private const string _errorCode = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PhysicianNotFoundException"/> class.
        /// </summary>
        /// <param name="physicianID">The Physician ID.</param>
        public PhysicianNotFoundException(long physicianID)
            : base(
            string.Format(
            _exceptionMessage,
            physicianID),
            _errorCode)
        {
        }
    }
}
