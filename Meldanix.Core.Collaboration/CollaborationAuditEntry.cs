using System;
using Meldanix.Core.Audit;
using FenteLor;

namespace Meldanix.Core.Collaboration
{
	
	/// <summary>
	/// Domain object representing an entry in the Audit Log that is relevant to
	/// Document/Workspace Collaboration
	/// </summary>
	public class CollaborationAuditEntry : DBAuditBase<cblog>
	{
		// Request objects
		private Workspace _workspace = null;
		private Document _document = null;
		private Data.Post _post = null;
		private Data.WorkspaceTemplate _template = null;
		private rmobject _wvObj = null;
		private amagendaitem _agendaItem = null;

		// Other objects
		private UserInfo _user = null;
		private UserGroup _userGroup = null;
		private WorkspaceAttributeValue _attr = null;

		// Other fields
		private bool _activeOnly = false;
		private bool _withAttributes = false;
		
		#region Constructor

		/// <summary>
		/// Class constructor
		/// </summary>
		public CollaborationAuditEntry() : base()
		{
		}

		#endregion Constructor

		#region Abstract methods and overrides

		/// <summary>
		/// Sets the user's ID for the audit log entry
		/// </summary>
		protected sealed override long UserId
		{
			set
			{
				this.DataObject.usernum = value;
			}
		}

		/// <summary>
		/// Sets the workstation ID for the audit log entry
		/// </summary>
		protected sealed override long WorkstationId
		{
			set
			{
				this.DataObject.registernum = value;
			}
		}

		/// <summary>
		/// Sets the date/time for when the audit log entry occurs
		/// </summary>
		protected sealed override DateTime LogTime
		{
			set
			{
				this.DataObject.logdate = value;
			}
		}

		/// <summary>
		/// Sets the severity value for the audit log entry
		/// </summary>
		protected sealed override long SeverityFlag
		{
			set
			{
				this.DataObject.severityflag = value;
			}
		}

		/// <summary>
		/// Sets the trace level for the audit log entry
		/// </summary>
		protected sealed override long TraceLvl
		{
			set
			{
				this.DataObject.tracelvl = value;
			}
		}

		/// <summary>
		/// Gets/sets the main action for the audit log entry
		/// </summary>
		protected sealed override long Action
		{
			get => this.DataObject.actionnum;
            set => this.DataObject.actionnum = value;
        }

		/// <summary>
		/// Gets/sets the sub action for the audit log entry
		/// </summary>
		protected sealed override long SubAction
		{
			get => this.DataObject.subactionnum;
            set => this.DataObject.subactionnum = value;
        }

		/// <summary>
		/// Sets the message for the audit log entry
		/// </summary>
		protected sealed override void OnBeforeSave()
		{
            // The message is rebuilt from the request objects on every save. A Message set by hand
            // is overwritten here, and any missing object required by the event throws before the
            // entry is stored.
            DataObject.messagetext = FormatMessage();    
		}

		/// <summary>
		/// Gets or sets the message for the Audit Log entry
		/// </summary>
		public string Message
		{
			get => this.DataObject.messagetext;
            set => this.DataObject.messagetext = value;
        }

        /// <summary>
        /// Gets or sets the event for the Audit Log Entry
        /// </summary>
        public EventType Event
        {
            // Packs the action into the bits above the low 16 and ORs in the sub action. Action 3
            // with sub action 5 reads back as 0x30005 (196613). A sub action wider than 16 bits
            // would spill into the action bits, so the setter masks it to 0xFFFF.
            get =>
                (EventType)(DataObject.actionnum << 16 | DataObject.subactionnum);

            set
            {
                // Splits a packed event back into its two columns: the high bits above 16 become
                // the action and the low 16 bits the sub action. For 0x30005, action is 3 and sub
                // action is 5.
                long main = Convert.ToInt64(value) >> 16;
                long sub = Convert.ToInt64(value) & 0xFFFF;

                this.DataObject.actionnum = main;
                this.DataObject.subactionnum = sub;
            }
        }

		#endregion Abstract methods and overrides

		#region Request Objects

		/// <summary>
		/// Gets or sets the workspace that the Audit Log entry applies to
		/// </summary>
		public Workspace Workspace
		{
			get => this._workspace;

            set 
            {
                // The field is kept even when null, but workspacenum is written only for a
                // non-null value. Clearing the property afterwards leaves the previously stored
                // workspace number in the record.
                this._workspace = value;
                if (this._workspace != null)
                {
                    this.DataObject.workspacenum = this._workspace.ID;
                }
            }
		}

		/// <summary>
		/// Gets or sets the document that the Audit Log entry applies to
		/// </summary>
		public Document Document
		{
			get => this._document;

			set
			{
				// Document and AgendaManagementAgendaItem both write itemnum, so whichever of the
				// two is set last decides the stored item number.
				this._document = value;
				if (this._document != null)
				{
					this.DataObject.itemnum = this._document.ID;
				}
			}
		}

		/// <summary>
		/// Gets or sets the post that the Audit Log entry applies to
		/// </summary>
		public Data.Post Post
		{
			get => this._post;

            set 
            {
                // A null post leaves threadid at whatever value it held before.
                this._post = value;
                if (this._post != null)
                {
                    this.DataObject.threadid = this._post.ID;
                }
            }
		}

		/// <summary>
		/// Gets or sets the template that the Audit Log entry applies to
		/// </summary>
		public Data.WorkspaceTemplate Template
		{
			// Only kept in memory for the message text; no column of the log record is set from
			// the template.
			get => this._template;
            set => this._template = value;
        }

		/// <summary>
		/// Gets or sets the workview object that the Audit Log entry applies to
		/// </summary>
        public rmobject WorkviewObject
        {
			get => this._wvObj;

			set
			{
				// objectid is copied only for a non-null object; a null value leaves the earlier
				// objectid in place.
				this._wvObj = value;
				if (this._wvObj != null)
				{
					this.DataObject.objectid = this._wvObj.objectid;
				}
			}
        }

		/// <summary>
		/// Gets or sets the agenda management agenda item that the Audit Log entry applies to
		/// </summary>
        public amagendaitem AgendaManagementAgendaItem
        {
			get => this._agendaItem;

			set
			{
				this._agendaItem = value;
				if (this._agendaItem != null)
				{
					// Shares itemnum with Document; see the Document setter.
					this.DataObject.itemnum = this._agendaItem.agendaitemnum;
				}
			}
        }

		#endregion Request Objects

		#region Other Objects

		/// <summary>
		/// Gets or sets the UserInfo object that the Audit Log entry applies to
		/// </summary>
		public UserInfo User
		{
			get => this._user;
            // User, UserGroup and Attribute feed only the formatted message and set no column of
            // the log record.
            set => this._user = value;
        }

		/// <summary>
		/// Gets or sets the user group that the Audit Log entry applies to
		/// </summary>
		public UserGroup UserGroup
		{
			get => this._userGroup;
            set => this._userGroup = value;
        }

		/// <summary>
		/// Gets or sets the workspace attribute value that the Audit Log entry applies to
		/// </summary>
		public WorkspaceAttributeValue Attribute
		{
			get => this._attr;
            set => this._attr = value;
        }

		#endregion Other Objects

		#region Other Fields

		/// <summary>
		/// Gets or sets whether or not only active objects should be returned in a search
		/// </summary>
		public bool ActiveOnly
		{
			// Read only when formatting a SearchedWorkspaces entry.
			get => this._activeOnly;
            set => this._activeOnly = value;
        }


        /// <summary>
        /// Gets or sets whether or not attributes should be returned in a search
        /// </summary>
        public bool WithAttributes
        {
			get => this._withAttributes;
            // Read only when the search has a template; a search without a template reports an ad
            // hoc search in its place.
            set => this._withAttributes = value;
        }

		#endregion Other Fields


		/// <summary>
		/// Formats the Audit Log message to display when viewed
		/// </summary>
		private string FormatMessage()
		{
			// Reads Session only for the side effect of its getter; the value itself is discarded.
			_ = this.Session;

			string msg = string.Empty;

			// Event is derived from the action and sub action columns, so those must be set before
			// saving or the default case throws.
			EventType evt = this.Event;
			switch (evt)
			{
				// [User] viewed the [Document | Object | Workspace] '[Name]' [ID: #]
				case EventType.ViewedThreads:
					string type = string.Empty;
					string name = string.Empty;
					long subNum = 0;

					// Document wins over WorkviewObject, which wins over Workspace. Only the first
					// one set is logged even when several are present. With none set, the entry
					// cannot be written and this throws.
					if (this.Document != null)
					{
						type = Meldanix.Localization.Strings.GetString("STR_RC_LOGDOCUMENT",
							ServerLogLocale);
						name = this.Document.Name;
						subNum = this.Document.ID;
					}
					else if (this.WorkviewObject != null)
					{
						type = Meldanix.Localization.Strings.GetString("STR_RC_LOGOBJECT",
							ServerLogLocale);
						name = this.WorkviewObject.rmobjectname;
						subNum = this.WorkviewObject.objectid;
					}
					else if (this.Workspace != null)
					{
						type = Meldanix.Localization.Strings.GetString("STR_RC_LOGWORKSPACE",
							ServerLogLocale);
						name = this.Workspace.Name;
						subNum = this.Workspace.ID;
					}
					else
					{
						throw new CollaborationInvalidStateException("Insufficient information to log event.");
					}

					// In each FormatWAbbrev call, arguments come in pairs: the value, then a flag.
					// The flag is true for names and subjects and false for type labels and IDs.
					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGVIEWEDTHREADS",
						ServerLogLocale),
						type, false,
						name, true,
						subNum, false);
					break;

				// [User] viewed the discussion thread '[Subject]' [ID: #]
				case EventType.ViewedPost:
					// Every case checks its required objects first, so a missing one raises a
					// CollaborationInvalidStateException that names the property rather than a
					// NullReferenceException.
					checkPost();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGVIEWEDPOST",
						ServerLogLocale),
						Post.Subject, true,
						Post.ID, false);
					break;

				// [User] attached document '[Document Name]' [ID: #] to the
				// discussion thread '[Subject]' [ID: #]
				case EventType.AttachedDocToPost:
					checkPost();
					checkDocument();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGATTACHEDDOC",
						ServerLogLocale),
						this.Document.NameLocalized, true,
						this.Document.ID, false,
						this.Post.Subject, true,
						this.Post.ID, false);
					break;

				// [User] posted to the [object | document | agenda item] '[Name]' [ID: #]
				// the discussion '[Subject]' [ID: #]
				case EventType.PostedToObject:
					checkPost();

					string type2 = string.Empty;
					string name2 = string.Empty;
					long subNum2 = 0;

					// Same precedence as for viewed threads, except an agenda item replaces the
					// workspace as the last fallback.
					if (this.Document != null)
					{
						type2 = Meldanix.Localization.Strings.GetString("STR_RC_LOGDOCUMENT",
							ServerLogLocale);
						name2 = this.Document.Name;
						subNum2 = this.Document.ID;
					}
					else if (this.WorkviewObject != null)
					{
						type2 = Meldanix.Localization.Strings.GetString("STR_RC_LOGOBJECT",
							ServerLogLocale);
						name2 = this.WorkviewObject.rmobjectname;
						subNum2 = this.WorkviewObject.objectid;
					}
					else if (this.AgendaManagementAgendaItem != null)
					{
						// This type label is a literal, not a localized string, so it appears
						// unchanged in every log locale.
						type2 = "agendaitem";
						name2 = this.AgendaManagementAgendaItem.agendatitle;
						subNum2 = this.AgendaManagementAgendaItem.agendaitemnum;
					}
					else
					{
						throw new CollaborationInvalidStateException("Insufficient information to log event.");
					}

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGPOSTEDTOOBJECT",
						ServerLogLocale),
						this.Post.Subject, true,
						this.Post.ID, false,
						type2, false,
						name2, true,
						subNum2, false);
					break;

				// [User] subscribed to notifications for the discussion thread
				// '[Subject]' [ID: #]
				case EventType.SubscribedNotifications:
					checkPost();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGSUBSCRIBEDNOTIFICATIONS",
						ServerLogLocale),
						this.Post.Subject, true,
						this.Post.ID, false);
					break;

				// [User] unsubscribed to notifications for the discussion thread
				// '[Subject]' [ID: #]
				case EventType.UnsubscribedNotifications:
					checkPost();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUNSUBSCRIBEDNOTIFICATIONS",
						ServerLogLocale),
						this.Post.Subject, true,
						this.Post.ID, false);
					break;

				// [User] created workspace '[Workspace Name]' [ID: #]
				case EventType.WorkspaceCreated:
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGWORKSPACECREATED",
						ServerLogLocale),
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] created workspace '[Workspace Name]' [ID: #] using
				// workspace template '[Template Name]' [ID: #]
				case EventType.WorkspaceCreatedWTemplate:
					checkWorkspace();
					checkTemplate();
					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGWORKSPACECREATEDWTEMPLATE",
						ServerLogLocale),
						this.Workspace.Name, true,
						this.Workspace.ID, false,
						this.Template.Name, true,
						this.Template.ID, false);
					break;

				// [User] activated workspace '[Workspace Name]' [ID: #]
				case EventType.WorkspaceActivated:
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGWORKSPACEACTIVATED",
						ServerLogLocale),
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] deactivated workspace '[Workspace Name]' [ID: #]
				case EventType.WorkspaceDeactivated:
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGWORKSPACEDEACTIVATED",
						ServerLogLocale),
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] opened workspace '[Workspace Name]' [ID: #]
				case EventType.WorkspaceOpened:
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGWORKSPACEOPENED",
						ServerLogLocale),
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] added the document '[Document Name]' [ID: #] to
				// workspace '[Workspace Name]'
				case EventType.DocumentAdded:
					checkDocument();
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGDOCADDEDTOWORKSPACE",
						ServerLogLocale),
						this.Document.Name, true,
						this.Document.ID, false,
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] removed document '[Document Name]' [ID: #] from
				// workspace '[Workspace Name]'
				case EventType.DocumentRemoved:
					checkDocument();
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGDOCREMOVEDFROMWORKSPACE",
						ServerLogLocale),
						this.Document.Name, true,
						this.Document.ID, false,
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] added the object '[Object Name]' [ID: #] to
				// workspace '[Workspace Name]'
				case EventType.WorkviewObjectAdded:
					checkWorkviewObject();
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGWVOBJADDEDTOWORKSPACE",
						ServerLogLocale),
						this.WorkviewObject.rmobjectname, true,
						this.WorkviewObject.objectid, false,
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] removed object '[Object Name]' [ID: #] from
				// workspace '[Workspace Name]'
				case EventType.WorkviewObjectRemoved:
					checkWorkviewObject();
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGWVOBJREMOVEDFROMWORKSPACE",
						ServerLogLocale),
						this.WorkviewObject.rmobjectname, true,
						this.WorkviewObject.objectid, false,
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] posted to the workspace '[Workspace Name]' [ID: #]
				// the discussion '[Subject]' [ID: #]
				case EventType.PostedToWorkspace:
					checkWorkspace();
					checkPost();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGPOSTEDTOWORKSPACE",
						ServerLogLocale),
						this.Post.Subject, true,
						this.Post.ID, false,
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] added user '[User Name]' [ID: #] to workspace '[Workspace Name]' [ID: #]
				case EventType.UserAddedToWorkspace:
					checkUser();
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUSERADDEDTOWORKSPACE",
						ServerLogLocale),
						this.User.Name, true,
						this.User.ID, false,
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] removed user '[User Name]' [ID: #] from workspace '[Workspace Name]' [ID: #]
				case EventType.UserRemovedFromWorkspace:
					checkUser();
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUSERREMOVEDFROMWORKSPACE",
						ServerLogLocale),
						this.User.Name, true,
						this.User.ID, false,
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] added user '[User Name]' [ID: #] to the discussion thread '[Subject]' [ID: #]
				case EventType.UserAddedToThread:
					checkUser();
					checkPost();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUSERADDEDTOTHREAD",
						ServerLogLocale),
						this.User.Name, true,
						this.User.ID, false,
						this.Post.Subject, true,
						this.Post.ID, false);
					break;

				// [User] removed user '[User Name]' [ID: #] to the discussion thread '[Subject]' [ID: #]
				case EventType.UserRemovedFromThread:
					checkUser();
					checkPost();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUSERREMOVEDFROMTHREAD",
						ServerLogLocale),
						this.User.Name, true,
						this.User.ID, false,
						this.Post.Subject, true,
						this.Post.ID, false);
					break;

				// [User] added user '[User Name]' [ID: #] to workspace template '[Template Name]' [ID: #]
				case EventType.UserAddedToTemplate:
					checkUser();
					checkTemplate();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUSERADDEDTOTEMPLATE",
						ServerLogLocale),
						this.User.Name, true,
						this.User.ID, false,
						this.Template.Name, true,
						this.Template.ID, false);
					break;

				// [User] removed user '[User Name]' [ID: #] from workspace template '[Template Name]' [ID: #]
				case EventType.UserRemovedFromTemplate:
					checkUser();
					checkTemplate();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUSERREMOVEDFROMTEMPLATE",
						ServerLogLocale),
						this.User.Name, true,
						this.User.ID, false,
						this.Template.Name, true,
						this.Template.ID, false);
					break;

				// [User] added user group '[User Group Name]' [ID: #] to the discussion thread '[Subject]' [ID: #]
				case EventType.UserGroupAddedToThread:
					checkUserGroup();
					checkPost();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUSERGROUPADDEDTOTHREAD",
						ServerLogLocale),
						this.UserGroup.Name, true,
						this.UserGroup.ID, false,
						this.Post.Subject, true,
						this.Post.ID, false);
					break;

				// [User] removed user group '[User Group Name]' [ID: #] from the discussion thread '[Subject]' [ID: #]
				case EventType.UserGroupRemovedFromThread:
					checkUserGroup();
					checkPost();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGUSERGROUPREMOVEDFROMTHREAD",
						ServerLogLocale),
						this.UserGroup.Name, true,
						this.UserGroup.ID, false,
						this.Post.Subject, true,
						this.Post.ID, false);
					break;

				// [User] created workspace template '[Template Name]' [ID: #]
				case EventType.TemplateCreated:
					checkTemplate();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGTEMPLATECREATED",
						ServerLogLocale),
						this.Template.Name, true,
						this.Template.ID, false);
					break;

				// [User] modified workspace template '[Template Name]' [ID: #] settings
				case EventType.TemplateSettingsChanged:
					checkTemplate();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGTEMPLATESETTINGSCHANGED",
						ServerLogLocale),
						this.Template.Name, true,
						this.Template.ID, false);
					break;

				// [User] modified the defaults of workspace template '[Template Name]' [ID: #]
				case EventType.TemplateDefaultsChanged:
					checkTemplate();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGTEMPLATEDEFAULTSCHANGED",
						ServerLogLocale),
						this.Template.Name, true,
						this.Template.ID, false);
					break;

				// [User] viewed attributes of workspace '[Workspace Name]' [ID: #]
				case EventType.AttributesViewed:
					checkWorkspace();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGATTRIBUTESVIEWED",
						ServerLogLocale),
						this.Workspace.Name, true,
						this.Workspace.ID, false);
					break;

				// [User] added attribute '[Attribute Name - Attribute Value]' 
				// to workspace '[Workspace Name]' [ID: #]
				case EventType.AttributesAdded:
					checkWorkspace();
					checkAttribute();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGATTRIBUTESADDED",
						ServerLogLocale),
						this.Workspace.Name, true,
						this.Workspace.ID, false,
						this.Attribute.Attribute.Name, true,
						this.Attribute.Value, true);
					break;

				// [User] removed attribute '[Attribute Name - Attribute Value]' 
				// from workspace '[Workspace Name]' [ID: #]
				case EventType.AttributesRemoved:
					checkWorkspace();
					checkAttribute();

					msg = FormatWAbbrev(
						Meldanix.Localization.Strings.GetString("STR_RC_LOGATTRIBUTESREMOVED",
						ServerLogLocale),
						this.Workspace.Name, true,
						this.Workspace.ID, false,
						this.Attribute.Attribute.Name, true,
						this.Attribute.Value, true);
					break;

				// [User] searched for workspaces with template '[Template Name]'
				// [ID: #] with active only = [x] with attributes [y]
				case EventType.SearchedWorkspaces:
					// With a template, the message carries its name, its ID and both flags.
					if (this.Template != null)
					{
						msg = FormatWAbbrev(
							Meldanix.Localization.Strings.GetString("STR_RC_LOGSEARCHWITHPARAMETERS",
							ServerLogLocale),
							Template.Name, true,
							Template.ID, false,
							(ActiveOnly) ? Meldanix.Localization.Strings.GetString("STR_RC_YES")
								: Meldanix.Localization.Strings.GetString("STR_RC_NO"), false,
							(WithAttributes) ? Meldanix.Localization.Strings.GetString("STR_RC_YES")
								: Meldanix.Localization.Strings.GetString("STR_RC_NO"), false);
					}
					else
					{
						// Without a template, the name and ID slots get a localized none marker
						// and "0", and the attributes slot gets the ad hoc search text instead of
						// yes or no.
						msg = FormatWAbbrev(
							Meldanix.Localization.Strings.GetString("STR_RC_LOGSEARCHWITHPARAMETERS",
							ServerLogLocale),
							Meldanix.Localization.Strings.GetString("STR_RC_WVC_NONE_ANGLE"), false,
							"0", false,
							(ActiveOnly) ? Meldanix.Localization.Strings.GetString("STR_RC_YES")
								: Meldanix.Localization.Strings.GetString("STR_RC_NO"), false,
							Meldanix.Localization.Strings.GetString("STR_RC_ADHOC_SEARCH"), false);
					}
					break;

				// Any event not listed above cannot be formatted, so saving an entry with such an
				// event throws.
				default:
					throw new CollaborationInvalidStateException("Invalid event type.");
			}

			return msg;
		}

        #region Checking Valid State

        /// <summary>
        /// Each check throws CollaborationInvalidStateException naming the unset property; the
        /// message pattern is never reached.
        /// </summary>
        private void checkWorkspace()
		{
			if (this.Workspace == null)
			{
				throw new CollaborationInvalidStateException("The 'Workspace' log property has not been set.");
			}
		}

		private void checkDocument()
		{
			if (this.Document == null)
			{
				throw new CollaborationInvalidStateException("The 'Document' log property has not been set.");
			}
		}

		private void checkPost()
		{
			if (this.Post == null)
			{
				throw new CollaborationInvalidStateException("The 'Post' log property has not been set.");
			}
		}

		private void checkTemplate()
		{
			if (this.Template == null)
			{
				throw new CollaborationInvalidStateException("The 'Template' log property has not been set.");
			}
		}

		private void checkWorkviewObject()
		{
			if (this.WorkviewObject == null)
			{
				throw new CollaborationInvalidStateException("The 'WorkviewObject' log property has not been set.");
			}
		}

		private void checkUser()
		{
			if (this.User == null)
			{
				throw new CollaborationInvalidStateException("The 'User' log property has not been set.");
			}
		}

		private void checkUserGroup()
		{
			if (this.UserGroup == null)
			{
				throw new CollaborationInvalidStateException("The 'UserGroup' log property has not been set.");
			}
		}

		private void checkAttribute()
		{
			if (this.Attribute == null)
			{
				throw new CollaborationInvalidStateException("The 'Attribute' log property has not been set.");
			}
		}

		#endregion Checking Valid State
	}
}
