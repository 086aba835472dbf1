/*
 * Holds a pair of parallel value arrays, one of localized strings and one of raw objects, and can
 * pick the first usable localized string.
 */
using Meldanix.Common.Core.Services;
using Meldanix.Types;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
    /// <summary>
    /// Provides the API processing with requested value arrays
    /// </summary>
    public class LaunchLinkDocumentActivitiesApiValue
    {
        public LaunchLinkDocumentActivitiesApiValue( string[] localizedStringArray, object[] objectArray )
        {
            this.AsLocalizedStringArray = localizedStringArray;
            this.AsObjectArray = objectArray;
            // Count comes from the object array alone, and objectArray must not be null or the
            // constructor throws.
            this.Count = objectArray.Length;
        }

        public string[] AsLocalizedStringArray { get; }

        public object[] AsObjectArray { get; }

        public int Count { get; }

        /// <summary>
        /// Returns the first entry that is not null, empty or whitespace; for { "", " ", "Open" }
        /// it yields "Open". An empty or all-blank array returns false with null.
        /// </summary>
        public bool TryGetFirstLocalizedStringValue( out string value )
        {
            foreach ( string localizedString in this.AsLocalizedStringArray )
            {
                if ( string.IsNullOrWhiteSpace( localizedString ) == false )
                {
                    value = localizedString;
                    return true;
                }
            }

            value = null;
            return false;
        }
    }
}
