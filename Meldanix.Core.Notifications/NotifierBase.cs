using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core.Data;
using Meldanix.Core.Distribution;
using Meldanix.Logging;
using Meldanix.SMS.SDK;

namespace Meldanix.Core.Notifications
{
  /// <summary>
  /// An base implementation of INotifier interface used to send notifications.
  /// </summary>
  public abstract class NotifierBase : INotifier
  {
    #region Public Methods

    /// <summary>
    /// Initializes a new instance of the NotifierBase class.
    /// </summary>
    public NotifierBase()
    {
      _header = string.Empty;
      TokenMap = new NotificationTokenDataMap();
    }

    /// <summary>
    /// An enumerator to specify the scope of the notifier, and determine which notification(s) to process.
    /// </summary>
    public NotificationProcessScope ProcessScope
    {
      get { return _processscope; }
      set { _processscope = value; }
    }

    /// <summary>
    /// Text to be placed before the custom formatting that is appended to the top of an email body.
    /// </summary>
    public string Header
    {
      get { return _header; }
      set { _header = value; }
    }

    /// <summary>
    /// A long value that is used to narrow down the scope. End implementations implementers can
    /// determine how they want to define their scope. This can be applicable to adding support
    /// in a GUI to allow the user to add/edit/delete notifications based on the scope.
    /// </summary>
    public long Scope
    {
      get { return _scope; }
      set { _scope = value; }
    }

    /// <summary>
    /// Email address of the sender.
    /// </summary>
    public string Sender
    {
      get { return _sender; }
      set { _sender = value; }
    }

    /// <summary>
    /// A culture info object that represents a culture/locale in which shared config items
    /// have been translated.
    /// </summary>
    public CultureInfo Language
    {
      get { return _language; }
      set { _language = value; }
    }


    /// <summary>
    /// A collection of internal recipients. Internal recipients are usernums that are added
    /// to the notification to internal users. This provides a documentation history trail.
    /// </summary>
    public UserInfo[] InternalRecipients
    {
      // Built from the dictionary, so each user appears at most once, in the dictionary's
      // enumeration order.
      get
      {
        UserInfo[] recips = new UserInfo[_internalRecipients.Values.Count];
        int i = 0;
        foreach (long recip in _internalRecipients.Keys)
        {
          recips[i] = _internalRecipients[recip];
          i++;
        }
        return recips;
      }
    }

    /// <summary>
    /// A collection of tokens and values that replace those tokens during
    /// notification processing. Tokens are made available for many different
    /// notification types.
    /// </summary>
    public NotificationTokenDataMap TokenMap { get; set; }

    /// <summary>
    /// A collection of email addresses that represent recipients that do not have an OnBase account.
    /// </summary>
    public IEnumerable<ExternalRecipient> ExternalRecipients
    {
      get { return _externalRecipients; }
    }

    /// <summary>
    /// A collection of phone numbers that represent recipients that are to receive SMS messages
    /// </summary>
    public IEnumerable<string> SmsRecipients
    {
      get { return _smsRecipients; }
    }

    /// <summary>
    /// Allows the caller to replace tokens in an arbitrary string that would normally be
    /// provided within the body and subject of a notification.  Note that this also has
    /// the side affect of populating the TokenMap with the tokens and the evaluated token
    /// values, which can be useful if you are performing post-replacement processing on the
    /// TokenMap (counting the number of replaced tokens for instance)
    /// </summary>
    /// <param name="notification">Notification to check for tokens in</param>
    /// <param name="subject">subject with the tokens replaced with concrete data.</param>
    /// <param name="message">message with the tokens replaced with concrete data.</param>
    /// <returns>True if success; false otherwise</returns>
    public virtual bool TryReplaceTokens(Notification notification, out string subject, out string message)
    {
      subject = string.Empty;
      message = string.Empty;
      bool success = false;

      // If the subject fails, the message is not processed and stays empty.
      if (TryReplaceTokens(notification.Subject, out subject)
            && TryReplaceTokens(notification.MessageText, out message))
      {
        success = true;
      }

      return success;
    }

    /// <summary>
    /// Allows the caller to replace tokens in an arbitrary string that would normally be
    /// provided within the body and subject of a notification.  Note that this also has
    /// the side affect of populating the TokenMap with the tokens and the evaluated token
    /// values, which can be useful if you are performing post-replacement processing on the
    /// TokenMap (counting the number of replaced tokens for instance)
    /// </summary>
    /// <param name="input">Any random input that may have the generic tokens on it.</param>
    /// <param name="output">the input with the tokens replaced with concrete data.</param>
    /// <returns>True if success; false otherwise</returns>
    public virtual bool TryReplaceTokens(string input, out string output)
    {
      bool success = true;
      // The map is cleared and refilled on every call, so after a subject and a message are
      // processed it holds only the values from the last call.
      TokenMap.Clear();
      success = PopulateTokenMap();
      output = input;

      if (success)
      {
        // A literal %% is swapped for a placeholder before token replacement so that tokens
        // containing % cannot match it, and then comes back as a single %. For example, "50%%
        // done" becomes "50% done". The placeholder comes from _percentGuid, which is never
        // assigned here.
        output = ReplacePercentPercentWithGuid(output);

        if (TokenMap.Count > 0)
        {
          foreach (KeyValuePair<string, string> token in TokenMap)
          {
            // Tokens are replaced in dictionary order, so a value that itself contains another
            // token may or may not be replaced, depending on that order.
            output = output.Replace(token.Key, token.Value);
          }
        }

        output = ReplaceGuidWithPercent(output);
      }

      return success;
    }

    /// <summary>
    /// Adds an internal recipient of the email, keyed by the user's id.
    /// </summary>
    /// <param name="user">user object of the internal recipient.</param>
    public virtual void AddInternalRecipient(UserInfo user)
    {
      // Adding the same user ID again replaces the earlier entry instead of creating a duplicate.
      _internalRecipients[user.ID] = user;
    }

    /// <summary>
    /// The email address of a recipient that is external for OnBase which means it does not have
    /// a corresponding OnBase account.
    /// </summary>
    /// <param name="emailAddress">email address to which to send</param>
    public virtual void AddExternalRecipient(string emailAddress)
    {
      AddExternalRecipient(emailAddress, EmailRecipientType.To);
    }

    /// <summary>
    /// The email address of a recipient that is external for OnBase (to, cc, bcc)
    /// which means it does not have a corresponding OnBase account.
    /// </summary>
    /// <param name="recip">Email Address Object of Contact with type we are sending to</param>
    public virtual void AddExternalRecipient(ExternalRecipient recip)
    {
      _externalRecipients.Add(recip);
    }

    /// <summary>
    /// The email address(es) of a recipient that is external for OnBase (to, cc, bcc)
    /// which means it does not have a corresponding OnBase account.
    /// </summary>
    /// <param name="emailAddress">email address to which to send</param>
    /// <param name="type">To, CC or Bcc type to of Email Type</param>
    public virtual void AddExternalRecipient(string emailAddress, EmailRecipientType type)
    {
      // Accepts a list separated by ';' or ','. ';' is used whenever present; for example,
      // "a@x;b@y,c@z" gives "a@x" and "b@y,c@z". Empty pieces are skipped.
      string[] delimiters = SplitStringByDelimitter(emailAddress, ';', ',');
      foreach (string email in delimiters)
      {
        if (StringUtils.IsNotNullOrEmpty(email))
        {
          _externalRecipients.Add(new ExternalRecipient(email, type));
        }
      }
    }

    /// <summary>
    /// Add phone number to receive the notification SMS.
    /// </summary>
    /// <param name="phoneNumber">phone number to which to send</param>
    public virtual void AddSmsRecipient(string phoneNumber)
    {
      _smsRecipients.Add(phoneNumber);
    }

    /// <summary>
    /// An enumeration of keyword values
    /// </summary>
    public virtual KeywordRecordList GetMappedKeywords(Notification noti)
    {
      return null;
    }

    /// <summary>
    /// Gets the documents to attach.
    /// </summary>
    /// <returns>
    /// The <see cref="IEnumerable{T}"/>.
    /// </returns>
    public IEnumerable<Document> GetDocAttachments()
    {
      // The live list is returned, not a copy.
      return _attachments;
    }

    /// <summary>
    /// Gets the email attachments.
    /// </summary>
    /// <returns>
    /// The <see cref="IEnumerable{T}"/>.
    /// </returns>
    public IEnumerable<EmailAttachment> GetEmailAttachments()
    {
      return _emailAttachments;
    }

    /// <summary>
    /// Gets the special recipients.
    /// </summary>
    /// <returns>
    /// The <see cref="IEnumerable{T}"/>.
    /// </returns>
    public IEnumerable<User> GetSpecialRecipients()
    {
      return _specialRecipients;
    }

    /// <summary>
    /// Gets the priority of the notification.
    /// </summary>
    /// <returns>
    /// The <see cref="NotificationPriority"/>.
    /// </returns>
    public NotificationPriority GetPriority()
    {
      return _priority;
    }

    #region INotifier Members

    /// <summary>
    /// This method is called after a notification is succesfully sent.  It was added
    /// to support the Log Notifcation functionality for the static time notifiers of
    /// document tracking 
    /// </summary>
    public virtual void OnNotificationSent()
    {
    }

    /// <summary>
    /// Gets or sets the distribution IDs for the notification
    /// </summary>
    public IReadOnlyCollection<long> DistributionIDs { get; set; }

    #endregion
    #endregion

    #region Document Attachments
    /// <summary>
    /// Add a document for attachment.
    /// </summary>
    /// <param name="attachment">Document to attach</param>
    public void AddDocAttachment(Document attachment)
    {
      _attachments.Add(attachment);
    }

    /// <summary>
    /// Add an EmailAttachment
    /// </summary>
    /// <param name="attachment">The email attachment to add</param>
    public void AddEmailAttachment(EmailAttachment attachment)
    {
      _emailAttachments.Add(attachment);
    }
    #endregion

    #region Special Recipients
    /// <summary>
    /// Add a special recipient.
    /// </summary>
    /// <param name="recipient">user to send to</param>
    public bool AddSpecialRecipient(User recipient)
    {
      Guard.VerifyArgumentNotNull(recipient);
      bool success = false;
      // Deleted users are refused with a warning and false; a null recipient is rejected by the
      // guard.
      if (recipient.Settings.DeletedUser == true)
      {
        DiagnosticsLogger.WriteWarning("Attempting to add user '{0}' as a recipient to a notification failed because user is deleted.", recipient.DisplayName);
      }
      else
      {
        _specialRecipients.Add(recipient);
        success = true;
      }
      return success;
    }
    #endregion

    /// <summary>
    /// Sets the priority for the notfication.
    /// </summary>
    /// <param name="priority">Priority: Low, Normal, High</param>
    public void SetPriority(NotificationPriority priority)
    {
      _priority = priority;
    }

    /// <summary>
    /// Adds the recipients of the given list to this notifier.
    /// </summary>
    public virtual void AddRecipientsToNotifier(Session session, RecipientList recipients)
    {
      List<UserInfo> intUsers;
      List<ExternalRecipient> extUsers;
      List<string> smsRecipients;
      // Internal, external and SMS recipients built here are all added to the existing ones.
      recipients.GetRecipients(session, out intUsers, out extUsers, out smsRecipients);
      foreach(UserInfo userInfo in intUsers)
      {
        this.AddInternalRecipient(userInfo);
      }
      //get external users
      _externalRecipients.AddRange(extUsers);
      //get text users
      _smsRecipients.AddRange(smsRecipients);
    }

    /// <summary>
    /// Returns the notification text and instructions appropriate for the current language.
    /// </summary>
    public virtual TranslatedNotification HandleTranslation(String datasource, Notification noti)
    {
      LocalizedConfigItem lci;

      // A missing translation falls back to the notification's own subject or message text, one
      // field at a time.
      lci = LocalizedConfigItem.GetLocalizedDefaultText(datasource, ConfigurationItemType.Notification, noti.ID, this.Language);
      string subject = (lci == null) ? noti.Subject : lci.TranslatedValue;
      lci = LocalizedConfigItem.GetLocalizedInstructions(datasource, ConfigurationItemType.Notification, noti.ID, this.Language);
      string message = (lci == null) ? noti.MessageText : lci.TranslatedValue;
      return new TranslatedNotification { Subject = subject, Message = message };
    }

    /// <summary>
    /// The PopulateTokenMap method should only be called
    /// as part of the ReplaceTokens methods. This method
    /// groups tokens so they are logically separated. 
    /// </summary>
    /// <returns></returns>
    public abstract bool PopulateTokenMap();

    /// <summary>
    /// This internal class is used ot explicitly segregate generic-related
    /// tokens from notification-specific tokens.  Nothing is technically 
    /// preventing someone from defining a custom notification that contains
    /// these tokens, so they're placed on a separate, internal class to
    /// ease readability of supported tokens.
    /// </summary>
    internal static class GenericNotificationTokens
    {
      public static string PercentPercent = "%%";
      public static string Percent = "%";
    }


    #region Internals
    /// <summary>
    /// Returns the placeholder GUID as a string
    /// </summary>
    /// <returns>The guid as a string</returns>
    private string GetPercentGuid()
    {
      return _percentGuid.ToString();
    }

    /// <summary>
    /// Replaces '%%' with the guid returned by GetPercentGuid()
    /// </summary>
    /// <param name="text">The text to be replaced.</param>
    /// <returns>The text returned with the replacement.</returns>
    protected string ReplacePercentPercentWithGuid(string text)
    {
      return text.Replace(GenericNotificationTokens.PercentPercent, this.GetPercentGuid());
    }

    /// <summary>
    /// Replaces the Guid returned by GetPercentGuid with '%'
    /// </summary>
    /// <param name="text">The text to be replaced.</param>
    /// <returns></returns>
    protected string ReplaceGuidWithPercent(string text)
    {
      return text.Replace(this.GetPercentGuid(), GenericNotificationTokens.Percent);
    }

    private string[] SplitStringByDelimitter(string source, char delimitter1, char delimitter2)
    {
      source = source?.Trim();
      // Null or whitespace-only input yields an empty array, so no recipient is added.
      if (source.IsNullOrEmpty()) { return new string[] { }; } //Return empty array if string is empty.

      char delimitter = delimitter1;
      // ',' is used only when no ';' appears in the text.
      if (source.IndexOf(delimitter) == -1)
      {
        delimitter = delimitter2;
      }

      string[] splitString = source.Split(delimitter);
      for (int i = 0; i < splitString.Length; i++)
      {
        splitString[i] = splitString[i].Trim();
      }
      return splitString;
    }

    /// <summary>
    /// Gets the formatted message associated to the provided notification configuration item. Formatted messages are Notification Instructions that are based on Document Types.
    /// </summary>
    /// <param name="session">Session of the current user</param>
    /// <param name="notification">Notification object from which the notification configuration item information is read from</param>
    /// <param name="message">Formatted notification message that has had its tokens replaced.</param>
    /// <returns>True, if successful in replacing all the message tokens, and returning a formatted notification message.</returns>
    /// <remarks>If false, it is recommended that the message  use the Instructions of the notification to send the notification message.</remarks>
    protected bool ReplaceFormattedMsgTokens(Session session, Notification notification, out string message)
    {
      bool success = false;
      message = string.Empty;
      // Query security is overridden for the whole lookup, so the formatted message document is
      // read regardless of the session user's rights.
      using (session.Security.OverrideDocumentQuerySecurityChecks())
      {
        INotificationCoreDataAccess msgAccess = NotificationDataAccessRegistry.Instance.GetService().Create(session);
        long primarylangnum = SystemLocaleInfo.GetSystemLocaleInfo(session.DataSourceName).PrimaryLCID;
        var deid = msgAccess.GetLatestPublishedItemNum(notification.ID, primarylangnum);
        //if (document doesn't exist) return empty
        if (deid > 0)
        {
          Document doc = Document.FromID(session, deid);
          if (doc != null)
          {
            Rendition rend = doc.DefaultRenditionOfLatestRevision;
            ContentType cttype = ContentType.NativeFormat;
            DocumentDataProvider docprov = new DocumentDataProvider(session);
            using (PageData page = docprov.GetDocument(rend, cttype))
            {
              using (System.IO.StreamReader rCtype = new System.IO.StreamReader(page.Stream))
              {
                string docmessage = rCtype.ReadToEnd();
                success = TryReplaceTokens(docmessage, out message);
              }
            }
          }
        }
      }
      return success;
    }
    #endregion

    #region Class Fields
    private Dictionary<long, UserInfo> _internalRecipients = new Dictionary<long, UserInfo>();
    private List<ExternalRecipient> _externalRecipients = new List<ExternalRecipient>();
    private Dictionary<EmailRecipientType, HashSet<string>> _type2ExternalRecipients = new Dictionary<EmailRecipientType, HashSet<string>>();
    private List<Document> _attachments = new List<Document>();
    private List<EmailAttachment> _emailAttachments = new List<EmailAttachment>();
    private List<User> _specialRecipients = new List<User>();
    private string _sender = string.Empty;
    private List<string> _smsRecipients = new List<string>();

    private long _scope;

    private string _header;

    private CultureInfo _language;

    private NotificationProcessScope _processscope;

    /// <summary>
    ///   Priority setting on the notification.
    /// </summary>
    private NotificationPriority _priority;
    #endregion

    private Guid _percentGuid;
  }
}
