/*
 * Holds an address as five unchecked strings, set one at a time or all at once through the second
 * constructor.
 */
namespace Meldanix.Applications.Minutes.Common {
    /// <summary>A postal address: two street lines, city, state and zip code.</summary>
    public class StreetAddress {
        public StreetAddress() {
        }

        /// <summary>
        /// Line2 is the last parameter, after the zip code, not second as in the property order.
        /// </summary>
        public StreetAddress(string line1, string city, string state, string zipcode, string line2) {
            Line1 = line1;
            City = city;
            State = state;
            Zipcode = zipcode;
            Line2 = line2;
        }

        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zipcode { get; set; }
    }
}
