/*
 * Declares the configuration type that this namespace's ConfigurationService uses; it adds no
 * members, so all of its behavior is inherited from GenericTaskConfigurationBase.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Windows;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
