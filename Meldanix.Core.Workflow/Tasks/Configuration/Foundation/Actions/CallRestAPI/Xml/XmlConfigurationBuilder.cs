/*
 * Wraps the REST call's XML configuration document, a Config root holding RequestSchema and
 * ResponseSchema, and exposes it as view models: one root request object and a list of responses.
 * Construction either parses the built-in default document or takes an existing XmlDocument. The
 * default document has an empty request schema and one response without a status code. Both paths
 * run Initialize, which must succeed before any other member is used. The view models edit the
 * underlying elements directly, so the Xml property reflects every change made through them.
 * Adding or removing a response updates the list and the XML together.
 */
#nullable enable

using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml
{
    public class XmlConfigurationBuilder
    {
        /// <summary>
        /// May be null. It is handed to every view model created here, with the null-forgiving
        /// operator for responses.
        /// </summary>
        private readonly IRepository? _repository;

        private XmlElement _xmlRequestSchemaElement;
        private XmlElement _xmlResponseSchemaElement;
        private SchemaObjectViewModel _rootRequestObject;
        private ObservableCollection<SchemaResponseViewModel> _responses;
        private ReadOnlyObservableCollection<SchemaResponseViewModel> _responsesAsReadOnly;
        /// <summary>
        /// The first response with a blank status code found during Initialize, or null if there is
        /// none. AddResponse never sets it, because it rejects blank codes.
        /// </summary>
        private SchemaResponseViewModel? _defaultResponse;

        public static string DefaultXml
        {
            get
            {
                return "<Config><RequestSchema /><ResponseSchema><r /></ResponseSchema></Config>";
            }
        }

        public XmlConfigurationBuilder(IRepository? repository = null)
        {
            _repository = repository;
            var xmlDoc = new XmlDocument();
            // Parses DefaultXml into the new document before Initialize reads it.
            Meldanix.SecureXmlDocument.SecureLoadXml(xmlDoc, DefaultXml);
            Initialize(xmlDoc);
        }

        public XmlConfigurationBuilder(XmlDocument xmlDoc, IRepository? repository = null)
        {
            _repository = repository;
            Initialize(xmlDoc);
        }

        public SchemaObjectViewModel RootRequestObject
        {
            get { return _rootRequestObject; }
        }

        public ReadOnlyObservableCollection<SchemaResponseViewModel> Responses
        {
            get { return _responsesAsReadOnly; }
        }

        public SchemaResponseViewModel? DefaultResponse
        {
            get { return _defaultResponse; }
        }

        /// <summary>
        /// Serializes the whole owner document, not just the request schema; the request element is
        /// only used to reach that document.
        /// </summary>
        public string Xml
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // The writer is disposed before the builder is read, so all buffered output has
                // been flushed into sb.
                using (var writer = XmlWriter.Create(sb))
                {
                    _xmlRequestSchemaElement.OwnerDocument!.Save(writer);
                }

                return sb.ToString();
            }
        }

        void Initialize(XmlDocument xmlDoc)
        {
            // Paths are relative to the document node, so the root element must be named Config. A
            // missing section throws before any view model is built.
            _xmlRequestSchemaElement = xmlDoc.SelectSingleNode("Config/RequestSchema") as XmlElement;
            if (_xmlRequestSchemaElement == null)
            {
                throw new Exception("Missing 'RequestSchema' element");
            }

            _xmlResponseSchemaElement = xmlDoc.SelectSingleNode("Config/ResponseSchema") as XmlElement;
            if (_xmlResponseSchemaElement == null)
            {
                throw new Exception("Missing 'ResponseSchema' element");
            }

            // The RequestSchema element itself acts as the parentless root object.
            _rootRequestObject = new SchemaObjectViewModel(null, _xmlRequestSchemaElement, _repository, isRootRequestObject: true);

            _responses = new ObservableCollection<SchemaResponseViewModel>();
            _responsesAsReadOnly = new ReadOnlyObservableCollection<SchemaResponseViewModel>(_responses);
            // Each r element becomes a response view model in document order and is shown
            // expanded.
            foreach (XmlElement xmlResponse in _xmlResponseSchemaElement.SelectNodes("r"))
            {
                var responseVM = new SchemaResponseViewModel(null, xmlResponse, _repository!);
                _responses.Add(responseVM);
                responseVM.IsExpanded = true;

                // Only the first blank-coded response becomes the default; any later blank ones
                // stay in the list as ordinary entries.
                if (_defaultResponse == null && string.IsNullOrWhiteSpace(responseVM.StatusCode))
                {
                    _defaultResponse = responseVM;
                }
            }
        }

        /// <summary>
        /// Rejects null, empty or whitespace codes, so the default response can only come from the
        /// loaded document. The new element is appended to the XML before the view model writes its
        /// trimmed code into it. The view model is then added at the end of the list.
        /// </summary>
        public SchemaResponseViewModel AddResponse(string statusCode)
        {
            if (string.IsNullOrWhiteSpace(statusCode))
            {
                throw new Exception("Status code must be specified");
            }

            XmlElement xmlResponse = _xmlResponseSchemaElement.OwnerDocument!.CreateElement("r");
            _xmlResponseSchemaElement.AppendChild(xmlResponse);
            SchemaResponseViewModel responseVM = new SchemaResponseViewModel(null, xmlResponse, _repository!);
            responseVM.StatusCode = statusCode;
            _responses.Add(responseVM);

            return responseVM;
        }

        /// <summary>
        /// Compares by reference against the default response. Any other response is removed from
        /// the list, and its element is detached from the response schema.
        /// </summary>
        public void RemoveResponse(SchemaResponseViewModel response)
        {
            if ((object?)response == _defaultResponse)
            {
                throw new Exception("The default response cannot be removed");
            }

            _responses.Remove(response);
            _xmlResponseSchemaElement.RemoveChild(response.XmlElement);
        }
    }
}
