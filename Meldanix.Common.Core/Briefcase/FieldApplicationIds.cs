namespace Meldanix.Common.Core.Briefcase {
    public class FieldApplicationIds {
        /// <summary>
        /// True for the id of a stored field application: stored ids start at 1, and 0 or a
        /// negative id names none.
        /// </summary>
        public static bool IsValid(long id) {
            return id > 0;
        }
    }
}
