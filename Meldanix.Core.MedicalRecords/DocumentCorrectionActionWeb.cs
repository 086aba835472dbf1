using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a potential web action that a given user may or may not be privileged to perform to an e-form
    /// opened through the OnBase web client.
    /// </summary>
    public class DocumentCorrectionActionWeb
    {
        /// <summary>
        /// Class constructor.  This should never be called explicitly.
        /// </summary>
        public DocumentCorrectionActionWeb()
        {
        }

        /// <summary>
        /// Gets the collection of correction actions based on the session.
        /// </summary>
        /// <param name="session">Session used to get the correction actions.</param>
        /// <returns>The collection of correction actions based on the session.</returns>
        public static object GetActions(Session session)
        {
            // This always throws, whatever session is passed.
            throw new Exception("this method is no longer supported");
        }
    }
}
