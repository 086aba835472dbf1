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
    /// <para>The exception that is thrown when an invalid HTML transcription is provided.</para>
    /// </summary>
    [Serializable]
    internal sealed class InvalidHtmlTranscriptionException
                    : MeldanixException
    {
        #region Constants

        /// <summary>
        /// The placeholder takes the deficiency ID, not the offending tag or attribute, so the
        /// message does not say which part of the HTML failed the allow list.
        /// </summary>
        private const string _exceptionMessage =
            "DeficiencyID {0} transcription contains disallowed HTML elements or attributes";
        private const string _errorCode = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="InvalidHtmlTranscriptionException"/> class.
        /// </summary>
        /// <param name="deficiencyID">The Deficiency ID.</param>
        public InvalidHtmlTranscriptionException(long deficiencyID)
            : base(
            string.Format(
            _exceptionMessage,
            deficiencyID),
            _errorCode)
        {
        }
    }
}
