using System;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// The questions the import engine asks of an <see cref="ImportAction"/>.
    /// </summary>
    public static class ImportActionExtensions {
        /// <summary>
        /// True for the actions that write the item's rows: Create and Replace, and the
        /// install, overwrite, new and merge actions.
        /// </summary>
        public static bool ActionModifiesDatabase(this ImportAction action) {
            switch (action) {
                case ImportAction.Create:
                case ImportAction.Replace:
                case ImportAction.Install:
                case ImportAction.Overwrite:
                case ImportAction.New:
                case ImportAction.Merge:
                case ImportAction.Import:
                case ImportAction.NewObject:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True for Replace and Map: references to the packaged item are pointed at its target.
        /// </summary>
        public static bool ActionChangesReference(this ImportAction action) {
            return action == ImportAction.Replace || action == ImportAction.Map;
        }

        /// <summary>
        /// True for Map and Replace, the actions that need a target.
        /// </summary>
        public static bool ShouldMapToTarget(this ImportAction action) {
            return action == ImportAction.Map || action == ImportAction.Replace;
        }
    }
}
