/*
 * Wraps one WSDL service and exposes its name, the target namespace of the service description
 * that contains it, and a PortSummary for each of its ports. Equality compares the wrapped
 * Service.
 */
using System.Collections.Generic;
using System.Web.Services.Description;

namespace Meldanix.Integrations.Messaging
{
    public class ServiceSummary : WsdlSummaryBase
    {
        #region Constructors

        internal ServiceSummary(Service service)
        {
            _service = service;
        }

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            ServiceSummary other = obj as ServiceSummary;
            if (other == null)
            {
                return false;
            }
            return _service.Equals(other._service);
        }

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                return _service.Name;
            }
        }

        public string TargetNamespace
        {
            get
            {
                return _service.ServiceDescription.TargetNamespace;
            }
        }

        /// <summary>
        /// Returns the summaries of the ports on this service.
        /// </summary>
        public IEnumerable<PortSummary> Ports
        {
            get
            {
                // Summaries are created lazily on each enumeration, so a port whose binding or
                // port type cannot be resolved throws only when iteration reaches it, and
                // enumerating twice yields distinct objects.
                foreach (Port port in _service.Ports)
                {
                    yield return new PortSummary(port);
                }
            }
        }
        #endregion

        #region Fields

        private readonly Service _service;

        #endregion
    }
}
