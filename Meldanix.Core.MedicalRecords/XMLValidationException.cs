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

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Thrown when there is a problem with a request xml body.
    /// </summary>
    public class XMLValidationException : MeldanixException
    {
        /// <summary>
        /// Error code carried by every instance, so callers can tell bad request XML apart from
        /// other failures.
        /// </summary>
        const string _errorCode = "INVALID_XML";

        /// <summary>
        /// Xml Validation Exception.
        /// </summary>
        /// <param name="message"></param>
        public XMLValidationException(string message)
            : base(message, _errorCode)
        { }

    } // end class XMLValidationException
}
