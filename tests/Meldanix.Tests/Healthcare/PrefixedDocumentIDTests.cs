/*
 * Checks that a document ID made by PrefixedDocumentIDCreator reads back through
 * PrefixedDocumentIDValidator when the facility helper reports no facility ID. The nested stub
 * helper answers every member as if no facility were configured.
 */
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Epic.OEMO;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// Epic document IDs, prefixed with the facility ID where one is configured.
    /// </summary>
    public class PrefixedDocumentIDTests
    {
        private sealed class NoFacility : IFacilityHelper
        {
            public Dictionary<string, OnBaseFacilityInstall> Facilities { get; } = new Dictionary<string, OnBaseFacilityInstall>();
            public string FacilityID => null;
            public bool IsPrimaryFacility => false;
            /// <summary>
            /// With FacilityID null, string.Equals is true only when the facility ID asked about is
            /// also null.
            /// </summary>
            public bool IsCurrentFacility(string facilityID) => string.Equals(FacilityID, facilityID);
            public bool IsDestinationFacility() => true;
            public bool TryGetDestinationFacilityUrl(string facilityID, out string facilityUrl) { facilityUrl = null; return false; }
        }

        [Fact]
        public void WithoutAFacilityTheCreatedIDIsValid()
        {
            var facility = new NoFacility();
            string created = new PrefixedDocumentIDCreator(facility, 1234).PrefixedDocID;

            // The validator must give back the same number the creator was given, 1234.
            Assert.Equal(1234, new PrefixedDocumentIDValidator(facility, created).DocumentID);
        }
    }
}
