using System;
using System.Collections.Generic;
using Meldanix.Core.License;
using Meldanix.Foldering;

namespace Meldanix.Core
{
    /// <summary>
    /// Helps CanvasPM use built-in permissions such as FolderTypePrivileges, DocumentTypePrivileges,
    /// and DataSourceLicenses.
    /// </summary>
    public static class PermissionHelper
    {
        /// <summary>
        /// Maps each supported type's full name to its Type so callers can name a permission type
        /// as a string. Only the nine types registered in the static constructor can be resolved;
        /// any other name fails in GetType.
        /// </summary>
        private static Dictionary<string, Type> commonTypeNameToCoreType;

        static PermissionHelper()
        {
            // Keys are Type.FullName values, so a lookup must use the exact namespace-qualified
            // name, with matching case, and a nested type uses its '+' form.
            commonTypeNameToCoreType = new Dictionary<string, Type>();
            commonTypeNameToCoreType[typeof(Meldanix.ClientPrivilege).FullName] = typeof(Meldanix.ClientPrivilege);
            commonTypeNameToCoreType[typeof(Meldanix.ConfigurationRight).FullName] = typeof(Meldanix.ConfigurationRight);
            commonTypeNameToCoreType[typeof(Meldanix.ClientProductCode).FullName] = typeof(Meldanix.ClientProductCode);
            commonTypeNameToCoreType[typeof(Meldanix.ServerProductCode).FullName] = typeof(Meldanix.ServerProductCode);
            commonTypeNameToCoreType[typeof(Meldanix.ProductType).FullName] = typeof(Meldanix.ProductType);
            commonTypeNameToCoreType[typeof(Meldanix.Foldering.FolderPrivilege).FullName] = typeof(Meldanix.Foldering.FolderPrivilege);
            commonTypeNameToCoreType[typeof(Meldanix.DocumentPrivilege).FullName] = typeof(Meldanix.DocumentPrivilege);
            commonTypeNameToCoreType[typeof(Meldanix.NoteTypePrivilege).FullName] = typeof(Meldanix.NoteTypePrivilege);
            commonTypeNameToCoreType[typeof(Meldanix.Foldering.FolderNoteTypePrivilege).FullName] = typeof(Meldanix.Foldering.FolderNoteTypePrivilege);
        }
    
        /// <summary>
        /// Checks that the 'session' has the specified permission.
        /// </summary>
        /// <param name="session">The session to check permissions for.</param>
        /// <param name="typeName">The name for the Type of the constant (i.e. Meldanix.Foldering.FolderTypePrivileges).</param>
        /// <param name="value">The name of the value from the constant to look for (i.e. "Read")</param>
        /// <returns>True if the user has that permission</returns>
        /// <exception cref="System.ArgumentException">Thrown when the type or value is not valid.</exception>
        public static bool HasPermission(Session session, string typeName, string value)
        {
            var type = GetType(typeName);
            // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown name.
            // It also accepts a numeric string such as "4", even when no member has that value.
            object enumValue = Enum.Parse(type, value);
            // The type is looked up before the value is parsed, so an unregistered type name
            // throws KeyNotFoundException and not the ArgumentException that the documentation
            // describes.
            return PermissionHelper.GetPermission(session, type, enumValue);
        }

        /// <summary>
        /// Checks whether the document has the specified privilege (document-level security).
        /// </summary>
        /// <param name="session">The session to check permissions for.</param>
        /// <param name="typeName">The name for the Type of the constant (i.e. Meldanix.Foldering.FolderTypePrivileges).</param>
        /// <param name="value">The name of the value from the constant to look for (i.e. "Read")</param>
        /// <param name="doc">The document to read the document-level security privileges for.</param>
        /// <returns>True if the document has that privilege.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the type or value is not valid.</exception>
        public static bool HasPrivilege(Session session, string typeName, string value, Document doc)
        {
            var type = GetType(typeName);
            object enumValue = Enum.Parse(type, value);
            // Only DocumentPrivilege is handled for document-level checks. Any other registered
            // type gets past the lookup and the parse, then throws InvalidOperationException.
            return PermissionHelper.GetPrivilege(session, type, enumValue, doc);
        }

        /// <summary>
        /// Checks that the 'session' has the specified privilege on the FolderType or DocumentType.
        /// </summary>
        /// <param name="session">The session to check permissions for.</param>
        /// <param name="typeName">The name for the Type of the constant (i.e. Meldanix.Foldering.FolderTypePrivileges).</param>
        /// <param name="value">The name of the value from the constant to look for (i.e. "Read")</param>
        /// <param name="id">The id of the corresponding Keyword Type, Folder Type, or Document Type.</param>
        /// <returns>True if the user has that privilege</returns>
        /// <exception cref="System.ArgumentException">Thrown when the type or value is not valid.</exception>
        public static bool HasTypePrivilege(Session session, string typeName, string value, long id)
        {
            var type = GetType(typeName);
            object enumValue = Enum.Parse(type, value);
            // Only FolderPrivilege and DocumentPrivilege are handled here. The id is read as a
            // folder type id or a document type id, depending on which of the two is given.
            return PermissionHelper.GetTypePrivilege(session, type, enumValue, id);
        }

        /// <summary>
        /// Returns the appropriate privileges for the NoteTypePrivilege/FolderNoteTypePrivilege type given the 'session'.
        /// </summary>
        /// <param name="session">The session to check the configured NoteType and FolderNoteType privileges for.</param>
        /// <param name="typeName">The name for the Type of the constant (i.e. Meldanix.NoteTypePrivilege).</param>
        /// <param name="id">The id of the NoteType or FolderNoteType.</param>
        /// <returns>An enum flag with all of that session's privileges, or 0 if no privileges are granted.</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">Thrown when the type is not valid.</exception>
        public static long GetNoteTypePrivileges(Session session, string typeName, long id)
        {
            var type = GetType(typeName);
            return PermissionHelper.GetNotePrivilieges(session, type, id);
        }
        
        /// <summary>
        /// Throws KeyNotFoundException for a name that is not registered, including a null name,
        /// which makes Dictionary throw ArgumentNullException.
        /// </summary>
        private static Type GetType(string typeName)
        {
            return commonTypeNameToCoreType[typeName];
        }

        /// <summary>
        /// Dispatches on the exact Type, so the cast below always matches the enum that Enum.Parse
        /// produced. A registered type that is not listed here falls through to
        /// InvalidOperationException.
        /// </summary>
        private static bool GetPermission(Session session, Type type, object enumValue)
        {
            if (type == typeof(Meldanix.ClientPrivilege))
            {
                return User.AccessPermissions(session, (Meldanix.ClientPrivilege)enumValue);
            }
            else if (type == typeof(Meldanix.ConfigurationRight))
            {
                return User.AccessPermissions(session, (Meldanix.ConfigurationRight)enumValue);
            }
            else if (type == typeof(Meldanix.ClientProductCode))
            {
                // License checks use a manager picked by the session's data source, so each data
                // source answers for its own licenses.
                return LicenseManager.GetLicenseManager(session.DataSourceName).IsClientLicenseAcquired(session, (Meldanix.ClientProductCode)enumValue);
            }
            else if (type == typeof(Meldanix.ServerProductCode))
            {
                return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, (Meldanix.ServerProductCode)enumValue);
            }
            else if (type == typeof(Meldanix.ProductType))
            {
                return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, (Meldanix.ProductType)enumValue);
            }
            throw new InvalidOperationException("No valid GetPermission for type: " + type);
        }

        private static bool GetPrivilege(Session session, Type type, object enumValue, Document doc)
        {
            if (type == typeof(Meldanix.DocumentPrivilege))
            {
                // The privilege counts as held only if its flag bit is set in the combined
                // document privileges that DocumentUtility returns.
                return Meldanix.Common.FlagUtility.IsFlagSet(DocumentUtility.GetDocumentPrivileges(session, doc), (Meldanix.DocumentPrivilege)enumValue);
            }
            throw new InvalidOperationException("No valid GetTypePrivilege for type: " + type);
        }

        private static bool GetTypePrivilege(Session session, Type type, object enumValue, long contextId)
        {
            if (type == typeof(Meldanix.Foldering.FolderPrivilege))
            {
                return User.GetFolderTypePrivileges(session, (Meldanix.Foldering.FolderPrivilege)enumValue, contextId);
            }
            else if (type == typeof(Meldanix.DocumentPrivilege))
            {
                return User.GetDocumentTypePrivileges(session, (Meldanix.DocumentPrivilege)enumValue, contextId);
            }
            throw new InvalidOperationException("No valid GetTypePrivilege for type: " + type);
        }

        /// <summary>
        /// The two note kinds handle a missing id differently. An unknown NoteType id gives 0,
        /// meaning no privileges, while an unknown FolderNoteType id throws.
        /// </summary>
        private static long GetNotePrivilieges(Session session, Type type, long id)
        {
            if (type == typeof(Meldanix.NoteTypePrivilege))
            {
                NoteType noteType = NoteType.GetNoteTypes(session).Find(id);
                // The privilege flags are widened to long so that both note privilege enums can
                // share one return type.
                return noteType == null ? 0 : (long)noteType.GetPrivileges(session);
            }
            else if (type == typeof(Meldanix.Foldering.FolderNoteTypePrivilege))
            {
                FolderNoteType folderNoteType = FolderNoteType.GetFolderNoteTypes(session).Find(id);
                if (folderNoteType == null)
                    throw new InvalidOperationException("User does not have access to FolterNoteType #" + id);
                return (long)folderNoteType.GetPrivileges(session);
            }
            throw new InvalidOperationException("No valid GetNotePrivilieges for type: " + type);
        }
    }
}
