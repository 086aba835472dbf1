/*
 * Abstract base for ROI security errors, carrying a message meant for users alongside the
 * exception's own message.
 */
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

using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public abstract class ROISecurityException : Exception
    {
        /// <summary>
        /// Only code in this assembly can set it. Derived types fill it in their constructors, and
        /// it stays null if none does.
        /// </summary>
        public string UserErrorMessage { get; internal set; }

        public ROISecurityException()
        {
        }

        public ROISecurityException(string message)
            : base(message)
        {
        }

        public ROISecurityException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
