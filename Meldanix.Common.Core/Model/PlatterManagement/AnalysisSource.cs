/*
 * Lists what started an analysis. AutoDeletionRule (2) and AUTODELETION (4) are distinct values.
 */
namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum AnalysisSource {
        User = 0,
        Rule = 1,
        AutoDeletionRule = 2,
        EncryptionMigration = 3,
        AUTODELETION = 4,
        None = 5
    }
}
