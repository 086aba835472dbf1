#pragma warning disable 1591

namespace Meldanix.Unity
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a mail module, which makes mail features available.
    /// Message cannot has a body longer than 250 characters.
    /// Message cannot has a subject longer than 100 characters.
    /// </summary>
    /// <example>
    /// This example shows populating a retrieving welcome email template from the storage search and sending the email to a new user.
    /// <code language="cs" source="../ExampleCode/Examples/MailManagement.cs" region="CreateNewUserWithWelcomeEmail" />
    /// </example>
    public sealed class MailManagement: UnityObject
    {
        /// <summary>
        /// Both limits count UTF-16 characters (string.Length), unlike the byte-based limit on
        /// history messages.
        /// </summary>
        internal const int MaximumMessageBodyLength = 250;
        internal const int MaximumMessageSubjectLength = 100;

        internal MailManagement(Application application): base(application)
        {
        }

        /// <summary>
        /// Populates an email with one recipient for the benefit of sending it via Send Mail Properties.
        /// </summary>
        /// <param name="recipient">User to receive the email.</param>
        /// <returns>An email populated with user recipient.</returns>
        /// <example>
        /// This example shows creating an email and sending it to a single user.
        /// <code language="cs" source="../ExampleCode/Examples/MailManagement.cs" region="CreateSendMailPropertiesUser" />
        /// </example>
        public SendMailProperties CreateSendMailProperties(User recipient)
        {
            if(recipient == null) { throw ArgumentExceptions.ObjectNull("recipient"); }

            var properties = new SendMailProperties();
            // A single-recipient overload still goes through AddRecipient, so the null check there
            // applies as well.
            properties.AddRecipient(recipient);
            return properties;
        }

        /// <summary>
        /// Populates an email with a collection of recipients for the benefit of sending it via Send Mail Properties.
        /// </summary>
        /// <param name="recipients">Users to receive the email.</param>
        /// <returns>An email populated with Users.</returns>
        /// <example>
        /// This example shows creating an email and sending to an enumerable collection of users.
        /// <code language="cs" source="../ExampleCode/Examples/MailManagement.cs" region="CreateSendMailPropertiesUserCollection" />
        /// </example>
        public SendMailProperties CreateSendMailProperties(IEnumerable<User> recipients)
        {
            if(recipients == null) { throw ArgumentExceptions.ObjectNull("recipients"); }

            var properties = new SendMailProperties();
            // Elements are added one at a time; a null element throws after the earlier ones have
            // been added to this new object.
            properties.AddRecipient(recipients);
            return properties;
        }

        /// <summary>
        /// Populates an email with one recipient group for the benefit of sending it via Send Mail Properties.
        /// </summary>
        /// <param name="recipientGroup">Group to receive the email.</param>
        /// <returns>An email populated with recipient group.</returns>
        /// <example>
        /// This example shows creating an email and sending it to all users assigned to a certain user group.
        /// Note that users that do not have a net mail address will not receive the email.
        /// <code language="cs" source="../ExampleCode/Examples/MailManagement.cs" region="CreateSendMailPropertiesGroup" />
        /// </example>
        public SendMailProperties CreateSendMailProperties(UserGroup recipientGroup)
        {
            if(recipientGroup == null) { throw ArgumentExceptions.ObjectNull("recipientGroup"); }

            var properties = new SendMailProperties();
            properties.AddRecipient(recipientGroup);
            return properties;
        }

        /// <summary>
        /// Populates an email with a collection of recipient groups for the benefit of sending it via Send Mail Properties.
        /// </summary>
        /// <param name="recipientGroups">Group to receive the email.</param>
        /// <returns>An email populated with recipient group.</returns>
        /// <example>
        /// This example shows creating an email and sending it to all users assigned to a certain user group.
        /// Note that users that do not have a net mail address will not receive the email.
        /// <code language="cs" source="../ExampleCode/Examples/MailManagement.cs" region="CreateSendMailPropertiesGroupCollection" />
        /// </example>
        public SendMailProperties CreateSendMailProperties(IEnumerable<UserGroup> recipientGroups)
        {
            if(recipientGroups == null) { throw ArgumentExceptions.ObjectNull("recipientGroups"); }

            var properties = new SendMailProperties();
            properties.AddRecipient(recipientGroups);
            return properties;
        }

        /// <summary>
        /// Send an email.
        /// </summary>
        /// <param name="properties">Properties from which to populate the email.</param>
        /// <example>
        /// This example shows sending an email with a file attached.
        /// <code language="cs" source="../ExampleCode/Examples/MailManagement.cs" region="SendMailWithAttachment" />
        /// </example>
        public void SendMail(SendMailProperties properties)
        {
            if(properties == null) { throw ArgumentExceptions.ObjectNull("properties"); }

            // Limits are checked here, at send time, because Subject and Body are freely settable
            // until then.
            ValidateProperties(properties);
            Application.CoreContext.MailServiceAccess.SendMail(properties);
        }

        /// <summary>
        /// Validates all properties for this mail item.
        /// </summary>
        /// <param name="properties">Properties from which to validate.</param>
        private static void ValidateProperties(SendMailProperties properties)
        {
            if(properties == null) { throw ArgumentExceptions.ObjectNull("properties"); }
            // The lists are created by their initialisers and have no setter, so these checks only
            // guard the invariant.
            if(properties.Recipients == null) { throw ArgumentExceptions.ObjectNull("properties", "Recipients"); }
            if(properties.RecipientGroups == null)
            {
                throw ArgumentExceptions.ObjectNull("properties", "RecipientGroups");
            }
            if(properties.AttachmentDocuments == null)
            {
                throw ArgumentExceptions.ObjectNull("properties", "AttachmentDocuments");
            }
            // An empty user list is fine as long as at least one group is given, and the other way
            // round; both empty is rejected.
            if(properties.Recipients.Count == 0 && properties.RecipientGroups.Count == 0)
            {
                throw new InvalidOperationException("Messages must have at least one recipient");
            }
            // A null subject or body is allowed; only the length is limited, so 100 characters
            // passes and 101 throws.
            if(properties.Subject != null && properties.Subject.Length > MaximumMessageSubjectLength)
            {
                throw new InvalidOperationException(
                    String.Format("A message subject is limited to {0} characters.", MaximumMessageSubjectLength));
            }
            if(properties.Body != null && properties.Body.Length > MaximumMessageBodyLength)
            {
                throw new InvalidOperationException(
                    String.Format("A message body is limited to {0} characters.", MaximumMessageBodyLength));
            }
        }
    }

    /// <summary>
    /// These properties are used when sending an email.
    /// </summary>
    public sealed class SendMailProperties
    {
        private const string BodyDefault = null;
        private const bool RequiresReadReceiptDefault = false;
        private const string SubjectDefault = null;

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether requires read receipt.
        /// </summary>
        public bool RequiresReadReceipt { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Attachments and recipients can only be added through the Add methods, which refuse null
        /// items.
        /// </summary>
        internal DocumentList AttachmentDocuments { get; } = new DocumentList();

        internal UserGroupList RecipientGroups { get; } = new UserGroupList();

        internal UserList Recipients { get; } = new UserList();

        /// <summary>
        /// Instances are obtained through MailManagement.CreateSendMailProperties, which always
        /// adds at least one recipient.
        /// </summary>
        internal SendMailProperties()
        {
        }

        /// <summary>
        /// Add an attachment to the email.
        /// </summary>
        /// <param name="document">File to add to the email.</param>
        /// <example>
        /// This example shows creating an email, and attaching a file: 
        /// <code language="cs" source="../ExampleCode/Examples/MailManagement.cs" region="SendMailWithAttachment" />
        /// </example>
        public void AddAttachment(Document document)
        {
            if(document == null) { throw ArgumentExceptions.ObjectNull("document"); }

            AttachmentDocuments.Add(document);
        }

        /// <summary>
        /// Add an enumerable list of attachments to the email.
        /// </summary>
        /// <param name="documents">Files to add to the email.</param>
        public void AddAttachment(IEnumerable<Document> documents)
        {
            if(documents == null) { throw ArgumentExceptions.ObjectNull("documents"); }

            // The loop stops at the first null document, leaving the ones before it attached.
            foreach(Document document in documents)
            {
                AddAttachment(document);
            }
        }

        /// <summary>
        /// Add one user recipient to the email.
        /// </summary>
        /// <param name="user">User to receive the email.</param>
        public void AddRecipient(User user)
        {
            if(user == null) { throw ArgumentExceptions.ObjectNull("user"); }

            Recipients.Add(user);
        }

        /// <summary>
        /// Add an enumerable list of user recipients to the email.
        /// </summary>
        /// <param name="users">Users to receive the email.</param>
        public void AddRecipient(IEnumerable<User> users)
        {
            if(users == null) { throw ArgumentExceptions.ObjectNull("users"); }

            // The same partial-add behaviour on a null element applies here and in the group
            // overload below.
            foreach(User user in users)
            {
                AddRecipient(user);
            }
        }

        /// <summary>
        /// Add one recipient group to the email.
        /// </summary>
        /// <param name="userGroup">Group to receive the email.</param>
        public void AddRecipient(UserGroup userGroup)
        {
            if(userGroup == null) { throw ArgumentExceptions.ObjectNull("userGroup"); }

            RecipientGroups.Add(userGroup);
        }

        /// <summary>
        /// Add an enumerable list of user group recipients to the email.
        /// </summary>
        /// <param name="userGroups">Groups to receive the email.</param>
        public void AddRecipient(IEnumerable<UserGroup> userGroups)
        {
            if(userGroups == null) { throw ArgumentExceptions.ObjectNull("userGroups"); }

            foreach(UserGroup userGroup in userGroups)
            {
                AddRecipient(userGroup);
            }
        }
    }
}

#pragma warning restore 1591
