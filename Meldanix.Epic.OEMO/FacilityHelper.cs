/*
 * Reads one data source's facility settings once, at construction, and checks a caller's facility
 * ID against them. There are three setups. A facility ID is configured, so this is the current
 * facility. No ID but some facility installations are listed, so this is the primary facility.
 * Neither is set, so the feature is off. IsEnabled and IsPrimaryFacility sort the settings into
 * these setups, and ValidateFacility picks its rule from them. TryGetDestinationFacilityUrl looks
 * up an installation's app server URL by facility ID.
 */
using Meldanix.Core;
using Meldanix.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Epic.OEMO
{
    [Serializable]
    public class FacilityValidationException : Exception
    {
        public FacilityValidationException(string message) : base(message) { }
    }

    public sealed class FacilityHelper : IFacilityHelper
    {
        /// <summary>
        /// Keyed by each installation's OnBaseFacilityID, compared ignoring case, so "f2" and "F2"
        /// find the same entry.
        /// </summary>
        public Dictionary<string, OnBaseFacilityInstall> Facilities { get; }
        public string FacilityID { get; }
        /// <summary>
        /// True when either installations are listed or a non-blank facility ID is set.
        /// </summary>
        public bool IsEnabled => Facilities.Any() || StringUtils.IsNotNullOrWhiteSpace(FacilityID);
        /// <summary>
        /// Primary means installations are listed but no facility ID of its own is set.
        /// </summary>
        public bool IsPrimaryFacility => StringUtils.IsNullOrWhitespace(FacilityID) && Facilities.Any();

        public FacilityHelper(string dataSource)
        {
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            EpicSettings Settings = EpicSettings.GetSettings(dataSource);

            FacilityID = Settings.FacilityID;

            // ToDictionary throws ArgumentException if two installations share an ID ignoring
            // case, for example "A1" and "a1", so such settings fail here.
            Facilities = Settings.GetOnBaseFacilityInstallations.ToDictionary(
                install => install.OnBaseFacilityID, StringComparer.OrdinalIgnoreCase);
        }

        public bool IsCurrentFacility(string facilityID)
        {
            // Ignores case, so "F2" matches "f2"; string.Equals also treats a null FacilityID and
            // a null argument as equal.
            return string.Equals(FacilityID, facilityID, StringComparison.OrdinalIgnoreCase);
        }

        public bool TryGetDestinationFacilityUrl(string facilityID, out string facilityUrl)
        {
            // On a miss the out value is an empty string, not null.
            facilityUrl = string.Empty;
            // Dictionary.TryGetValue throws ArgumentNullException for a null facilityID.
            if (Facilities.TryGetValue(facilityID, out var facilityPair))
            {
                facilityUrl = facilityPair.AppserverUrl;
                return true;
            }

            return false;
        }

        public bool IsDestinationFacility()
        {
            // True only when neither a facility ID nor any installation is configured, which is
            // the same case where IsEnabled is false.
            return string.IsNullOrWhiteSpace(FacilityID) && Facilities.Count == 0;
        }

        public void ValidateFacility(string facilityID)
        {
            // Primary setup: only "NONE", in any case, passes. Setup with ID "F2": only "f2" or
            // "F2" passes. Feature off: only null or whitespace passes. Every other input throws
            // FacilityValidationException.
            if (IsEnabled)
            {
                if (IsPrimaryFacility)
                {
                    if (!string.Equals(facilityID, "NONE", StringComparison.OrdinalIgnoreCase))
                    {
                        throw new FacilityValidationException(
                            $"Invalid facilityID:({facilityID}). OEMO enabled - Facility ID not configured.");
                    }
                }
                else if (!IsCurrentFacility(facilityID))
                {
                    throw new FacilityValidationException($"Invalid facilityID:({facilityID}). Expected Value ({FacilityID}).");
                }
            }
            else if (StringUtils.IsNotNullOrWhiteSpace(facilityID))
            {
                throw new FacilityValidationException($"OEMO not configured. Invalid facilityID:({facilityID}).");
            }
        }
    }
}
