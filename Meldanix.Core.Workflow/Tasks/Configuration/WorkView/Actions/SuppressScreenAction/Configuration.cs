/*
 * Typed configuration for the suppress-screen-action task, holding an application ID, a class ID
 * and a list of screen actions (ID and name). ReadOverride takes the two IDs from the reader and
 * parses the list from the ScreenAction elements under /Config/Settings/ScreenActions. It falls
 * back to the default attribute XML when nothing is stored. WriteOverride writes the IDs only when
 * non-zero and always regenerates the XML from the list. The two private helpers mirror each
 * other: the writer emits exactly the element path and the id and name attributes that the reader
 * selects.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction
{
    /// <summary>
    /// Specialized task configuration for the Suppress Screen Action task type
    /// </summary>
    public 
    class Configuration : TaskConfigurationBase
    {
        /// <summary>
        /// Zero means unset; WriteOverride omits either ID while it is zero.
        /// </summary>
        private long _applicationID = 0, _classID = 0;
        /// <summary>
        /// Null until ReadOverride or the setter assigns a list; writing with null still produces
        /// an empty ScreenActions element.
        /// </summary>
        private List<ScreenActionParameters> _screenActionParameters = null;

        #region Constructor

        /// <summary>
        /// Construct a default configuration
        /// </summary>
        public
        Configuration()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// ID of the application group
        /// </summary>
        public
        long ApplicationID
        {
            get { return _applicationID; }
            set { SetField(ref _applicationID, value); }
        }

        /// <summary>
        /// ID of the WorkView Object type
        /// </summary>
        public
        long ClassID
        {
            get { return _classID; }
            set { SetField(ref _classID, value); }
        }

        /// <summary>
        /// list of parameters for the screen actions
        /// </summary>
        public
        List<ScreenActionParameters> ScreenActionParameters
        {
            get { return _screenActionParameters; }
            set { SetField(ref _screenActionParameters, value); }
        }

        #endregion

        #region Methods

        ///<inheritdoc/>
        protected override
        void ReadOverride( ITaskConfigurationSerializationContext ctx , ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            IItemID appID, classID;
            // When an ID is absent from the reader, the property keeps its current value, 0 for a
            // fresh instance.
            if( reader.TryGetValue("ApplicationID", out appID) )
            {
                ApplicationID = appID.ID;
            }


            if( reader.TryGetValue("ClassID", out classID) )
            {
                ClassID = classID.ID;
            }

            // Empty or whitespace XML is replaced with the default so that parsing always has a
            // document to load.
            string xml = reader.GetXml();
            if (String.IsNullOrWhiteSpace(xml))
            {
                xml = XMLAttributeConfig.DEFAULT_XML;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            xmlDoc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDoc, xml);

            // The parsed list replaces the previous one entirely rather than merging with it.
            this.ScreenActionParameters = xmlToScreenActionParameters(xmlDoc);
        }

        ///<inheritdoc/>
        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx , ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            // The application ID is written as a Group ID and the class ID as a Value ID.
            if( ApplicationID != 0 )
            {
                writer.Set("ApplicationID", IDType.Group, ApplicationID);
            }

            if( ClassID != 0 )
            {
                writer.Set("ClassID", IDType.Value, ClassID);
            }

            // The XML is rebuilt from the list alone, so any other content in the stored XML is
            // not kept.
            writer.SetXml(screenActionParametersToXML(this.ScreenActionParameters));
        }           


        /// <summary>
        /// Convert XMLDocument instance to a list of parameters for the screen actions
        /// </summary>
        /// <param name="xmlDocument">XMLDocument instance to convert</param>
        /// <returns>List of attribute parameters</returns>
        private
        static List<ScreenActionParameters> xmlToScreenActionParameters(XmlDocument xmlDocument)
        {
            Guard.VerifyArgumentNotNull(xmlDocument, "xmlDocument");

            List<ScreenActionParameters> screenActionParameters = new List<ScreenActionParameters>();
            // The absolute path means ScreenAction elements anywhere else in the document are
            // ignored.
            XmlNodeList screenActionNodes = xmlDocument.SelectNodes("/Config/Settings/ScreenActions/ScreenAction");
            foreach (XmlNode screenActionNode in screenActionNodes)
            {
                // A missing id attribute gives 0 and a missing name gives an empty string. A
                // non-numeric id makes Convert.ToInt64 throw.
                long actionID = 0;
                string actionName = string.Empty;

                // Get ID
                XmlNode valueNode = screenActionNode.SelectSingleNode("@id");
                if( valueNode != null)
                {
                    actionID = Convert.ToInt64(valueNode.InnerText);
                }

                // Get Name
                valueNode = screenActionNode.SelectSingleNode("@name");
                if( valueNode != null)
                {
                    actionName = valueNode.InnerText;
                }

                // The list keeps the document order of the elements.
                screenActionParameters.Add(new ScreenActionParameters(actionID, actionName));
            }

            return screenActionParameters;
        }
        

        /// <summary>
        /// Store the list of parameters for the screen actions in XML
        /// </summary>
        /// <param name="screenActionParameters">Collection of parameters to store in XML</param>
        /// <returns>string containing the XML</returns>
        private 
        static string screenActionParametersToXML(List<ScreenActionParameters> screenActionParameters)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // Without a declaration, the output starts directly with the Config element.
            settings.OmitXmlDeclaration = true;

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    // Example: one entry with ID 12 and name "Save" produces Config version="1",
                    // then Settings, then ScreenActions containing a single ScreenAction element
                    // with id="12" and name="Save".
                    writer.WriteStartElement("Config");
                    writer.WriteAttributeString("version", "1");
                    writer.WriteStartElement("Settings");
                    writer.WriteStartElement("ScreenActions");


                    if (screenActionParameters != null)
                    {
                        foreach (ScreenActionParameters actionParameters in screenActionParameters)
                        {
                            writer.WriteStartElement("ScreenAction");
                            writer.WriteAttributeString("id", Convert.ToString(actionParameters.ActionID));
                            writer.WriteAttributeString("name", actionParameters.ActionName);
                            writer.WriteEndElement();
                        }

                    }
                        // These three calls close ScreenActions, Settings and Config, in reverse
                        // of the order they were opened.
                        writer.WriteEndElement();
                    writer.WriteEndElement();
                writer.WriteEndElement();
                }
                // The string is read only after the inner using has disposed the XmlWriter, which
                // flushes its buffered output into the StringWriter.
                return sw.ToString();
            }
        }

        #endregion
    }
}
