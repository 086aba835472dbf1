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
using Meldanix.Core.Applications;
using System;

namespace Meldanix.Core.MedicalRecords.PIN
{
    /// <summary>
    /// An interface which provides operations on the global PIN configuration object
    /// </summary>
    /// <remarks>
    /// Provides configuration key reference for the MedicalRecords configuration key
    /// </remarks>
    internal interface IPINConfigurationProvider
    {
        /// <summary>
        /// Checks whether or not the PIN associated to the medicalrecords configuration is expired
        /// </summary>
        bool IsPINExpired { get; }

        /// <summary>
        /// Checks whether or not a PIN exists in our configuration object.  
        /// </summary>
        bool NeedsToCreatePIN { get; }

        /// <summary>
        /// The amount of time the PIN should stay valid (automatically extends)
        /// </summary>
        TimeSpan ActivityTime { get; }

        /// <summary>
        /// Whether or not the PIN is required
        /// </summary>
        bool IsRequired { get; }

        /// <summary>
        /// How many times the PIN has been supplied wrongly
        /// </summary>
        long BadPINCount { get; }

        /// <summary>
        /// How many times the PIN may be attempted to be wrong before the account 
        /// gets suspended.
        /// </summary>
        long MaxFailedPINAttempts { get; }

        /// <summary>
        /// Determines whether or not the supplied PIN is correct
        /// </summary>
        /// <param name="PIN"></param>
        /// <returns></returns>
        bool VerifyPIN(string PIN);

        /// <summary>
        /// Creates the PIN which is stored in our medical record configuration
        /// </summary>
        /// <param name="password">The user's password</param>
        /// <param name="PIN">the PIN number to store</param>
        /// <param name="confirmPIN">the PIN number to store again.  This is a check to ensure we stored it correctly!</param>
        void CreatePIN(string password,
                       string PIN,
                       string confirmPIN);

        /// <summary>
        /// Updates the PIN configuration object 
        /// </summary>
        /// <param name="oldPIN"></param>
        /// <param name="newPIN"></param>
        /// <param name="confirmNewPIN"></param>
        void UpdatePIN(string oldPIN,
                       string newPIN,
                       string confirmNewPIN);

    }
}
