/*
 * Queues an HL7 message for a work item as a workflow task step. Execute reads the configured
 * message and destination IDs and builds a name-to-value parameter map from the HL7Parameters XML.
 * Each parameter is a literal string, a property bag value or a document pop URL carrying a
 * checksum made by GenerateChecksum. A message object type is then chosen from the work item kind
 * and the text transcription setting, and only when that type is nonzero is the message inserted
 * through WFDataAccess and Success reported. Configuration errors throw; paths that insert nothing
 * leave the status Failed.
 */
using System;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;
using System.Collections.Generic;
using System.Configuration;
using Meldanix.Applications.Web.Security;
using Meldanix.Common.Core;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.Options;
using Meldanix.Workflow.Core.Options;

namespace Meldanix.Core.Workflow.Tasks.HL7.Actions.SendHL7Message;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.SendHL7Message.Configuration;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using Guard = Meldanix.Common.Guard;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using ForceSecurityMask = Meldanix.Keywords.ForceSecurityMask;

internal class Execution : ExecutionBase<Configuration, IWorkItem>
{
    /// <summary>
    /// Both dependencies are checked for null in the constructor and kept for the life of the
    /// instance.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IPropertyBagService _propertyBagService;
    public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

        this._taskExecutionUtils = taskExecutionUtils;
        this._propertyBagService = propertyBagService;
    }

    public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue,
        Configuration configuration,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        var session = (Session)sessionIn;
        var result = ExecutionResult.None;
        args.LastExecutionStatus = LastExecutionStatus.Failed;

        long messageId = 0;
        // A missing or null message ID and an ID of 0 are treated alike: each ends in a
        // configuration exception.
        configuration.TaskConfiguration.TryGetValue(nameof(SendHL7MessageConstants.ConfigurationParameters.HL7MessageID), out ItemID id);

        if (id != null)
        {
            messageId = id.DatabaseID;
        }

        if (messageId == 0)
        {
            throw new TaskTypeConfigurationException("No message configured");
        }

        long destinationId = 0;
        // The destination follows the same rule as the message: absent, null or 0 throws before
        // any parameter is built.
        configuration.TaskConfiguration.TryGetValue(nameof(SendHL7MessageConstants.ConfigurationParameters.HL7DestinationID), out ItemID destinationItemId);

        if (destinationItemId != null)
        {
            destinationId = destinationItemId.DatabaseID;
        }
        if (destinationId == 0)
        {
            throw new TaskTypeConfigurationException("No destination configured");
        }

        var msgParameters = new Dictionary<string, string>();
        var transportString = string.Empty;
        // The HL7Parameters value is XML, loaded with no resolver; each
        // /HL7Parameters/HL7Parameter element supplies name, type and value attributes.
        configuration.TaskConfiguration.TryGetValue("HL7Parameters", out transportString);
        var xmlDocument = new System.Xml.XmlDocument { XmlResolver = null };
        SecureXmlDocument.SecureLoadXml(xmlDocument, transportString);
        var hl7ParameterList = xmlDocument.SelectNodes("/HL7Parameters/HL7Parameter");
        for (int i = 0; i < hl7ParameterList.Count; i++)
        {
            // Nodes that are not elements or carry no attributes are skipped; missing attributes
            // fall back to empty strings.
            if (hl7ParameterList[i] is not System.Xml.XmlElement hl7ParameterElement || hl7ParameterElement.Attributes == null)
            {
                continue;
            }

            var valueName = hl7ParameterElement.Attributes["name"]?.Value ?? string.Empty;
            var valueTypeAttribute = hl7ParameterElement.Attributes["type"]?.Value ?? string.Empty;
            var valueTypeAsLong = 0L;
            // A missing or unparsable type attribute becomes 0 before the cast, and a type
            // matching none of the three branches adds nothing for that parameter.
            long.TryParse(valueTypeAttribute, out valueTypeAsLong);
            var valueType = (HL7MsgSegmentFieldMappingType)valueTypeAsLong;
            var value = hl7ParameterElement.Attributes["value"]?.Value ?? string.Empty;

            if (valueType == HL7MsgSegmentFieldMappingType.Property)
            {
                // The property bag is fetched for each property parameter; a property that cannot
                // be read leaves the name out of the map rather than storing an empty value. A
                // later parameter with the same name overwrites an earlier one.
                var propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

                if (this._propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, value, out string propertyValue))
                {
                    msgParameters[valueName] = propertyValue;
                }
            }
            else if (valueType == HL7MsgSegmentFieldMappingType.String)
            {
                msgParameters[valueName] = value;
            }
            else if (valueType == HL7MsgSegmentFieldMappingType.Link)
            {
                var content = (Document)this._taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
                long documentPopUrlID = 0;
                // For a link, the value attribute holds the ID of a document pop URL; a
                // non-numeric value becomes 0, and if no URL is found under that ID the parameter
                // is left out.
                long.TryParse(value, out documentPopUrlID);
                var documentPopUrl = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDocPopUrlProvider>().GetDocPopUrls(session.DataSourceName).Find(documentPopUrlID);

                if (documentPopUrl != null)
                {
                    var appendDocumentHandle = true;
                    // A missing IsAppendDocumentHandle setting means true.
                    if (!configuration.TaskConfiguration.TryGetValue(nameof(SendHL7MessageConstants.ConfigurationParameters.IsAppendDocumentHandle), out appendDocumentHandle))
                    {
                        appendDocumentHandle = true;
                    }
                    if (appendDocumentHandle)
                    {
                        var chksum = this.GenerateChecksum(session, content.ID);
                        // The query string is started with ? or continued with & depending on
                        // whether the URL already has a ?. For example, base URL "pop" and
                        // document 42 give "pop?docid=42&chksum=" plus the checksum of "42", while
                        // "pop?a=1" gives "pop?a=1&docid=42&chksum=" plus the same checksum.
                        if (documentPopUrl.URL.Contains("?"))
                        {
                            value = $"{documentPopUrl.URL}&docid={content.ID}&chksum={chksum}";
                        }
                        else
                        {
                            value = $"{documentPopUrl.URL}?docid={content.ID}&chksum={chksum}";
                        }
                    }
                    else
                    {
                        // Without the document handle, the link carries the first keyword of the
                        // configured type; with no keyword type configured the ID stays 0, and
                        // with no such keyword on the document an empty string is used and
                        // checksummed.
                        long keywordID = 0;
                        if (configuration.TaskConfiguration.TryGetValue(nameof(SendHL7MessageConstants.ConfigurationParameters.KeywordTypeID), out ItemID valueItemId))
                        {
                            keywordID = valueItemId.DatabaseID;
                        }

                        var keywordString = string.Empty;
                        if (content.TryGetFirstKeyword(KeywordType.FromID(session.DataSourceName, keywordID), out Keyword keyword))
                        {
                            keywordString = keyword.GetLocalizedString(ForceSecurityMask.Index);
                        }

                        var configuredValue = string.Empty;
                        // KeyValueParameterName becomes the query parameter name for the keyword
                        // value; the checksum covers only the keyword string, not the name or the
                        // URL.
                        configuration.TaskConfiguration.TryGetValue(nameof(SendHL7MessageConstants.ConfigurationParameters.KeyValueParameterName), out configuredValue);
                        var chksum = this.GenerateChecksum(session, keywordString);
                        if (documentPopUrl.URL.Contains("?"))
                        {
                            value = $"{documentPopUrl.URL}&{configuredValue}={keywordString}&chksum={chksum}";
                        }
                        else
                        {
                            value = $"{documentPopUrl.URL}?{configuredValue}={keywordString}&chksum={chksum}";
                        }
                    }
                    msgParameters[valueName] = value;
                }
            }
        }

        var includeTextTranscription = false;
        // Text transcription stays off unless configured.
        if (!configuration.TaskConfiguration.TryGetValue(nameof(SendHL7MessageConstants.ConfigurationParameters.IncludeTextTranscription), out includeTextTranscription))
        {
            includeTextTranscription = false;
        }

        var messageObjectType = 0L;
        var wvidOrDocId = 0L;

        switch (item.WorkItemType)
        {
            case WorkItemType.Document:
                {
                    // With transcription on, every revision is scanned for a rendition whose file
                    // type is plain text, stopping at the first hit. If none exists the object
                    // type stays 0, so no message is inserted and the status stays Failed.
                    if (includeTextTranscription)
                    {
                        var documentInWorkflow = (Document)this._taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
                        var hasDefaultRendition = false;
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RenditionRead))
                        {
                            foreach (Revision revision in documentInWorkflow.Revisions)
                            {
                                foreach (Rendition rendition in revision.Renditions)
                                {
                                    if (rendition.FileType != null && rendition.FileType.FileTypeID == FileTypes.PlainText)
                                    {
                                        hasDefaultRendition = true;
                                        break;
                                    }
                                }
                                if (hasDefaultRendition)
                                {
                                    break;
                                }
                            }
                        }

                        if (hasDefaultRendition)
                        {
                            //Send HL7 Message with document handle and text for the rendition with FileType as 1 - Plain Text
                            messageObjectType = 5;
                        }
                    }
                    else
                    {
                        //Only Send the document handle
                        messageObjectType = 4;
                    }

                    //We are not using the wvid in this case.
                    wvidOrDocId = item.ID;
                    break;
                }
            case WorkItemType.WorkView:
                {
                    // WorkView items queue with object type 9 and the WorkView object ID.
                    messageObjectType = 9;
                    // Work item kinds other than Document and WorkView leave the object type 0 and
                    // so insert nothing.
                    wvidOrDocId = item.ID;
                    break;
                }
        }

        if (messageObjectType != 0)
        {
            // Item ID, message, destination, parameter map and object type are stored together as
            // one queued message, and only then is Success reported.
            var dataAccess = new WFDataAccess(session.DataSourceName);
            dataAccess.InsertHL7Message(wvidOrDocId, messageId, destinationId, msgParameters, messageObjectType);
            args.LastExecutionStatus = LastExecutionStatus.Success;
        }
        return result;
    }

    /// <summary>
    /// This method takes a query string value and generates a checksum key (based on the configured pop checksum key) to
    /// redundantly ensure the parameter is not altered.
    /// </summary>
    /// <param name="queryString">The querystring</param>
    /// <returns>The resulting checksum</returns>
    private string GenerateChecksum(Session session, string queryString)
    {
        // The checksum key comes from WorkflowOptions; a blank key throws a configuration error,
        // so any link parameter that needs a checksum fails the whole task.
        var options = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IOptions<WorkflowOptions>>();
        var configKey = options.Value.PopChecksumKey;

        if (string.IsNullOrWhiteSpace(configKey))
        {
            throw new ConfigurationErrorsException("ChecksumKey is not configured, please add the appropriate key for Pop Integrations.");
        }

        // The query string and key feed a ChecksumCreator; EnableLegacyChecksumCreation switches
        // between its parameterless CreateChecksum and the overload taking 1L.
        var checksumCreator = new ChecksumCreator(queryString, configKey);

        // 1L is legacy checksum
        if (!options.Value.EnableLegacyChecksumCreation)
        {
            return checksumCreator.CreateChecksum();
        }

        return checksumCreator.CreateChecksum(1L);
    }

    /// <summary>
    /// This method takes a document ID and generates a checksum key (based on the configured pop checksum key) to
    /// redundantly ensure the document parameter is not altered.
    /// </summary>
    /// <param name="documentID">The document id</param>
    /// <returns>The resulting checksum</returns>
    private string GenerateChecksum(Session session, long documentID)
    {
        // The document ID is checksummed through its string form, so ID 42 gives the same checksum
        // as the string "42".
        return this.GenerateChecksum(session, documentID.ToString());
    }
}
