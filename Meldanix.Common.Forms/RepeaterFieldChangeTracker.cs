using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The changes made to the items of a repeater bound to a multi-instance keyword group whose
    /// records are new: their keys (the records' IDs) are known only once the document is stored,
    /// so the changes wait until <see cref="CommitPendingMikgRepeaterValues"/>.
    /// </summary>
    public class RepeaterFieldChangeTracker
    {
        private readonly List<KeyValuePair<KeywordRecord, RepeaterFieldChangeInfo>> _pending =
            new List<KeyValuePair<KeywordRecord, RepeaterFieldChangeInfo>>();
        private readonly List<RepeaterFieldChangeInfo> _fieldChanges = new List<RepeaterFieldChangeInfo>();

        /// <summary>The changes committed so far, each with its item's key.</summary>
        public IEnumerable<RepeaterFieldChangeInfo> FieldChanges
        {
            get { return _fieldChanges; }
        }

        /// <summary>Holds a change of an item whose keyword record is not stored yet.</summary>
        public void AddPendingChange(KeywordRecord record, RepeaterFieldChangeInfo change)
        {
            _pending.Add(new KeyValuePair<KeywordRecord, RepeaterFieldChangeInfo>(record, change));
        }

        /// <summary>
        /// Gives each pending change its item's key, the ID its record was stored with; throws
        /// when a record still has none.
        /// </summary>
        public void CommitPendingMikgRepeaterValues()
        {
            foreach (KeyValuePair<KeywordRecord, RepeaterFieldChangeInfo> pending in _pending)
            {
                if (pending.Key.ID <= 0)
                {
                    throw new UnityFormStateException(string.Format("The keyword record of an item of repeater '{0}' was not stored.", pending.Value.RepeaterID));
                }
                pending.Value.LogInstanceID = pending.Key.ID.ToString(System.Globalization.CultureInfo.InvariantCulture);
                _fieldChanges.Add(pending.Value);
            }
            _pending.Clear();
        }
    }
}
