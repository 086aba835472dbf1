/*
 * Sends notifications that match a notifier by resolving their text, recipients and attachments,
 * then delivering them by internal mail, queued external email and SMS. TrySend either loads the
 * matching notifications or takes one given notification, and for each builds a fresh dispatcher
 * in SetUpDispatcherAndSend. That method replaces tokens in the subject and message, copies the
 * notifier's sender, header-prefixed message, attachments and priority into the dispatcher's
 * properties, and gathers recipient IDs, addresses and phone numbers. Send then tries the three
 * channels, whose methods read those properties, so the properties must be filled before Send is
 * called. Email and SMS statuses fold into one success flag, and queued email request IDs go back
 * to the notifier.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core.Distribution;
using Meldanix.Core.DocumentTracking;
using Meldanix.Core.Mail;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.SMS.SDK;

namespace Meldanix.Core.Notifications
{

  /// <summary>
  /// Each instance carries the state of one send: SetUpDispatcherAndSend fills the internal
  /// properties below, and the private send methods read them.
  /// </summary>
  public class NotificationDispatcher
  {
    internal string Sender { get; set; }
    internal string Subject { get; set; }
    internal string Message { get; set; }
    internal IEnumerable<EmailAttachment> EmailAttachments { get; set; }
    internal IEnumerable<Document> DocAttachments { get; set; }
    internal Notification BackingNotification { get; set; }
    internal NotificationPriority Priority { get; set; }
    internal KeywordRecordList MappedKWValues { get; set; }
    internal string FromPhoneNumber { get; set; }
    internal long SmsAccountId { get; set; }
    internal string StatusCallback { get; set; }

    /// <summary>
    /// Supplies the data source name, the current user for the sender fallback, and the context for
    /// the internal mail message.
    /// </summary>
    private Session _session;

    public static bool TrySend(Meldanix.ISession session, INotifier notifier)
    {
      bool success = true;
      var notifications = getMatchingNotifications((Session) session, notifier);
      // Notifications are sent in order and the loop stops at the first failure, so later matches
      // are not attempted; the result is that of the last attempt, or true when nothing matched.
      foreach (var noti in notifications)
      {
        success = SetUpDispatcherAndSend(noti, notifier, (Session) session);
        if (!success)
        {
          break;
        }
      }
      // Runs after the loop whether or not every send succeeded, and also when no notification
      // matched.
      notifier.OnNotificationSent();
      return success;
    }

    /// <summary>
    /// This should only be calling used only when manually sending the notification through the administration client
    /// </summary>
    public static bool TrySend(Meldanix.ISession session, Notification noti, INotifier notifier)
    {
      // Unlike the other overload, OnNotificationSent runs only when this single send succeeds.
      if (SetUpDispatcherAndSend(noti, notifier, (Session) session))
      {
        notifier.OnNotificationSent();
        return true;
      }
      else
      {
        return false;
      }
    }

    private static NotificationList getMatchingNotifications(Session session, INotifier notifier)
    {
      return Notification.GetNotificationsFromNotifier(session.DataSourceName, notifier);
    }

    private static bool SetUpDispatcherAndSend(Notification notif, INotifier notifier, Session session)
    {
      NotificationDispatcher dispatcher = new NotificationDispatcher(session);
      string subject = null;
      string message = null;
      bool isSent;
      //Handle replacing tokens and determing subject and message
      if (notif.NotiType == NotificationType.StaticAlert || notif.NotiType == NotificationType.OneTimeReminder)
      {
        // Static alerts and one-time reminders use the text translated for the notifier's
        // language; the && leaves the message unreplaced when the subject's replacement fails.
        TranslatedNotification translation = notifier.HandleTranslation(session.DataSourceName, notif);
        isSent = notifier.TryReplaceTokens(translation.Subject, out subject) && notifier.TryReplaceTokens(translation.Message, out message);
      }
      else
      {
        // Other types replace tokens in the notification's own subject and message text.
        isSent = notifier.TryReplaceTokens(notif, out subject, out message);
      }
      if (isSent)
      {
        dispatcher.Sender = notifier.Sender;
        dispatcher.Subject = subject;
        // The header is prepended here, so it also reaches SMS recipients, because sendToSms sends
        // this same Message.
        dispatcher.Message = notifier.Header + message;
        dispatcher.EmailAttachments = notifier.GetEmailAttachments();
        dispatcher.DocAttachments = notifier.GetDocAttachments();
        dispatcher.Priority = notifier.GetPriority();
        dispatcher.BackingNotification = notif;
        //3. Get a list of user recipients from called notifier object, and from user groups in called notification object
        RecipientList recipients = getRecipients(session, notif);
        List<long> internalRecipientList = new List<long>();
        List<ExternalRecipient> externalRecipientList = new List<ExternalRecipient>();
        List<string> smsRecipientList = new List<string>();
        //get the recipients and convert internal list to list of IDs, external list to emails
        notifier.AddRecipientsToNotifier(session, recipients);
        foreach (UserInfo user in notifier.InternalRecipients)
        {
          internalRecipientList.Add(user.ID);
        }
        // The cast yields the notifier's own list rather than a copy, so the doc-tracking and
        // special recipients added below also accumulate in the notifier's collection.
        externalRecipientList = (List<ExternalRecipient>)notifier.ExternalRecipients;
        // Doc-tracking notifications add the assigned user and the folder's email keywords as
        // external recipients; RecDoc notifications instead load the keyword values used when
        // archiving the sent email.
        if (notif.ProcessScope == NotificationProcessScope.DocTrack)
        {
          externalRecipientList.AddRange(HandleDocTrackingRecipients(session, notifier));
        }
        else if (notif.ProcessScope == NotificationProcessScope.RecDoc)
        {
          dispatcher.MappedKWValues = notifier.GetMappedKeywords(notif);
        }
        //Special Recipients do not currently support SMS Recipients.
        foreach (User user in notifier.GetSpecialRecipients())
        {
          // Each special recipient gets internal mail by ID and, when it has an email address, an
          // external email as well.
          internalRecipientList.Add(user.ID);
          if (StringUtils.IsNotNullOrEmpty(user.EmailAddress))
          {
            externalRecipientList.Add(new ExternalRecipient(user.EmailAddress));
          }
        }

        // Only notifiers implementing ISmsNotificationData supply SMS account details and phone
        // numbers; for others the SMS list stays empty, which sendToSms reports as success.
        if (notifier is ISmsNotificationData smsNotifier)
        {
          dispatcher.SmsAccountId = smsNotifier.SmsAccountId;
          dispatcher.FromPhoneNumber = smsNotifier.FromPhoneNumber;
          dispatcher.StatusCallback = smsNotifier.StatusCallback;
          smsRecipientList = (List<string>)notifier.SmsRecipients;
        }

        bool success = true;
        (EmailSendStatus emailStatus, IReadOnlyCollection<long> distributionIDs, TextSendStatus textStatus) = 
            dispatcher.Send(internalRecipientList, externalRecipientList, smsRecipientList);
        // Distribution IDs are kept when either channel succeeded and the external send returned
        // request IDs.
        if ((emailStatus == EmailSendStatus.Success) || (textStatus == TextSendStatus.Success))
        {
          if (distributionIDs != null)
          {
            notifier.DistributionIDs = distributionIDs;
          }
        }

        // Both statuses must be Success for a true result, and empty channels count as successful,
        // so only real failures land here. Example: ExternalRecipientsFailed with a successful
        // text send logs "ExternalRecipientsFailed" and returns false.
        if ((emailStatus != EmailSendStatus.Success) || (textStatus != TextSendStatus.Success))
        {
          string err = string.Empty;
          // When email succeeded, err is still empty, so appending it adds nothing.
          err += (emailStatus != EmailSendStatus.Success) ? emailStatus.ToString() : err;
          err += (textStatus != TextSendStatus.Success) ? " " + textStatus.ToString() : string.Empty;
          ErrorViewerWriter.WriteMessage($"There was a problem sending notification. {err}");
          success = false;
        }

        return success;
      }
      else
      {
        ErrorViewerWriter.WriteMessage("There was a problem sending the notification. TryReplaceTokens failed!");
        return false;
      }
    }

    private static IEnumerable<ExternalRecipient> HandleDocTrackingRecipients(Session session, INotifier notifier)
    {
      List<ExternalRecipient> externalRecipients = new List<ExternalRecipient>();
      // Called only for DocTrack scope, where the notifier is expected to be a DocTrackNotifier.
      DocTrackNotifier dt_notifier = notifier as DocTrackNotifier;

      if (dt_notifier.DTNoti.SendToAssignedUser)
      {
        DocTrackDetail detail = DocTrackDetail.GetDocTrackDetail(session.DataSourceName, dt_notifier.MainFolder);
        // Only a positive user ID is looked up in the cached user list; a user without an email
        // address adds nothing.
        if (detail.UserID > 0)
        {
          UserInfo userInfo = UserInfoList.GetCachedUserInfo(session.DataSourceName).Find(detail.UserID);
          if (userInfo != null && !string.IsNullOrEmpty(userInfo.EmailAddress))
          {
            externalRecipients.Add(new ExternalRecipient(userInfo.EmailAddress));
          }
        }
      }

      KeywordType emailKeyTypes = DocTrackKeyType.GetKeyTypeForKeyConcept(session.DataSourceName, DocTrackKeyConcept.Email);
      if (emailKeyTypes != null)
      {
        // Every keyword of the email key concept type on the main folder becomes a To recipient.
        foreach (IKeyword kw in dt_notifier.MainFolder.GetKeywordsOfType(emailKeyTypes))
        {
          externalRecipients.Add(new ExternalRecipient(kw.GetValue<string>()));
        }
      }

      return externalRecipients;
    }

    private static RecipientList getRecipients(Session session, Notification notif)
    {
      return Notification.GetRecipientsFromNotification(session.DataSourceName, notif);
    }

    public NotificationDispatcher(Session session)
    {
      _session = session;
    }

    private (EmailSendStatus EmailSent, IReadOnlyCollection<long> DistributionIDs, TextSendStatus TextSent) Send(List<long> internalRecipients, List<ExternalRecipient> externalRecipients, List<string> smsRecipients)
    {
      // All three channels are attempted even when an earlier one fails, so one failure does not
      // stop the others.
      bool intSend = this.sendToInternal(internalRecipients);
      EmailRequestResult extResult = this.sendToExternal(externalRecipients);
      bool extSend = extResult.Success;
      bool txtSend = this.sendToSms(smsRecipients);

      EmailSendStatus emailStatus;
      // Both flags are already computed, so the non-short-circuit & gives the same result as &&.
      // Example: internal true and external false gives ExternalRecipientsFailed.
      if (intSend & extSend)
      {
        emailStatus = EmailSendStatus.Success;
      }
      else if ((intSend) && !extSend)
      {
        emailStatus = EmailSendStatus.ExternalRecipientsFailed;
      }
      else if (!intSend && (extSend))
      {
        emailStatus = EmailSendStatus.InternalRecipientsFailed;
      }
      else
      {
        emailStatus = EmailSendStatus.BothRecipientTypesFailed;
      }

      // RequestIDs come from the queued external email request; the caller checks them for null
      // before storing them.
      return (emailStatus, extResult.RequestIDs, txtSend ? TextSendStatus.Success : TextSendStatus.Failed);
    }

    private bool sendToInternal(List<long> internalRecipients)
    {
      bool intSend = true;
      try
      {
        // An empty recipient list skips the message and counts as success; any exception while
        // building or sending marks internal delivery as failed.
        if (EnumerableUtils.HasItems(internalRecipients))
        {
          ISendInternalMailMessage msg = InternalMailMessage.NewMessage(_session);
          // The same document attachments go to internal mail here and, by ID, to the external
          // email.
          foreach (Document doc in DocAttachments)
          {
            msg.AttachDocument(doc);
          }

          foreach (long recipNum in internalRecipients)
          {
            msg.AddRecipient(Mail.RecipientType.User, recipNum);
          }

          msg.Subject = Subject;
          msg.Body = Message;
          msg.RequiresReadReceipt = false;
          msg.Send();
        }
      }
      catch
      {
        intSend = false;
      }

      return intSend;
    }

    private EmailRequestResult sendToExternal(List<ExternalRecipient> externalRecipients)
    {
      EmailRequestResult result = new EmailRequestResult();
      // No external recipients means nothing to queue, which is reported as success.
      if (!EnumerableUtils.HasItems(externalRecipients))
      {
        result.Success = true;
        return result;
      }

      //confirm the distribution service is running before attempting to send notification
      if (SystemProperties.GetSystemProperties(_session.DataSourceName).UseDistributionService)
      {
        //send notification using distribution service
        EmailRequest message = new EmailRequest("", null, "", "", null, System.Net.Mail.MailPriority.Normal);
        string sender = Sender;
        // The sender can only be explicitly set in the notification when using the DISNotifier or the EmailTaskProcessorNotifier
        if (string.IsNullOrWhiteSpace(sender))
        {
          // When the notifier gave no sender, the address is resolved from the distribution
          // settings for the session's user; any failure there leaves it empty.
          try
          {
            DistributionServiceSettings disSettings =
              DistributionServiceSettings.GetDistributionServiceSettings(_session.DataSourceName);
            sender = Utility.GetSenderAddress(_session, details: null, userID: _session.User.ID, settings: disSettings).Address;
          }
          catch
          {
            sender = string.Empty;
          }
        }
        // Without a sender the email is not queued and the external send fails.
        if (string.IsNullOrWhiteSpace(sender))
        {
          DiagnosticsLogger.WriteErrorMessage(string.Format("There was an error determining the sender address for notification: {0}", BackingNotification.ID));
          result.Success = false;
          return result;
        }

        message.Sender = sender;
        message.Subject = Subject;
        message.SendAttachmentsAsUPop = BackingNotification.SendAttachmentsAsUpop;
        message.SendAttachmentsAsWorkflowUPop = BackingNotification.SendAttachmentsAsWorkflowUpop;
        // The request starts at Normal priority, so only High and Low change it.
        if (Priority == NotificationPriority.High)
        {
          message.Priority = System.Net.Mail.MailPriority.High;
        }
        else if (Priority == NotificationPriority.Low)
        {
          message.Priority = System.Net.Mail.MailPriority.Low;
        }

        message.Body = Message;
        //add recipients
        foreach (ExternalRecipient recip in externalRecipients)
        {
          message.AddRecipient(recip.Address, recip.Type);
        }
        foreach (EmailAttachment emailAtt in EmailAttachments)
        {
          message.AddAttachment(emailAtt);
        }
        foreach (Document att in DocAttachments)
        {
          message.AddAttachment(att.ID);
        }
        //if the message text has an opening html tag, assume that we it is a valid html message
        if (Message.Contains("<html", StringComparison.OrdinalIgnoreCase))
        {
          // The check is case-insensitive and matches "<html" anywhere in the message.
          message.IsBodyHTML = true;
        }

        if (BackingNotification.NotiType == NotificationType.RecurringPresetQuery)
        {
          message.UseTemporaryCacheTable = true;
        }

        if (BackingNotification.ArchiveNotificationOnSend)
        {
          // Archive settings and the mapped keyword values, which are loaded only for RecDoc
          // scope, travel with the request only when the notification archives on send.
          message.ArchiveNotificationOnSend = true;
          message.ArchiveDocTypeID = BackingNotification.ArchiveDocTypeID;
          message.ArchiveAttachmentsOnSend = BackingNotification.ArchiveAttachmentsOnSend;
          message.MappedKWValues = this.MappedKWValues;
        }

        message.UseLinkedResourcesForImages = UseLinkedResourcesForImages();

        // Queues the request and returns its result, whose request IDs become the notifier's
        // distribution IDs.
        result = EmailRequest.EnqueueWithIDs(_session, message);
      }
      else
      {
        // When the distribution service is not enabled for the data source, no external email is
        // sent and the result fails.
        ErrorViewerWriter.WriteMessage("Notification was not sent. The Distribution Service is not configured to send automated email.");
        result.Success = false;
      }

      return result;
    }

    private bool sendToSms(List<string> smsRecipients)
    {
      bool smsSend = true;
      if (EnumerableUtils.HasItems(smsRecipients))
      {
        try
        {
          // A failed post marks the result false, but the loop continues with the remaining
          // numbers; an SmsResourceException ends the loop.
          foreach (string recipient in smsRecipients)
          {
            if (!MessageResource.SendMessage(SmsAccountId, FromPhoneNumber, recipient, this.Message, null))
            {
              ErrorViewerWriter.WriteMessage("Notification POST failed for Account '{0} - {1}' for Recipient '{2}'.", SmsAccountId, FromPhoneNumber, recipient);
              smsSend = false;
            }
          }
        }
        catch (SmsResourceException sre)
        {
          ErrorViewerWriter.WriteMessage(sre.InnerException.Message);
          smsSend = false;
        }
      }
      return smsSend;
    }

    private bool UseLinkedResourcesForImages()
    {
      bool retVal = false;
      if (BackingNotification.NotiType == NotificationType.RecurringPresetQuery)
      {
        // Linked resources for images are used only for recurring preset query notifications
        // scoped to RecDoc or DocTrack.
        retVal =
          (BackingNotification.ProcessScope == NotificationProcessScope.RecDoc ||
           BackingNotification.ProcessScope == NotificationProcessScope.DocTrack);
      }

      return retVal;
    }
  }
}
