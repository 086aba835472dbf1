/*
 * One search hit, carrying its identity, score, revision, rendition and version, the hits and
 * display data, the document and its type, and integration flags.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    public class ServerResult {
        /// <summary>
        /// AutonomyID is fixed here, and every other property can be set later.
        /// </summary>
        public ServerResult(string autonomyID) { AutonomyID = autonomyID; }
        public string AutonomyID { get; }
        public long RenditionID { get; set; }
        /// <summary>
        /// ServerResults.GetAsList picks a group's HighestScore by this value; on a tie the earlier
        /// result stays.
        /// </summary>
        public double Score { get; set; }
        public object Summary { get; set; }
        public bool BypassFullText { get; set; }
        public bool BypassFullTextRenditionShowLatestAllowed { get; set; }
        public object DisplayItems { get; set; }
        public object DisplayType { get; set; }
        public Meldanix.IDocument Document { get; set; }
        public long DocumentTypeID { get; set; }
        public object FirstHit { get; set; }
        public IntegrationFlags Flags { get; set; }
        public int HitCount { get; set; }
        public object Hits { get; set; }
        /// <summary>
        /// ServerResults.GetAsList groups results by this ID, so results that share it form one
        /// group.
        /// </summary>
        public long ID { get; set; }
        public string Name { get; set; }
        public long RevisionID { get; set; }
        public long? VersionID { get; set; }
    }
}
