/*
 * Sends a configured workflow notification for a work item, with optional attachments, sender,
 * priority and language, and can record the resulting distribution IDs. Execute builds the nested
 * Configuration from the task settings and the item's property bag, resolves the notification, and
 * collects attachments from the current item, its related documents or the documents of a folder
 * type. It then picks a sender and dispatches through NotificationDispatcher.
 * args.LastExecutionStatus starts as Abort and becomes Success only after a successful send, while
 * configuration errors and send failures throw. After success, distribution IDs can be written to
 * a property, or added as keywords with the item then stored.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Notifications;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Distribution;
using Meldanix.Core.Notifications;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Common.Flags;
using SendNotificationConfiguration = Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SendNotification.Configuration;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Notifications;
using Meldanix.Workflow.Core.RelatedDocuments;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Notifications.Actions.SendNotification
{
  using static Meldanix.Workflow.Shared.FlagUtility;
  internal class Execution : ExecutionBase<SendNotificationConfiguration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IPropertyBagService _propertyBagService;

    public Execution(
        ITaskExecutionUtils taskExecutionUtils,
        IPropertyBagService propertyBagService)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

      _taskExecutionUtils = taskExecutionUtils;
      _propertyBagService = propertyBagService;
    }

    public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, SendNotificationConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      // Explicit cast: a session that is not a Session throws InvalidCastException here.
      var session = (Session)sessionIn;
      var props = _taskExecutionUtils.PropertyBags.GetPropertyBag(
          args.Session,
          configuration.PropertyBagType,
          item,
          args);

      // The nested Configuration reads all task settings once, resolving the notification and
      // language from the property bag where configured.
      var configuration2 = new Configuration(session, configuration.TaskConfiguration, args, props, _propertyBagService);

      // Never reassigned, so Execute always returns None; the outcome is reported through
      // LastExecutionStatus and thrown exceptions.
      var result = ExecutionResult.None;

      // Every path that does not reach a successful send leaves this as Abort, including an
      // unresolved notification or an unsendable one.
      args.LastExecutionStatus = LastExecutionStatus.Abort;

      var attachmentType = (NotificationAttachmentType)configuration2.AttachmentType;

      var notification = Notification.FromID(session.DataSourceName, configuration2.NotificationTypeID);

      // An unresolved notification ends the task without sending; an error is written only when
      // the notification was meant to come from a property.
      if (notification == null)
      {
        if (configuration2.IsNotificatioFromPropety)
        {
          var errorMsg = string.Format("The value '{0}' of property {1} does not contain a valid keyword name/id",
              configuration2.NotificationPropertyValue,
              configuration2.NotificationPropertyName);

          ErrorViewerWriter.Write(0, errorMsg);
          args.WorkflowTrace.Write(
            errorMsg);
        }
      }
      else
      {
        var notificationIsSendable = true;

        var wfNotifier = new WorkflowNotifier(session, item, props, queue);
        // The notifier needs to know whether the notification is of the Formatted type.
        wfNotifier.IsFormattedNotification = (notification.NotiType == NotificationType.Formatted);

        var attachments = new List<IWorkItem>();

        // check for attached doc(s)
        if (attachmentType != NotificationAttachmentType.None)
        {
          // CurrentWorkItem attaches only the item itself, so the SendIfNoDocuments check applied
          // to the other two modes is not needed there.
          if (attachmentType == NotificationAttachmentType.CurrentWorkItem)
          {
            attachments.Add(item);
          }
          else if (attachmentType == NotificationAttachmentType.RelatedDocument)
          {
            if (configuration2.IncludePrimaryDocument)
            {
              // include the primary document in list of attached docs
              attachments.Add(item);
            }

            using (var relatedDocuments = 
                _taskExecutionUtils.WorkItems.GetRelatedItems(
                    session, 
                    item,
                    true,
                    args,
                    configuration.RelatedConfiguration))
            {
              var totalCount = 0;

              while (relatedDocuments.MoveNext())
              {
                // Matching on type, ID and class ID drops the primary if it was added above, and
                // also any related item that appears more than once.
                if (attachments.Find(wc => wc.WorkItemType == relatedDocuments.Current.WorkItemType &&
                    wc.ID == relatedDocuments.Current.ID &&
                    wc.ClassID == relatedDocuments.Current.ClassID) == null)  // make sure we don;t duplicate adding the primary
                {
                  attachments.Add(relatedDocuments.Current);

                  // restrict number of attachments to 250.  FxMail can technically handle more but 
                  // typical email servers perform poorly with this many attachments
                  if (++totalCount == 250)
                  {
                    // The counter counts only added related items, so with the primary included up
                    // to 251 attachments are possible: primary plus 300 related gives 251.
                    break;
                  }
                }
              }
            }

            // With no attachments and SendIfNoDocuments off, nothing is sent and the status stays
            // Abort without an error.
            if (!attachments.HasItems() && !configuration2.SendIfNoDocuments)
            {
              notificationIsSendable = false;
            }
          }
          else if (attachmentType == NotificationAttachmentType.FolderDocuments)
          {
            bool includeThis = configuration2.IncludePrimaryDocument;
            if (includeThis)
            {
              attachments.Add(item);
            }

            long folderTypeID = configuration2.FolderTypeID;
            // A missing FolderType setting yields ID 0 from Configuration; if no folder type
            // matches, only the primary (if included) is attached.
            FolderType folderType = FolderType.GetFolderTypes(session.DataSourceName).Find(folderTypeID);


            if (folderType != null)
            {
              using (DocumentResults docResults = GetDocumentResultsFromFolder(session, folderType, item))
              {
                int totalCount = 0;

                while (docResults.MoveNext())
                {
                  // The primary is skipped only when it was already added, and the match is by ID
                  // alone; without the include option, folder results matching the item are
                  // attached like any other.
                  if (!includeThis || docResults.Current.ID != item.ID)
                  {
                    // add these to our collection
                    attachments.Add(docResults.Current);

                    // restrict number of attachments to 250.  FxMail can technically handle more but 
                    // typical email servers perform poorly with this many attachments
                    if (++totalCount == 250)
                    {
                      // As with related documents, the cap counts folder results only, so the
                      // primary can make the total 251.
                      break;
                    }
                  }
                }
              }
            }

            if (!attachments.HasItems() && !configuration2.SendIfNoDocuments)
            {
              notificationIsSendable = false;
            }
          }
        }
        // In this mode each attachment becomes an EmailAttachment of ID, class ID and the queue's
        // life cycle ID, or 0 when there is no queue.
        if (notification.SendAttachmentsAsWorkflowUpop)
        {
          foreach (var attachment in attachments)
          {
            // Format each attachment as a distribution object string to add to the email notification
#pragma warning disable CS0618
            wfNotifier.AddEmailAttachment(new EmailAttachment(attachment.ID, attachment.ClassID, queue == null ? 0 : queue.LifeCycleID));
#pragma warning restore CS0618
          }
        }
        else
        {
          // Otherwise only Document instances are attached; other work item kinds in the list are
          // dropped without notice.
          foreach (var attachment in attachments)
          {
            if (attachment is Document)
            {
              wfNotifier.AddDocAttachment((Document)attachment);
            }
          }
        }
        // When not sendable, none of the sender, language or send steps run, and no exception is
        // raised.
        if (notificationIsSendable)
        {
          if (notification.HasOutlookHeader)
          {
            // If the notification has the outlook header flag set then create and add to notifier
            wfNotifier.CreateOutlookHeaderIfRequired();
          }

          wfNotifier.SetPriority(configuration2.Priority);

          // Sender sources are tried in this order, so when several flags are set the specific
          // address wins, then the user's address, then a property, then a keyword; with none set
          // the sender is empty.
          if (configuration2.UseSpecificAddress)
          {
            wfNotifier.Sender = configuration2.SenderAddress;
          }
          else if (configuration2.UseUserAddress)
          {
            wfNotifier.Sender = session.User.EmailAddress;
          }
          else if (configuration2.AddressFromProperty)
          {
            if (string.IsNullOrWhiteSpace(configuration2.AddressProperty))
            {
              throw new TaskTypeConfigurationException("Sender Address property is invalid.");
            }

            // In property mode the property name must be non-blank and must exist in the bag with
            // a non-blank value; each failure throws TaskTypeConfigurationException.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                session, 
                configuration.PropertyBagType, 
                item, 
                args);

            if (!propertyBag.TryGetValue(configuration2.AddressProperty, out string value))
            {
              throw new TaskTypeConfigurationException($"Property \"{configuration2.AddressProperty}\" does not exist in the property bag.");
            }

            if (string.IsNullOrWhiteSpace(value))
            {
              throw new TaskTypeConfigurationException($"Property value for \"{configuration2.AddressProperty}\" is empty.");
            }

            wfNotifier.Sender = value;
          }
          else if (configuration2.AdddressFromKeyword)
          {
            // The keyword type is read straight from the task settings; a missing entry or a
            // negative database ID is treated as invalid.
            if (!configuration.TaskConfiguration.TryGetValue<ItemID>("SenderAddressKeyword", out var senderKeywordTypeId)
              || senderKeywordTypeId.DatabaseID < 0)
            {
              throw new TaskTypeConfigurationException("The keyword type configured for the sender address is invalid.");
            }

            // The item is cast to IWorkItemWithKeywords, so an item without keywords throws
            // InvalidCastException here.
            var kwVals = ExecutionUtils.GetWorkItemKeywordValues(session, _taskExecutionUtils, (IWorkItemWithKeywords)item, senderKeywordTypeId.DatabaseID);

            if (kwVals == null || kwVals.Count == 0)
            {
              throw new TaskTypeConfigurationException("The keyword type configured for the sender address does not have a value");
            }

            // Only the first keyword value is used, and it must be a non-blank string; a
            // non-string first value throws as well.
            if (!(kwVals.First() is string kwValue)
              || string.IsNullOrWhiteSpace(kwValue))
            {
              throw new TaskTypeConfigurationException("The keyword type configured for the sender address is empty");
            }
            else
            {
              wfNotifier.Sender = kwValue;
            }
          }
          else
          {
            wfNotifier.Sender = string.Empty;
          }

          // With no language the notifier keeps its own default language.
          if (configuration2.Langauge != null)
          {
            args.WorkflowTrace.Write("Sending notification using language: " + configuration2.Langauge.DisplayName);
            wfNotifier.Language = configuration2.Langauge;
          }

          // A failed send throws a plain Exception naming the notification, so the status stays
          // Abort.
          if (NotificationDispatcher.TrySend(session, notification, wfNotifier))
          {
            args.LastExecutionStatus = LastExecutionStatus.Success;

            // do some logging
            if (wfNotifier.ExternalRecipients.HasItems() && attachments.Count > 0)
            {
              // Logging happens only when there are external recipients and at least one
              // attachment.
              NotificationMessage.DoLogging(session, attachments);
            }

            // should we save the distribution ID
            configuration.TaskConfiguration.TryGetValue("SaveDistributionID", out bool saveDid);

            // Distribution IDs are saved only when SaveDistributionID reads true.
            if (saveDid)
            {
              // save the distribution ids into either String property or a String keyword
              var dids = wfNotifier.DistributionIDs;
              if (dids != null && dids.HasItems())
              {
                // If UsePropertyName is absent nothing is saved and no warning is written.
                if (configuration.TaskConfiguration.TryGetValue("UsePropertyName", out bool usePropName))
                {
                  if (usePropName)
                  {
                    // store into the property
                    var propName = string.Empty;
                    // A missing PropertyNameKey throws rather than saving under an empty name.
                    if (!configuration.TaskConfiguration.TryGetValue("PropertyNameKey", out propName))
                    {
                      throw new TaskTypeConfigurationException("Task is not properly configured: invalid property name configured for saving distribution IDs");
                    }

                    args.WorkflowTrace.Write("Saving distribution IDs to property {0}", propName);
                    // store the distro IDs as an array.
                    props.Set(propName, dids.ToArray());
                  }
                  else
                  {
                    // get the keyword type ID to store into
                    if (!configuration.TaskConfiguration.TryGetValue<ItemID>("KeywordTypeID", out var kwTypeId))
                    {
                      throw new TaskTypeConfigurationException("Task is not properly configured: keyword type not configured for saving distribution IDs");
                    }

                    var didsSet = false;

                    // add the distributionIDs as keywords.
                    foreach (var did in dids)
                    {
                      // Because of the non-short-circuit OR, every ID is attempted and didsSet
                      // ends true if any single keyword was added.
                      didsSet |= _taskExecutionUtils.Keywords.TryAddKeywordToDocumentLocalized(
                          session, 
                          args.WorkflowTrace, 
                          (IWorkItemWithKeywords)item, 
                          kwTypeId.DatabaseID, 
                          did.ToString());
                    }

                    if (didsSet)
                    {
                      // save the doc
                      args.WorkflowTrace.Write("Saving distribution IDs to keyword type ID {0}", kwTypeId.DatabaseID);
                      // The item is stored once, after all keywords are added, and only if at
                      // least one was added.
                      WorkflowServerUtils.StoreDocument(session, item, StorageType.Workflow, StorageOptions.KeepCheckedOut | StorageOptions.Silent, true);
                    }
                  }
                }
              }
              else
              {
                // Reached only when saving was requested and the notifier produced no IDs.
                WarningLogWriter.Write("No distribution IDs generated, cannot save IDs");
              }
            }
          }
          else
          {
            throw new Exception("Failed to send Workflow notification '" + notification.NameLocalized + "'");
          }
        }
      }

      return result;
    }

    #region Helpers
    /// <summary>
    /// Runs a folder-type document query for the item, with document query security checks
    /// overridden for the duration of the using scope; the caller disposes the returned results.
    /// </summary>
    private DocumentResults GetDocumentResultsFromFolder(
        Session session,
        FolderType folderType,
        IWorkItem workItem)
    {
      using (session.Security.OverrideDocumentQuerySecurityChecks())
      {
        // Default sorting is turned off and ConsumeQuery is false.
        var documentQuery = new DocumentQuery(session)
        {
          AllowDefaultSort = false,
          ConsumeQuery = false
        };

        // The filter type is None and both ID lists are passed empty.
        var documentResults = RelatedDocumentQuery.GetDocumentsByFolderTypeImpl(
            session,
            folderType,
            workItem,
            documentQuery,
            RelatedFilterType.None,
            new List<long>(),
            new List<long>());

        return documentResults;
      }
    }
    #endregion Helpers

    #region Helper classes
    /// <summary>
    /// Snapshot of the task settings taken at construction; the properties only read these fields,
    /// and the flag properties test bits in Flags or Flags2.
    /// </summary>
    private class Configuration
    {
      private long _lFlags;
      private long _lFlags2;
      private bool _isNotificationFromProperty;
      private ItemID _notificationTypeId;
      private long _attachmentType;
      private bool _includeThisDoc;
      private string _senderAddress;
      private string _addressProperty;
      private NotificationPriority _notifPriority;
      private ItemID _folderTypeID;
      private string _notificationPropertyName;
      private string _notificationPropertyValue;
      private CultureInfo _language;
      private IPropertyBagService _propertyBagService;

      public Configuration(
          Session session,
          ITaskConfiguration config,
          ITaskExecutionArgs args,
          IPropertyBag props,
          IPropertyBagService propertyBagService)
      {
        Construct(session, config, args, props, propertyBagService);
      }

      public bool IsNotificatioFromPropety
      {
        get { return _isNotificationFromProperty; }
      }

      public long AttachmentType
      {
        get { return _attachmentType; }
      }

      public long NotificationTypeID
      {
        get { return _notificationTypeId.DatabaseID; }
      }

      public bool IsGlobalNotificationHidden
      {
        get { return _lFlags2.IsFlagSet(ActionFlags2.HideGlobalNotifications); }
      }

      public bool SendIfNoDocuments
      {
        get { return _lFlags2.IsFlagSet(ActionFlags2.SendIfNoDocuments); }
      }

      public NotificationPriority Priority
      {
        get { return _notifPriority; }
      }

      public bool IncludePrimaryDocument
      {
        get { return _includeThisDoc; }
      }

      public long FolderTypeID
      {
        get { return _folderTypeID.DatabaseID; }
      }

      public bool UseSpecificAddress
      {
        get { return _lFlags.IsFlagSet(SendNotificationFlags.UseSpecificSenderAddress); }
      }

      public string SenderAddress
      {
        get { return _senderAddress; }
      }

      public bool AddressFromProperty
      {
        get { return _lFlags.IsFlagSet(SendNotificationFlags.UsePropertyForSenderAddress); }
      }

      public string AddressProperty
      {
        get { return _addressProperty; }
      }

      public bool AdddressFromKeyword
      {
        get { return _lFlags.IsFlagSet(SendNotificationFlags.UseKeywordForSenderAddress); }
      }

      public bool UseUserAddress
      {
        get { return _lFlags.IsFlagSet(SendNotificationFlags.UseUserSenderAddress); }
      }

      public string NotificationPropertyName
      {
        get { return _notificationPropertyName; }
      }

      public string NotificationPropertyValue
      {
        get { return _notificationPropertyValue; }
      }

      public CultureInfo Langauge
      {
        get { return _language; }
      }

      private void Construct(
          Session session,
          ITaskConfiguration config,
          ITaskExecutionArgs args,
          IPropertyBag props,
          IPropertyBagService propertyBagService)
      {
        _propertyBagService = propertyBagService;
        // Each TryGetValue fills its field directly, so a setting that is not present leaves that
        // field as TryGetValue sets it.
        config.TryGetValue("Flags", out _lFlags);
        config.TryGetValue("Flags2", out _lFlags2);
        config.TryGetValue("AttachmentType", out _attachmentType);
        config.TryGetValue("IncludeThisDocument", out _includeThisDoc);
        config.TryGetValue("SenderAddress", out _senderAddress);
        config.TryGetValue("SenderAddressProperty", out _addressProperty);
        // A missing folder type falls back to a folder-type ID of 0.
        if (!config.TryGetValue<ItemID>("FolderType", out _folderTypeID))
        {
          _folderTypeID = new ItemID(RepositoryItemType.FolderType, 0);
        }

        long priority = 0;
        config.TryGetValue("Priority", out priority);
        // Maps the stored number to a priority: 1 gives Low, 2 gives High, and anything else, such
        // as 0, 3 or a missing value, gives Normal.
        _notifPriority = priority switch
        {
          1 => NotificationPriority.Low,
          2 => NotificationPriority.High,
          _ => NotificationPriority.Normal
        };
        config.TryGetValue("IsNotificationFromProp", out _isNotificationFromProperty);
        if (!_isNotificationFromProperty)
        {
          config.TryGetValue<ItemID>("Notification", out _notificationTypeId);
        }
        else
        {
          // The indexer result is cast to string, so a value of another type throws
          // InvalidCastException.
          _notificationPropertyName = (string)config["NotificationPropertyName"];

          if (_propertyBagService.TryGetProperty(props, args.WorkflowTrace, _notificationPropertyName, out _notificationPropertyValue))
          {
            // The property value is first matched as a notification name; only if that fails is it
            // parsed as a numeric ID, so "42" that is not a name resolves through FromID with 42.
            Notification notification = Notification.GetNotifications(session.DataSourceName).Find(_notificationPropertyValue);

            if (notification == null && long.TryParse(_notificationPropertyValue, out long notificationId))
            {
              notification = Notification.FromID(session.DataSourceName, notificationId);
            }
            // If neither lookup finds a notification, no notification ID is set here and Execute
            // later sees a null notification.
            if (notification != null)
            {
              _notificationTypeId = new ItemID(RepositoryItemType.Notification, notification.ID);
            }
          }
        }

        // The language comes either from a property or from the LCID setting; the LCID setting is
        // read only when the property option is off.
        config.TryGetValue("IsLangFromProperty", out bool isLangFromProperty);
        if (isLangFromProperty)
        {
          if (config.TryGetValue("LangPropertyName", out string langPropertyName)
            && _propertyBagService.TryGetProperty(props, args.WorkflowTrace, langPropertyName, out string language))
          {
            try
            {
              // A numeric property value is treated as a locale identifier, any other value as a
              // culture name.
              if (int.TryParse(language, out int lcid))
              {
                _language = CultureInfo.GetCultureInfo(lcid);
              }
              else
              {
                _language = CultureInfo.GetCultureInfo(language);
              }
            }
            catch (Exception)
            {
              // An invalid culture is not fatal: the language stays null and the error goes to the
              // error viewer and the workflow trace at Error level.
              _language = null;
              string errorMsg = string.Format("The value '{0}' of property {1} does not contain a valid culture name or locale identifier",
                               language,
                               langPropertyName);
              ErrorViewerWriter.Write(0, errorMsg);
              WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Error, 1, errorMsg);
            }
          }
        }
        else if (config.TryGetValue("LCID", out long lCID))
        {
          try
          {
            // The stored long is cast to int before lookup; an unknown identifier is caught, the
            // language stays null, and the exception is written to the error viewer.
            _language = CultureInfo.GetCultureInfo((int)lCID);
          }
          catch (Exception ex)
          {
            _language = null;
            ErrorViewerWriter.Write(ex);
          }
        }
      }
    }
    #endregion Helper classes
  }
}
