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

        /// <summary>
        /// The document privilege that carries the client privilege's name (under any of its
        /// names); false when there is none.
        /// </summary>
        public static bool TryToDocumentPrivilege(this ClientPrivilege privilege, out DocumentPrivilege documentPrivilege)
        {
            foreach (string name in Enum.GetNames(typeof(ClientPrivilege)))
            {
                if ((ClientPrivilege)Enum.Parse(typeof(ClientPrivilege), name) == privilege
                    && name != "None" && Enum.IsDefined(typeof(DocumentPrivilege), name))
                {
                    documentPrivilege = (DocumentPrivilege)Enum.Parse(typeof(DocumentPrivilege), name);
                    return true;
                }
            }
            documentPrivilege = DocumentPrivilege.None;
            return false;
        }

        /// <summary>
        /// The client privilege that carries one of the document privilege's names, or -1 (no
        /// client privilege) when there is none.
        /// </summary>
        public static ClientPrivilege ToClientPrivilege(this DocumentPrivilege privilege)
        {
            foreach (string name in Enum.GetNames(typeof(DocumentPrivilege)))
            {
                if ((DocumentPrivilege)Enum.Parse(typeof(DocumentPrivilege), name) == privilege
                    && name != "None" && Enum.IsDefined(typeof(ClientPrivilege), name))
                    return (ClientPrivilege)Enum.Parse(typeof(ClientPrivilege), name);
            }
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
