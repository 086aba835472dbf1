using Meldanix.Core;
using System.Collections.Generic;

namespace Meldanix.Epic.OEMO
{
    /// <summary>
    /// Centralized helper class that contains all information
    /// required for Meldanix HIM OEMO.
    /// </summary>
    public interface IFacilityHelper
    {
        /// <summary>
        /// All facilities and install data from the OnBase installation.
        /// Facility ID as the key.
        /// </summary>
        Dictionary<string, OnBaseFacilityInstall> Facilities { get; }

        /// <summary>
        /// Current facility for the given request.
        /// </summary>
        string FacilityID { get; }

        /// <summary>
        /// Is the current facility the primary facility.
        /// </summary>
        bool IsPrimaryFacility { get; }

        /// <summary>
        /// Returns if the requested facility ID is the current facility.
        /// </summary>
        /// <param name="facilityID">The facility ID to check.</param>
        /// <returns>True if the facility ID is the current facility.</returns>
        bool IsCurrentFacility(string facilityID);

        /// <summary>
        /// If another facility is destined for a session to be created.
        /// </summary>
        /// <returns>True if this facility is not the destination.</returns>
        bool IsDestinationFacility();

        /// <summary>
        /// Outputs destination facility's URL to facilityUrl, if the facility is found in the OEMO config.
        /// </summary>
        /// <param name="facilityID">Facility ID to find the URl for.</param>
        /// <param name="facilityUrl">Facility's Http Web Service URL if found in the OEMO config.</param>
        /// <returns>True if the facility is found otherwise false.</returns>
        bool TryGetDestinationFacilityUrl(string facilityID, out string facilityUrl);
    }
}
