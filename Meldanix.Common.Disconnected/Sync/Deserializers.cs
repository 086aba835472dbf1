/*
 * Holds one static lookup from a short class name to the IElementSerializer that builds objects of
 * that class, and exposes it only through Get. The table is built once, when the class is first
 * used, and nothing here writes to it afterwards. Because the dictionary stores each serializer
 * reference once, repeated Get calls for the same name return the same object. There is no
 * fallback: a name outside the table makes Get throw instead of returning a default reader.
 */
using Meldanix.Common.Disconnected.Core;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Briefcase;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataObjects;
using Meldanix.Disconnected.Core.Signature;
using Meldanix.Disconnected.Core.Sync.Actions;
using Meldanix.Disconnected.Core.UnityForms;
using Meldanix.Types.Serialization;
using System.Collections.Generic;

namespace Meldanix.Common.Disconnected.Sync
{
    /// <summary>
    /// The class is static and internal, so code outside this assembly cannot reach the table.
    /// Inside it, Get is the only access. Supporting a new element type means adding an entry to
    /// SerializerMap, because Get has no other source of serializers.
    /// </summary>
    internal static class Deserializers
    {
        /// <summary>
        /// Keys are the short type Name without namespace, and the default string comparer makes
        /// matching case-sensitive. Renaming a listed class therefore changes the string it is
        /// found under. The collection initializer calls Add for each entry. Two types with the
        /// same short name would throw while the static field is initialised, and every later use
        /// of this class would then fail. Most entries use
        /// GenericDisconnectedObject&lt;T&gt;.GenericDeserializer. CustomQuery,
        /// FieldApplicationImportType, DisconnectedAction and the Clear...Action types supply their
        /// own Deserializer instead. For ClientPrivilege, ConfigurationRight, ClientProductCode,
        /// ServerProductCode and ProductType, the key is taken from the Meldanix type, while the
        /// reader is built for the same-named type in Meldanix.Disconnected.Core. Renaming either
        /// one affects the entry differently: the first changes the key, the second changes what is
        /// produced.
        /// </summary>
        private static readonly IDictionary<string, IElementSerializer> SerializerMap = new Dictionary<string, IElementSerializer>
        {
            {
                typeof(CustomQuery).Name,
                (IElementSerializer) CustomQuery.Deserializer
            },
            {
                typeof(DocumentDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<DocumentDataObject>.GenericDeserializer
            },
            {
                typeof(DocumentKeyword).Name,
                (IElementSerializer) GenericDisconnectedObject<DocumentKeyword>.GenericDeserializer
            },
            {
                typeof(DocumentPageDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<DocumentPageDataObject>.GenericDeserializer
            },
            {
                typeof(DocumentTypeDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<DocumentTypeDataObject>.GenericDeserializer
            },
            {
                typeof(DocumentTypeGroup).Name,
                (IElementSerializer) GenericDisconnectedObject<DocumentTypeGroup>.GenericDeserializer
            },
            {
                typeof(DocumentTypeFileType).Name,
                (IElementSerializer) GenericDisconnectedObject<DocumentTypeFileType>.GenericDeserializer
            },
            {
                typeof(DocumentTypeKeywordType).Name,
                (IElementSerializer) GenericDisconnectedObject<DocumentTypeKeywordType>.GenericDeserializer
            },
            {
                typeof(EForm).Name,
                (IElementSerializer) GenericDisconnectedObject<EForm>.GenericDeserializer
            },
            {
                typeof(Envelope).Name,
                (IElementSerializer) GenericDisconnectedObject<Envelope>.GenericDeserializer
            },
            {
                typeof(KeywordTypeDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<KeywordTypeDataObject>.GenericDeserializer
            },
            {
                typeof(EnvelopeDocument).Name,
                (IElementSerializer) GenericDisconnectedObject<EnvelopeDocument>.GenericDeserializer
            },
            {
                typeof(KeySet).Name,
                (IElementSerializer) GenericDisconnectedObject<KeySet>.GenericDeserializer
            },
            {
                typeof(KeySetValue).Name,
                (IElementSerializer) GenericDisconnectedObject<KeySetValue>.GenericDeserializer
            },
            {
                typeof(CurrencyFormat).Name,
                (IElementSerializer) GenericDisconnectedObject<CurrencyFormat>.GenericDeserializer
            },
            {
                typeof(NoteDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<NoteDataObject>.GenericDeserializer
            },
            {
                typeof(NoteTypeDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<NoteTypeDataObject>.GenericDeserializer
            },
            {
                typeof(FieldApplication).Name,
                (IElementSerializer) GenericDisconnectedObject<FieldApplication>.GenericDeserializer
            },
            {
                typeof(FieldApplicationImportType).Name,
                (IElementSerializer) FieldApplicationImportType.Deserializer
            },
            {
                typeof(FieldApplicationSetting).Name,
                (IElementSerializer) GenericDisconnectedObject<FieldApplicationSetting>.GenericDeserializer
            },
            {
                typeof(FieldDocumentType).Name,
                (IElementSerializer) GenericDisconnectedObject<FieldDocumentType>.GenericDeserializer
            },
            {
                typeof(FieldApplicationKeywordSet).Name,
                (IElementSerializer) GenericDisconnectedObject<FieldApplicationKeywordSet>.GenericDeserializer
            },
            {
                typeof(CrossReference).Name,
                (IElementSerializer) GenericDisconnectedObject<CrossReference>.GenericDeserializer
            },
            {
                typeof(FileTypeDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<FileTypeDataObject>.GenericDeserializer
            },
            {
                typeof(KeywordRecordTypeDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<KeywordRecordTypeDataObject>.GenericDeserializer
            },
            {
                typeof(KeywordTypeKeywordRecordTypeDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<KeywordTypeKeywordRecordTypeDataObject>.GenericDeserializer
            },
            {
                typeof(FontSettings).Name,
                (IElementSerializer) GenericDisconnectedObject<FontSettings>.GenericDeserializer
            },
            {
                typeof(UserInfoDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UserInfoDataObject>.GenericDeserializer
            },
            {
                typeof(DataSetValue).Name,
                (IElementSerializer) GenericDisconnectedObject<DataSetValue>.GenericDeserializer
            },
            {
                typeof(CascadingDataSetValue).Name,
                (IElementSerializer) GenericDisconnectedObject<CascadingDataSetValue>.GenericDeserializer
            },
            {
                typeof(FieldApplicationMapping).Name,
                (IElementSerializer) GenericDisconnectedObject<FieldApplicationMapping>.GenericDeserializer
            },
            {
                typeof(FieldApplicationKeywordSetData).Name,
                (IElementSerializer) GenericDisconnectedObject<FieldApplicationKeywordSetData>.GenericDeserializer
            },
            {
                typeof(FieldApplicationUserMapping).Name,
                (IElementSerializer) GenericDisconnectedObject<FieldApplicationUserMapping>.GenericDeserializer
            },
            {
                typeof(DisconnectedAction).Name,
                (IElementSerializer) DisconnectedAction.Deserializer
            },
            {
                typeof(Meldanix.ClientPrivilege).Name,
                (IElementSerializer) GenericDisconnectedObject<Meldanix.Disconnected.Core.ClientPrivilege>.GenericDeserializer
            },
            {
                typeof(Meldanix.ConfigurationRight).Name,
                (IElementSerializer) GenericDisconnectedObject<Meldanix.Disconnected.Core.ConfigurationRight>.GenericDeserializer
            },
            {
                typeof(Meldanix.ClientProductCode).Name,
                (IElementSerializer) GenericDisconnectedObject<Meldanix.Disconnected.Core.ClientProductCode>.GenericDeserializer
            },
            {
                typeof(Meldanix.ServerProductCode).Name,
                (IElementSerializer) GenericDisconnectedObject<Meldanix.Disconnected.Core.ServerProductCode>.GenericDeserializer
            },
            {
                typeof(Meldanix.ProductType).Name,
                (IElementSerializer) GenericDisconnectedObject<Meldanix.Disconnected.Core.ProductType>.GenericDeserializer
            },
            {
                typeof(FolderTypePrivilege).Name,
                (IElementSerializer) GenericDisconnectedObject<FolderTypePrivilege>.GenericDeserializer
            },
            {
                typeof(DocumentTypePrivilege).Name,
                (IElementSerializer) GenericDisconnectedObject<DocumentTypePrivilege>.GenericDeserializer
            },
            {
                typeof(Meldanix.Disconnected.Core.NoteTypePrivilege).Name,
                (IElementSerializer) GenericDisconnectedObject<Meldanix.Disconnected.Core.NoteTypePrivilege>.GenericDeserializer
            },
            {
                typeof(FolderNoteTypePrivilege).Name,
                (IElementSerializer) GenericDisconnectedObject<FolderNoteTypePrivilege>.GenericDeserializer
            },
            {
                typeof(FolioDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<FolioDataObject>.GenericDeserializer
            },
            {
                typeof(FolioDocument).Name,
                (IElementSerializer) GenericDisconnectedObject<FolioDocument>.GenericDeserializer
            },
            {
                typeof(FolioUserGroup).Name,
                (IElementSerializer) GenericDisconnectedObject<FolioUserGroup>.GenericDeserializer
            },
            {
                typeof(UserGroup).Name,
                (IElementSerializer) GenericDisconnectedObject<UserGroup>.GenericDeserializer
            },
            {
                typeof(UserInfoUserGroup).Name,
                (IElementSerializer) GenericDisconnectedObject<UserInfoUserGroup>.GenericDeserializer
            },
            {
                typeof(UnityFormActionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormActionDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormActionLookupDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormActionLookupDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormDataSetValueDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormDataSetValueDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormFieldDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormFieldDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormFieldExpressionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormFieldExpressionDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormFieldVisualDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormFieldVisualDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormInstanceDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormInstanceDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormRevisionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormRevisionDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormSecurityDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormSecurityDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormSignatureFieldDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormSignatureFieldDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormThemeDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormThemeDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormThemePartDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormThemePartDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormCustomActionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormCustomActionDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormUserConditionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormUserConditionDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormUserConditionOptionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormUserConditionOptionDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormUserActionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormUserActionDataObject>.GenericDeserializer
            },
            {
                typeof(UnityFormUserActionOptionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<UnityFormUserActionOptionDataObject>.GenericDeserializer
            },
            {
                typeof(SignatureDefinitionDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<SignatureDefinitionDataObject>.GenericDeserializer
            },
            {
                typeof(SignatureInstanceDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<SignatureInstanceDataObject>.GenericDeserializer
            },
            {
                typeof(ClearCascadingDataSetValuesAction).Name,
                (IElementSerializer) ClearCascadingDataSetValuesAction.Deserializer
            },
            {
                typeof(ClearKeySetValuesAction).Name,
                (IElementSerializer) ClearKeySetValuesAction.Deserializer
            },
            {
                typeof(ClearFieldApplicationImportTypeAction).Name,
                (IElementSerializer) ClearFieldApplicationImportTypeAction.Deserializer
            },
            {
                typeof(ClearUserGroupAssociationsAction).Name,
                (IElementSerializer) ClearUserGroupAssociationsAction.Deserializer
            },
            {
                typeof(QueueDataObject).Name,
                (IElementSerializer) GenericDisconnectedObject<QueueDataObject>.GenericDeserializer
            },
            {
                typeof(ClearDocumentTypePermissionsAction).Name,
                (IElementSerializer) ClearDocumentTypePermissionsAction.Deserializer
            },
            {
                typeof(FileTypeWhitelistObject).Name,
                (IElementSerializer) GenericDisconnectedObject<FileTypeWhitelistObject>.GenericDeserializer
            }
        };

        /// <summary>
        /// Looks the name up with the dictionary indexer, which matches exactly and is
        /// case-sensitive. For example, Get("KeySet") returns
        /// GenericDisconnectedObject&lt;KeySet&gt;.GenericDeserializer, while Get("keyset") finds
        /// nothing. A null key throws ArgumentNullException and an unknown key throws
        /// KeyNotFoundException. Neither case returns null, so a caller that may meet unlisted
        /// names has to handle the exception.
        /// </summary>
        public static IElementSerializer Get(string key)
        {
            // The result is typed only as the interface, and the concrete reader differs per key.
            // For example, Get("DisconnectedAction") gives DisconnectedAction.Deserializer rather
            // than a generic one. Get("NoteTypePrivilege") uses the Meldanix.Disconnected.Core
            // type for both the key and the reader, unlike the ClientPrivilege entry.
            return SerializerMap[key];
        }
    }
}
