using System;
using System.Collections.Generic;
using Meldanix.Foldering;

namespace Meldanix.Core
{
    /// <summary>
    /// Maps client privileges onto the document type and folder type privileges that stand for
    /// the same right, and back. A document privilege matches the client privilege of the same
    /// name; the folder privileges are listed below.
    /// </summary>
    internal static class PrivilegeMapping
    {
        private static readonly Dictionary<ClientPrivilege, FolderPrivilege> _clientToFolder = new Dictionary<ClientPrivilege, FolderPrivilege>
        {
            { ClientPrivilege.CreateFolder, FolderPrivilege.FolderCreate },
            { ClientPrivilege.ViewFolder, FolderPrivilege.FolderView },
            { ClientPrivilege.DeleteFolder, FolderPrivilege.FolderDelete },
            { ClientPrivilege.ModifyFolderKeywords, FolderPrivilege.FolderModifyKeywords },
            { ClientPrivilege.AddItemsToFolder, FolderPrivilege.FolderAddItems },
            { ClientPrivilege.RemoveItemsFromFolder, FolderPrivilege.FolderRemoveItems },
            { ClientPrivilege.FolderHistory, FolderPrivilege.FolderHistory },
            { ClientPrivilege.ViewFolderKeywords, FolderPrivilege.FolderViewKeywords },
        };

        /// <summary>Whether the client privilege is one of the folder type privileges.</summary>
        public static bool IsFolderPermission(this ClientPrivilege privilege)
        {
            return _clientToFolder.ContainsKey(privilege);
        }

        public static bool TryToFolderPrivilege(this ClientPrivilege privilege, out FolderPrivilege folderPrivilege)
        {
            return _clientToFolder.TryGetValue(privilege, out folderPrivilege);
        }

        public static bool TryToDocumentPrivilege(this ClientPrivilege privilege, out DocumentPrivilege documentPrivilege)
        {
            return Enum.TryParse(privilege.ToString(), false, out documentPrivilege) && Enum.IsDefined(typeof(DocumentPrivilege), privilege.ToString());
        }

        /// <summary>
        /// The client privilege of the same name, or -1 (no client privilege) when there is none.
        /// </summary>
        public static ClientPrivilege ToClientPrivilege(this DocumentPrivilege privilege)
        {
            ClientPrivilege clientPrivilege;
            string name = privilege.ToString();
            if (Enum.IsDefined(typeof(ClientPrivilege), name) && Enum.TryParse(name, false, out clientPrivilege))
                return clientPrivilege;
            return (ClientPrivilege)(-1);
        }

        public static ClientPrivilege ToClientPrivilege(this FolderPrivilege privilege)
        {
            foreach (KeyValuePair<ClientPrivilege, FolderPrivilege> pair in _clientToFolder)
            {
                if (pair.Value == privilege)
                    return pair.Key;
            }
            return (ClientPrivilege)(-1);
        }
    }
}
