/*
 * Defines WorkView enums for client-side actions, server action types and folder types. Each
 * client-side value carries a localization resource key for its display text.
 */
using Meldanix.Common.Core;
using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.Configuration.Repository.Enums
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 of this enum names no member.
    /// </summary>
    public enum ClientSideActionType
    {
        [Localization("STR_WV_CLIENT_SIDE_ACTION_BLANK")]
        Blank = 1,
        [Localization("STR_WV_CLIENT_SIDE_ACTION_SAVE_OBJECT")]
        SaveObject = 2,
        [Localization("STR_WV_CLIENT_SIDE_ACTION_SAVE_AND_CLOSE_OBJECT")]
        SaveAndCloseObject = 3,
        [Localization("STR_WV_CLIENT_SIDE_ACTION_DISPLAY_OBJECT_HISTORY")]
        DisplayObjectHistory = 4,
        [Localization("STR_WV_CLIENT_SIDE_ACTION_DISPLAY_DOCUMENTS")]
        DisplayDocuments = 5,
        [Localization("STR_WV_CLIENT_SIDE_ACTION_UPLOAD_DOCUMENT")]
        UploadDocuments = 6,
    }

    public enum WVActionType
    {
        None = 0,
        ExecuteVBScript = 1,
        ModifyAttribute = 2,
        ExecuteListOfActions = 3,
        CreateAndDisplayEForm = 4,
        CreateAndAutoSaveEForm = 5,
        ModifyObjectClass = 6,
        /// <summary>
        /// Value 7 has no member, so a stored 7 maps to no named action type.
        /// </summary>
        SendNotification = 8,
        ModifyObjectClassPickList = 9,
        DisplayTemplate = 10,
        ExecuteUnityScript = 11,
        AddToLifeCycle = 12,
        ExecuteWorkflowSystemTask = 13,
        DisplayObjectInstanceReport = 14,
    }

    public enum WVFolderType
    {
        /// <summary>
        /// StockFolder is 0, so it is the value an uninitialized WVFolderType holds.
        /// </summary>
        StockFolder = 0,
        KeywordOnlyQuery = 1,
        DocumentTypeQuery = 2,
        FillFolderViaScript = 3,
    }
}
