/*
 * Configuration for the create-SharePoint-subsite action; it adds nothing beyond
 * GenericTaskConfigurationBase, and its admin settings are read as XML by this folder's report and
 * validation services.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Types;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.CreateSharePointSite
{
    public class Configuration : GenericTaskConfigurationBase
    {
        #region Constructor
        public Configuration() : base()
        { }
        #endregion
    }
}
