using System;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core.Distribution;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Notifications
{
  /// <summary>
  /// One stored notification recipient; which fields are non-zero decide its Type.
  /// </summary>
  public class Recipient : CoreDataObjectContainerDataSourceBased<notification>
  {
    [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
    public Recipient()
    {
    }

    /// <summary>
    /// Creates a shallow copy of the given recipient
    /// </summary>
    /// <param name="fromRecipient">the recipient to clone</param>
    public Recipient(Recipient fromRecipient)
    {
      base.dataObject.keytypenum = fromRecipient.dataObject.keytypenum;
      base.dataObject.usernum = fromRecipient.dataObject.usernum;
      base.dataObject.usergroupnum = fromRecipient.dataObject.usergroupnum;
      base.dataObject.notilistnum = fromRecipient.dataObject.notilistnum;
      base.dataObject.flags = fromRecipient.dataObject.flags;
      base.dataObject.email = fromRecipient.dataObject.email;
      base.dataObject.processingflag = fromRecipient.dataObject.processingflag;
      base.DataSourceName = fromRecipient.DataSourceName;
    }

    /// <summary>
    /// Returns the type of object for this recipient
    /// </summary>
    public RecipientType Type
    {
      get
      {
        // Fields are tested in a fixed order: user, then group, then keyword type, then email. The
        // first non-zero one decides the type, so flags only matter within the group and email
        // branches.
        RecipientType type = default(RecipientType);
        if (this.dataObject.usernum != 0)
        {
          type = RecipientType.User;
        }
        else if (this.dataObject.usergroupnum != 0)
        {
          if (FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.InitiatorKTGroup))
          {
            type = RecipientType.InitiatorKeyTypeGroup;
          }
          else if (FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.NextUsersKTGroup))
          {
            type = RecipientType.DestinationKeyTypeGroup;
          }
          else if (FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.FromAddress))
          {
            type = RecipientType.FromAddress;
          }
          else
          {
            type = RecipientType.UserGroup;
          }
        }
        else if (this.dataObject.keytypenum != 0)
        {
          type = RecipientType.KeyType;
        }
        else if (this.dataObject.email.Length > 0)
        {
          if (FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.AdminExternalEmail))
          {
            type = RecipientType.AdminExternalEmail;
          }
          else if (FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.SmsRecipientType))
          {
            // Phone numbers are stored in the email field and marked by the SMS flag.
            type = RecipientType.SmsRecipient;
          }
          else
          {
            type = RecipientType.ExternalEmail;
          }
        }
        return type;
      }
    }

    /// <summary>
    /// Indicates whether the recipient should receive internal mail.
    /// </summary>
    public bool IsInternal
    {
      get
      {
        return FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.Internal) ||
               FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.InternalExternal);
      }
    }

    /// <summary>
    /// Indicates whether the recipient should be emailed.
    /// </summary>
    public bool IsExternal
    {
      get
      {
        return FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.External) ||
               FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.InternalExternal);
      }
    }

    /// <summary>
    /// Indicates whether the recipient should be cc'd.
    /// </summary>
    public bool IsCc
    {
      get { return FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.Cc); }
    }

    /// <summary>
    /// Indicates whether the recipient should be bcc'd.
    /// </summary>
    public bool IsBcc
    {
      get { return FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.Bcc); }
    }

    /// <summary>
    /// Indicates that the recipient should be populated as a phone number for
    /// text recipients
    /// </summary>
    public bool IsPhoneNumber
    {
      get { return FlagUtility.IsFlagSet(this.dataObject.flags, RecipientFlags.SmsRecipientType); }
    }

    /// <summary>
    /// Returns the email address of the recipient.
    /// </summary>
    public string EmailAddress
    {
      get { return this.dataObject.email; }
    }

    /// <summary>
    /// Returns the user id.
    /// </summary>
    public long Usernum
    {
      get { return this.dataObject.usernum; }
    }

    /// <summary>
    /// Returns the user group id.
    /// </summary>
    public long Usergroupnum
    {
      get { return this.dataObject.usergroupnum; }
    }

    /// <summary>
    /// Returns the notification list id.
    /// </summary>
    public long NotiID
    {
      get { return this.dataObject.notilistnum; }
    }

    /// <summary>
    /// Returns the notification list flag.
    /// </summary>
    public long Flags
    {
      get { return this.dataObject.flags; }
    }

    /// <summary>
    /// Returns the to/cc/bcc type of recipient.
    /// </summary>
    public EmailRecipientType ToCcOrBcc
    {
      get
      {
        // CC wins when both the CC and BCC flags are set.
        if (this.IsCc)
        {
          return EmailRecipientType.CC;
        }
        else if (this.IsBcc)
        {
          return EmailRecipientType.BCC;
        }
        else
        {
          return EmailRecipientType.To;
        }
      }
    }

    /// <summary>
    ///   Notification recipient's email address
    /// </summary>
    public string Email
    {
      get { return this.dataObject.email; }
    }

    /// <summary>
    /// Returns the keyword type id.
    /// </summary>
    public long KeyTypeNum
    {
      get { return this.dataObject.keytypenum; }
    }
  }
}
