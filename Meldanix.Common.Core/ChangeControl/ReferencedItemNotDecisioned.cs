using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.ChangeControl.Shared;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// An item that other package items refer to has no usable import decision: the referenced item
    /// and the items (type and name) that refer to it.
    /// </summary>
    public class ReferencedItemNotDecisioned : ItemSpecificEvent {
        public ReferencedItemNotDecisioned(IEnumerable<(MigrationItemType, Name)> referencing, MigrationItemType referencedType, Name referencedName, Guid referencedGuid, ImportErrorType errorType)
            : base(referencedName, referencedType, referencedGuid, errorType) {
            Referencing = referencing.ToList();
        }

        public IEnumerable<(MigrationItemType Type, Name Name)> Referencing { get; }

        /// <summary>The referenced item's message, then the referring items.</summary>
        public override string GetMessage(CultureInfo culture) {
            return base.GetMessage(culture) + " (" + string.Join(", ", Referencing.Select(r =>
                string.Format(culture, "{0} '{1}'", r.Type.GetTranslatedString(culture), r.Name == null ? string.Empty : r.Name.Display))) + ")";
        }
    }
}
