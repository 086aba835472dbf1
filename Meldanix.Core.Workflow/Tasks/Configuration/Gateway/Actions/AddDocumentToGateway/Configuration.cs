using System.Xml.Serialization;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway
{
    /// <summary>
    /// Represents the configuration for this <see cref="Service" />.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
       /// <summary>
       /// Constructs the <see cref="Configuration" />.
       /// </summary>
       public Configuration() : base()
       {

       }
    }
}
