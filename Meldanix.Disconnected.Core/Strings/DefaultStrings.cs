/*
 * Maps each field application string key to a fixed localization resource key and returns the
 * localized text for it, passing along the given arguments. It is also the fallback holder that
 * FieldApplicationStrings uses when another holder returns nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common.Disconnected;

namespace Meldanix.Disconnected.Core.Strings
{
	/// <summary>
	/// The generic lookup in FieldApplicationStrings creates this holder with new(), so it must
	/// keep a public parameterless constructor.
	/// </summary>
	internal class DefaultStrings : IFieldApplicationStringHolder
	{
		/// <summary>
		/// Each supported key is one case of a single switch, which is why the complexity warning
		/// is suppressed here.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public string GetString(FieldApplicationString key, params object[] args)
		{
			// args are passed unchanged with every resource key.
			switch (key)
			{
				// Resource keys mostly follow the STR_UC_FAPPDEFAULT_ prefix plus the enum name in
				// capitals, e.g. Loading becomes STR_UC_FAPPDEFAULT_LOADING.
				case FieldApplicationString.OnBaseBriefcaseTitle:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_ONBASEBRIEFCASETITLE", args);
				case FieldApplicationString.FieldApplication:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_FIELDAPPLICATION", args);
				case FieldApplicationString.FieldApplicationFor:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_FIELDAPPLICATIONFOR", args);
				case FieldApplicationString.FieldItemNotFound:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_FIELDITEMNOTFOUND", args);
				case FieldApplicationString.DocumentsFor:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_DOCUMENTSFOR", args);
				case FieldApplicationString.PleaseSelectFieldItem:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_PLEASESELECTFIELDITEM", args);
				case FieldApplicationString.Loading:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_LOADING", args);
				case FieldApplicationString.CreateDocumentsFor:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_CREATEDOCUMENTSFOR", args);
				case FieldApplicationString.Synchronizing:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCHRONIZING", args);
				case FieldApplicationString.SyncStageCleanup:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCSTAGECLEANUP", args);
				case FieldApplicationString.SyncStageConflictSearch:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCSTAGECONFLICTSEARCH", args);
				case FieldApplicationString.SyncStageMergingChanges:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCSTAGEMERGINGCHANGES", args);
				case FieldApplicationString.SyncStageSavingNewInstanceData:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCSTAGESAVINGNEWINSTANCEDATA", args);
				case FieldApplicationString.SyncStageInstanceData:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCSTAGEINSTANCEDATA", args);
				// Here the resource key does not follow the enum name: SyncStageConfigurationData
				// reads the GATHERINGCONFIGURATION resource.
				case FieldApplicationString.SyncStageConfigurationData:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCSTAGEGATHERINGCONFIGURATION", args);
				// Likewise, SyncStageRemovingStaleData uses REMOVESTALEDATA rather than its enum
				// name.
				case FieldApplicationString.SyncStageRemovingStaleData:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCSTAGEREMOVESTALEDATA", args);
				case FieldApplicationString.SyncStageUploadingChanges:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_SYNCSTAGEUPLOADINGCHANGES", args);
				case FieldApplicationString.FieldItem:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_FIELDITEM", args);
				case FieldApplicationString.ChooseItemsToSync:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_CHOOSEITEMSTOSYNC", args);
				case FieldApplicationString.UpdateSynchronization:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_UPDATESYNCHRONIZATION", args);
				case FieldApplicationString.ChooseItemsToSyncTooltip:
					return Meldanix.Localization.Strings.GetString("STR_UC_FAPPDEFAULT_CHOOSEITEMSTOSYNCTOOLTIP", args);
				// The sync history and moved-functionality keys use their own STR_UC_ resource
				// names, without the FAPPDEFAULT part.
				case FieldApplicationString.ViewSyncHistory:
					return Meldanix.Localization.Strings.GetString("STR_UC_VIEW_SYNC_HISTORY", args);
				case FieldApplicationString.ViewSyncHistoryTooltip:
					return Meldanix.Localization.Strings.GetString("STR_UC_VIEW_SYNC_HISTORY_TOOLTIP", args);
				case FieldApplicationString.FunctionalityHasBeenMovedToolTip:
					return Meldanix.Localization.Strings.GetString("STR_UC_FUNCTIONALITY_MOVED_TOOLTIP", args);
				// Any key not listed throws InvalidOperationException instead of returning empty
				// text, so the empty-text fallback in FieldApplicationStrings does not cover
				// unlisted keys, and each new enum value needs a case here.
				default:
					throw new InvalidOperationException();
			}
		}
	}
}
