/*
 * Holds a person's first, middle and last name. The three-part constructor takes the last name
 * before the middle name, unlike the order of the properties.
 */
namespace Meldanix.Applications.Minutes.Common {
    /// <summary>A person's first, middle and last name.</summary>
    public class PersonName {
        /// <summary>
        /// Leaves all three name parts null.
        /// </summary>
        public PersonName() {
        }

        public PersonName(string first, string last, string middle) {
            First = first;
            Last = last;
            Middle = middle;
        }

        public string First { get; set; }
        public string Middle { get; set; }
        public string Last { get; set; }
    }
}
