/*
 * Builds one outgoing notification for a work item: CreateMessage copies subject and text from a
 * Notification, loads its configured recipients by notification ID, and routes each one through
 * AddToMessage to a resolver for its recipient type. Resolvers sort users into an internal set
 * keyed by user ID and email addresses into sets per To, Cc or Bcc line, so repeats collapse. The
 * Recipient's External and Internal flag bits decide which sets a user joins. The finished message
 * can expand its subject and text against the base document, or send a test email through the
 * distribution service and audit its attachments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Notifications;
using Meldanix.Keywords;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.Distribution;
using Meldanix.Core.Notifications;
using Meldanix.Workflow.Core.UnityLifeCycles;

using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.Exceptions;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Notifications
{
	public class NotificationMessage
	{
		#region server

		/// <summary>
		/// The queue and text formatter providers are resolved once here and kept for the
		/// queue-based resolvers and for text expansion.
		/// </summary>
		public NotificationMessage( Session session, IWorkItem baseDocument, Notification notification )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( baseDocument );
			Guard.DoNotVerify( notification );

			_queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
			_textFormatterProvider = ServiceProvider.GetRequiredService<ITextFormatterProvider>();

			_session = session;
			_baseDocument = baseDocument;
			_notification = notification;

		}

		public Notification Notification
		{
			get { return _notification; }
		}

		/// <summary>
		/// Copies the dictionary values into a new array, so callers can't change the recipient set
		/// through it; each user appears once because entries are keyed by user ID.
		/// </summary>
		public UserInfo[] InternalRecipients
		{
			get
			{
				UserInfo[] recpts = new UserInfo[_internalRecipients.Values.Count];
				int i = 0;
				foreach( long userNum in _internalRecipients.Keys )
				{
					recpts[i] = _internalRecipients[userNum];
					i++;
				}
				return recpts;
			}
		}

		/// <summary>
		/// Unions the To, Cc and Bcc sets into one set, so an address on two lines is returned once
		/// and the line it was on is lost.
		/// </summary>
		public string[] ExternalRecipients
		{
			get
			{
				var consolidatedStringDataForAllRecipients = new HashSet<string>();
				foreach( var recipients in _type2ExternalRecipients )
				{
					consolidatedStringDataForAllRecipients.AddRange( recipients.Value );
				}
				return consolidatedStringDataForAllRecipients.ToArray();
			}
		}

		/// <summary>
		/// Returns the live list rather than a copy, so callers add attachments through it and
		/// DoLogging later audits that same list.
		/// </summary>
		public List<IWorkItem> Attachments
		{
			get { return _attachmentList; }
		}

		public bool SendAttachmentsAsUpop
		{
			get { return _notification.SendAttachmentsAsUpop; }
		}

		public bool SendAttachmentsAsWorkflowUpop
		{
			get { return _notification.SendAttachmentsAsWorkflowUpop; }
		}

		public bool SendAttachmentsAsSecurePackage
		{
			get { return _notification.SendAttachmensAsSecurePackage; }
		}

		public string Sender
		{
			get { return _sender; }
			set { _sender = value; }
		}

		public string MessageText
		{
			get { return _messageText; }
			set { _messageText = value; }
		}

		public string Subject
		{
			get { return _subject; }
			set { _subject = value; }
		}

		public NotificationPriority Priority
		{
			get { return _priority; }
			set { _priority = value; }
		}


		public bool HasOutlookHeader
		{
			get { return _notification.HasOutlookHeader; }
		}


		/// <summary>
		/// Order matters: subject and text are copied from the notification before recipients are
		/// resolved, and recipients come only from the rows stored for this notification's ID in
		/// the session's data source.
		/// </summary>
		public static NotificationMessage CreateMessage( Session session, IWorkItem baseDocument,
														 Notification notification )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( baseDocument );
			Guard.DoNotVerify( notification );

			var message = new NotificationMessage( session, baseDocument, notification );

			message.Subject = notification.Subject;
			message.MessageText = notification.MessageText;

			AddRecipientsToMessage( session, baseDocument, message );

			return message;
		}


		/// <summary>
		/// Looks up the data access service for the named data source and reads the recipient rows
		/// stored under the notification ID.
		/// </summary>
		private static RecipientList GetRecipients( long id, string datasourceName )
		{
			Guard.DoNotVerify( id );
			Guard.DoNotVerify( datasourceName );

			return NotificationDataAccessRegistry.Instance.GetService().Create( datasourceName ).GetRecipients( id );
		}


		private static void AddRecipientsToMessage( Session session, IWorkItem document, NotificationMessage message )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( document );
			Guard.DoNotVerify( message );

			RecipientList recipients = GetRecipients( message.Notification.ID, session.DataSourceName );
			foreach( Recipient recipient in recipients )
			{
				message.AddToMessage( session, document, recipient );
			}
		}


		/// <summary>
		/// Dispatches one recipient row by its Type; a type with no case here throws
		/// InvalidOperationException naming the notification's ID and name, which aborts
		/// CreateMessage part way through.
		/// </summary>
		public void AddToMessage( Session session, IWorkItem document, Recipient recipient )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.DoNotVerify( document );
			Guard.DoNotVerify( recipient );

			switch( recipient.Type )
			{
				case RecipientType.inGroup:
					AddUserGroupToMessage( session, recipient );
					break;
				case RecipientType.inUser:
					AddUserToMessage( session, recipient );
					break;
				case RecipientType.ViaKeyword:
					AddKeywordTypeToMessage( session, document, recipient );
					break;
				case RecipientType.EmailAddress:
					AddEMailAddressToMessage( session, recipient );
					break;
				case RecipientType.AssigneeInQueue:
					AddLoadBalanceToMessage( session, document, recipient );
					break;
				case RecipientType.inRole:
					AddRoleMemberToMessage( session, recipient );
					break;
				case RecipientType.ViaProperty:
					AddPropertyToMessage( session, recipient );
					break;
				case RecipientType.OwnerInQueue:
					AddOwnerToMessage( session, document, recipient );
					break;
				default:
					throw new InvalidOperationException(
						$"Unknown recipient type: {recipient.Type} for notification [{Notification.ID}] {Notification.Name}" );
			}
		}


		/// <summary>
		/// Keyed by user ID, so adding the same user twice keeps one entry, the one added last.
		/// </summary>
		public void AddInternalRecipient( UserInfo user )
		{
			Guard.DoNotVerify( user );
			_internalRecipients[user.ID] = user;
		}


		public void AddExternalRecipient( string emailAddress )
		{
			Guard.DoNotVerify( emailAddress );
			AddExternalRecipient( emailAddress, EmailRecipientType.ToLine );
		}

		/// <summary>
		/// The set for a line type is created the first time that type is used. The input may hold
		/// several addresses: "a@x; b@y" becomes two entries, and empty pieces such as the one
		/// after a trailing separator are dropped.
		/// </summary>
		public void AddExternalRecipient( string emailAddress, EmailRecipientType type )
		{
			Guard.DoNotVerify( emailAddress );

			HashSet<string> recipientSubset;
			if( !_type2ExternalRecipients.TryGetValue( type, out recipientSubset ) )
			{
				recipientSubset = new HashSet<string>();
				_type2ExternalRecipients.Add( type, recipientSubset );
			}

			foreach( string address in
				SplitStringByDelimitter( emailAddress, ';', ',' ) )
			{
				if( address.IsNotNullOrEmpty() )
				{
					recipientSubset.Add( address );
				}
			}
		}

		/// <summary>
		/// Works only for Formatted notifications whose base item is a Document; anything else
		/// returns false and sends nothing. With the distribution service switched off in system
		/// properties it throws instead of returning false.
		/// </summary>
		public bool SendTestFormattedNotification( string emailAddress )
		{
			Guard.DoNotVerify( emailAddress );

			if( _notification.NotiType == NotificationType.Formatted )
			{
				var baseDocument = _baseDocument as Document;
				if( baseDocument != null )
				{
					// A localized default subject configured for this notification wins over the
					// Subject property; with none, Subject is used as it stands.
					var subjectLine = LocalizedConfigItem.GetLocalizedDefaultText( _session.DataSourceName,
						ConfigurationItemType.HistoryNotification, _notification.ID, null );
					string subject = subjectLine == null ? Subject : subjectLine.TranslatedValue;

					string messageBody = string.Empty;

					// The email body is the raw native content of the default rendition of the
					// document's latest revision, read to the end as text.
					using( PageData pd = new DocumentDataProvider( _session ).GetDocument( baseDocument.DefaultRenditionOfLatestRevision, ContentType.Native ) )
					using( var sr = new System.IO.StreamReader( pd.Stream ) )
					{
						messageBody = sr.ReadToEnd();
					}

					if( SystemProperties.GetSystemProperties( _session.DataSourceName ).UseDistributionService )
					{
						// The request is built empty and then filled in, with the single test
						// address as its only recipient on the To line; resolved recipients are
						// not added.
						var request = new EmailRequest(
							String.Empty,
							null as System.Collections.Specialized.StringCollection,
							String.Empty,
							String.Empty,
							null as System.Collections.ArrayList,
							MailPriority.Normal );
						request.UseLinkedResourcesForImages = true;

						request.Sender = _sender;
						request.Subject = subject;
						request.Body = messageBody;
						request.TestConfigEmailMessage = true;
						request.UseTemporaryCacheTable = true;
						request.AddRecipient( emailAddress, EmailRecipientType.ToLine );

						// High and low priority map to the matching MailPriority; any other value
						// keeps the Normal set in the constructor.
						if( Priority == NotificationPriority.HighPriority )
						{
							request.Priority = MailPriority.High;
						}
						else if( Priority == NotificationPriority.LowPriority )
						{
							request.Priority = MailPriority.Low;
						}

						EmailRequest.Enqueue( _session, request );

						// Audits every Document in the attachment list after queuing, then reports
						// success.
						DoLogging( _session, _attachmentList );
						return true;
					}
					throw new WFNotificationException( "Notifications can only be sent via the distribution service." );
				}
			}
			return false;
		}

		/// <summary>
		/// Creates a new formatter per call, bound to the session and base document, and gives it
		/// the notification's separators for keywords that have several values; the stored Subject
		/// and MessageText are left unexpanded.
		/// </summary>
		public void GetExpandedMessageAndSubject( out string subject, out string messageText )
		{
			var textFormatter = _textFormatterProvider.Create( _session, _baseDocument );
			textFormatter.KeywordSeparator = _notification.KeywordSeparator;
			textFormatter.LastKeywordSeparator = _notification.LastKeywordSeparator;

			subject = textFormatter.ExpandText( Subject );
			messageText = textFormatter.ExpandText( MessageText );
		}

		/// <summary>
		/// Writes one mailed-document audit entry for each attachment that is a Document, each with
		/// recipient ID 0; other work items are skipped.
		/// </summary>
		public static void DoLogging( Session session, List<IWorkItem> attachments )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( attachments );

			foreach( var attachment in attachments )
			{
				var doc = attachment as Document;
				if( doc != null )
				{
					LogTransactionItem.DocModMailed modMailed = AuditEntry.NewEntry<LogTransactionItem.DocModMailed>( session );
					modMailed.Document = doc;
					modMailed.RecipientID = 0;
					modMailed.Save();
				}
			}
		}

		/// <summary>
		/// Only one delimiter is used per string: the first if it occurs anywhere, otherwise the
		/// second. "a@x, b@y" splits on the comma into "a@x" and "b@y", but "a@x; b@y, c@z" splits
		/// only on the semicolon, leaving "b@y, c@z" as one piece. Each piece is trimmed; an
		/// all-blank source gives an empty array.
		/// </summary>
		private static String[] SplitStringByDelimitter( String source, Char delimitter1, Char delimitter2 )
		{
			Guard.DoNotVerify( source );
			source = source.Trim();

			if( StringUtils.IsNullOrEmpty( source ) )
			{
				return new String[0];
			}

			Char delimitter = delimitter1;
			if( source.IndexOf( delimitter1 ) == -1 )
			{
				delimitter = delimitter2;
			}

			string[] strings = source.Split( delimitter );
			for( int i = 0; i < strings.Length; i++ )
			{
				strings[i] = strings[i].Trim();
			}

			return strings;
		}

		/// <summary>
		/// The mask keeps only the External and Internal bits of the flags. Internal, both bits or
		/// neither bit adds a member internally; External or both adds the member's email. With
		/// Flags holding just External, members get email only.
		/// </summary>
		private void AddUserGroupToMessage( Session session, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( recipient );

			RecipientFlags flagsMask = (RecipientFlags)( recipient.Flags & (long)( RecipientFlags.External | RecipientFlags.Internal ) );
			UserGroup userGroup = UserGroup.GetUserGroups( session.DataSourceName ).Find( recipient.Usergroupnum );

			// An unknown group or a group without members is traced as an error and skipped, so
			// the rest of the notification still goes out.
			if( userGroup == null )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Notification {0}: User Group Id {1} is invalid", recipient.NotiID, recipient.Usergroupnum );
				return;
			}

			UserInfoList usersInfo = userGroup.GetUsersInfo( session );
			if( !usersInfo.HasItems() )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Notification {0}: User Group Id {1} has no members", recipient.NotiID, recipient.Usergroupnum );
				return;
			}

			foreach( UserInfo user in usersInfo )
			{
				if( flagsMask == RecipientFlags.Internal || flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) ||
					flagsMask == 0 )
				{
					AddInternalRecipient( user );
				}

				if( flagsMask == RecipientFlags.External || flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) )
				{
					// A member with no email is traced and skipped for the external line only; if
					// the mask also asked for internal delivery, that part has already happened.
					if( string.IsNullOrWhiteSpace( user.EmailAddress ) )
					{
						IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
						trace.Write( WorkflowTraceLevel.Error,
							"Notification {0}: User {1} '{2}' has no email address configured", recipient.NotiID, user.ID, user.Name );
						continue;
					}

					AddExternalRecipient( user.EmailAddress, recipient.ToCcOrBcc );
				}
			}
		}

		/// <summary>
		/// Same mask rules as for groups, applied to the one user found by number in the cached
		/// user list; an unknown user number is ignored without a trace.
		/// </summary>
		private void AddUserToMessage( Session session, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( recipient );

			RecipientFlags flagsMask = (RecipientFlags)( recipient.Flags & (long)( RecipientFlags.External | RecipientFlags.Internal ) );
			UserInfo user = CachedUserInfoProvider.GetCachedUserInfo( session.DataSourceName ).Find( recipient.Usernum );

			if( user != null )
			{
				if( flagsMask == RecipientFlags.Internal || flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) ||
					flagsMask == 0 )
				{
					AddInternalRecipient( user );
				}

				if( flagsMask == RecipientFlags.External || flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) )
				{
					if( string.IsNullOrWhiteSpace( user.EmailAddress ) )
					{
						IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
						trace.Write( WorkflowTraceLevel.Error,
							"Notification {0}: User {1} '{2}' has no email address configured", recipient.NotiID, user.ID, user.Name );
						return;
					}

					AddExternalRecipient( user.EmailAddress, recipient.ToCcOrBcc );
				}
			}
		}

		/// <summary>
		/// The property name comes from the recipient's Email field. Its value is read as an array
		/// from the session property bag with no caching, and each non-null element's string is
		/// resolved as a user name or an email address.
		/// </summary>
		private void AddPropertyToMessage( Session session, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( recipient );

			RecipientFlags flagsMask = (RecipientFlags)( recipient.Flags & (long)( RecipientFlags.External | RecipientFlags.Internal ) );

			var propertyBagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
			var propertyBagService = ServiceProvider.GetRequiredService<IPropertyBagService>();
			IPropertyBag sessionBag = propertyBagProvider.GetSessionPropertyBag( session, PropertyBagCachePolicy.None );
			var trace = WorkflowTrace.GetWorkflowTrace( session );
			if( !propertyBagService.TryGetPropertyArray( sessionBag, recipient.Email, out Array value ) )
			{
				trace.Write( WorkflowTraceLevel.Error, "Notification {0}: Configured Property '{1}' not found", recipient.NotiID,
					recipient.Email );
				return;
			}

			foreach( object item in value )
			{
				if( item == null )
				{
					continue;
				}

				AddUserToMessage( session, item.ToString(), flagsMask, recipient );
			}
		}

		/// <summary>
		/// The document must implement keywords, or the cast throws. Every non-blank keyword of the
		/// configured type is read as a localized string under forced read security and resolved
		/// like a user name.
		/// </summary>
		private void AddKeywordTypeToMessage( Session session, IWorkItem document, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.VerifyArgumentNotNull( document, nameof( document ) );
			Guard.DoNotVerify( recipient );

			RecipientFlags flagsMask = (RecipientFlags)( recipient.Flags & (long)( RecipientFlags.External | RecipientFlags.Internal ) );

			// The keyword type is looked up by number in the session's data source before the
			// document's keywords are filtered by it.
			IEnumerable<IKeyword> keywords = ( (IWorkItemWithKeywords)document ).GetKeywordsOfType( KeywordType.FromID( session.DataSourceName, recipient.KeyTypeNum ) );
			if( !keywords.HasItems() )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Notification {0}: No Keywords of Configured Keyword Type {1}", recipient.NotiID, recipient.KeyTypeNum );
				return;
			}

			foreach( Keyword keyword in keywords )
			{
				if( keyword.IsBlank )
				{
					continue;
				}

				string name = keyword.GetLocalizedString( ForceSecurityMask.ForceReadSecurity );
				AddUserToMessage( session, name, flagsMask, recipient );
			}
		}

		/// <summary>
		/// Resolves a name to a cached user and applies the mask. When no user matches, the name
		/// itself is used as an email address for External, both or neither bit: a keyword value
		/// "ops@x" with no matching user lands on the recipient's To, Cc or Bcc line.
		/// </summary>
		private void AddUserToMessage( Session session, string name, RecipientFlags flagExternal, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( name );
			Guard.DoNotVerify( recipient );

			if( string.IsNullOrWhiteSpace( name ) )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Notification {0}: Missing Recipient Specifier",
					recipient.NotiID );
				return;
			}

			UserInfo user = CachedUserInfoProvider.GetCachedUserInfo( session.DataSourceName ).Find( name );
			if( user != null )
			{
				if( flagExternal == RecipientFlags.Internal || flagExternal == ( RecipientFlags.External | RecipientFlags.Internal ) || flagExternal == 0 )
				{
					AddInternalRecipient( user );
				}

				if( flagExternal == RecipientFlags.External || flagExternal == ( RecipientFlags.External | RecipientFlags.Internal ) )
				{
					// A matched user without an email is traced; the return stops only this one
					// name.
					if( string.IsNullOrWhiteSpace( user.EmailAddress ) )
					{
						IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
						trace.Write( WorkflowTraceLevel.Error,
							"Notification {0}: User {1} '{2}' has no email address configured", recipient.NotiID, user.ID, user.Name );
						return;
					}

					AddExternalRecipient( user.EmailAddress, recipient.ToCcOrBcc );
				}
			}
			else
			{
				if( flagExternal == RecipientFlags.External || flagExternal == ( RecipientFlags.External | RecipientFlags.Internal ) || flagExternal == 0 )
				{
					if( !String.IsNullOrEmpty( name ) )
					{
						AddExternalRecipient( name, recipient.ToCcOrBcc );
					}
				}
			}
		}


		/// <summary>
		/// The stored address string may hold several addresses, which AddExternalRecipient splits;
		/// an empty string adds nothing.
		/// </summary>
		private void AddEMailAddressToMessage( Session session, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( recipient );


			if( !string.IsNullOrEmpty( recipient.Email ) )
			{
				AddExternalRecipient( recipient.Email, recipient.ToCcOrBcc );
			}
		}

		/// <summary>
		/// Uses the recipient's Usergroupnum as a queue ID and collects every individual user the
		/// queue has assigned to the document.
		/// </summary>
		private void AddLoadBalanceToMessage( Session session, IWorkItem document, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.VerifyArgumentNotNull( document, nameof( document ) );
			Guard.DoNotVerify( recipient );

			RecipientFlags flagsMask = (RecipientFlags)( recipient.Flags & (long)( RecipientFlags.External | RecipientFlags.Internal ) );

			IQueue queue = _queueProvider.GetQueue( session.DataSourceName, recipient.Usergroupnum );

			if( queue == null )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Notification {0}: Queue Id {1} is invalid", recipient.NotiID, recipient.Usergroupnum );
				return;
			}

			ICoreObjectList<IUserInfo> usersInfo;
			// A failed lookup is traced and skipped; a successful one that yields a null list adds
			// nobody.
			if( !queue.TryGetAllIndividualUsersAssignedToWorkItem( session, document, out usersInfo ) )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Item {0} has no assignees in Queue {1}", document.IdentificationStringShort, queue );
				return;
			}

			if( usersInfo != null )
			{
				foreach( UserInfo user in usersInfo )
				{
					// Unlike groups and users, neither External nor Internal leaves the choice to
					// bit 0x20 of the full Flags: clear means internal, set means external, never
					// both.
					if( flagsMask == RecipientFlags.Internal ||
						flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) ||
						( flagsMask == 0 && ( recipient.Flags & 0x20 ) == 0 ) ) //internal
					{
						AddInternalRecipient( user );
					}

					if( flagsMask == RecipientFlags.External ||
						flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) ||
						( flagsMask == 0 && ( recipient.Flags & 0x20 ) != 0 ) ) //external
					{
						// An assignee without an email is traced and skipped for external
						// delivery; any internal entry for them stays.
						if( StringUtils.IsNullOrEmpty( user.EmailAddress ) )
						{
							WorkflowTrace.GetWorkflowTrace( session ).Write( WorkflowTraceLevel.Error,
								"No email address for Assignee External Recipient {0} '{1}'", user.ID, user.Name );
							continue;
						}

						AddExternalRecipient( user.EmailAddress, recipient.ToCcOrBcc );
					}
				}
			}
		}

		/// <summary>
		/// Finds the work item's entry in the queue named by Usergroupnum and notifies its owner.
		/// The queue must exist and support ownership, or the error is traced and nothing is added.
		/// </summary>
		private void AddOwnerToMessage( Session session, IWorkItem workItem, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.VerifyArgumentNotNull( workItem, nameof( workItem ) );
			Guard.DoNotVerify( recipient );

			RecipientFlags flagsMask = (RecipientFlags)( recipient.Flags & (long)( RecipientFlags.External | RecipientFlags.Internal ) );

			IQueue queue = _queueProvider.GetQueue( session.DataSourceName, recipient.Usergroupnum );

			if( queue == null )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Notification {0}: Queue Id {1} is invalid", recipient.NotiID, recipient.Usergroupnum );
				return;
			}

			if( !queue.SupportsOwnership )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Notification {0}: Queue Id {1} does not support ownership and canot have an Owner as a recipient", recipient.NotiID, recipient.Usergroupnum );
				return;
			}

			// Lookup uses the work item's ID, class, type and the queue ID; no entry or no owner
			// means no recipient and no trace.
			UnityWorkItem item = UnityWorkItem.FindByQueueId( session, workItem.ID, workItem.ClassID, workItem.WorkItemType, queue.ID );
			if( item != null )
			{
				User owner = item.Owner;
				if( owner != null )
				{
					if( flagsMask == RecipientFlags.Internal || flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) ||
						( flagsMask == 0 && ( recipient.Flags & 0x20 ) == 0 ) ) //internal
					{
						// The owner is wrapped in a new UserInfo so it joins the same ID-keyed
						// internal set as other users.
						AddInternalRecipient( new UserInfo( owner ) );
					}

					if( flagsMask == RecipientFlags.External || flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) ||
						( flagsMask == 0 && ( recipient.Flags & 0x20 ) != 0 ) ) //External
					{
						// An owner with an empty email is skipped without a trace, unlike the
						// other resolvers.
						if( owner.EmailAddress.Length > 0 )
						{
							AddExternalRecipient( owner.EmailAddress, recipient.ToCcOrBcc );
						}
					}
				}
			}
		}

		/// <summary>
		/// Members come from the role with the ID held in Usergroupnum; an unknown role is traced
		/// and skipped. Each member is added only when the Internal or External bits ask for it.
		/// </summary>
		private void AddRoleMemberToMessage( Session session, Recipient recipient )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( recipient );

			RecipientFlags flagsMask = (RecipientFlags)( recipient.Flags & (long)( RecipientFlags.External | RecipientFlags.Internal ) );
			IRole role = Role.FromID( session.DataSourceName, recipient.Usergroupnum );
			if( role == null )
			{
				IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
				trace.Write( WorkflowTraceLevel.Error,
					"Notification {0}: Role Id {1} is invalid", recipient.NotiID, recipient.Usergroupnum );
				return;
			}

			foreach( UserInfo userInfo in role.GetUsersInfo().Cast<UserInfo>() )
			{
				if( flagsMask == RecipientFlags.Internal || flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) )
				{
					AddInternalRecipient( userInfo );
				}

				if( flagsMask == RecipientFlags.External || flagsMask == ( RecipientFlags.External | RecipientFlags.Internal ) )
				{
					// A member without an email is traced and skipped for external delivery only;
					// the loop goes on to the next member.
					if( string.IsNullOrWhiteSpace( userInfo.EmailAddress ) )
					{
						IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace( session );
						trace.Write( WorkflowTraceLevel.Error,
							"Notification {0}: User {1} '{2}' has no email address configured", recipient.NotiID, userInfo.ID,
							userInfo.Name );
						continue;
					}

					AddExternalRecipient( userInfo.EmailAddress, recipient.ToCcOrBcc );
				}
			}
		}

		#endregion



		#region private members

		/// <summary>
		/// Resolved once in the constructor and used by the queue-based resolvers and by text
		/// expansion.
		/// </summary>
		private readonly IQueueProvider _queueProvider;
		private readonly ITextFormatterProvider _textFormatterProvider;

		/// <summary>
		/// Session, base item and notification are fixed at construction and read by the resolvers,
		/// the test send and text expansion.
		/// </summary>
		private Session _session;
		private IWorkItem _baseDocument;
		private Notification _notification;
		/// <summary>
		/// Internal recipients keyed by user ID, so the same user reached through a group, role and
		/// keyword appears once.
		/// </summary>
		private Dictionary<long, UserInfo> _internalRecipients = new Dictionary<long, UserInfo>();
		/// <summary>
		/// One address set per To, Cc or Bcc line; sets are created the first time a line type gets
		/// an address.
		/// </summary>
		private Dictionary<EmailRecipientType, HashSet<String>> _type2ExternalRecipients =
			new Dictionary<EmailRecipientType, HashSet<String>>();
		private List<IWorkItem> _attachmentList = new List<IWorkItem>();

		/// <summary>
		/// Text fields start empty rather than null; CreateMessage overwrites subject and text from
		/// the notification, and the sender is only set by callers.
		/// </summary>
		private String _sender = String.Empty;
		private String _messageText = String.Empty;
		private String _subject = String.Empty;
		private NotificationPriority _priority;

		#endregion
	}
}
