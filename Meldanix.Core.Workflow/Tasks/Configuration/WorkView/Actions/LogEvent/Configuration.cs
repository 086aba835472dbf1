using System;
using System.IO;
using System.Xml;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent {

	/// <summary>
	/// Event text lives in the XML document, while the event type, application and class are
	/// property-bag values.
	/// </summary>
	public class Configuration : TaskConfigurationBase {

        private string _eventText;
        private long _eventTypeID = 0;
        private long _applicationID = 0;
        private long _classID = 0;

        #region Public Properties

        /// <summary>
        /// Gets or sets the application ID used.
        /// </summary>
        /// <remarks>
        /// This property can be `0`.
        /// </remarks>
        /// <value>The application ID.</value>
        public long ApplicationID {
			get {
				return this._applicationID;
			}
			set {
				this.SetField(ref this._applicationID, value);
			}
		}

        /// <summary>
        /// Gets or sets the object classification used.
        /// </summary>
        /// <remarks>
        /// This property can be `0`.
        /// </remarks>
        /// <value>The object classification ID.</value>
        public long ClassID {
			get {
				return this._classID;
			}
			set {
				this.SetField(ref this._classID, value);
			}
		}

        /// <summary>
        /// Gets or sets the message to write to the event log.
        /// </summary>
        /// <remarks>
        /// This property can be `null`.
        /// </remarks>
        /// <value>The message to write to the event log.</value>
        public string EventText {
			get {
				return this._eventText;
			}
			set {
				this.SetField(ref this._eventText, value);
			}
		}

		/// <summary>
        /// Gets or sets the event type ID.
        /// </summary>
        /// <value>The event type ID.</value>
		public long EventTypeID {
			get {
				return this._eventTypeID;
			}
			set {
				this.SetField(ref this._eventTypeID, value);
			}
		}

        #endregion Public Properties

		/// <summary>
		/// Reads the task-specific configuration from the given reader.
		/// </summary>
		/// <param name="ctx">Configuration serialization context.</param>
		/// <param name="reader">Configuration reader to read from.</param>
		/// <exception cref="ArgumentNullException">
		/// `reader` is `null`.
		/// </exception>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
            Guard.VerifyArgumentNotNull(reader, "reader");

            // A missing or blank XML falls back to the default document, so the parse below always
            // has input.
            string xml = reader.GetXml();

             if (string.IsNullOrWhiteSpace(xml)) {
                xml = XMLAttributeConfig.DEFAULT_XML;
            }

            // A null resolver stops external entities and DTDs from being fetched while parsing.
            XmlDocument doc = new XmlDocument {
                XmlResolver = null
            };
            SecureXmlDocument.SecureLoadXml(doc, xml);

            // Without this node EventText keeps its current value, which is null for a new
            // instance.
            XmlNode textNode = doc.SelectSingleNode("/Config/Settings/Properties/EventText");

            if (textNode != null) {
                this.EventText = textNode.InnerText;
            }

            long typeId;
            if (reader.TryGetValue("EventTypeID", out typeId))
				this.EventTypeID = typeId;

            // Application and class are stored as item ID objects; only their numeric IDs are
            // kept.
            Meldanix.Workflow.Tasks.IItemID applicationIDOj = null;
            if (reader.TryGetValue("ApplicationID", out applicationIDOj))
				this.ApplicationID = applicationIDOj.ID;

            Meldanix.Workflow.Tasks.IItemID classIDObj = null;
			if(reader.TryGetValue("ClassID", out classIDObj))
				this.ClassID = classIDObj.ID;
		}

		/// <summary>
        /// Writes the task-specific configuration to the given writer.
        /// </summary>
        /// <param name="ctx">Configuration serialization context.</param>
		/// <param name="writer">Configuration writer to write to.</param>
		/// <exception cref="ArgumentNullException">
        /// `writer` is `null`.
        /// </exception>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
            Guard.VerifyArgumentNotNull(writer, "writer");

            // The XML is rewritten on every save, and a null event text is stored as an empty
            // element.
            writer.SetXml(eventTextToXML(this.EventText));
            // EventTypeID is always written, even when it is 0, unlike the application and class
            // IDs.
            writer.Set("EventTypeID", this.EventTypeID);

            if (this.ApplicationID != 0)
				writer.Set("ApplicationID", IDType.ApplicationID, this.ApplicationID);

			if(this.ClassID != 0)
				writer.Set("ClassID", IDType.ClassID, this.ClassID);
		}

        /// <summary>
        /// Builds the fragment that the read path queries at /Config/Settings/Properties/EventText;
        /// element names on both sides must match.
        /// </summary>
        private static string eventTextToXML(string eventText) {
            XmlWriterSettings settings = new XmlWriterSettings {
                OmitXmlDeclaration = true
            };
            using (StringWriter stringWriter = new StringWriter()) {
                using (XmlWriter writer = XmlWriter.Create(stringWriter, settings)) {
                    writer.WriteStartElement("Config");
                    writer.WriteAttributeString("version", "1");
                    writer.WriteStartElement("Settings");
                    writer.WriteStartElement("Properties");
                    // WriteElementString escapes markup, so text such as "<<Name>>" survives the
                    // round trip.
                    writer.WriteElementString("EventText", (eventText ?? string.Empty));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                return stringWriter.ToString();
            }
        }
    }

}
