/*
 * Holds the settings of a save-as-document workflow action and moves them to and from a task
 * configuration property bag. ReadOverride copies each stored key into a typed property and leaves
 * keys that are missing untouched, and WriteOverride writes the properties back under the same
 * keys. The flag value maps to a single boolean. Keyword settings are held as one XML string;
 * KeywordInfo and KeywordInfoCollection define that XML shape, and older indexed keyword keys are
 * converted into it on read. CommonConfig supplies the key names that this file and the matching
 * configuration service share.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument
{
    /// <summary>
    /// Represents a Task Type Configuration, i.e. the configuration of a Task itself.
    /// This is not used in serialization and upgrading of task types, rather it is a high level object
    /// that developers can have as a more ease of use option when using the property bags themselves.
    /// </summary>
    public class Configuration : TaskConfigurationBase
    {
        private long _docTypeID;
        private bool _copyDocHandleToproperty;
        private bool _addToWorkflow;
        private string _docHandlePropertyName;
        private string _propertyNameHoldingDocBytes;
        private string _constantExtensionValue;
        private string _extensionPropertyName;
        /// <summary>
        /// Kept as a raw long, so any value read from the bag is accepted without range checks; the
        /// service defaults it from OverrideOptions.FromDocumentFormat.
        /// </summary>
        private long _overrideOptions;
        private long _documentCreateOptions;
        /// <summary>
        /// Serialized XML form of a KeywordInfoCollection, and the single source of the keyword
        /// settings that KeywordInfoCollection parses.
        /// </summary>
        private string _keywordCollection;

        public Configuration()
        {
        }

        public long DocumentTypeID
        {
            get { return _docTypeID; }
            set { SetField(ref _docTypeID, value); }
        }

        public bool CopyDocHandleToProperty
        {
            get { return _copyDocHandleToproperty; }
            set { SetField(ref _copyDocHandleToproperty, value); }
        }

        public bool AddToWorkflow
        {
            get { return _addToWorkflow; }
            set { SetField(ref _addToWorkflow, value); }
        }

        public string DocHandlePropertyName
        {
            get { return _docHandlePropertyName; }
            set { SetField(ref _docHandlePropertyName, value); }
        }
        public string PropertyNameHoldingDocBytes
        {
            get { return _propertyNameHoldingDocBytes; }
            set { SetField(ref _propertyNameHoldingDocBytes, value); }
        }
        public string ConstantExtensionValue
        {
            get { return _constantExtensionValue; }
            set { SetField(ref _constantExtensionValue, value); }
        }

        public string ExtensionPropertyName
        {
            get { return _extensionPropertyName; }
            set { SetField(ref _extensionPropertyName, value); }
        }
        public long OverrideOptions
        {
            get { return _overrideOptions; }
            set { SetField(ref _overrideOptions, value); }
        }
        public long DocumentCreateOptions
        {
            get { return _documentCreateOptions; }
            set { SetField(ref _documentCreateOptions, value); }
        }
        public string KeywordCollection
        {
            get { return _keywordCollection; }
            set { SetField(ref _keywordCollection, value); }
        }
        /// <summary>
        /// Parses KeywordCollection again on every get and returns a new object each time, so
        /// changes to the returned list are lost unless the collection is serialized back into
        /// KeywordCollection. A null or empty string gives an empty collection rather than null.
        /// </summary>
        public KeywordInfoCollection KeywordInfoCollection
        {
            get
            {
                if (!string.IsNullOrEmpty(KeywordCollection))
                {
                    return XmlSerializerUtility.Deserialize<KeywordInfoCollection>(KeywordCollection);
                }
                else
                {
                    return new KeywordInfoCollection();
                }
            }
        }
        /// <summary>
        /// Read the configuration from a configuration reader, this is used in deserialization and upgrading of tasks.
        /// </summary>
        /// <param name="ctx">Serializer context for serialization options during upgrades</param>
        /// <param name="reader">Task type configuration reader</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // Each key is applied only when TryGetValue finds it, so properties whose keys are
            // absent keep their current values.
            Meldanix.Common.Guard.VerifyArgumentNotNull(reader, nameof(reader));

            IItemID itemID;
            // The document type is stored as an item ID, and only its numeric ID is kept here.
            if (reader.TryGetValue(CommonConfig.DocumentTypeID, out itemID))
                DocumentTypeID = itemID.ID;

            string val;
            if (reader.TryGetValue("DocHandleProperty", out val))
                DocHandlePropertyName = val;

            bool addtowkfl;
            if (reader.TryGetValue(CommonConfig.AddToWorkflow, out addtowkfl))
                AddToWorkflow = addtowkfl;

            long flags;
            // Only the CopyDocHandleToProp bit is read from the flags value, and any other bits
            // are dropped. If the key is missing the property keeps its current value, which
            // matters because WriteOverride writes Flags only when the bit is set.
            if (reader.TryGetValue(CommonConfig.Flags, out flags))
            {
                CopyDocHandleToProperty = FlagUtility.IsFlagSet(flags, ActionFlags.CopyDocHandleToProp);
            }

            string extensionVal;
            if (reader.TryGetValue(CommonConfig.FileExtensionConstant, out extensionVal))
                ConstantExtensionValue = extensionVal;

            string extPropVal;
            if (reader.TryGetValue(CommonConfig.FileExtensionPropertyValue, out extPropVal))
                ExtensionPropertyName = extPropVal;

            long overrideOption;
            if (reader.TryGetValue(CommonConfig.OverrideOption, out overrideOption))
                OverrideOptions = overrideOption;

            long docCreate;
            if (reader.TryGetValue(CommonConfig.DocumentOption, out docCreate))
                DocumentCreateOptions = docCreate;


            string extractedDocPropValue;
            if ((reader.TryGetValue(CommonConfig.ExtractedDocumentPropertyValue, out extractedDocPropValue)))
                PropertyNameHoldingDocBytes = extractedDocPropValue;

            // Keyword settings are read last and assigned to the field directly rather than
            // through the property setter.
            getKeywordCollection(reader);
        }
        /// <summary>
        /// Write the configuration to a configuration writer, this is used in serialization of the task.
        /// </summary>
        /// <param name="ctx">Serializer context for serialization options</param>
        /// <param name="writer">Task type configuration writer</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // A document type ID of zero or less is not written at all, so that key stays absent
            // instead of holding an empty item.
            if (DocumentTypeID > 0)
                writer.Set(CommonConfig.DocumentTypeID, Meldanix.Workflow.IDType.DocType, DocumentTypeID);
            // Null strings are written as empty strings here and below, so a read after a write
            // gives empty strings, not nulls.
            writer.Set("DocHandleProperty", DocHandlePropertyName ?? string.Empty);
            writer.Set(CommonConfig.AddToWorkflow, AddToWorkflow);
            if (CopyDocHandleToProperty)
            {
                // Flags start at zero with only the copy bit set, so the stored value never
                // carries other bits from this class.
                long flags = 0;
                FlagUtility.SetFlag(ref flags, ActionFlags.CopyDocHandleToProp, true);
                writer.Set(CommonConfig.Flags, flags);
            }
            // The numeric options are written unconditionally, including zero.
            writer.Set(CommonConfig.OverrideOption, OverrideOptions);
            writer.Set(CommonConfig.FileExtensionConstant, ConstantExtensionValue ?? string.Empty);
            writer.Set(CommonConfig.FileExtensionPropertyValue, ExtensionPropertyName ?? string.Empty);
            writer.Set(CommonConfig.DocumentOption, DocumentCreateOptions);
            writer.Set(CommonConfig.ExtractedDocumentPropertyValue, PropertyNameHoldingDocBytes ?? string.Empty);
            writer.Set(CommonConfig.KeywordCollection, KeywordCollection ?? string.Empty);
        }

        /// <summary>
        /// Fills _keywordCollection from the reader. The XML key is used when present, and
        /// otherwise the collection is built from the older indexed keyword keys.
        /// </summary>
        private void getKeywordCollection(ITaskTypeConfigurationReader reader)
        {
            string keyCollection;
            long keywordCount = 0;
            if (reader.TryGetValue(CommonConfig.KeywordCollection, out keyCollection))
            {
                _keywordCollection = keyCollection;
            }
            else
            {
                // The indexed keys are read only when AddKeywordCount exists and is positive;
                // otherwise _keywordCollection is left as it was.
                if ((reader.TryGetValue("AddKeywordCount", out keywordCount)) && keywordCount > 0)
                {
                    KeywordInfoCollection newKeyCollection = new KeywordInfoCollection();
                    IItemID keywordType;
                    long keyValueSource;
                    string keywordValue;

                    // For index i the type, source and value are read from keys that end in $i.
                    // For example, a count of 2 reads AddKeywordTypeID$0 through AddKeywordValue$1
                    // and adds two entries in index order.
                    for (int i = 0; i < keywordCount; i++)
                    {
                        reader.TryGetValue(string.Format("AddKeywordTypeID${0}", i), out keywordType);
                        reader.TryGetValue(string.Format("KeywordValueSource${0}", i), out keyValueSource);
                        reader.TryGetValue(string.Format("AddKeywordValue${0}", i), out keywordValue);

                        // The stored source number is cast directly to KeyValueSource, and the
                        // item ID keeps only its numeric ID.
                        newKeyCollection.Keywords.Add(new KeywordInfo
                        {
                            KeyTypeID = keywordType.ID,
                            ValueSource = (KeyValueSource)keyValueSource,
                            KeywordValue = keywordValue
                        });
                    }

                    // The built list is stored as XML in the same form the kwdCollection key
                    // holds, so the next write saves it under that key.
                    _keywordCollection = XmlSerializerUtility.Serialize<KeywordInfoCollection>(newKeyCollection);
                }
            }

        }

    }

    /// <summary>
    /// One keyword entry, serialized as a kwd element with id, source and value attributes.
    /// </summary>
    [XmlType("kwd")]
    public class KeywordInfo
    {
        [XmlAttribute("id")]
        public long KeyTypeID { get; set; }

        [XmlAttribute("source")]
        public KeyValueSource ValueSource { get; set; }

        [XmlAttribute("value")]
        public string KeywordValue { get; set; }

        /// <summary>
        /// Not serialized. It wraps the stored numeric ID as a keyword-type item, and its setter
        /// keeps only the database ID.
        /// </summary>
        [XmlIgnore]
        public Meldanix.Common.Core.Configuration.ItemID KeywordTypeID
        {
            get { return new Meldanix.Common.Core.Configuration.ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.KwdType, KeyTypeID); }
            set { KeyTypeID = value.DatabaseID; }
        }

        [XmlIgnore]
        public string ValueSourceAsString
        {
            get
            {
                // Only KwdFromProp maps to the property label, and every other source value shows
                // the constant label.
                if (ValueSource == KeyValueSource.KwdFromProp)
                    return Localization.Strings.GetString("STR_RC_PROPERTY");
                else
                    return Localization.Strings.GetString("STR_OS_CONSTANT");
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(object obj)
        {
            // Two entries are equal when their keyword type, value and source match. A
            // non-KeywordInfo argument falls back to the base comparison.
            KeywordInfo keyInfo = obj as KeywordInfo;
            if (keyInfo != null)
            {
                return (keyInfo.KeywordTypeID == this.KeywordTypeID && keyInfo.KeywordValue == this.KeywordValue && keyInfo.ValueSource == this.ValueSource);
            }
            else
                return base.Equals(obj);
        }
    }

    /// <summary>
    /// Root of the XML held in Configuration.KeywordCollection, with entries under a keywords
    /// element.
    /// </summary>
    [XmlType("keyCollection")]
    public class KeywordInfoCollection
    {
        public KeywordInfoCollection()
        {
            // The list is created in the constructor, so a new or empty collection never exposes a
            // null Keywords list.
            Keywords = new List<KeywordInfo>();
        }

        [XmlArray("keywords")]
        [XmlArrayItem("kwd")]
        public List<KeywordInfo> Keywords { get; set; }
    }

    /// <summary>
    /// Shared property bag key names. Configuration reads and writes these keys, and the
    /// save-as-document configuration service seeds defaults under the same names.
    /// </summary>
    public class CommonConfig
    {
        public const string DocumentOption = "documentoption";
        public const string ExtractedDocumentPropertyValue = "extractedDocumentPropValue";
        public const string OverrideOption = "overrideoption";
        public const string FileExtensionConstant = "fileExtension";
        public const string FileExtensionPropertyValue = "fileExtProp";
        public const string KeywordCollection = "kwdCollection";
        public const string DocumentTypeID = "DocumentTypeID";
        public const string AddToWorkflow = "AddToWorkflow";
        public const string Flags = "Flags";
    }
}
