/*
 * Holds the settings of a WorkView action that creates a new object: the target application and
 * class IDs, five on/off options, a property name to receive the new object's ID, and a list of
 * attribute value parameters. ReadOverride fills these from a configuration reader, and
 * WriteOverride stores them back through a writer. The attribute list travels as one XML string,
 * while every other setting is a separate named value. Property setters go through the base class
 * SetField, but ReadOverride assigns the attribute list straight into its field.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject
{
    public class Configuration : TaskConfigurationBase
    {
        #region Private Fields

        /// <summary>
        /// Zero means no application is selected, and WriteOverride then leaves the ID out
        /// entirely.
        /// </summary>
        private long _applicationID;
        private long _classID;
        private bool _autoRelatedToParent;
        private bool _copyCommonAttributeValues;
        private bool _copyAttachedDocuments;
        private bool _displayNewObject;
        private bool _createAsInactiveObject;
        private String _saveIDToPropertyName;
        /// <summary>
        /// Replaced as a whole on each read by the list parsed from the XML, and null on a fresh
        /// instance until it is read or set.
        /// </summary>
        private List<AttributeValueParameters> _attributes;

        #endregion //Fields

        #region Constructors

        public Configuration()
        {

        }

        #endregion //Constructors


        #region Properties

        public long ApplicationID
        {
            get { return _applicationID; }
            set { SetField(ref _applicationID, value); }
        }

        public long ClassID
        {
            get { return _classID; }
            set { SetField(ref _classID, value); }
        }

        public bool AutoRelatedToParent
        {
            get { return _autoRelatedToParent; }
            set { SetField(ref _autoRelatedToParent, value); }
        }

        public bool CopyCommonAttributeValues
        {
            get { return _copyCommonAttributeValues; }
            set { SetField(ref _copyCommonAttributeValues, value); }
        }

        public bool CopyAttachedDocuments
        {
            get { return _copyAttachedDocuments; }
            set { SetField(ref _copyAttachedDocuments, value); }
        }

        public bool DisplayNewObject
        {
            get { return _displayNewObject; }
            set { SetField(ref _displayNewObject, value); }
        }

        public bool CreateAsInactiveObject
        {
            get { return _createAsInactiveObject; }
            set { SetField(ref _createAsInactiveObject, value); }
        }

        public String SaveIDToPropertyName
        {
            get { return _saveIDToPropertyName; }
            set { SetField(ref _saveIDToPropertyName, value); }
        }

        public List<AttributeValueParameters> Attributes
        {
            get { return _attributes; }
            set { SetField(ref _attributes, value); }
        }

        #endregion //Properties

        #region Protected Methods

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var xmlstr = reader.GetXml();

            // A missing or whitespace-only XML value falls back to the default attribute XML, so
            // the parse below always has a document to load and the list is built from that
            // default instead of being left unset.
            if (string.IsNullOrWhiteSpace(xmlstr))
            {
                xmlstr = XMLAttributeConfig.DEFAULT_XML;
            }

            XmlDocument doc = new XmlDocument();
            // Clearing the resolver stops XmlDocument from fetching any external DTD or entity
            // that the stored XML refers to.
            doc.XmlResolver = null;
            doc.SecureLoadXml(xmlstr);
            _attributes = WVUtility.XmlToAttributeValueParameterList(doc);


            // The application ID is only accepted as a typed item reference, which is the shape
            // WriteOverride produces.
            if (reader.TryGetValue("ApplicationID", out IItemID applicationIDItem))
            {
                ApplicationID = applicationIDItem.ID;
            }

            // ClassID is tried first as a plain long and then as a typed item reference, so
            // configurations stored in either shape load; when neither matches, the current value
            // is kept.
            if (reader.TryGetValue("ClassID", out long classID))
            {
                ClassID = classID;
            }
            else if (reader.TryGetValue("ClassID", out IItemID classIDItem))
            {
                ClassID = classIDItem.ID;
            }

            // Each option below is overwritten only when the reader holds it, so an absent key
            // leaves the property at its current value, which is false on a fresh instance.
            if (reader.TryGetValue("AutoRelatedToParent", out bool autoRlT))
            {
                AutoRelatedToParent = autoRlT;
            }

            if (reader.TryGetValue("CopyCommonAttributeValues", out bool copyAtt))
            {
                CopyCommonAttributeValues = copyAtt;
            }

            if (reader.TryGetValue("CopyAttachedDocuments", out bool copyAttachedDoc))
            {
                CopyAttachedDocuments = copyAttachedDoc;
            }

            if (reader.TryGetValue("DisplayNewObject", out bool displayObj))
            {
                DisplayNewObject = displayObj;
            }

            if (reader.TryGetValue("CreateAsInactiveObject", out bool createAsInactiveObject))
            {
                CreateAsInactiveObject = createAsInactiveObject;
            }

            if (reader.TryGetValue("SaveIDToPropertyName", out string savetoID))
            {
                SaveIDToPropertyName = savetoID;
            }

        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // The attribute list is always written as XML, even when it holds no attributes.
            writer.SetXml(WVUtility.AttributeValueParameterListToXML(Attributes));


            // Zero stands for no selection and is not written, so reading such a configuration
            // back leaves ApplicationID unchanged; ClassID below follows the same rule. The IDType
            // tag lets the value read back as the item reference ReadOverride expects.
            if (ApplicationID != 0)
            {
                writer.Set("ApplicationID", IDType.WorkViewApplication, ApplicationID);
            }

            if (ClassID != 0)
            {
                writer.Set("ClassID", IDType.WorkViewClass, ClassID);
            }

            // The flags are written unconditionally, so a saved configuration carries explicit
            // false values.
            writer.Set("AutoRelatedToParent", AutoRelatedToParent);

            writer.Set("CopyCommonAttributeValues", CopyCommonAttributeValues);

            writer.Set("CopyAttachedDocuments", CopyAttachedDocuments);

            writer.Set("DisplayNewObject", DisplayNewObject);

            writer.Set("CreateAsInactiveObject", CreateAsInactiveObject);

            // A blank property name is left out instead of being stored.
            WVUtility.SetIfNotNullOrWhiteSpace(writer, "SaveIDToPropertyName", SaveIDToPropertyName);
        }

        #endregion //Protected Methods

    }
}
