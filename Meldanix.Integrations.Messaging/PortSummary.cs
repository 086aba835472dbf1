/*
 * Summarizes one WSDL port: its address, the SOAP version and WS-Addressing version taken from the
 * port's extensions, and the operations of its binding. The constructor resolves the port's
 * binding and port type by name within the port's own service description and caches the port
 * type's operations. Operations then walks the binding's operations lazily and pairs each one with
 * its port-type operation to build an OperationSummary. Equality compares the wrapped Port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using System.Web.Services.Description;
using Binding = System.Web.Services.Description.Binding;

namespace Meldanix.Integrations.Messaging
{
    public class PortSummary : WsdlSummaryBase
    {
        #region Constructor


        internal PortSummary(Port port)
        {
            _port = port;

            var soapAddress = FindExtension<SoapAddressBinding>(_port.Extensions);
            // Without a SOAP address extension, Location stays null, both SOAP flags stay false
            // and AddressingVersion stays None.
            if (soapAddress != null)
            {
                Location = soapAddress.Location;
                // Soap12AddressBinding derives from SoapAddressBinding, so one lookup by the base
                // type matches either version, and this type test tells them apart.
                if (soapAddress is Soap12AddressBinding)
                {
                    this.IsSoap12 = true;
                }
                else
                {
                    this.IsSoap11 = true;
                }
                //We need to set addressing version of the port
                //It is identified from an EndpointReference extension on the port
                //with one of the known addressing namespaces.
                if (_port.Extensions.Find("EndpointReference", "http://www.w3.org/2005/08/addressing") != null)
                {
                    // WS-Addressing 1.0 is checked first, so if both kinds of EndpointReference
                    // are present, 1.0 wins.
                    this.AddressingVersion = System.ServiceModel.Channels.AddressingVersion.WSAddressing10;
                }
                else if (_port.Extensions.Find("EndpointReference", "http://schemas.xmlsoap.org/ws/2004/08/addressing") != null)
                {
                    this.AddressingVersion = System.ServiceModel.Channels.AddressingVersion.WSAddressingAugust2004;
                }
            }

            var sd = _port.Service.ServiceDescription;

            // Bindings are looked up by local name only, and only in this port's own service
            // description, so a binding defined in another document is not found here.
            _binding = sd.Bindings[_port.Binding.Name];
            MessagingUtilities.VerifyArgumentNotNull(_binding, "Port Binding", _port.Binding.Name);
            // The port type is resolved the same way, and a miss throws during construction rather
            // than on the first read of Operations.
            var portType = sd.PortTypes[_binding.Type.Name];
            if (portType == null)
            {
                throw new Exception("Cannot find Port Type with Name " + _binding.Type.Name + ". Please try importing wsdl using singlewsdl suffix.");
            }
            // The port type's operations are copied once so that every enumeration of Operations
            // can search them.
            _operations.AddRange(portType.Operations.Cast<Operation>());
        }

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return _port.Name;
            }
        }

        public string Location { get; }

        public bool IsSoap11 { get; }

        public bool IsSoap12 { get; }

        public IEnumerable<OperationSummary> Operations
        {
            get
            {
                // Each enumeration builds new OperationSummary objects, and that constructor
                // throws for RPC style or for a message without exactly one part, so such a
                // failure only surfaces when iteration reaches that operation.
                foreach (OperationBinding opBinding in _binding.Operations)
                {
                    // we find the portType operation that corresponds to this binding operation.
                    Operation operation = _operations.FirstOrDefault(delegate (Operation op) { return op.IsBoundBy(opBinding); });
                    MessagingUtilities.VerifyArgumentNotNull(operation, "Operation", opBinding.Name);
                    yield return new OperationSummary(operation, opBinding);
                }
            }
        }

        /// <summary>
        /// Return the addressing version of the port.
        /// This version can be rendered only after we look into port extension
        /// Only WS-Addressing 1.0 and WS-Addressing August 2004 are recognized.
        /// </summary>
        public AddressingVersion AddressingVersion { get; } = AddressingVersion.None;

        #endregion

        #region Overrides

        /// <summary>
        /// Two summaries are equal when they wrap the same Port object, whichever way they were
        /// created.
        /// </summary>
        public override bool Equals(object obj)
        {
            PortSummary other = obj as PortSummary;
            if (other == null)
            {
                return false;
            }
            return _port.Equals(other._port);
        }
        #endregion

        #region Fields

        private readonly Port _port;
        private readonly Binding _binding;
        private readonly List<Operation> _operations = new List<Operation>();
        #endregion
    }
}
