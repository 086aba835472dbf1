using System.Collections.Generic;
using System.Xml;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message
{
    /// <summary>
    /// Reports the document properties that the HL7 message parameters refer to.
    /// </summary>
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService( ConfigurationModule module )
            : base( module )
        {
        }

        /// <summary>
        /// Retrieves the document properties referenced by the message parameters.
        /// </summary>
        /// <param name="configuration">The configuration to be checked for document property configuration items.</param>
        /// <returns>A collection of properties referenced in the message.</returns>
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            var HL7MsgProperties = new List<string>();

            string strXMLParams = string.Empty;
            // The XML is loaded only when the setting exists and is not empty. A present but empty
            // string yields no properties.
            if ( configuration.TryGetValue( "HL7Parameters", out strXMLParams ) && !string.IsNullOrEmpty( strXMLParams ) )
            {
                var doc = new XmlDocument() { XmlResolver = null };
                Meldanix.SecureXmlDocument.SecureLoadXml( doc, strXMLParams );
                var parameterNodes = doc.SelectNodes( "/HL7Parameters/HL7Parameter" );
                for ( int i = 0; i < parameterNodes.Count; i++ )
                {
                    XmlElement elem = (XmlElement)parameterNodes[ i ];
                    if ( elem.Attributes != null )
                    {
                        string strParameterType = ( elem.Attributes[ "type" ] != null ) ? elem.Attributes[ "type" ].Value : string.Empty;
                        long iParameterType = 0;
                        long.TryParse( strParameterType, out iParameterType );
                        // Only parameters of type 1 contribute their value as a property name. An
                        // element of that type with no value attribute would fail here.
                        if ( iParameterType == 1 )
                        {
                            HL7MsgProperties.Add( elem.Attributes[ "value" ].Value );
                        }
                    }
                }
            }

            return HL7MsgProperties;
        }
    }
}
