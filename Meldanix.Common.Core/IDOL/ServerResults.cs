using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.IDOL {
    public class ServerResults : List<ServerResult> {
        // The hits of one document (its revisions and renditions) form one group, in the order the
        // documents first appear; the group's highest scoring hit stands for the document.
        public List<ServerResultGroup> GetAsList() {
            var groups = new List<ServerResultGroup>();
            var byID = new Dictionary<long, ServerResultGroup>();
            foreach (var result in this) {
                if (!byID.TryGetValue(result.ID, out var group)) {
                    group = new ServerResultGroup();
                    byID.Add(result.ID, group);
                    groups.Add(group);
                }
                group.Add(result);
                if (group.HighestScore == null || result.Score > group.HighestScore.Score) group.HighestScore = result;
            }
            return groups;
        }
        public void Dispose() { throw new NotImplementedException(); }
        public object DisplayItems { get; set; }
        public object MoveNext(object arg1) { throw new NotImplementedException(); }
        public void RemoveRange(int arg1, object arg2) { throw new NotImplementedException(); }
        public string HitText { get; set; }
        public bool HitOverflow { get; set; }
    }
}
