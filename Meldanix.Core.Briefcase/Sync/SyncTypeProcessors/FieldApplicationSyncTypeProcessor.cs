/*
 * Builds the disconnected copy of a field application and lists what must be synced alongside it.
 * Instance dependencies cover import types for the field application with ID 4, their permission
 * clears and document types, and the assigned document queries. Configuration dependencies cover
 * note and file types with their forms, form-load support records, child document queries and
 * settings. ConvertFieldApplicationImportTypesToDisconnected and
 * ConvertCoreFieldApplicationSettingToDisconnectedFieldApplicationSetting are the helpers these
 * enumerators call. Every dependency method is a lazy iterator, so its lookups and privilege
 * checks run only as the caller enumerates.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Sync.Actions;
using Meldanix.Common.Forms;
using Meldanix.Common.Core;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// A Synchronization Type Processor for the <see cref="FieldApplication"/> type.
    /// </summary>
    internal sealed class FieldApplicationSyncTypeProcessor : AbstractSyncTypeProcessor<FieldApplication, Meldanix.Disconnected.Core.FieldApplication>
    {
        #region Fields

        /// <summary>
        /// These two objects hold no data. Each is passed to
        /// Utility.BuildDisconnectedUnityFormDataObjects, NOTE_TYPE_FLAG for note type forms and
        /// FILE_TYPE_FLAG for file type forms, so the calls differ only by which reference they
        /// receive.
        /// </summary>
        private static readonly object NOTE_TYPE_FLAG = new object();
        private static readonly object FILE_TYPE_FLAG = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="FieldApplicationSyncTypeProcessor"/> class.
        /// </summary>
        public FieldApplicationSyncTypeProcessor() : 
            base(WrappedObjectType.FieldApplication)
        {
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        public override bool ShouldBeCached => true;

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override Meldanix.Disconnected.Core.FieldApplication InnerBuildDisconnectedObject(SyncQuery query, FieldApplication fieldApplication)
        {
            return fieldApplication.ToDisconnected();
        }
        
        /// <summary>
        /// Yields one disconnected import type per source import type that has a document type the
        /// session user may add documents to. Other entries are skipped silently, so an empty or
        /// fully filtered input yields nothing.
        /// </summary>
        private IEnumerable<Meldanix.Disconnected.Core.FieldApplicationImportType> ConvertFieldApplicationImportTypesToDisconnected(IEnumerable<FieldApplicationImportType> fieldApplicationImportTypes)
        {
            foreach (FieldApplicationImportType fat in fieldApplicationImportTypes)
            {
                // The null test comes first, so the privilege lookup never dereferences a missing
                // document type.
                if (fat.DocumentType is null || !User.GetDocumentTypePrivileges(Session, DocumentPrivilege.Add, fat.DocumentType.ID))
                    continue;

                // Category is cast between the two category enums by underlying value, so both
                // enums must keep matching numeric values.
                Meldanix.Disconnected.Core.FieldApplicationImportType fieldApplicationImportType = new Meldanix.Disconnected.Core.FieldApplicationImportType
                {
                    FieldAppID = fat.FieldApplicationID,
                    ItemTypeNum = fat.DocumentType.ID,
                    Category = (Meldanix.Disconnected.Core.FieldApplicationImportTypeCategory)fat.Category,
                    UnityFormID = fat.UnityFormID
                };

                yield return fieldApplicationImportType;
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, FieldApplication fieldApplication)
        {
            // Import types are handled only for the field application whose ID is 4. Every other
            // field application goes straight to its document queries below.
            if (fieldApplication.ID == 4)
            {
                // The list is enumerated twice: once to yield clear actions, then again through
                // the converter.
                FieldApplicationImportTypeList importTypeList = fieldApplication.GetImportTypes(Session);
                foreach (FieldApplicationImportType impType in importTypeList)
                {
                    // Permissions are cleared for every import type with a document type, including
                    // ones filtered out below, so stale offline permissions are removed before the
                    // allowed types are resent.
                    if (impType.DocumentType is not null)
                        yield return new ClearDocumentTypePermissionsAction { DocumentTypeID = impType.DocumentType.ID };
                }
                // The conversion is deferred, so privilege checks run one by one as this loop
                // advances.
                IEnumerable<Meldanix.Disconnected.Core.FieldApplicationImportType> convertedIATs = ConvertFieldApplicationImportTypesToDisconnected(importTypeList);
                foreach (Meldanix.Disconnected.Core.FieldApplicationImportType convertedIAT in convertedIATs)
                {
                    yield return convertedIAT;
                    // Each allowed import type is followed at once by its document type, wrapped
                    // as an instance.
                    yield return new ObjectWrapper(
                        DocumentType.FromID(Session, convertedIAT.ItemTypeNum),
                        ObjectWrapper.WrapperOptions.AsInstance);
                }
            }

            // Assigned document queries are yielded for every field application, including ID 4
            // after its import types.
            foreach (FieldApplicationDocumentQuery item in fieldApplication.GetAssignedFieldApplicationDocumentQueries(Session))
            {
                yield return item;
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, FieldApplication fieldApplication)
        {
            // The Field Application lookup tables need to be present if the Field is configured to use them.
            if (fieldApplication.AssocWithNoteType)
            {
                // Only note types linked to this field application's ID are sent.
                NoteTypeList noteTypes = NoteType.GetNoteTypes(Session.DataSourceName).FindByFieldApplicationId(fieldApplication.ID);
                // Keyed by note type ID. Dictionary.Add throws on a duplicate key, so each note
                // type ID must appear once in the list.
                Dictionary<long, UnityForm> noteUnityFormDictionary = new Dictionary<long, UnityForm>();

                // For each NoteType passed in, build a Disconnected NoteTypeDataObject and return it
                foreach (NoteType nt in noteTypes)
                {
                    if (nt.UnityForm != null)
                    {
                        // The form is looked up by UnityFormID cast to int.
                        noteUnityFormDictionary.Add(nt.ID, Factory.GetForm((int)nt.UnityFormID));
                    }

                    yield return Utility.BuildDisconnectedNoteTypeDataObject(LocalResources, nt);
                }

                // Form objects are produced only after every note type object has been yielded.
                // Each form is wrapped without detail and tagged with NOTE_TYPE_FLAG and its note
                // type ID.
                foreach (DisconnectedObject note in noteUnityFormDictionary.Keys.SelectMany(ntid =>
                    Utility.BuildDisconnectedUnityFormDataObjects(LocalResources, new ObjectWrapper(noteUnityFormDictionary[ntid], ObjectWrapper.WrapperOptions.AsInstanceNoDetail), NOTE_TYPE_FLAG, ntid)))
                {
                    yield return note;
                }
            }

            // Mirrors the note type branch above for file types, using FILE_TYPE_FLAG to tag their
            // forms.
            if (fieldApplication.AssocWithFileType)
            {
                FileTypeList fileTypes = FileType.GetFileTypes(Session.DataSourceName).FindByFieldApplicationId(fieldApplication.ID);
                Dictionary<long, UnityForm> fileUnityFormDictionary = new Dictionary<long, UnityForm>();

                foreach (FileType ft in fileTypes)
                {
                    if (ft.UnityForm != null)
                    {
                        fileUnityFormDictionary.Add(ft.ID, Factory.GetForm((int)ft.UnityFormID));
                    }

                    yield return Utility.BuildDisconnectedFileTypeDataObject(LocalResources, ft);
                }

                foreach (DisconnectedObject file in fileUnityFormDictionary.Keys.SelectMany(ftid =>
                    Utility.BuildDisconnectedUnityFormDataObjects(LocalResources, new ObjectWrapper(fileUnityFormDictionary[ftid], ObjectWrapper.WrapperOptions.AsInstanceNoDetail), FILE_TYPE_FLAG, ftid)))
                {
                    yield return file;
                }
            }

            // Assigned document types without a document type object are skipped, so each record
            // names a real document type ID.
            foreach (FieldDocumentType fieldDocumentType in fieldApplication.GetAssignedDocumentTypesWithUnityFormLoadSupport(Session))
            {
                if (fieldDocumentType.DocumentType is not null)
                {
                    yield return new DocumentTypeUnityFormLoadSupport
                    {
                        DocumentTypeID = fieldDocumentType.DocumentType.ID,
                        BriefcaseFieldAppID = fieldApplication.ID
                    };
                }
            }


            // If this is the parent field application of an index, also prime the table for cross references and page count queries.
            if (fieldApplication.IndexAssignment > 0)
            {
                // Integer division drops the last three digits, so a field application ID of 12345
                // gives parent ID 12. The string round trip keeps the same value.
                long fieldAppId = long.Parse((fieldApplication.ID / 1000).ToString(CultureInfo.InvariantCulture));

                foreach (FieldApplication iodefapp in FieldApplication.GetFieldApplications(Session).FindByParentId(fieldAppId))
                {
                    // Each child of that parent contributes its own document query.
                    yield return FieldApplicationDocumentQuery.FromID(Session, iodefapp.DocumentQueryID);
                }
            }

            // Send over field application settings
            if (fieldApplication.Settings != null)
            {
                foreach (FieldApplicationSetting fas in fieldApplication.Settings)
                {
                    // Only settings whose name parses as a FieldApplicationSettingType member are
                    // sent. The converter relies on this because its Enum.Parse throws on any
                    // other name.
                    if (!string.IsNullOrWhiteSpace(fas.Name) && Enum.TryParse(fas.Name, out FieldApplicationSettingType fieldSetting))
                    {
                        yield return ConvertCoreFieldApplicationSettingToDisconnectedFieldApplicationSetting(fas);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the ID and data type, then fills the single value field matching the data type.
        /// </summary>
        internal static Meldanix.Disconnected.Core.FieldApplicationSetting ConvertCoreFieldApplicationSettingToDisconnectedFieldApplicationSetting(FieldApplicationSetting fas)
        {
            Meldanix.Disconnected.Core.FieldApplicationSetting setting = new Meldanix.Disconnected.Core.FieldApplicationSetting
            {
                FieldAppID = fas.FieldApplicationID,
                DataType = fas.Type,
                Setting = (FieldApplicationSettingType)Enum.Parse(typeof(FieldApplicationSettingType), fas.Name)
            };

            // Int and Percentage share IntValue. Any other data type leaves all three value fields
            // unset.
            switch (fas.Type)
            {
                case FieldApplicationSettingDataType.Int:
                case FieldApplicationSettingDataType.Percentage:
                    // Convert.ToInt32 narrows Intoption to an int for the disconnected setting.
                    setting.IntValue = Convert.ToInt32(fas.Intoption);
                    break;

                case FieldApplicationSettingDataType.String:
                    setting.StringValue = fas.Charoption;
                    break;

                case FieldApplicationSettingDataType.DateTime:
                    setting.DateTimeValue = fas.Dateoption;
                    break;
            }

            return setting;
        }

        /// <inheritdoc />
        protected override IEnumerable<FieldApplication> InnerExecuteQuery(SyncQuery query)
        {
            // Exactly one element is yielded, whatever the factory returns for the query.
            yield return Factory.GetFieldApplication(query);
        }

        #endregion
    }
}
