/*
 * Returns a folder list as one string plus the default folder's numeric ID.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class OnBaseFoldersResult : DataContractBase
    {
        public string FolderList { get; set; }
        public Int64 DefaultFolderId { get; set; }
    }
}
