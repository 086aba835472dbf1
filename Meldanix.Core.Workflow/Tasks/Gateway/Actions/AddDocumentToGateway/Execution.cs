/*
 * Queues a document's renditions to gateway servers as a workflow task step. Execute picks
 * renditions from the work item's document by the configured revision scope (latest or every
 * revision) and rendition choice (default or a given file type). It then resolves target gateways
 * from a static ID list or a property bag, or hands each rendition to a rules engine. The two
 * private helpers turn configured or property-held gateway identifiers into servers from the data
 * source's gateway list, dropping unknown ones. Success is reported only after at least one
 * gateway was handed the renditions or at least one rendition went through the rules engine;
 * otherwise the Failed status set at the start remains.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Gateway;
using Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Gateway.Actions.AddDocumentToGateway;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway.Configuration;
using Guard = Meldanix.Common.Guard;

internal class Execution : ExecutionBase<Configuration, IWorkItem>
{

    /// <summary>
    /// Supplies work-item conversion and property bag access; set once in the constructor, which
    /// rejects null.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

        this._taskExecutionUtils = taskExecutionUtils;
    }

    public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        var session = (Session)sessionIn;
        var result = ExecutionResult.None;
        // Status starts as Failed and is raised to Success only after renditions are handed on, so
        // a configuration exception or an empty gateway set leaves it Failed. The work item is
        // then cast to the concrete Document type that the rendition members below need.
        args.LastExecutionStatus = LastExecutionStatus.Failed;        var document = (Document)this._taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

        bool useDefaultRendition;
        // A missing UseDefaultRendition setting means true, so an empty configuration selects the
        // default rendition without needing SelectedFileType.
        if (!configuration.TaskConfiguration.TryGetValue(nameof(AddDocumentToGatewayConstants.ConfigurationParameters.UseDefaultRendition), out useDefaultRendition))
        {
            useDefaultRendition = true;
        }

        ItemID renditionFileTypeItemID = ItemID.None;
        // SelectedFileType is only required when the default rendition is turned off; if it is
        // missing then, the task throws a configuration exception before any rendition is read.
        if (!useDefaultRendition && !configuration.TaskConfiguration.TryGetValue(nameof(AddDocumentToGatewayConstants.ConfigurationParameters.SelectedFileType), out renditionFileTypeItemID))
        {
            throw new TaskTypeConfigurationException("Specific rendition not configured");
        }

        bool useLatestRevision;
        // A missing UseLatestRevision setting also means true, limiting the work to the latest
        // revision.
        if (!configuration.TaskConfiguration.TryGetValue(nameof(AddDocumentToGatewayConstants.ConfigurationParameters.UseLatestRevision), out useLatestRevision))
        {
            useLatestRevision = true;
        }

        RenditionList renditions = new RenditionList();

        if (useLatestRevision)
        {
            if (useDefaultRendition)
            {
                // Reading the default rendition of the latest revision has both rendition read and
                // the document type security bypass overridden, for the duration of the using
                // block only.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RenditionRead, DocumentPrivilege.DocumentTypeSecurityBypass }))
                {
                    renditions.Add(document.DefaultRenditionOfLatestRevision);
                }
            }
            else
            {
                long fileTypeID = renditionFileTypeItemID.DatabaseID;

                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RenditionRead))
                {
                    // Only the first rendition whose file type ID matches is taken; if none
                    // matches the list stays empty, yet each gateway is still called with it and
                    // the task can still report Success.
                    foreach (Rendition rendition in document.LatestRevision.Renditions)
                    {
                        if (rendition.FileTypeID == fileTypeID)
                        {
                            renditions.Add(rendition);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            RevisionList revisions;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RenditionRead))
            {
                revisions = document.Revisions;
            }

            // Each revision adds at most one rendition: its default one, or the first one of the
            // selected file type. For example, three revisions of which only two carry the
            // selected type give a list of two.
            foreach (Revision revision in revisions)
            {
                if (useDefaultRendition)
                {
                    renditions.Add(revision.DefaultRendition);
                }
                else
                {
                    long fileTypeID = renditionFileTypeItemID.DatabaseID;

                    foreach (Rendition rendition in revision.Renditions)
                    {
                        if (rendition.FileTypeID == fileTypeID)
                        {
                            renditions.Add(rendition);
                            break;
                        }
                    }
                }
            }
        }

        long gatewaySource;
        // A missing GatewaySource becomes 0 before the cast; a value matching none of the cases
        // below leaves gateways null, so nothing is queued and the status stays Failed.
        if (!configuration.TaskConfiguration.TryGetValue(nameof(AddDocumentToGatewayConstants.ConfigurationParameters.GatewaySource), out gatewaySource))
        {
            gatewaySource = 0L;
        }

        GatewayServerList gateways = null;
        switch ((GatewaySourceEnum)gatewaySource)
        {
            case GatewaySourceEnum.StaticGateway:
                ItemID[] gatewayIDs;
                // A static source must list gateway IDs, else the task throws a configuration
                // exception.
                if (!configuration.TaskConfiguration.TryGetValue(nameof(AddDocumentToGatewayConstants.ConfigurationParameters.SelectedGateway), out gatewayIDs))
                {
                    throw new TaskTypeConfigurationException("No application server gateways specified");
                }

                gateways = this.GetGatewayServersFromConfiguration(session, gatewayIDs);
                break;

            case GatewaySourceEnum.PropertyBag:
                string gatewayPropertyName;
                if (!configuration.TaskConfiguration.TryGetValue(nameof(AddDocumentToGatewayConstants.ConfigurationParameters.PropertyName), out gatewayPropertyName))
                {
                    throw new TaskTypeConfigurationException("Property name not configured");
                }

                // The named property is read from the work item's property bag at run time, so the
                // target gateways can differ per item.
                gateways = this.GetGatewayServersFromProperty(session, gatewayPropertyName, configuration, args, item);
                break;

            case GatewaySourceEnum.RenditionRule:
                GatewayRulesEngine ruleEngine = new GatewayRulesEngine();
                // Rule-based routing leaves gateways null, so the queueing block below is skipped;
                // Success is set inside the loop, so an empty rendition list leaves the status
                // Failed.
                foreach (Rendition rendition in renditions)
                {
                    ruleEngine.EvaluateRulesOnRendition(session, rendition);
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
                break;
        }

        if (gateways != null && gateways.Count > 0)
        {
            // Every resolved gateway receives the same full rendition list.
            foreach (GatewayServer gateway in gateways)
            {
                gateway.QueueRenditions(renditions);
            }

            args.LastExecutionStatus = LastExecutionStatus.Success;
        }

        return result;
    }

    /// <summary>
    /// This method takes the configured list of gateway servers and returns the ones that match.
    /// If a configured gateway does not exist in the database, it is not returned.
    /// </summary>
    /// <param name="session">The current database session</param>
    /// <param name="gateways">The gateway servers configured in the task</param>
    /// <returns>A list of gateway servers matching the provided IDs, excluding any IDs that do not match</returns>
    private GatewayServerList GetGatewayServersFromConfiguration(Session session, ItemID[] gateways)
    {
        // All gateways of the session's data source are loaded once and each configured ID is
        // looked up by its database ID; IDs with no match are skipped, so the result can be
        // shorter than the input or empty.
        GatewayServerList gatewaysFromDB = GatewayServer.GetGateways(session.DataSourceName);
        GatewayServerList matchingGateways = new GatewayServerList();

        foreach (ItemID gatewayID in gateways)
        {
            GatewayServer server = gatewaysFromDB.Find(gatewayID.DatabaseID);

            if (server != null)
            {
                matchingGateways.Add(server);
            }
        }

        return matchingGateways;
    }

    /// <summary>
    /// This method reads the list of gateway servers from a property and returns the ones that match.
    /// If a gateway does not exist in the database, it is not returned.
    /// </summary>
    /// <param name="session">The current database session</param>
    /// <param name="propName">The name of the property that contains the list of gateways</param>
    /// <param name="configuration">The task configuration</param>
    /// <param name="args">The execution args</param>
    /// <param name="content">The work item</param>
    /// <returns>A list of gateway servers matching the provided IDs, excluding any IDs that do not match</returns>
    private GatewayServerList GetGatewayServersFromProperty(Session session, string propName, Configuration configuration, ITaskExecutionArgs args, IWorkItem content)
    {
        GatewayServerList gateways = new GatewayServerList();
        // The property value is read as an array, one element per gateway identifier; when it
        // yields null an empty list is returned without loading any gateways.
        System.Array gatewayIDs = ExecutionUtils.GetPropertyValueAsArray(this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, ((TaskConfigurationBase)configuration).PropertyBagType, content, args), propName);

        if (gatewayIDs != null)
        {
            GatewayServerList gatewaysFromDB = GatewayServer.GetGateways(session.DataSourceName);

            foreach (var id in gatewayIDs)
            {
                // Each element is turned into a string so numbers and text are handled alike. For
                // example, an element 17 becomes "17" and is looked up as a lookup string; only if
                // that finds nothing is it parsed to 17 and looked up by database ID. An element
                // that is neither found nor numeric is dropped.
                string stringID = System.Convert.ToString(id);
                GatewayServer server = gatewaysFromDB.Find(stringID);

                // Try to find by lookup string, find by database ID if not found
                long longID;
                if (server == null && long.TryParse(stringID, out longID))
                {
                    server = gatewaysFromDB.Find(longID);
                }

                if (server != null)
                {
                    gateways.Add(server);
                }
            }
        }

        return gateways;
    }

}
