using System.Collections.Generic;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Permissions Helper Methods
    /// </summary>
    public static class PermissionHelper
    {
        /// <summary>
        /// Keys are Type.FullName strings of the enum types. A name not listed here makes every
        /// public lookup throw KeyNotFoundException.
        /// </summary>
        static Dictionary<string, System.Type> commonTypeNameToCoreType;

        static PermissionHelper()
        {
            commonTypeNameToCoreType = new Dictionary<string, System.Type>();
            commonTypeNameToCoreType[typeof(Meldanix.ClientPrivilege).FullName] = typeof(Meldanix.ClientPrivilege);
            commonTypeNameToCoreType[typeof(Meldanix.ConfigurationRight).FullName] = typeof(Meldanix.ConfigurationRight);
            commonTypeNameToCoreType[typeof(Meldanix.ClientProductCode).FullName] = typeof(Meldanix.ClientProductCode);
            commonTypeNameToCoreType[typeof(Meldanix.ServerProductCode).FullName] = typeof(Meldanix.ServerProductCode);
            commonTypeNameToCoreType[typeof(Meldanix.ProductType).FullName] = typeof(Meldanix.ProductType);
            commonTypeNameToCoreType[typeof(Meldanix.Foldering.FolderPrivilege).FullName] = typeof(Meldanix.Foldering.FolderPrivilege);
            commonTypeNameToCoreType[typeof(DocumentPrivilege).FullName] = typeof(DocumentPrivilege);
            commonTypeNameToCoreType[typeof(Meldanix.NoteTypePrivilege).FullName] = typeof(Meldanix.NoteTypePrivilege);
            commonTypeNameToCoreType[typeof(Meldanix.Foldering.FolderNoteTypePrivilege).FullName] = typeof(Meldanix.Foldering.FolderNoteTypePrivilege);
        }

        /// <summary>
        /// Determines if the current user has a privilege.
        /// </summary>
        /// <param name="typeName">Name of the (enum) type containing the permission to check for.</param>
        /// <param name="value">Value of the permission to check for.</param>
        /// <returns>
        /// True if the current user has the privilege; false otherwise.
        /// </returns>
        public static bool HasPermission(string typeName, string value)
        {
            // Enum.Parse is case-sensitive. It throws ArgumentException for a name the enum does
            // not define. Numeric strings are also accepted.
            var type = GetType(typeName);
            var enumValue = System.Enum.Parse(type, value);
            
            // Rows are matched on the enum value's ToString. A numeric string that equals a
            // defined member therefore matches that member's name.
            return GetPermission(type, enumValue);
        }

        /// <summary>
        /// Determines if the current user has a privilege.
        /// </summary>
        /// <param name="typeName">Name of the (enum) type containing the permission to check for.</param>
        /// <param name="value">Value of the permission to check for.</param>
        /// <param name="id">An arbitrary integer ID that is used as context for the given privilege.</param>
        /// <returns>
        /// True if the current user has the privilege; false otherwise.
        /// </returns>
        public static bool HasTypePrivilege(string typeName, string value, long id)
        {
            var type = GetType(typeName);
            var enumValue = System.Enum.Parse(type, value);
            
            // The meaning of id depends on typeName: it is a folder type ID for FolderPrivilege
            // and a document type ID for DocumentPrivilege.
            return GetTypePrivilege(type, enumValue, id);
        }

        /// <summary>
        /// Determines the privileges a user has for a note type, if any
        /// </summary>
        public static long GetNoteTypePrivileges(string typeName, long noteTypeID)
        {
            // Returns 0 when there is no row for the note type. It throws
            // InvalidOperationException for any type other than the two note-type privilege types.
            return GetNotePrivilieges(GetType(typeName), noteTypeID);
        }

        internal static bool HasClientPrivilege(Meldanix.ClientPrivilege clientPrivilege)
        {
            return GetPermission(typeof(Meldanix.ClientPrivilege), clientPrivilege);
        }

        internal static bool HasConfigurationRight(Meldanix.ConfigurationRight configurationRight)
        {
            return GetPermission(typeof(Meldanix.ConfigurationRight), configurationRight);
        }

        internal static bool HasDocumentTypePrivilege(DocumentPrivilege permission, IKeywordTypeContainer keywordTypeContainer)
        {
            // The cast throws InvalidCastException if the container does not implement
            // ICoreObjectIndexedById.
            return HasDocumentTypePrivilege(permission, ((ICoreObjectIndexedById)keywordTypeContainer).ID);
        }

        internal static bool HasDocumentTypePrivilege(DocumentPrivilege privilege, long documentTypeID)
        {
            // The enum member name is compared with the Name column. When no row matches,
            // FirstOrDefault yields false.
            var privilegeName = System.Convert.ToString(privilege);

            return OnBaseDataContext.GetCollection<DocumentTypePrivilege>()
                .Where(p => p.Name == privilegeName)
                .Where(p => p.DocumentTypeId == documentTypeID)
                .Select(p => p.Value).FirstOrDefault();
        }

        /// <summary>
        /// Gets the type given a name.
        /// </summary>
        /// <param name="typeName">
        /// Name of the (enum) type to lookup.
        /// </param>
        /// <returns>
        /// The <see cref="System.Type"/> that matches the name.
        /// </returns>
        private static System.Type GetType(string typeName)
        {
            // Throws KeyNotFoundException for names not registered in the static constructor.
            return commonTypeNameToCoreType[typeName];
        }

        /// <summary>
        /// Each Meldanix enum type selects the local table class of the same simple name in this
        /// namespace. The folder, document and note-type privilege types that the map accepts throw
        /// InvalidOperationException here.
        /// </summary>
        private static bool GetPermission(System.Type type, object enumValue)
        {
            if (type == typeof(Meldanix.ClientPrivilege))
            {
                return FindPriv<ClientPrivilege>(enumValue);
            }
            else if (type == typeof(Meldanix.ConfigurationRight))
            {
                return FindPriv<ConfigurationRight>(enumValue);
            }
            else if (type == typeof(Meldanix.ClientProductCode))
            {
                return FindPriv<ClientProductCode>(enumValue);
            }
            else if (type == typeof(Meldanix.ServerProductCode))
            {
                return FindPriv<ServerProductCode>(enumValue);
            }
            else if (type == typeof(Meldanix.ProductType))
            {
                return FindPriv<ProductType>(enumValue);
            }

            throw new System.InvalidOperationException("No valid GetPermission for type: " + type);
        }

        private static bool FindPriv<T>(object enumValue) where T : DisconnectedObject, IPermission, ICacheable
        {
            // A missing row means the privilege is not granted. SingleOrDefault throws if more
            // than one row has the same name.
            var match = OnBaseDataContext.GetCollection<T>().Where(priv => 0 == string.Compare(priv.Name, enumValue.ToString())).SingleOrDefault();
            if (match == null)
            {
                return false;
            }
            else
            {
                return match.Value;
            }
        }

        private static bool GetTypePrivilege(System.Type type, object enumValue, long contextId)
        {
            if (type == typeof(Meldanix.Foldering.FolderPrivilege))
            {
                // Matches on both privilege name and folder type. A duplicate pair makes
                // SingleOrDefault throw, and a missing pair gives false.
                var matches = OnBaseDataContext.GetCollection<FolderTypePrivilege>().Where(priv => string.Compare(priv.Name, enumValue.ToString()) == 0 && priv.FolderTypeId == contextId).SingleOrDefault();
                if (matches == null)
                {
                    return false;
                }
                else
                {
                    return matches.Value;
                }
            }
            else if (type == typeof(DocumentPrivilege))
            {
                // Matches on both privilege name and document type. A duplicate pair makes
                // SingleOrDefault throw, and a missing pair gives false.
                var matches = OnBaseDataContext.GetCollection<DocumentTypePrivilege>().Where(priv => string.Compare(priv.Name, enumValue.ToString()) == 0 && priv.DocumentTypeId == contextId).SingleOrDefault();
                if (matches == null)
                {
                    return false;
                }
                else
                {
                    return matches.Value;
                }
            }

            throw new System.InvalidOperationException("No valid GetTypePrivilege for type: " + type);
        }

        private static long GetNotePrivilieges(System.Type type, long id)
        {
            if (type == typeof(Meldanix.NoteTypePrivilege))
            {
                // NoteTypeId is the primary key of NoteTypePrivilege, so at most one row can
                // match.
                var matches = OnBaseDataContext.GetCollection<NoteTypePrivilege>().Where(priv => priv.NoteTypeId == id).SingleOrDefault();
                if (matches == null)
                {
                    return 0L;
                }
                else
                {
                    return matches.Value;
                }
            }
            else if (type == typeof(Meldanix.Foldering.FolderNoteTypePrivilege))
            {
                var matches = OnBaseDataContext.GetCollection<FolderNoteTypePrivilege>().Where(priv => priv.NoteTypeId == id).SingleOrDefault();
                if (matches == null)
                {
                    return 0L;
                }
                else
                {
                    return matches.Value;
                }
            }
            throw new System.InvalidOperationException("No valid GetNotePrivilieges for type: " + type);
        }
    }
}
