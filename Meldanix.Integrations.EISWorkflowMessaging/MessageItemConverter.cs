/*
 * Builds the payload converter for a chosen AutoConverterType and hands on the XSD namespace and
 * root node given at construction. JSON gives a JSONConverter, which turns a JSON payload into XML
 * with that root and namespace.
 */
using Meldanix.Configuration.Repository;
using System;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class MessageItemConverter
    {
        private string _xsdNamespace = string.Empty;

        private string _rootNode = string.Empty;

        public MessageItemConverter(string xsdNamespace, string rootNode)
        {
            _xsdNamespace = xsdNamespace;
            _rootNode = rootNode;
        }

        public IAutoConverter CreateAutoConverter(AutoConverterType type)
        {
            switch (type)
            {
                // None and any unhandled type throw an exception instead of returning null.
                case AutoConverterType.None:
                    throw new Exception("Auto converter not assigned.");
                case AutoConverterType.JSON:
                    return new JSONConverter(_xsdNamespace, _rootNode);
                default:
                    throw new Exception(string.Format("Auto converter not implemented for the type {0}", type));
            }
        }
    }
}
