/*
 * Groups the outcome of a save, including validation results and whether the user cancelled, as
 * independent settable properties with no logic.
 */
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository
{
    public class SaveImplResults
    {
        public bool Result { get; set; }
        public PostRepositorySaveContext PostSaveContext { get; set; }
        public CommandValidationResults ValidationResults { get; set; }
        public bool UserCancelled { get; set; }
    }
}
