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
    /// <para>The exception that is thrown when document deficiencies are not found in
    /// the IDeficiencyPopViewModel.</para>
    /// </summary>
    [Serializable]
    internal sealed class DocumentDeficienciesNotFoundException : MeldanixException
    {
        #region Constants

        /// <summary>
        /// The single placeholder takes the document ID, not a deficiency ID, since the lookup that
        /// failed is the whole set of deficiencies for one document.
        /// </summary>
        private const string _exceptionMessage = "Document Deficiencies for DocumentID {0} not found in View Model";
        private const string _errorCode = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DocumentDeficienciesNotFoundException"/> class.
        /// </summary>
        /// <param name="documentID">The Document ID.</param>
        public DocumentDeficienciesNotFoundException(long documentID)
            : base(
            string.Format(
            _exceptionMessage,
            documentID),
            _errorCode)
        {
        }
    }
}
