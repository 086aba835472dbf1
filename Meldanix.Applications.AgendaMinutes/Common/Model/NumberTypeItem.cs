/*
 * Maps an amnumbertypeitem row, keyed by amnumtypeitemnum, onto its backing element. It holds the
 * scheme the item belongs to, the outline level it numbers, the number format, a prefix, trailing
 * text and flags. The long columns pass 0L as their default.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>The numbering of one outline level in a numbering scheme (amnumbertypeitem). The values are kept
    /// in the backing element under the table's column names.</summary>
    public class NumberTypeItem : AmModelBase {
        public override string TableName {
            get { return "amnumbertypeitem"; }
        }

        protected override string IdColumn {
            get { return "amnumtypeitemnum"; }
        }

        /// <summary>
        /// Points at the owning NumberType. The column name amnumbertypenum is the same one
        /// NumberType uses as its id column.
        /// </summary>
        public long NumberTypeID {
            get { return BackingElement.GetRequestProperty("amnumbertypenum", 0L); }
            set { BackingElement.SetProperty("amnumbertypenum", value); }
        }
        public long Level {
            get { return BackingElement.GetRequestProperty("numberlevel", 0L); }
            set { BackingElement.SetProperty("numberlevel", value); }
        }
        public long NumberFormat {
            get { return BackingElement.GetRequestProperty("numberformat", 0L); }
            set { BackingElement.SetProperty("numberformat", value); }
        }
        /// <summary>
        /// Prefix and Trailing use "as string" with no default. A value that is not a string gives
        /// null here, while the numeric columns fall back to the 0L passed in.
        /// </summary>
        public string Prefix {
            get { return BackingElement.GetProperty("amprefix") as string; }
            set { BackingElement.SetProperty("amprefix", value); }
        }
        public string Trailing {
            get { return BackingElement.GetProperty("amtrailing") as string; }
            set { BackingElement.SetProperty("amtrailing", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
    }
}
