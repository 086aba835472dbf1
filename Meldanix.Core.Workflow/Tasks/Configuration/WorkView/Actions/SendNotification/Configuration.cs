/*
 * Holds the settings of a WorkView workflow action that sends a notification, and moves them
 * between two stores: a typed property bag read and written through the reader and writer, and an
 * XML blob that carries the message fields. ReadOverride first parses the XML to fill From, To,
 * Cc, Bcc, Subject and Message, falling back to XMLAttributeConfig.DEFAULT_XML when the XML is
 * blank. It then copies in each property-bag value that is present. WriteOverride works the other
 * way: it writes the bag values and then rebuilds the XML from scratch with notificationToXML.
 * Every public property routes its setter through SetField, inherited from TaskConfigurationBase.
 */
using System;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification
{
    public class Configuration : TaskConfigurationBase
    {

        /// <summary>
        /// Zero means unset. WriteOverride leaves out the ApplicationID entry when this is 0, and
        /// when the entry is missing on read, the current value stays as it is.
        /// </summary>
        private long _applicationID;
        private long _classID;
        private NotificationSource _notificationSource;
        private bool _documentIDsFromProperty;
        private string _propertyName;
        private bool _sendAsUnityPopLinks;
        /// <summary>
        /// Kept as a string, not a number. It is written only when it is not null or whitespace,
        /// and it is read back as whatever string the bag holds.
        /// </summary>
        private string _maxAttachments;
        private long _notificationID;
        private AttachmentSourceOption _attachmentSource;
        private string _documentAttributeAddress;
        private long _folderID;
        private long _portfolioID;
        private long _portfolioTypeID;
        /// <summary>
        /// The six message fields start as empty strings, but ReadOverride can replace them with
        /// null when the XML lacks the matching element, so code that reads them must allow null.
        /// </summary>
        private string _from = string.Empty;
        private string _to = string.Empty;
        private string _cc = string.Empty;
        private string _bcc = string.Empty;
        private string _subject = string.Empty;
        private string _message = string.Empty;

        public Configuration()
        {
        }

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

        /// <summary>
        /// Stored in the bag as a long, and ReadOverride casts any long it reads straight to the
        /// enum without a range check, so a value outside the declared members can arrive here.
        /// </summary>
        public NotificationSource NotificationSource
        {
            get { return _notificationSource; }
            set { SetField(ref _notificationSource, value); }
        }

        public bool DocumentIDsFromProperty
        {
            get { return _documentIDsFromProperty; }
            set { SetField(ref _documentIDsFromProperty, value); }
        }

        public string PropertyName
        {
            get { return _propertyName; }
            set { SetField(ref _propertyName, value); }
        }

        public bool SendAsUnityPopLinks
        {
            get { return _sendAsUnityPopLinks; }
            set { SetField(ref _sendAsUnityPopLinks, value); }
        }

        public string MaxAttachments
        {
            get { return _maxAttachments; }
            set { SetField(ref _maxAttachments, value); }
        }

        public long NotificationID
        {
            get { return _notificationID; }
            set { SetField(ref _notificationID, value); }
        }

        public AttachmentSourceOption AttachmentSource
        {
            get { return _attachmentSource; }
            set { SetField(ref _attachmentSource, value); }
        }

        public string DocumentAttributeAddress
        {
            get { return _documentAttributeAddress; }
            set { SetField(ref _documentAttributeAddress, value); }
        }

        public long FolderID
        {
            get { return _folderID; }
            set { SetField(ref _folderID, value); }
        }

        public long PortfolioID
        {
            get { return _portfolioID; }
            set { SetField(ref _portfolioID, value); }
        }

        public long PortfolioTypeID
        {
            get { return _portfolioTypeID; }
            set { SetField(ref _portfolioTypeID, value); }
        }
        /// <summary>
        /// Filled from and written to the XML blob, not the property bag; getValuesFromXML reads it
        /// and notificationToXML writes it.
        /// </summary>
        public string From
        {
            get { return _from; }
            set { SetField(ref _from, value); }
        }
        public string To
        {
            get { return _to; }
            set { SetField(ref _to, value); }
        }
        public string Cc
        {
            get { return _cc; }
            set { SetField(ref _cc, value); }
        }
        public string Bcc
        {
            get { return _bcc; }
            set { SetField(ref _bcc, value); }
        }
        public string Subject
        {
            get { return _subject; }
            set { SetField(ref _subject, value); }
        }
        public string Message
        {
            get { return _message; }
            set { SetField(ref _message, value); }
        }

        /// <summary>
        /// Only keys that TryGetValue finds overwrite properties, so values already set on this
        /// instance survive when a key is absent, while the six message fields are always
        /// reassigned from the XML.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            // Stops on a null reader before GetXml is called.
            Guard.VerifyArgumentNotNull(reader, "reader");
            var xml = reader.GetXml();
            // Blank or whitespace-only XML is replaced by the default template, so the XPath
            // lookups below always run against a document; any message element that template lacks
            // leaves its field null.
            if (string.IsNullOrWhiteSpace(xml))
            {
                xml = XMLAttributeConfig.DEFAULT_XML;
            }

            var doc = new System.Xml.XmlDocument();
            // Setting XmlResolver to null stops the document from resolving external resources
            // such as DTDs while it loads.
            doc.XmlResolver = null;
            Meldanix.SecureXmlDocument.SecureLoadXml(doc, xml);
            getValuesFromXML(doc);

            IItemID applicationIDRef;
            // IDs come back as IItemID references and only their numeric ID is kept; the IDType
            // tag used at write time is not checked.
            if (reader.TryGetValue(PropertyNames.ApplicationID, out applicationIDRef))
            {
                ApplicationID = applicationIDRef.ID;
            }

            IItemID classIDRef;
            if (reader.TryGetValue(PropertyNames.ClassID, out classIDRef))
            {
                ClassID = classIDRef.ID;
            }

            long notificationSource;
            if (reader.TryGetValue(PropertyNames.NotificationSource, out notificationSource))
            {
                NotificationSource = (NotificationSource)notificationSource;
            }

            bool documentIDsFromProperty;
            if (reader.TryGetValue(PropertyNames.DocumentIDsFromProperty, out documentIDsFromProperty))
            {
                DocumentIDsFromProperty = documentIDsFromProperty;
            }

            string propertyName;
            if (reader.TryGetValue(PropertyNames.PropertyName, out propertyName))
            {
                PropertyName = propertyName;
            }

            bool sendAsUnityPopLinks;
            if (reader.TryGetValue(PropertyNames.SendAsUnityPopLinks, out sendAsUnityPopLinks))
            {
                SendAsUnityPopLinks = sendAsUnityPopLinks;
            }

            string maxAttachments;
            if (reader.TryGetValue(PropertyNames.MaxAttachments, out maxAttachments))
            {
                MaxAttachments = maxAttachments;
            }

            IItemID notificationID;
            if (reader.TryGetValue(PropertyNames.NotificationID, out notificationID))
            {
                NotificationID = notificationID.ID;
            }

            long attachmentSource;
            if (reader.TryGetValue(PropertyNames.AttachmentSource, out attachmentSource))
            {
                AttachmentSource = (AttachmentSourceOption)attachmentSource;
            }

            string documentAttributeAddress;
            if (reader.TryGetValue(PropertyNames.DocumentAttributeAddress, out documentAttributeAddress))
            {
                DocumentAttributeAddress = documentAttributeAddress;
            }

            IItemID folderID;
            if (reader.TryGetValue(PropertyNames.FolderID, out folderID))
            {
                FolderID = folderID.ID;
            }

            IItemID portfolioID;
            if (reader.TryGetValue(PropertyNames.PortfolioID, out portfolioID))
            {
                PortfolioID = portfolioID.ID;
            }

            IItemID portfolioTypeID;
            if (reader.TryGetValue(PropertyNames.PortfolioTypeID, out portfolioTypeID))
            {
                PortfolioTypeID = portfolioTypeID.ID;
            }
        }

        /// <summary>
        /// Zero IDs and blank strings are skipped. NotificationSource, AttachmentSource and the two
        /// booleans are always written, so a read after this write restores them even when they
        /// hold default values.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            if (ApplicationID != 0)
            {
                // Each ID is tagged with an IDType: ApplicationID goes out as IDType.Attribute and
                // ClassID as IDType.AttributeGroup.
                writer.Set(PropertyNames.ApplicationID, IDType.Attribute, ApplicationID);
            }

            if (ClassID != 0)
            {
                writer.Set(PropertyNames.ClassID, IDType.AttributeGroup, ClassID);
            }

            writer.Set(PropertyNames.NotificationSource, (long)NotificationSource);

            writer.Set(PropertyNames.DocumentIDsFromProperty, DocumentIDsFromProperty);

            WVUtility.SetIfNotNullOrWhiteSpace(writer, PropertyNames.PropertyName, PropertyName);

            writer.Set(PropertyNames.SendAsUnityPopLinks, SendAsUnityPopLinks);

            WVUtility.SetIfNotNullOrWhiteSpace(writer, PropertyNames.MaxAttachments, MaxAttachments);

            if (NotificationID != 0)
            {
                writer.Set(PropertyNames.NotificationID, IDType.Notification, NotificationID);
            }

            writer.Set(PropertyNames.AttachmentSource, (long)AttachmentSource);

            WVUtility.SetIfNotNullOrWhiteSpace(writer, PropertyNames.DocumentAttributeAddress, DocumentAttributeAddress);

            if (FolderID != 0)
            {
                writer.Set(PropertyNames.FolderID, IDType.Folder, FolderID);
            }

            if (PortfolioID != 0)
            {
                writer.Set(PropertyNames.PortfolioID, IDType.Portfolio, PortfolioID);
            }

            if (PortfolioTypeID != 0)
            {
                writer.Set(PropertyNames.PortfolioTypeID, IDType.PortfolioType, PortfolioTypeID);
            }

            // Written last. The XML is always regenerated from the current message fields, so no
            // other content that the loaded XML held is carried over.
            writer.SetXml(notificationToXML(From, To, Cc, Bcc, Subject, Message));
        }

        /// <summary>
        /// Looks up each field at a fixed path under /Config/Settings/Properties and assigns the
        /// backing field directly, bypassing SetField. For example,
        /// &lt;From&gt;&lt;![CDATA[abc]]&gt;&lt;/From&gt; gives _from = "abc", and a missing From
        /// element gives _from = null.
        /// </summary>
        private void getValuesFromXML(System.Xml.XmlDocument xmlDocument)
        {
            var xmlNode = xmlDocument.SelectSingleNode("/Config/Settings/Properties/From");
            _from = xmlNode?.InnerText;

            xmlNode = xmlDocument.SelectSingleNode("/Config/Settings/Properties/To");
            _to = xmlNode?.InnerText;

            xmlNode = xmlDocument.SelectSingleNode("/Config/Settings/Properties/Cc");
            _cc = xmlNode?.InnerText;

            xmlNode = xmlDocument.SelectSingleNode("/Config/Settings/Properties/Bcc");
            _bcc = xmlNode?.InnerText;

            xmlNode = xmlDocument.SelectSingleNode("/Config/Settings/Properties/Subject");
            _subject = xmlNode?.InnerText;

            xmlNode = xmlDocument.SelectSingleNode("/Config/Settings/Properties/Message");
            _message = xmlNode?.InnerText;
        }

        /// <summary>
        /// Builds a fresh document from a fixed template: Config with version 1, then Settings,
        /// then EnableCheckSum set to 0, then Properties with one element per argument in the order
        /// From, To, Cc, Bcc, Subject, Message. Each value goes into a CDATA section, so characters
        /// such as &lt; and &amp; need no escaping, and getValuesFromXML reads them back through
        /// InnerText at the same paths.
        /// </summary>
        private static string notificationToXML(string from, string to, string cc, string bcc, string subject, string message)
        {
            var doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            Meldanix.SecureXmlDocument.SecureLoadXml(doc, "<Config version=\"1\"><Settings /></Config>");

            var settings = doc.SelectSingleNode("/Config/Settings") as System.Xml.XmlElement;

            System.Xml.XmlNode enableCheckSum = doc.CreateElement("EnableCheckSum");
            enableCheckSum.InnerText = "0";
            settings.AppendChild(enableCheckSum);

            // The template has no Properties element, so this lookup finds nothing and the branch
            // below creates Properties and appends it after EnableCheckSum.
            var properties = doc.SelectSingleNode("/Config/Settings/Properties") as System.Xml.XmlElement;
            if (properties == null)
            {
                properties = doc.CreateElement("Properties");
                settings.AppendChild(properties);
            }

            //From
            System.Xml.XmlElement element = doc.CreateElement("From");
            element.AppendChild(doc.CreateCDataSection(from));
            properties.AppendChild(element);

            //To
            element = doc.CreateElement("To");
            element.AppendChild(doc.CreateCDataSection(to));
            properties.AppendChild(element);

            //Cc
            element = doc.CreateElement("Cc");
            element.AppendChild(doc.CreateCDataSection(cc));
            properties.AppendChild(element);

            //Bcc
            element = doc.CreateElement("Bcc");
            element.AppendChild(doc.CreateCDataSection(bcc));
            properties.AppendChild(element);

            //Subject            
            element = doc.CreateElement("Subject");
            element.AppendChild(doc.CreateCDataSection(subject));
            properties.AppendChild(element);

            //Message            
            element = doc.CreateElement("Message");
            element.AppendChild(doc.CreateCDataSection(message));
            properties.AppendChild(element);

            // OuterXml returns the whole document as one string, which WriteOverride hands to
            // writer.SetXml.
            return doc.OuterXml;
        }
    }
}
