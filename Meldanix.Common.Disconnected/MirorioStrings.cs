/*
 * Answers each FieldApplicationString key by looking up a localized resource named for that key,
 * passing the caller's args unchanged to Meldanix.Localization.Strings.GetString. It implements
 * the same IFieldApplicationStringHolder contract as PropertyManagementStrings, which returns
 * fixed English text for the same nine keys instead.
 */
using Meldanix.Disconnected.Core.Strings;

namespace Meldanix.Common.Disconnected
{
    /// <summary>
    /// It holds no state, so one instance can serve any number of lookups.
    /// </summary>
    internal class MirorioStrings : IFieldApplicationStringHolder
    {
        public string GetString(FieldApplicationString key, params object[] args)
        {
            switch (key)
            {
                case FieldApplicationString.FieldApplication:
                    // Every resource name here shares the STR_UC_FAPPMIRORIO_ prefix. Adding a
                    // FieldApplicationString value needs both a new case and a matching resource,
                    // or the label comes back null.
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_FIELDAPPLICATION", args);
                // The English holder puts args[0] into this label. Here args go to the resource
                // lookup as they are, so where arguments land is up to that lookup.
                case FieldApplicationString.FieldApplicationFor:
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_FIELDAPPLICATIONFOR", args);
                case FieldApplicationString.FieldItemNotFound:
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_FIELDITEMNOTFOUND", args);
                case FieldApplicationString.PleaseSelectFieldItem:
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_PLEASESELECTFIELDITEM", args);
                case FieldApplicationString.SyncStageSavingNewInstanceData:
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_SYNCSTAGESAVINGNEWINSTANCEDATA", args);
                case FieldApplicationString.SyncStageInstanceData:
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_SYNCSTAGEINSTANCEDATA", args);
                case FieldApplicationString.FieldItem:
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_FIELDITEM", args);
                case FieldApplicationString.ChooseItemsToSync:
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_CHOOSEITEMSTOSYNC", args);
                case FieldApplicationString.UpdateSynchronization:
                    return Meldanix.Localization.Strings.GetString("STR_UC_FAPPMIRORIO_UPDATESYNCHRONIZATION", args);
            }
            // Only a FieldApplicationString value with no case above reaches this line, and it
            // returns null rather than throwing.
            return null;
        }
    }
}
