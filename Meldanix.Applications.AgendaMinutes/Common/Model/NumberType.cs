/*
 * Maps an amnumbertype row, keyed by amnumbertypenum, onto its backing element. Its name and flags
 * are stored there under their column names.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A numbering scheme of an outline template (amnumbertype), named after its template.</summary>
    public class NumberType : AmModelBase {
        public NumberType() {
        }

        /// <summary>
        /// Assigns through Name, so the value lands in the backing element under amnumbertypename.
        /// </summary>
        public NumberType(string name) {
            Name = name;
        }

        public override string TableName {
            get { return "amnumbertype"; }
        }

        protected override string IdColumn {
            get { return "amnumbertypenum"; }
        }

        public string Name {
            // Uses "as string" with no default, so a value that is not a string reads as null.
            get { return BackingElement.GetProperty("amnumbertypename") as string; }
            set { BackingElement.SetProperty("amnumbertypename", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
    }
}
