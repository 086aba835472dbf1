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
    /// <para>The exception that is thrown when an external deficiency is attempted to be completed.</para>
    /// </summary>
    [Serializable]
    internal sealed class ExternalDeficiencyCompletionException : MeldanixException
    {
        #region Constants

        /// <summary>
        /// The placeholder takes the ID of the deficiency whose completion was refused; no error
        /// code is passed, so handlers rely on the type.
        /// </summary>
        private const string _exceptionMessage = "Cannot complete an external deficiency; DeficiencID {0}";
        private const string _errorCode = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ExternalDeficiencyCompletionException"/> class.
        /// </summary>
        /// <param name="deficiencyID">The Deficiency ID.</param>
        public ExternalDeficiencyCompletionException(long deficiencyID)
            : base(
            string.Format(
            _exceptionMessage,
            deficiencyID),
            _errorCode)
        {
        }
    }
}
