/**************************************************
*
* CLASS NAME:  audittrans
* TABLE NAME:  audittrans
* DESCRIPTION: The audittrans table's action values, which transactionxlog rows carry in ACTION.
*
*
***************************************************/
namespace FenteLor
{
    /// <summary>
    /// The audittrans action values; its columns come in as callers read them.
    /// </summary>
    public static class audittrans
    {
        /// <summary>
        /// The ACTION values of the audit transactions that the transaction log history filters on.
        /// </summary>
        public enum ActionTypes : long
        {
            Create = 1,
            Copy = 2,
            DocumentNotes = 3,
            ViewNotes = 4,
            EditNotes = 5,
            DeleteNotes = 6,
            Delete = 7,
            Undelete = 8,
            PendingActionChanged = 9,
            Lock = 10,
            Redaction = 11,
            Soft_Page_Delete_New = 12,
            Add_Column_To_Row_New = 13,
            View = 14,
            Print = 15,
            Print_New = 16,
            Email = 17,
            Export = 18,
            Reindex = 19,
            AddPage = 20,
            AddPage_New = 21,
            RemovePage = 22,
            DeleteKeyword = 23,
            AddKeyword = 24,
            Index = 25,
            Full_Text = 26,
            Full_Text_Delete = 27,
            Full_Text_Failure = 28,
            Save_Rotation = 29,
            ViewFolder = 30,
            DeleteFolder = 31,
            ViewFolderAttributes = 32,
            ModifyFolder = 33,
        }

        /// <summary>
        /// The SUBACTIONNUM values that narrow an audit transaction's action. 5, 6 and 7 are the
        /// item sub-actions that the history filters out by number.
        /// </summary>
        public enum SubActionTypes : long
        {
            Opened = 1,
            TaskOpenedManual = 2,
            Deleted = 3,
            TaskClosedManual = 4,
            TaskClosedAuto = 8,
            AutoAdd = 9,
            AutoIndex = 10,
            AutoMove = 11,
            KeywordView = 12,
            KeywordEdited = 13,
            Reindexed = 14,
            ReassignedKeyword = 15,
            KeywordEditedFromDocumentList = 16,
            ReassignedKeywordFromDocList = 17,
            HistoricalKeyEdited = 18,
            Checkin = 19,
        }
    }
}
