using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Additionals.SPS.Actions.CreateSiteFromTemplate.Tokens;
using Meldanix.Core.Workflow.Tasks.Configuration.Communication.SMTPService;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.FormData;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.TaskConfiguration.Fields.CustomFields;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.TaskConfiguration.ValueProviderResolvers.IDValueNameValuePairs;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.TaskConfiguration.ValueProviderResolvers.StringValueNameValuePairs;
using Meldanix.Core.Workflow.Tasks.Configuration.NativeConfiguration.TaskConfiguration.ValueProviderResolvers.TextValueNameValuePairs;
using Meldanix.Core.Workflow.Tasks.Configuration.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.ClientApplication;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Credential;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Database;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Data;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Environment;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.FileSystem;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.HumanTask;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Identity;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.IO;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Log;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.ODBC;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.References;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Security;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Session;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.TypedTask;
using Meldanix.Core.Workflow.Tasks.Configuration.Services.Unity;
using Meldanix.Core.Workflow.Tasks.Configuration.ValueProviders.RepositoryItemProviders;
using Meldanix.Core.Workflow.Tasks.Configuration.Workflow.Types;
using Meldanix.Types;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Configuration.StudioCompatible;
using Meldanix.Workflow.Tasks.Notifications;
using Meldanix.Workflow.Tasks.References;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.CreateSharePointSite
{
    /// <summary>
    /// Settings are kept as raw XML with an AdminInfo element rather than as typed fields.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        #region Constructor
        public Configuration() : base()
        { }
        #endregion
    }
}
