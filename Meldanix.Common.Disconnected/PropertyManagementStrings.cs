/*
 * Returns fixed English labels for the same nine FieldApplicationString keys that MirorioStrings
 * handles, without any resource lookup. Only FieldApplicationFor reads the arguments.
 */
using Meldanix.Disconnected.Core.Strings;

namespace Meldanix.Common.Disconnected
{
    internal class PropertyManagementStrings : IFieldApplicationStringHolder
    {
        // Methods
        public string GetString(FieldApplicationString key, params object[] args)
        {
            switch (key)
            {
                case FieldApplicationString.FieldApplication:
                    return "Property Management";
                case FieldApplicationString.FieldApplicationFor:
                    // Only args[0] is used. If args is null or empty, the conditional yields null
                    // and concatenation treats it as empty, giving "Properties for ". For example,
                    // args {"Lot 4"} gives "Properties for Lot 4", and any extra args are ignored.
                    return "Properties for " + (args != null && args.Length > 0 ? args[0] : null);
                case FieldApplicationString.FieldItemNotFound:
                    return "Property Not Found";
                case FieldApplicationString.PleaseSelectFieldItem:
                    return "Please select a Property first.";
                case FieldApplicationString.SyncStageSavingNewInstanceData:
                    return "Saving New Property Data...";
                case FieldApplicationString.SyncStageInstanceData:
                    return "Gathering New Property Data...";
                case FieldApplicationString.FieldItem:
                    return "Property";
                case FieldApplicationString.ChooseItemsToSync:
                    return "Choose Properties to Synchronize.";
                case FieldApplicationString.UpdateSynchronization:
                    return "Update Property Documents.";
            }
            // Any key value without a case above gets null.
            return null;
        }
    }
}
