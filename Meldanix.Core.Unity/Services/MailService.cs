/*
 * Sends an internal mail message for a session that holds the MailSend client privilege.
 * Recipients come from the user and group ID lists in the request model. Each attachment is loaded
 * and checked for the document-level SendMail privilege before it is attached. Send is the last
 * call, so any failed check throws before anything is sent.
 */
using System;
using Meldanix.Core.Mail;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Unity;

namespace Meldanix.Core.Unity.Services
{
  [Meldanix.Services.ServiceClass(typeof(UnityMailProvider), "Mail")]
  class MailService : Meldanix.Services.ServiceClassBase
  {
    [Meldanix.Services.ServiceMethod("SendMail")]
    [Meldanix.Services.ServiceParameter("SendToUserIDs", false)]
    [Meldanix.Services.ServiceParameter("SendToUserGroupIDs", false)]
    [Meldanix.Services.ServiceParameter("AttachmentDocumentIDs", false)]
    [Meldanix.Services.ServiceParameter("MessageSubject", false)]
    [Meldanix.Services.ServiceParameter("MessageBody", false)]
    [Meldanix.Services.ServiceParameter("MessageRequiresReadReceipt", false)]
    private void SendMail()
    {
      ServiceUtility.RequireSession(Session);
      // This client privilege check runs before the message is created, so a caller without it
      // never builds a message.
      if (!User.AccessPermissionsWithOverrides(Session, ClientPrivilege.MailSend))
      {
        throw new SessionDoesNotHaveRightsException("Insufficient client privileges to internal mail.");
      }

      var model = new MailServiceModel(this, SoaRequest, SoaResponse);
      ISendInternalMailMessage message = InternalMailMessage.NewMessage(Session);
      foreach (long userID in model.SendToUserIDs)
        message.AddRecipient(RecipientType.User, userID);
      foreach (long userGroupID in model.SendToUserGroupIDs)
        message.AddRecipient(RecipientType.UserGroup, userGroupID);

      // The first document that is missing or lacks SendMail privilege throws. That aborts the
      // whole send, including recipients already added.
      foreach (long docId in model.AttachmentDocumentIDs)
      {
        Document doc = ServiceUtility.GetDocumentByIDWithDeletedCheck(Session, docId);
        if (doc == null)
        {
          throw new InvalidOperationException(String.Format("A Document with the ID of {0} could not be found.", docId.ToString()));
        }
        if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.SendMail, doc))
        {
          throw new SessionDoesNotHaveRightsException(String.Format("Insufficient document privileges to internal mail for DocumentType: {0} ({1}).", doc.DocumentType.Name, doc.DocumentTypeID.ToString()));
        }
        message.AttachDocument(doc);
      }
      // Subject, body and read receipt are set only after every attachment has passed its checks.
      message.Subject = model.MessageSubject;
      message.Body = model.MessageBody;
      message.RequiresReadReceipt = model.MessageRequiresReadReceipt;
      message.Send();
    }
  }
}
