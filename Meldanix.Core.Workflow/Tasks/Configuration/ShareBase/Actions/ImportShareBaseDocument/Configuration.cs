/*
 * Holds the eight settings of a ShareBase document import action. There is a document ID and a
 * folder ID, and each is either a fixed numeric ID or the name of a property to take it from, with
 * a flag saying which. ReadOverride copies stored keys into the typed properties and WriteOverride
 * writes them all back under the same keys, so both methods must agree on the key names. Those
 * keys differ from the property names; for example "GetDocIDFromProperty" backs
 * DocIdStoredInProperty. Every setter goes through the base class's SetField.
 */
using Meldanix.Common;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.ImportShareBaseDocument
{
    /// <summary>
    /// Provides a mechanism for reading and writing task configuration values.
    /// </summary>
    public class Configuration
    : TaskConfigurationBase
    {
        #region Fields

        /// <summary>
        /// Document settings; the folder settings below mirror them one for one.
        /// </summary>
        private bool _docIdStoredInProperty;
        private bool _specifyShareBaseDocID;
        private string _docIdPropertyName;
        private long _docId;

        private bool _folderIdStoredInProperty;
        private bool _specifyShareBaseFolderID;
        private string _folderIdPropertyName;
        private long _folderId;

        #endregion

        /// <summary>
        /// Starts both sources in fixed-ID mode with empty property names and an ID of zero; the
        /// two Specify flags keep the language default of false.
        /// </summary>
        public Configuration() : base()
        {
            // set the default value of certain values:
            _docIdStoredInProperty = false;
            _docIdPropertyName = string.Empty;
            _docId = 0;

            _folderIdStoredInProperty = false;
            _folderIdPropertyName = string.Empty;
            _folderId = 0;
        }
        #region Task Type Configuration Values

        public bool DocIdStoredInProperty
        {
            get => _docIdStoredInProperty;
            set => SetField(ref _docIdStoredInProperty, value);
        }

        public bool SpecifyShareBaseDocID
        {
            get => _specifyShareBaseDocID;
            set => SetField(ref _specifyShareBaseDocID, value);

        }
        public string DocIdPropertyName
        {
            get => _docIdPropertyName;
            set => SetField(ref _docIdPropertyName, value);
        }
        public long DocId
        {
            get => _docId;
            set => SetField(ref _docId, value);
        }

        public bool FolderIdStoredInProperty
        {
            get => _folderIdStoredInProperty;
            set => SetField(ref _folderIdStoredInProperty, value);
        }

        public bool SpecifyShareBaseFolderID
        {
            get => _specifyShareBaseFolderID;
            set => SetField(ref _specifyShareBaseFolderID, value);
        }
        public string FolderIdPropertyName
        {
            get => _folderIdPropertyName;
            set => SetField(ref _folderIdPropertyName, value);
        }
        public long FolderId
        {
            get => _folderId;
            set => SetField(ref _folderId, value);
        }

        #endregion

        /// <summary>
        /// Each key is applied only when the reader has it, so absent keys leave the constructor
        /// defaults or earlier values in place. For example, a reader holding only ShareBaseDocID =
        /// 42 sets DocId to 42 and changes nothing else.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            bool boolVal;
            string strVal;
            long longVal;


            // Doc ID
            if (reader.TryGetValue("GetDocIDFromProperty", out boolVal))
            {
                DocIdStoredInProperty = boolVal;
            }

            if (reader.TryGetValue("SpecifyShareBaseDocID", out boolVal))
            {
                SpecifyShareBaseDocID = boolVal;
            }

            if (reader.TryGetValue("DocIDFromPropertyName", out strVal))
            {
                DocIdPropertyName = strVal;
            }

            if (reader.TryGetValue("ShareBaseDocID", out longVal))
            {
                DocId = longVal;
            }

            // Folder ID
            if (reader.TryGetValue("GetFolderIDFromProperty", out boolVal))
            {
                FolderIdStoredInProperty = boolVal;
            }

            if (reader.TryGetValue("SpecifyShareBaseFolderID", out boolVal))
            {
                SpecifyShareBaseFolderID = boolVal;
            }

            if (reader.TryGetValue("FolderIDFromPropertyName", out strVal))
            {
                FolderIdPropertyName = strVal;
            }

            if (reader.TryGetValue("ShareBaseFolderID", out longVal))
            {
                FolderId = longVal;
            }

        }
        /// <summary>
        /// Writes all eight keys on every call, whichever mode the flags select, so switching modes
        /// keeps the values of the unused mode. Null property names are stored as empty strings, so
        /// a later read returns "" rather than null.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            writer.Set("GetDocIDFromProperty", DocIdStoredInProperty);
            writer.Set("SpecifyShareBaseDocID", SpecifyShareBaseDocID);
            writer.Set("DocIDFromPropertyName", DocIdPropertyName ?? string.Empty);
            writer.Set("ShareBaseDocID", DocId);

            writer.Set("GetFolderIDFromProperty", FolderIdStoredInProperty);
            writer.Set("SpecifyShareBaseFolderID", SpecifyShareBaseFolderID);
            writer.Set("FolderIDFromPropertyName", FolderIdPropertyName ?? string.Empty);
            writer.Set("ShareBaseFolderID", FolderId);
        }

    }
}
