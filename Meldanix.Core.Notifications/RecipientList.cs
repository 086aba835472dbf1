/*
 * Expands stored notification recipients into internal users, external email recipients and SMS
 * phone numbers for the send path. GetRecipients walks each Recipient, dispatches on its Type and
 * fills three new lists; duplicates are not removed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core.Distribution;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Notifications
{
  public class RecipientList : DataObjectList<Recipient>
  {
    /// <summary>
    /// Returns a list of recipient email addresses.
    /// </summary>
    public void GetRecipients(Session session, out List<UserInfo> internalUsers, out List<ExternalRecipient> externalUsers, out List<string> smsRecipients)
    {
      internalUsers = new List<UserInfo>();
      externalUsers = new List<ExternalRecipient>();
      smsRecipients = new List<string>();

      foreach(Recipient recipient in this)
      {
        // Type picks User when a user number is set, ahead of group, key type and email; types
        // with no case here, such as key-type groups, admin external emails or from-address
        // entries, add nothing.
        switch(recipient.Type)
        {
          case RecipientType.UserGroup:
            // A group recipient can yield internal mail, external email to members that have an
            // address, or both, depending on its flags.
            UserList users = UserGroup.GetUserGroups(recipient.DataSourceName).Find(recipient.Usergroupnum).GetUsers(session);
            if (recipient.IsInternal)
            {
              internalUsers.AddRange(users.Select(user => new UserInfo(user)));
            }
            if(recipient.IsExternal)
            {
              foreach (User user in users)
              {
                if (user.EmailAddress.IsNotNullOrEmpty())
                {
                  externalUsers.Add( new ExternalRecipient(user.EmailAddress));
                }
              }
            }
          break;
          case RecipientType.User:
            User curUser = User.FromID(recipient.DataSourceName, recipient.Usernum);
            if (recipient.IsInternal && curUser != null)
            {
              // An internal UserInfo is built only when FromID resolves the user; both paths
              // check for null.
              internalUsers.Add(new UserInfo(curUser));
            }
            if(recipient.IsExternal && curUser != null && curUser.EmailAddress.IsNotNullOrEmpty())
            {
              externalUsers.Add( new ExternalRecipient( curUser.EmailAddress));
            }
            break;
          case RecipientType.ExternalEmail:
            if (recipient.EmailAddress.IsNotNullOrEmpty())
            {
              externalUsers.Add(new ExternalRecipient(recipient.EmailAddress));
            }
            break;
          case RecipientType.SmsRecipient:
            // The phone number is stored in the email field and is added as stored.
            smsRecipients.Add(recipient.EmailAddress);
            break;
          case RecipientType.KeyType:
            //Handled explicitly in notifiers
            break;
        }
      }
    }
  }
}
