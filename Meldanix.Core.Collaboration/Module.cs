#region Usings
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Core.Collaboration.Data;
using Meldanix.Logging;
using Meldanix.Core.Collaboration.KnowledgeTransfer;
using Microsoft.Extensions.Logging;
using DataAccess = Meldanix.Core.Collaboration.Data.DataAccess;

#endregion

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Collaboration engine object
    /// </summary>
    public class Module : Core.Module
    {
        /// <summary>
        /// Held for the life of the module; every data access, log entry and user lookup below
        /// reads the current user and data source from it, so most members fail if it is never set.
        /// </summary>
        private Session _session;
		/// <summary>
        /// Class constructor
        /// </summary>
		public Module ()
		{ }

        public Module(Session session)
        {
            Initialize(session);
        }

        
        /// <summary>
        /// Rejects null so that later calls fail here rather than deep inside a data access call.
        /// The thrown parameter name is "value", not "session".
        /// </summary>
        public override void Initialize(Session session)
        {
            if (session == null)
            {
                throw new ArgumentException("Session must be of Type Session, and cannot be null.", "value");
            }
            _session = session;
        }

        /// <summary>
        /// The getter throws while no session has been set, so a module built with the
        /// parameterless constructor must get Initialize or this setter called before use.
        /// Assigning null throws and keeps the previous session.
        /// </summary>
        public Session Session
        {
            get
            {
                if (_session == null)
                {
                    throw new ArgumentException("Session must be of Type Session, and cannot be null.", "value");
                }
                return _session;
            }
            set
            {
                if (value != null)
                {
                    _session = value;
                }
                else
                {
                    throw new ArgumentException("Session must be of Type Session, and cannot be null.", "value");
                }
            }
        }

        /// <summary>
        /// The returned object shares this module's current session; a session set on the module
        /// later is not passed to an object already created.
        /// </summary>
        public KnowledgeTransfer.KnowledgeTransfer GetKnowledgeTransfer()
        {
            return new KnowledgeTransfer.KnowledgeTransfer()
            {
                Session = _session,
                Module = this
            };
        }
        #region Public Methods

        /// <summary>
        /// Only a positive templateId loads a template; zero or a negative value creates a plain
        /// workspace with no inherited settings, users or folders. The workspace is inserted before
        /// users and folders are added, because both need its database ID.
        /// </summary>
        public Workspace CreateWorkspace(string name, string description, long templateId, bool bInheritUsers, string welcomeMsg)
		{
			Workspace wks = new Workspace();
			wks.Session = _session;
			wks.Name = name;

			wks.OwnerUserID = _session.User.ID;
			wks.CreationDate = DataSource.GetDataSourceTime(_session.DataSourceName);
			wks.TemplateID = templateId;
			wks.Description = description;
            wks.WelcomeMessage = welcomeMsg;

			// All notification and rights flags are copied from the template here, unlike
			// CreateWorkspaceFromTemplate, which copies only the groups picked in its options.
			if(templateId > 0)
			{
				WorkspaceTemplate tpl = GetWorkspaceTemplateById(templateId);
				wks.NotifyPost = tpl.NotifyPost;
				wks.NotifyDocument = tpl.NotifyDocument;
				wks.NotifyMembership = tpl.NotifyMembership;
				wks.AttachDocument = tpl.AttachDocument;
                wks.AttachAllDocuments = tpl.AttachAllDocuments;
				wks.HasAdministrationRights = tpl.HasAdministrationRights; 
				wks.HasFolderRights = tpl.HasFolderRights; 
				wks.HasAddDocumentRights = tpl.HasAddDocumentRights;
				wks.HasViewDocumentRights = tpl.HasViewDocumentRights;
				wks.HasRemoveDocumentRights = tpl.HasRemoveDocumentRights;
				wks.HasModifyDocumentRights = tpl.HasModifyDocumentRights;
				wks.HasAddObjectRights = tpl.HasAddObjectRights;
				wks.HasViewObjectRights = tpl.HasViewObjectRights;
				wks.HasRemoveObjectRights = tpl.HasRemoveObjectRights;
				wks.HasReadThreadRights = tpl.HasReadThreadRights;
				wks.HasReplyThreadRights = tpl.HasReplyThreadRights;
				wks.HasPostNewThreadRights = tpl.HasPostNewThreadRights;

				// save the workspace
				Insert(wks);

				// log creation of workspace
				Logger.LogWorkspaceCreatedFromTemplate(_session, wks, tpl);				
				
				// The owner is skipped in copyUsersFromTemplate and saved afterwards by saveOwner
				// with full rights, so a template entry for the owner never limits the owner's
				// rights.
				if (bInheritUsers)
				{
					// copy users from the template
					copyUsersFromTemplate(wks, tpl);
				}

				// copy template folders
				WorkspaceTemplateFolderList templateFolders = tpl.GetFolders(_session);
				// The full list is passed twice: once as the pool to search for children and once
				// as the level to walk. createFolderTree starts from the folders whose InFolderID
				// is 0.
				createFolderTree(wks, templateFolders, templateFolders, null);
			}
			else
			{

				// save the workspace
				Insert(wks);
				
				// log creation of workspace
				Logger.LogWorkspaceCreated(_session, wks);
			}

			// Save the owner of the workspace as a workspace user
			saveOwner(wks);


			// The owner row is added last, after any template users, so the owner is always a
			// member whether or not a template was used.
			return wks;
		}

		/// <summary>
		/// Gets the workspaces that the user has rights to view.
		/// </summary>
		/// <returns>A collection of workspaces</returns>
		public WorkspaceList GetWorkspaces()
		{
			return GetWorkspaces(true);
		}

        /// <summary>
        /// Returns only active workspaces; use the overload for all of them.
        /// </summary>
        public string GetWorkspacesAsXml()
        {
            return GetWorkspacesAsXml(true);
        }
        
		/// <summary>
		/// Create a new WorkspaceUser
		/// </summary>
		/// <param name="workspaceID">id of workspace</param>
		/// <param name="userID">id of user</param>
		/// <returns>WorkspaceUser object</returns>
		public WorkspaceUser CreateNewWorkspaceUser(long workspaceID, long userID)
		{
			// Only builds the object and stores nothing; the caller must pass it to
			// AddWorkspaceUser or similar to save it.
			return new WorkspaceUser {WorkspaceID = workspaceID, UserID = userID, Session = _session};
        }
        #endregion
        #region simplified methods

        /// <summary>
        /// Get a specified Workspace
        /// </summary>
        /// <param name="workspaceId">id of workspace</param>
        /// <returns>A Workspace object</returns>
        public Workspace GetWorkspaceById(long workspaceId)
        {
            DataAccess db = new DataAccess(_session);
            return db.GetWorkspaceById(workspaceId);
        }

        /// <summary>
        /// Get a specified Workspace Template
        /// </summary>
        /// <param name="templateId">id of the Workspace Template</param>
        /// <returns>A Workspace Template object</returns>
        public WorkspaceTemplate GetWorkspaceTemplateById(long templateId)
        {
            // Template lookups come from the per-data-source collection held by
            // CollaborationGlobals, not from a fresh query. This can return null for an unknown
            // ID, and callers here read properties from the result without checking.
            return CollaborationGlobals.GetWorkspaceTemplates(_session.DataSourceName).Find(templateId);
        }
       
		/// <summary>
		/// Returns a list of the existing Workspace Templates
		/// </summary>
		/// <returns>List of WorkspaceTemplates</returns>
        public WorkspaceTemplateList GetWorkspaceTemplates()
		{
            return CollaborationGlobals.GetWorkspaceTemplates(_session.DataSourceName);
		}

        /// <summary>
        /// Gets the thread count for the given document.  Any post not attached to any discussionthread
        /// will create a new thread grouping for themselves.
        /// </summary>
        /// <param name="docId">Id of the document</param>
        /// <returns>Discussion thread count</returns>
        public long GetDiscussionThreadCount(long docId)
        {
            // Thread IDs are counted once each, so a thread that shows up in more than one row
            // still counts as one. For example, rows with IDs 4, 4 and 9 give a count of 2.
            List<long> threadIdList = new List<long>();            
            DiscussionThreadList threadList;
            DataAccess connection = new DataAccess(_session);
            // When thread security is applied to the data source, the unfiltered query is used.
            if (GetThreadSecuritySettings())
             {
                threadList = connection.GetDiscussionThreadsNoSecurityApplied(PostObjectType.Document, docId);
              }
             else
             {
                threadList = connection.GetDiscussionThreads(PostObjectType.Document, docId);
             }

             // A linear Contains on a list makes this quadratic in the number of rows, which is
             // fine only while threads per document stay few.
             foreach (DiscussionThread thread in threadList)
             {
                if (!threadIdList.Contains(thread.ID))
                {
                    threadIdList.Add(thread.ID);
                }
                
             }

            return threadIdList.Count;
        }


        /// <summary>
        /// Gets the discussionthreads as XML for the given PostObjectType and ID.
        /// </summary>
        /// <returns>Discussion threads as XML</returns>
        public string GetDiscussionThreadsAsXML(PostObjectType objectType, long objectId)
        {
            DataAccess dataAccess = new DataAccess(_session);

            // get the raw data
            PostAttachmentList attachments = new PostAttachmentList();
            // Posts come back from all threads on the object; attachments are then gathered once
            // per distinct thread.
            PostList posts = dataAccess.GetAllPosts(objectType, objectId);

            // get the attachments on each thread
            Dictionary<long, bool> threadList = new Dictionary<long, bool>();
            for (int i = 0; i < posts.Count; i++)
            {
                Post post = posts[i];
                
                // The dictionary only records which threads are done, so a thread that appears in
                // many posts triggers one attachment query rather than one per post.
                if (!threadList.ContainsKey(post.PostThreadID))
                {
                    PostAttachmentList currentAttachments = dataAccess.GetPostAttachmentsForThread(post.PostThreadID);
                    for (int j = 0; j < currentAttachments.Count; j++)
                    {
                        attachments.Add(currentAttachments[j]);
                    }
                    threadList.Add(post.PostThreadID, true);
                }
            }

            // Posts and the merged attachments of all threads go into one XML document.
            return Utils.GetXMLRepresentation(posts, attachments, _session);
        }

		/// <summary>
        /// Get the id on a specified DiscussionThread as XML
		/// </summary>
		/// <param name="workspaceId">id of workspace</param>
		/// <param name="discussionThreadId">id of discussion thread</param>
		/// <returns>Xml representation of the thread</returns>
        public string GetDiscussionThreadsAsXML(long workspaceID, long discussionThreadId)
		{
            // Throws if the workspace ID is unknown, since the result is used without a null
            // check.
            return GetWorkspaceById(workspaceID).GetDiscussionThreadAsXML(discussionThreadId);
		}


		/// <summary>
		/// This will return the discussion thread as a c# Object
		/// </summary>
		/// <param name="discussionThreadID">ID of the discussion Thread you are looking for.</param>
		/// <returns>The discussion thread.</returns>
		public DiscussionThread GetDiscussionThreadByID(long discussionThreadId)
		{
			DataAccess db = new DataAccess(_session);

			// The thread needs the session attached before its own methods, such as GetUsers, are
			// called. A null result from the lookup would throw here.
			DiscussionThread dt = db.GetDiscussionThreadByID(discussionThreadId);
			dt.SessionObject = _session;

			return dt;
		}

        /// <summary>
        /// This will return the discussion thread Privileges depending if they are assigned to the thread as a  User/Group
        /// </summary>
        /// <param name="discussionThreadID">ID of the discussion Thread you are looking for.</param>
        /// <returns>The thread privileges: 1-read , 0-no read</returns>
        public DiscussionThreadPrivilege GetDiscussionThreadPrivileges(long discussionThreadId)
        {
            DataAccess db = new DataAccess(_session);

            // A null security list means the thread has no entries and is readable by everyone. An
            // empty but non-null list grants read to no one.
            PostSecurityList pslist = db.GetDiscussionThreadSecurity(discussionThreadId);

            if (pslist != null)
            {
                // A direct user entry grants read first; group entries are only checked when the
                // user is not listed by name.
                if (pslist.Find(p => (p.IsGroup == false && p.UserID == Session.User.ID)) != null)
                    return DiscussionThreadPrivilege.Read;
                else
                {
                    // The user's groups are loaded only when needed and only once, then matched
                    // against each group entry.
                    UserGroupList ug = Session.User.GetUserGroups();

                    foreach (PostSecurity ps in pslist)
                    {
                        if (ps.IsGroup && ug.ContainsID(ps.UserGroupID))
                            return DiscussionThreadPrivilege.Read;
                    }
                        return DiscussionThreadPrivilege.None;
                }
            }
            else
                return DiscussionThreadPrivilege.Read;
        }

		/// <summary>
        /// Find the name of an object based on its object type and id
		/// </summary>
		/// <param name="objectType">name of object type</param>
		/// <param name="objectID">id of object</param>
		/// <returns>A string with the name of the object</returns>
        public string GetDiscussionThreadObjectNameById(string objectType, long objectID)
		{						
			// Get the object name
			string objectDocName = string.Empty;

			DataAccess db = new DataAccess(_session);			

			// Enum.Parse is case-sensitive here and throws on a name that is not a PostObjectType
			// member. DiscussionGroup and any other member with no case return an empty string.
			switch ((PostObjectType)Enum.Parse(typeof(PostObjectType), objectType))
			{				
				case PostObjectType.Document:
					Document document = Document.FromID(_session, objectID);
					if (document == null)
					{
						throw new CollaborationInvalidStateException("Failed to get document by id.");
					}
					objectDocName = document.NameLocalized;
					break;

				case PostObjectType.WorkviewObject:
					FenteLor.rmobject workViewObject = db.GetWorkviewObjectData(objectID);
					if(workViewObject == null)
					{
						throw new CollaborationInvalidStateException("Failed to get WorkView Object by id.");
					}
					objectDocName = workViewObject.rmobjectname;
					break;

				case PostObjectType.AgendaManagerAgendaItem:
					amagendaitem agendaItem = db.GetAgendaItem(objectID);
					if(agendaItem == null)
					{
						throw new CollaborationInvalidStateException("Failed to get Agenda Manager Agenda Item by id.");
					}
					objectDocName = agendaItem.agendatitle;
					break;

				case PostObjectType.DiscussionGroup:
					break;
			}

			return objectDocName;
		}
        #endregion

        #region Thread/Post Operations

        /// <summary>
        /// Create a new thread without a workspace.
        /// </summary>
        /// <param name="subject">discussion thread subject</param>
        /// <param name="text">post text</param>
        /// <param name="objectType">post object type</param>
        /// <param name="objectId">post object identification number</param>
        /// <returns>a DiscussionThread</returns>
        public DiscussionThread CreateNewThread(string subject, string text, PostObjectType objectType, long objectID)
        {
            // Returns null when the object is missing, when the user lacks View rights on a
            // document, or when the type is none of the three below; no thread is created in those
            // cases.
            DiscussionThread dt = null;

            // make sure the object exists before placing the thread
            DataAccess db = new DataAccess(_session);
            // The object is looked up before the thread is created, so no orphan thread is stored
            // for an object that does not exist.
            if (objectType == PostObjectType.Document)
            {
                Document doc = Document.FromID(_session, objectID);
                // For documents the user also needs View rights on the document type. The other
                // object types only check that the object exists.
                if (doc != null && User.GetDocumentTypePrivileges(_session, DocumentPrivilege.View, doc))
                {
                    dt = createObjThread(subject, text, objectType, objectID);
                    db.NotifyNewPostOnDocument(dt, doc);
                    Logger.LogNewPost(_session, dt, doc);
                }
            }
            else if (objectType == PostObjectType.WorkviewObject)
            {
                rmobject workviewObject = db.GetWorkviewObjectData(objectID);
                if (workviewObject != null)
                {
                    dt = createObjThread(subject, text, objectType, objectID);
                    db.NotifyNewPostOnWVObject(dt, workviewObject);
                    Logger.LogNewPost(_session, dt, workviewObject);
                }
            }
            else if (objectType == PostObjectType.AgendaManagerAgendaItem)
            {
                amagendaitem palAgendaItem = db.GetAgendaItem(objectID);
                if (palAgendaItem != null)
                {
                    dt = createObjThread(subject, text, objectType, objectID);
                    db.NotifyNewPostOnAgendaItem(dt, palAgendaItem);
                    Logger.LogNewPost(_session, dt, palAgendaItem);
                }
            }
            return dt;
        }

        /// <summary>
        /// The thread row and its PostObject link are two separate inserts. If the second fails,
        /// the thread is left with no linked object.
        /// </summary>
        private DiscussionThread createObjThread(string subject, string text, PostObjectType objectType, long objectID)
        {
            DataAccess db = new DataAccess(_session);
            DiscussionThread dt = db.CreateNewThread(subject, text);

            //Post Object
            PostObject postObject = new Meldanix.Core.Collaboration.Data.PostObject();
            // The link uses the ID given to the thread by CreateNewThread, so this insert must
            // come after the thread is created.
            postObject.PostThreadID = dt.ID;
            postObject.ObjectType = objectType;
            postObject.ObjectID = objectID;
            db.Insert(postObject);
            return dt;
        }

        /// <summary>
        /// Create a new thread.
        /// </summary>
        /// <param name="subject">discussion thread subject</param>
        /// <param name="text">post text</param>
        /// <param name="workspaceID">id of workspace</param>
        /// <returns>a DiscussionThread</returns>
        public DiscussionThread CreateNewThread(string subject, string text, long workspaceID)
        {
            // Like the reply overloads that take a workspace, the overload called below checks
            // that the workspace is active and that the user may post new threads.
            Workspace workspace = GetWorkspaceById(workspaceID);
            return CreateNewThread(subject, text, workspace);
        }

        /// <summary>
        /// Create a new thread.
        /// </summary>
        /// <param name="subject">post subject</param>
        /// <param name="text">post text</param>
        /// <param name="workspace">workspace worspace</param>
        /// <returns>a DiscussionThread</returns>
        public DiscussionThread CreateNewThread(string subject, string text, Workspace workspace)
        {
            // check if the wks is active
            if (workspace == null || !workspace.Active)
            {
                throw new CollaborationWorkspaceClosedException("Workspace does not exist or is inactive.");
            }
            if (!Utils.CheckThreadRights(_session.User, workspace, ThreadRights.PostNew))
            {
                throw new CollaborationInsufficientRightsException("User does not have Post New Thread rights.");
            }

            // create the post in the thread           
            DataAccess db = new DataAccess(_session);
            // No one is notified here; callers that want notices call NotifyNewThread separately.
            DiscussionThread dt = db.CreateNewThread(subject, text);

            // add the thread to the workspace
            WorkspaceItem newItem = new Meldanix.Core.Collaboration.Data.WorkspaceItem();
            newItem.DiscussionID = dt.ID;
            newItem.Type = WorkspaceItemType.Thread;
            newItem.WorkspaceID = workspace.ID;
            newItem.UserAdded = _session.User.ID;
            newItem.DateAdded = DataSource.GetDataSourceTime(_session.DataSourceName);
            workspace.AddItem(newItem);

            // log new thread
            Logger.LogNewPost(_session, dt, workspace);

            return dt;
        }

        /// <summary>
        /// Notifies users in specified workspace that a new thread has been posted
        /// </summary>
        /// <param name="documentID">if this thread is on a document, the id of document</param>
        public void NotifyNewThread(DiscussionThread thread, Workspace workspace, long documentID = -1)
        {
            DataAccess db = new DataAccess(_session);
            db.NotifyNewPost(thread, workspace, documentID);
        }

        /// <summary>
        /// Used to reply to a post in a thread without a workspace.
        /// </summary>
        /// <param name="postId">id of post</param>
        /// <param name="subject">post subject</param>
        /// <param name="text">post text</param>
        /// <param name="objectType">post object type</param>
        /// <param name="objectId">post object identification number</param>
        /// <returns>a Post in the thread</returns>
        public Post ReplyToPost(long postId, string subject, string text, PostObjectType objectType, long objectID)
        {
            // A null notify keeps the thread's stored Notify value.
            return ReplyToPost(postId, subject, text, null, objectType, objectID);
        }

        /// <summary>
        /// Returns null when the object is missing or document View rights fail. An unknown object
        /// type still stores the reply, but with no notify and no log entry.
        /// </summary>
        public Post ReplyToPost(long postId, string subject, string text, bool? notify, PostObjectType objectType, long objectID)
        {
            Post post = null;

            // make sure the object exists before placing the thread
            DataAccess db = new DataAccess(_session);
            if (objectType == PostObjectType.Document)
            {
                Document doc = Document.FromID(_session, objectID);
                if (doc != null && User.GetDocumentTypePrivileges(_session, DocumentPrivilege.View, doc))
                {
                    post = db.ReplyToPost(postId, subject, text);
                    // Some callers may change the post replied to.
                    // Overriding the notify value (to support the deprecated behavior) should not appear to be changing the post's notify setting.
                    if (notify != null)
                    {
                        // Only the in-memory thread on the returned post is changed, and only for
                        // the notices sent just below.
                        post.Thread.Notify = (bool)notify;
                    }
                    db.NotifyNewPostOnDocument(post, doc);
                    Logger.LogNewPost(_session, post, doc);
                }
            }
            else if (objectType == PostObjectType.WorkviewObject)
            {
                rmobject workviewObject = db.GetWorkviewObjectData(objectID);
                if (workviewObject != null)
                {
                    post = db.ReplyToPost(postId, subject, text);
                    // Some callers may change the post replied to.
                    // Overriding the notify value (to support the deprecated behavior) should not appear to be changing the post's notify setting.
                    if (notify != null)
                    {
                        post.Thread.Notify = (bool)notify;
                    }
                    db.NotifyNewPostOnWVObject(post, workviewObject);
                    Logger.LogNewPost(_session, post, workviewObject);
                }
            }
            else if (objectType == PostObjectType.AgendaManagerAgendaItem)
            {
                amagendaitem palAgendaItem = db.GetAgendaItem(objectID);
                if (palAgendaItem != null)
                {
                    post = db.ReplyToPost(postId, subject, text);
                    // Some callers may change the post replied to.
                    // Overriding the notify value (to support the deprecated behavior) should not appear to be changing the post's notify setting.
                    if (notify != null)
                    {
                        post.Thread.Notify = (bool)notify;
                    }
                    db.NotifyNewPostOnAgendaItem(post, palAgendaItem);
                    Logger.LogNewPost(_session, post, palAgendaItem);
                }
            }
            else
            {
                // This branch sends no notices and writes no log entry.
                post = db.ReplyToPost(postId, subject, text);
            }

            return post;
        }

		/// <summary>
		/// Used to reply to a post in a thread.
		/// </summary>
		/// <param name="postId">id of post</param>
		/// <param name="subject">post subject</param>
		/// <param name="text">post text</param>
		/// <param name="workspaceID">id of workspace</param>
		public Post ReplyToPost(long postId, string subject, string text, long workspaceID)
		{
			Workspace workspace = GetWorkspaceById(workspaceID);
			// Passes false, so replies made through this overload never send notices, whatever the
			// thread's own setting is.
			return ReplyToPost(postId, subject, text, false, workspace);
		}

        /// <summary>
        /// Used to reply to a post in a thread.
        /// </summary>
        /// <param name="postId">id of post</param>
        /// <param name="subject">post subject</param>
        /// <param name="text">post text</param>
        /// /// <param name="notify">Whether or not to notify. Note that setting this overrides the thread notify setting.</param>
        /// <param name="workspaceID">id of workspace</param>
        public Post ReplyToPost(long postId, string subject, string text, bool notify, long workspaceID)
        {
            Workspace workspace = GetWorkspaceById(workspaceID);
            return ReplyToPost(postId, subject, text, notify, workspace);
        }

		/// <summary>
		/// Used to reply to a post in a thread.
		/// </summary>
		/// <param name="postId">id of post</param>
		/// <param name="subject">post subject</param>
		/// <param name="text">post text</param>
		/// <param name="workspace">workspace worspace</param>
		public Post ReplyToPost(long postId, string subject, string text, Workspace workspace)
		{
			// Passes false, so replies made through this overload never send notices.
			return ReplyToPost(postId, subject, text, false, workspace);
		}

        /// <summary>
        /// Used to reply to a post in a thread.
        /// </summary>
        /// <param name="postId">id of post</param>
        /// <param name="subject">post subject</param>
        /// <param name="text">post text</param>
        /// /// <param name="notify">Whether or not to notify. Note that setting this overrides the thread notify setting.</param>
        /// <param name="workspace">workspace worspace</param>
        public Post ReplyToPost(long postId, string subject, string text, bool notify, Workspace workspace)
        {
            // Throws instead of returning null when the workspace is missing or inactive, or when
            // the user lacks Reply rights.
            Post post = null;

            // check if the wks is active
            if (workspace != null && workspace.Active)
            {
                if (Utils.CheckThreadRights(_session.User, workspace, ThreadRights.Reply))
                {
                    // add the reply the post
                    DataAccess db = new DataAccess(_session);
                    post = db.ReplyToPost(postId, subject, text);
                    // The notify value always replaces the thread setting for this reply, so the
                    // false passed by the shorter overloads turns notices off.
                    post.Thread.Notify = notify;

                    // notify users
                    db.NotifyNewPost(post, workspace, -1);

                    // log new post
                    Logger.LogNewPost(_session, post, workspace);
                }
                else
                {
                    throw new CollaborationInsufficientRightsException("User does not have Reply rights.");
                }
            }
            else
            {
                throw new CollaborationWorkspaceClosedException("Workspace does not exist or is inactive.");
            }

            return post;
        }

		/// <summary>
		/// Attaches an object to a post
		/// </summary>
		/// <param name="postId">Id of the post</param>
		/// <param name="attachType">Attachment type</param>
		/// <param name="objectId">Id of the object attached</param>
        public PostAttachment AttachToPost(long postId, AttachmentType attachType, long objectId)
		{
			DataAccess db = new DataAccess(_session);
			// Neither the post nor the object is checked for rights here; that is left to
			// DataAccess.
			return db.AttachToPost(postId, attachType, objectId);
		}

		/// <summary>
		/// Set a post as viewed by the user
		/// </summary>
		/// <param name="post">post</param>
		public void MarkPostAsViewed(Post post)
		{
			DataAccess db = new DataAccess(_session);
			db.MarkPostAsViewd(post);
		}

        public bool UpdateUsersAndGroups(long discussionThreadId, long[] userIds, long[] userGroupIds, long workspaceID, bool notify)
        {
            Workspace workspace = GetWorkspaceById(workspaceID);
            DiscussionThread discussionThread = GetDiscussionThreadByID(discussionThreadId);
            // The loaded workspace is passed on without a null check.
            return discussionThread.UpdateUsersAndGroups(userIds, userGroupIds, workspace, notify);
        }

		/// <summary>
        /// Get a specified workspace user
		/// </summary>
		/// <param name="workspaceId">id of workspace</param>
		/// <returns>A WorkspaceUser</returns>
        public WorkspaceUser GetWorkspaceUser(long workspaceID)
		{
			// Returns null when the current user is not a member of the workspace.
			return GetWorkspaceUser(workspaceID, _session.User.ID);
		}

		/// <summary>
		/// Logs a viewed event for the given object.
		/// </summary>
		/// <param name="id">Id of the object</param>
		/// <param name="type">type of the object</param>
		/// <param name="action">"OpenedWorkspace" or "ViewedThreads"</param>
		public void LogViewedThreads(long id, LogType type, string action)
		{
			// Any action other than "OpenedWorkspace" is logged as a view of threads; the
			// comparison is exact and case-sensitive. Types not listed below are ignored with no
			// log entry.
			if (type == LogType.Workspace)
			{
				Workspace wks = GetWorkspaceById(id);

				if (action.Equals("OpenedWorkspace"))
				{
					Logger.LogWorkspaceOpened(_session, wks);
				}
				else
				{
					Logger.LogViewedThreads(_session, wks);
				}
			}
            else if (type == LogType.WorkviewObject)
            {
                DataAccess db = new DataAccess(_session);

                // A null object from the lookup is passed straight to the logger.
                Logger.LogViewedThreads(_session, db.GetWorkviewObjectData(id));
            }
            else if (type == LogType.Document)
            {
                Logger.LogViewedThreads(_session, Document.FromID(_session, id));
            }
            else if (type == LogType.Post)
            {
                Logger.LogViewedPost(_session, GetPost(id));
            }
            else if (type == LogType.Attributes)
            {

                Logger.LogAttributesViewed(_session, GetWorkspaceById(id));
            }
        }

        /// <summary>
        /// Gets if the current user has View Document privilege for a document type
        /// </summary>
        /// <param name="documentId"></param>
        /// <returns>the view privilege for the document</returns>
        public bool GetDocumentViewPrivilege(long documentId)
        {
            Document doc = Document.FromID(_session, documentId);
            // Throws if the document does not exist, because the result of FromID is not checked.
            return User.GetDocumentTypePrivileges(_session, DocumentPrivilege.View, doc.DocumentType.ID);
        }

        /// <summary>
		/// Gets the workspaces that the user has rights to view.
		/// </summary>
		/// <param name="onlyActive">if only active workspaces</param>
		/// <returns>A collection of workspaces</returns>
        public WorkspaceList GetWorkspaces(bool onlyActive)
		{
            DataAccess db = new DataAccess(_session);
            return db.GetWorkspaces(onlyActive);
        }
                
        /// <summary>
		/// Gets a post from the database.
		/// </summary>
		/// <param name="postId">Id of the post</param>
		/// <returns>A post</returns>
        public Post GetPost(long postId)
        {
            DataAccess db = new DataAccess(_session);
            return db.GetPost(postId);		
        }
        	
		/// <summary>
		/// Create a new workspace from a template.
		/// </summary>
		/// <param name="templateID">the template id</param>
		/// <param name="options">an array of options. only stated options are inherted from the template</param>
		/// <param name="docID">the document where template came from</param>
		/// <param name="addDoc">if the workspace should be created with the document</param>
		/// <returns>the workspace that was created on success</returns>
		public Workspace CreateWorkspaceFromTemplate(long templateID, WorkspaceInheritanceOptions options, long docID, bool addDoc)
		{
			// get the document
			Document doc = null;
			if (docID != 0)
			{
				doc = Document.FromID(_session, docID);
			}
			// create the workspace			
			Workspace wks = new Workspace();
			wks.Session = _session;
			if (doc != null)
			{
				wks.Name = "Discussion of: " + doc.Name;
			}
			else
			{
				// Without a document the name keeps its trailing colon and space with nothing
				// after them.
				wks.Name= "Discussion: ";
			}
			
			wks.OwnerUserID = _session.User.ID;
			wks.CreationDate = DataSource.GetDataSourceTime(_session.DataSourceName);
			wks.TemplateID = templateID;
			wks.Description= "Workspace automatically created by Workflow";
			wks.WelcomeMessage = string.Empty;

			// With no template every inherited flag keeps its default and the options are ignored.
			if(templateID > 0)
			{
				WorkspaceTemplate tpl = GetWorkspaceTemplateById(templateID);	
				// Each bit picks a group of settings to take from the template; groups whose bit
				// is clear keep the new workspace's defaults.
				if (Convert.ToInt64(options & WorkspaceInheritanceOptions.InheritNotificationOptions) > 0)
				{
					wks.NotifyPost = tpl.NotifyPost;
					wks.NotifyDocument = tpl.NotifyDocument;
					wks.NotifyMembership = tpl.NotifyMembership;
					wks.AttachDocument = tpl.AttachDocument;
                    wks.AttachAllDocuments = tpl.AttachAllDocuments;
				}				
				if (Convert.ToInt64(options & WorkspaceInheritanceOptions.InheritAdministrationRights) > 0)
				{
					wks.HasAdministrationRights = tpl.HasAdministrationRights; 
				}				
				if (Convert.ToInt64(options & WorkspaceInheritanceOptions.InheritDocumentRights) > 0)
				{
					wks.HasAddDocumentRights = tpl.HasAddDocumentRights;
					wks.HasViewDocumentRights = tpl.HasViewDocumentRights;
					wks.HasRemoveDocumentRights = tpl.HasRemoveDocumentRights;
					wks.HasModifyDocumentRights = tpl.HasModifyDocumentRights;
				}				
				if (Convert.ToInt64(options & WorkspaceInheritanceOptions.InheritWorkviewRights) > 0)
				{
					wks.HasAddObjectRights = tpl.HasAddObjectRights;
					wks.HasViewObjectRights = tpl.HasViewObjectRights;
					wks.HasRemoveObjectRights = tpl.HasRemoveObjectRights;
				}				
				if (Convert.ToInt64(options & WorkspaceInheritanceOptions.InheritThreadRights) > 0)
				{
					wks.HasReadThreadRights = tpl.HasReadThreadRights;
					wks.HasReplyThreadRights = tpl.HasReplyThreadRights;
					wks.HasPostNewThreadRights = tpl.HasPostNewThreadRights;
				}
				// Folder rights are copied whatever the options say.
				wks.HasFolderRights = tpl.HasFolderRights; 
				
				// save the workspace
				Insert(wks);

				// log creation of workspace
				Logger.LogWorkspaceCreatedFromTemplate(_session, wks, tpl);				
				
				// Inherit the users from the template
				if (Meldanix.Common.OnBaseUtility.ConvertToInt32(options & WorkspaceInheritanceOptions.InheritUsers) > 0)
				{
					// copy users from the template
					copyUsersFromTemplate(wks, tpl);				
				}
				// Copy template folders
				WorkspaceTemplateFolderList templateFolders = tpl.GetFolders(_session);
				createFolderTree(wks, templateFolders, templateFolders, null);
			}
			else
			{

				// save the workspace
				Insert(wks);
				
				// log creation of workspace
				Logger.LogWorkspaceCreated(_session, wks);
			}

			// Save the owner of the workspace as a workspace user
			saveOwner(wks);

			// check if we need to add the document
			if ((doc != null) & addDoc)
			{
				// The document is added after the owner is saved, so the workspace already has an
				// administrator when this runs.
				wks.AddDocument(doc);
			}

			return wks;
		}

        /// <summary>
        /// Create a new workspace
        /// </summary>
        /// <param name="name">required</param>
        /// <param name="description">required</param>
        /// <returns>A new workspace</returns>
        public Workspace CreateWorkspace(string name, string description)
        {
            // Passing 0 as the template ID takes the path with no template.
            return CreateWorkspace(name, description, 0, false, string.Empty);
        }

        /// <summary>
        /// Groups workspaces under one CollaborationTemplate element per template ID. The ad hoc
        /// group, with ID 0 or less, gets a localized name.
        /// </summary>
        public string GetWorkspacesAsXml(bool onlyActive)
        {
            DataAccess db = new DataAccess(_session);
            WorkspaceList wkList = db.GetWorkspacesWithUsers(onlyActive);

            XmlDocument doc = new XmlDocument();
            // The declaration node is created but never appended, so the returned XML has no
            // declaration.
            doc.CreateXmlDeclaration("1.0", "UTF-8", "yes");

            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "CollaborationWorkspaces", doc.NamespaceURI);
            doc.AppendChild(rootNode);
            XmlNode root = doc.FirstChild;

            XmlNode templateNode = null;
            Workspace wks = null;
            for (int i = 0; i < wkList.Count; i++)
            {
                wks = wkList[i];
                // The template element is searched again for every workspace, giving cost in
                // proportion to workspaces times templates.
                XmlNodeList templateNodeList = doc.GetElementsByTagName("CollaborationTemplate");

                templateNode = null;

                for (int j = 0; j < templateNodeList.Count; j++)
                {
                    XmlElement templateEl = (XmlElement)templateNodeList.Item(j);

                    if (templateEl.Attributes.Count > 0)
                        if (templateEl.Attributes["ID"].Value == wks.TemplateID.ToString())
                        {
                            templateNode = templateEl;
                            break;
                        }
                }

                if (templateNode == null)
                {
                    XmlNode newNode = doc.CreateNode(XmlNodeType.Element, "CollaborationTemplate", doc.NamespaceURI);

                    XmlAttribute attID = doc.CreateAttribute("ID");
                    attID.Value = wks.TemplateID.ToString();
                    newNode.Attributes.Append(attID);

                    XmlAttribute attTitle = doc.CreateAttribute("NAME");
                    if (wks.TemplateID > 0)
                    {
                        // Throws if the template no longer exists, since Find's result is used
                        // directly.
                        attTitle.Value = this.GetWorkspaceTemplateById(wks.TemplateID).Name;
                    }
                    else
                    {
                        attTitle.Value = Strings.GetString("STR_RC_ADHOCMEETINGTEMPLATE");
                    }

                    newNode.Attributes.Append(attTitle);


                    root.AppendChild(newNode);

                    templateNode = newNode;
                }

                XmlNode workspaceNode = doc.CreateNode(XmlNodeType.Element, "Workspace", doc.NamespaceURI);

                XmlElement id = doc.CreateElement("WKSID");
                XmlNode idCDATA = doc.CreateNode(XmlNodeType.CDATA, "WKSID", doc.NamespaceURI);
                idCDATA.Value = wks.ID.ToString();
                id.AppendChild(idCDATA);
                workspaceNode.AppendChild(id);

                XmlElement name = doc.CreateElement("WKSName");
                XmlNode nameCDATA = doc.CreateNode(XmlNodeType.CDATA, "WKSName", doc.NamespaceURI);
                nameCDATA.Value = wks.Name;
                name.AppendChild(nameCDATA);
                workspaceNode.AppendChild(name);


                XmlElement field4 = doc.CreateElement("WKSDescription");
                XmlNode field4CDATA = doc.CreateNode(XmlNodeType.CDATA, "WKSDescription", doc.NamespaceURI);
                field4CDATA.Value = wks.Description;
                field4.AppendChild(field4CDATA);
                workspaceNode.AppendChild(field4);

                XmlElement createdOn = doc.CreateElement("CreatedOn");
                XmlNode createdOnCDATA = doc.CreateNode(XmlNodeType.CDATA, "CreatedOn", doc.NamespaceURI);
                // The date is formatted in the current thread's culture, so the text differs
                // between locales.
                createdOnCDATA.Value = wks.CreationDate.ToShortDateString();
                createdOn.AppendChild(createdOnCDATA);
                workspaceNode.AppendChild(createdOn);

                XmlElement ownerName = doc.CreateElement("OwnerName");
                // The user cache is fetched again for each workspace; owners are found among all
                // cached users, but members only among the active ones.
                CachedUserInfoProvider cachedUsers = UserInfoList.GetCachedUserInfo(_session.DataSourceName);
                UserInfoList users = cachedUsers.ActiveUsers;
                XmlNode idOwnerCDATA = doc.CreateNode(XmlNodeType.CDATA, "OwnerName", doc.NamespaceURI);
                // Throws if the owner is not in the cache.
                idOwnerCDATA.Value = cachedUsers.Find(wks.OwnerUserID).DisplayName;
                ownerName.AppendChild(idOwnerCDATA);
                workspaceNode.AppendChild(ownerName);


                WorkspaceUserList userList = wks.Users;
                // The capacity is a guess of about 15 characters per member, to cut down on
                // reallocations.
                StringBuilder usersFullName = new StringBuilder((userList.Count * 15));

                for (int j = 0; j < userList.Count; j++)
                {
                    WorkspaceUser wufs = userList[j];
                    UserInfo ui = users.Find(wufs.UserID);

                    if (null != ui)
                    {
                        usersFullName.Append(ui.DisplayName);
                        // The format is DisplayName?Email# for each member, with a trailing #. For
                        // example, two members give "A?a@x#B?b@y#". Members missing from the
                        // active user list are left out.
                        usersFullName.Append("?");
                        usersFullName.Append(ui.EmailAddress);
                        usersFullName.Append("#");
                    }
                }
                XmlElement usersNode = doc.CreateElement("Users");
                XmlNode usersNameCDATA = doc.CreateNode(XmlNodeType.CDATA, "Users", doc.NamespaceURI);
                usersNameCDATA.Value = usersFullName.ToString();
                usersNode.AppendChild(usersNameCDATA);
                workspaceNode.AppendChild(usersNode);

                templateNode.AppendChild(workspaceNode);
            }

            return doc.OuterXml;
        }

        #region GetPostListByDiscussionId
        /// <summary>
        /// Get the list of posts for a discussion thread
        /// </summary>
        /// <param name="discussionThreadId">id of discussion thread</param>
        /// <returns>A post collection</returns>
        public PostList GetAllPostsByDiscussionId(long workspaceId, long discussionThreadId)
        {
            DataAccess db = new DataAccess(_session);
            return db.GetAllPostsForWorkspace(workspaceId, discussionThreadId);
        }
        #endregion
        #region GetPostAttachmentsForThread
        /// <summary>
        /// Gets all post attachments for a post thread
        /// </summary>
        /// <param name="workspace">worksapce</param>
        /// <param name="postThreadId">ID of the post thread</param>
        /// <returns>A post attachemnt collection</returns>
        public PostAttachmentList GetPostAttachmentsForThread(Workspace workspace, long postThreadId)
        {
            DataAccess db = new DataAccess(_session);
            return db.GetPostAttachmentsForThread(workspace, postThreadId);
        }

        /// <summary>
        /// Gets all post attachments for a post thread
        /// </summary>
        /// <param name="postThreadId">ID of the post thread</param>
        /// <returns>A post attachemnt collection</returns>
        public PostAttachmentList GetPostAttachmentsForThread(long postThreadId)
        {
            DataAccess db = new DataAccess(_session);
            return db.GetPostAttachmentsForThread(postThreadId);

        }
        #endregion
        #region RemoveThreadSecurity
        /// <summary>
        /// Remove Thread Security
        /// </summary>
        /// <param name="threadid">Discussion Thread Id</param>/// 
       public void RemoveThreadSecurity(long threadid)
        {
           DataAccess db = new DataAccess(_session);
           DiscussionThread CurrentThread = db.GetDiscussionThreadByID(threadid);
           // The UseSecurity setter saves the change itself.
           CurrentThread.UseSecurity = false;
        }
        #endregion

        #region Methods for other OnBase modules

        /// <summary>
        /// Get the document with the given ID
        /// </summary>
        /// <param name="docId">ID</param>
		/// <returns>the requested document</returns>
        private Document GetDocument(long docId)
        {
            return Document.FromID(_session, docId);
        }

        /// <summary>
        /// Get the document name of a specified ID.
        /// </summary>
        /// <param name="docId">id of document</param>
        /// <returns>A string of the document name</returns>
        public string GetDocumentName(long docId)
        {
            Document doc = GetDocument(docId);

            // A missing document gives an empty name instead of an exception.
            if (doc == null)
            {
                return string.Empty;
            }
            return doc.NameLocalized;
        }

        #endregion

        /// <summary>
        /// Gets the discussion threads for PostObjectType and id passed
        /// </summary>
        /// <returns>Discussion threads</returns>
        public DiscussionThreadList GetDiscussionThreads(PostObjectType objectType, long objectID)
        {
            DataAccess connection = new DataAccess(_session);
            // The unfiltered query is used either when security is applied to the data source or
            // when the session overrides the Read privilege.
            if (Utils.GetThreadSecuritySettings(_session) || Session.Security.IsDiscussionThreadPrivilegeOverridden(DiscussionThreadPrivilege.Read))
            {
                return connection.GetDiscussionThreadsNoSecurityApplied(objectType, objectID);
            }
            else
            {
                return connection.GetDiscussionThreads(objectType, objectID);
            }
        }           

        /// <summary>
        /// Get the list of posts for an object
        /// </summary>
        /// <param name="objectType">post object type</param>
        /// <param name="objectID">post object identification number</param>
        /// <returns>A post collection</returns>
        public PostList GetAllPosts(PostObjectType objectType, long objectID)
        {
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetAllPosts(objectType, objectID);
        }

        public void AddItemToWorkspace(long workspaceID, WorkspaceItemType objectType, long objectId)
        {
            GetWorkspaceById(workspaceID).AddItem(objectType, objectId);
        }

        /// <summary>
        /// Removes an item from the workspace
        /// </summary>
        /// <param name="workspaceId">id of workspace</param>
        /// <param name="objectType">the item type</param>
        /// <param name="objectID">if a document - docId, if a discussion or post - the discussion thread id</param>
        public void RemoveWorkspaceItem(long workspaceID, WorkspaceItemType objectType, long objectId)
        {
            GetWorkspaceById(workspaceID).RemoveItem(objectType, objectId);
        }

        /// <summary>
        /// Get the attributes of a specified Workspace Template
        /// </summary>
        /// <param name="templateID">id of template</param>
        /// <returns>A list of attributes</returns>
        public WorkspaceAttributeList GetWorkspaceTemplateAttributes(long templateID)
        {
            return GetWorkspaceTemplateById(templateID).GetAttributes(_session);
        }

        /// <summary>
        /// Remove a workspace user
        /// </summary>
        /// <param name="workspaceID">id of workspace</param>
        /// <param name="userID">id of workspace user to remove</param>
        public void RemoveWorkspaceUser(long workspaceID, long userID)
        {
            Workspace workspace = GetWorkspaceById(workspaceID);
            // A null result is passed to RemoveUser when the user is not a member.
            WorkspaceUser wu = GetWorkspaceUser(workspace.ID, userID);
            workspace.RemoveUser(wu);
        }

        /// <summary>
        /// Get the workspace user
        /// </summary>
        /// <param name="workspaceID">ID of the workspace</param>
        /// <param name="userID">ID of the user</param>
        /// <returns>Workspace user</returns>
        public WorkspaceUser GetWorkspaceUser(long workspaceID, long userID)
        {
            Workspace wks = GetWorkspaceById(workspaceID);
            // Returns null for a non-member. Otherwise the session is attached so that the
            // returned user can save itself.
            WorkspaceUser workspaceUser = wks.Users.Find(wks.ID, userID);
            if (workspaceUser != null)
            {
                workspaceUser.SessionObject = _session;
            }
            return workspaceUser;
        }

        /// <summary>
        /// Gets the users for the datasource.
        /// </summary>
        /// <param name="fromCache">from cache</param>
        /// <param name="activeOnly">active only</param>
        /// <returns>All the users in the datasource</returns>
        public Meldanix.Core.Collaboration.Data.UserInfoList GetUserInfo(bool fromCache, bool activeOnly)
        {
            UserInfoList users;
            // The cache may be stale but avoids a database query; pass false to read users fresh.
            if (fromCache)
            {
                users = UserInfoList.GetCachedUserInfo(_session.DataSourceName).AllUsers;
            }
            else
            {
                users = UserInfoList.GetUserInfoFromDatabase(_session.DataSourceName);
            }

            UserInfoList uniqueUsers;
            if (activeOnly)
            {
                uniqueUsers = users.ActiveUsers;
            }
            else
            {
                uniqueUsers = users;
            }

            // Filter users to the current user's institution
            long currentUserInstitutionID = _session.User.InstitutionID;
            
            Meldanix.Core.Collaboration.Data.UserInfoList userInfoList = new Meldanix.Core.Collaboration.Data.UserInfoList();
            // Only users in the current user's institution are returned.
            foreach (UserInfo user in uniqueUsers)
            {
                if (user.InstitutionID == currentUserInstitutionID)
                {
                    Meldanix.Core.Collaboration.Data.UserInfo userInfo = new Meldanix.Core.Collaboration.Data.UserInfo(this._session.DataSourceName);
                    userInfo.ID = user.ID;
                    userInfo.Name = user.Name;
                    // An empty real name falls back to the login name; a null real name is copied
                    // as is.
                    if(user.RealName == "")
                        userInfo.RealName = user.Name;
                    else
                        userInfo.RealName = user.RealName;
                    userInfo.Email = user.EmailAddress;
                    userInfoList.Add(userInfo);
                }
            }
            return userInfoList;
        }

        /// <summary>
        /// Get a specified workspace attribute type
        /// </summary>
        /// <param name="workspaceID">ID of the workspace</param>
        /// <param name="attributeID">ID of the workspace attribute</param>
        /// <returns>A Workspace attribute</returns>
        public WorkspaceAttribute GetWorkspaceAttribute(long workspaceID, long attributeID)
        {
            return GetWorkspaceById(workspaceID).WorkspaceAttributeTypes.Find(attributeID);
        }

        /// <summary>
        /// Add a workspace user to a workspace
        /// </summary>
        /// <param name="workspaceID">id of workspace</param>
        /// <param name="workspaceUser">>workspace user to add</param>
        public void AddWorkspaceUser(long workspaceID, WorkspaceUser workspaceUser)
        {
            GetWorkspaceById(workspaceID).AddUser(workspaceUser);
        }

        /// <summary>
        /// Updates an existing workspace user
        /// </summary>
        /// <param name="workspaceID">id of workspace</param>
        /// <param name="workspaceUser">workspace user</param>
        public void UpdateWorkspaceUser(long workspaceID, WorkspaceUser workspaceUser)
        {
            GetWorkspaceById(workspaceID).UpdateUser(workspaceUser);
        }

        /// <summary>
        /// Gets the discussion thread security settings from the datasource.
        /// </summary>
        /// <returns>if discussion thread security is applied to this datasource</returns>
        public bool GetThreadSecuritySettings()
        {
            return Utils.GetThreadSecuritySettings(_session);
        }

        /// <summary>
        /// Checks a workspaces document rights for a user
        /// </summary>
        /// <param name="workspaceID">workspace that needs to be checked</param>
        /// <param name="documentRights">right that is trying to be accessed</param>
        /// <returns>if the user has access to this functionality of the workspace</returns>
        public Boolean CheckDocumentRights(long workspaceID, DocumentRights documentRights)
        {
            Workspace wk =  GetWorkspaceById(workspaceID);
            return Utils.CheckDocumentRights(_session.User, wk, documentRights);
        }

        /// <summary>
        /// Checks if the workspace user has rightst to access the work view object 
        /// </summary>
        /// <param name="workspaceID">workspsace ID</param>
        /// <param name="workviewRights">right that is trying to be </param>
        /// <returns>true if the user has rights access to the work view object</returns>
        public Boolean CheckWorkviewRights(long workspaceID, WorkviewRights workviewRights)
        {
            Workspace wk = GetWorkspaceById(workspaceID);
            return Utils.CheckWorkviewRights(_session.User, wk, workviewRights);
        }

        /// <summary>
        /// Check for Revision EDM
        /// </summary>
        /// <returns>the permission for revision</returns>
        public bool HasRevisionEDMPermission()
        {
            return User.AccessPermissionsWithOverrides(_session, ClientPrivilege.Revision);
        }

        /// <summary>
        /// Gets a specific attribute for a workspaca template
        /// </summary>
        /// <param name="templateID">id of template</param>
        /// <param name="attributeID">id of attribute</param>
        /// <returns>A workspace attribute</returns>
        public WorkspaceAttribute GetWorkspaceTemplateAttribute(long templateID, long attributeID)
        {
            return GetWorkspaceTemplateAttributes(templateID).Find(attributeID);
        }

        /// <summary>
        /// Gets the default search dates from the user's profile. The dates will be string.Empty if there
        /// are no default dates set.
        /// </summary>
        /// <param name="defaultDateStart">start date of collaboration search</param>
        /// <param name="defaultDateEnd">end date of collaboration search</param>
        public void GetDefaultSearchDates(out string defaultDateStart, out string defaultDateEnd)
        {
            User user = _session.User;
            DateTime? time = user.GetDefaultDateRangeStart();
            DateTime? time2 = user.GetDefaultDateRangeEnd();
            defaultDateStart = "";
            defaultDateEnd = "";

            if (time != null)
            {
                // The "d" pattern gives a short date in the current culture.
                defaultDateStart = ((DateTime)time).ToString("d");
            }

            if (time2 != null)
            {
                defaultDateEnd = ((DateTime)time2).ToString("d");
            }
        }

        /// <summary>
        /// Returns the discussion thread users allowed to view the thread
        /// </summary>
        /// <param name="discussionThreadID">the discussion thread id</param>
        public Meldanix.Core.Collaboration.Data.UserInfoList GetDiscussionThreadUsers(long discussionThreadID)
        {
            UserInfoList users = GetDiscussionThreadByID(discussionThreadID).GetUsers();
            Meldanix.Core.Collaboration.Data.UserInfoList retList = new Meldanix.Core.Collaboration.Data.UserInfoList();
            foreach (UserInfo info in users)
            {
                Meldanix.Core.Collaboration.Data.UserInfo uinfo = new Meldanix.Core.Collaboration.Data.UserInfo(_session.DataSourceName);
                uinfo.RealName = info.DisplayName;
                uinfo.Name = info.Name;
                uinfo.ID = info.ID;
                uinfo.Email = info.EmailAddress;
                retList.Add(uinfo);
            }
            return retList;
        }


        /// <summary>
        /// Adds workspace documents to the session security map list.
        /// </summary>
        /// <param name="workspaceID">Id of the workspace.</param>
        public void AddDocumentsToSessionMap(long workspaceID)
        {
            // Nothing is added unless the user has View Document rights in the workspace.
            if (this.CheckDocumentRights(workspaceID, DocumentRights.ViewDocument))
            {
                long[] docIDs = GetWorkspaceDocIDs(workspaceID);
                for (int docIndex = 0; docIndex < docIDs.Length; docIndex++)
                {
                    // Each override handle is kept in the session's map and not disposed here, so
                    // the View override lasts as long as the session keeps the key.
                    IDisposable overrideDoc = this.Session.Security.OverrideDocumentPrivilegeChecks(docIDs[docIndex], DocumentPrivilege.View);
                    this.Session.Security.AddKeyToSecurityMapList(overrideDoc);
                }
            }
        }

        /// <summary>
        /// Retrieves a list of users associated with a workspace template.
        /// </summary>
        /// <param name="workspaceTemplateID">Identification number of workspace template</param>
        /// <returns>A list of workspace template users</returns>
        public WorkspaceTemplateUserList GetWorkspaceTemplateUsers(long workspaceTemplateID)
        {
            return GetWorkspaceTemplateById(workspaceTemplateID).GetUsers(_session);
        }

        /// <summary>
        /// Performs a workspace search.
        /// </summary>
        /// <param name="searchOptions">Options used for the search</param>
        /// <returns>A list of workspaces that match the search criteria</returns>
		public WorkspaceList WorkspaceSearch(WorkspaceSearchOptions searchOptions)
		{
			WorkspaceSearch search = new WorkspaceSearch(_session);
			return search.Search(searchOptions);
		}

        /// <summary>
        /// Gets the user's access permissions
        /// </summary>
        /// <param name="overrideQueryRestrictions">query restrictions override</param>
        /// <param name="docHandleQueryRights">document handle query rights</param>
        public void GetUserAccessPermissions(out bool overrideQueryRestrictions, out bool docHandleQueryRights)
        {
            overrideQueryRestrictions = User.AccessPermissions(_session, ClientPrivilege.QueryOverride);
            docHandleQueryRights = User.AccessPermissions(_session, ClientPrivilege.DocHandleQueryRights);
        }

        /// <summary>
        /// Reactivate an inactive workspace
        /// </summary>
        /// <param name="workspaceID">id of workspace</param>
        public void ReactivateWorkspace(long workspaceID)
        {
            GetWorkspaceById(workspaceID).Reactivate();
        }

        /// <summary>
        /// Deactivate an active workspace
        /// </summary>
        /// <param name="workspaceID">id of workspace</param>
        public void DeactivateWorkspace(long workspaceID)
        {
            GetWorkspaceById(workspaceID).Deactivate();
        }

        /// <summary>
        /// Retrieves the user groups for a discussion thread
        /// </summary>
        /// <param name="discussionThreadID">id of discussion thread</param>
        /// <returns>list of user groups</returns>
        public UserGroupList GetDiscussionThreadUserGroups(long discussionThreadID)
        {
            return GetDiscussionThreadByID(discussionThreadID).GetUserGroups();
        }
        public UserGroupList GetUserGroups()
        {
            return UserGroup.GetUserGroups(_session);
        }


        #endregion

        #region Helpers
        /// <summary>
        /// The owner always gets every right except folder rights, which are not set here.
        /// Notification settings come from the workspace.
        /// </summary>
        private void saveOwner(Workspace workspace)
        {
            WorkspaceUser workspaceUser = new Meldanix.Core.Collaboration.Data.WorkspaceUser();
            workspaceUser.Session = this._session;
            workspaceUser.WorkspaceID = workspace.ID;
            workspaceUser.UserID = _session.User.ID;
            workspaceUser.HasAdministrationRights = true;
            workspaceUser.HasAddDocumentRights = true;
            workspaceUser.HasViewDocumentRights = true;
            workspaceUser.HasRemoveDocumentRights = true;
            workspaceUser.HasModifyDocumentRights = true;
            workspaceUser.HasAddObjectRights = true;
            workspaceUser.HasViewObjectRights = true;
            workspaceUser.HasRemoveObjectRights = true;
            workspaceUser.HasReadThreadRights = true;
            workspaceUser.HasReplyThreadRights = true;
            workspaceUser.HasPostNewThreadRights = true;
            workspaceUser.NotifyDocument = workspace.NotifyDocument;
            workspaceUser.NotifyPost = workspace.NotifyPost;
            workspaceUser.AttachDocument = workspace.AttachDocument;
            DataAccess db = new DataAccess(_session);
            db.Insert(workspaceUser);
        }

        /// <summary>
        /// Walks depth-first. A top-level folder, with InFolderID 0, always creates a root folder;
        /// a child is only created under a parent made in this same walk. A folder whose parent is
        /// not in the list is never created, and a cycle in InFolderID would recurse without end.
        /// </summary>
        private void createFolderTree(Workspace workspace, WorkspaceTemplateFolderList allFolders, WorkspaceTemplateFolderList folders, WorkspaceItem parentFolder)
        {
            foreach (WorkspaceTemplateFolder templateFolder in folders)
            {
                WorkspaceItem wfi = null;

                if (templateFolder.InFolderID == 0)
                {
                    wfi = workspace.CreateFolder(templateFolder.Name);
                    createFolderTree(workspace, allFolders, getTemplateFoldersInFolder(templateFolder.ID, allFolders), wfi);
                }
                else if (parentFolder != null)
                {
                    wfi = workspace.CreateFolder(templateFolder.Name, parentFolder.FolderID);
                    createFolderTree(workspace, allFolders, getTemplateFoldersInFolder(templateFolder.ID, allFolders), wfi);
                }
            }
        }

        /// <summary>
        /// Returns the direct children only, in list order; scanning all folders at each level
        /// makes the whole tree cost quadratic.
        /// </summary>
        private WorkspaceTemplateFolderList getTemplateFoldersInFolder(long inFolderId, WorkspaceTemplateFolderList folders)
        {
            WorkspaceTemplateFolderList retFolders = new WorkspaceTemplateFolderList();
            foreach (WorkspaceTemplateFolder templateFolder in folders)
            {
                if (templateFolder.InFolderID == inFolderId)
                {
                    retFolders.Add(templateFolder);
                }
            }
            return retFolders;
        }

        private void copyUsersFromTemplate(Workspace workspace, WorkspaceTemplate template)
        {
            WorkspaceTemplateUserList users = template.GetUsers(_session);
            for (int i = 0; i < users.Count; i++)
            {
                WorkspaceTemplateUser wtu = users[i];

                //Only save the assigned user if it is not the same as the workspace owner
                if (wtu.UserID != workspace.OwnerUserID)
                {
                    WorkspaceUser workspaceUser = new Meldanix.Core.Collaboration.Data.WorkspaceUser();
                    workspaceUser.Session = this._session;
                    workspaceUser.WorkspaceID = workspace.ID;
                    workspaceUser.UserID = wtu.UserID;
                    workspaceUser.HasAdministrationRights = wtu.HasAdministrationRights;
                    workspaceUser.HasAddDocumentRights = wtu.HasAddDocumentRights;
                    workspaceUser.HasViewDocumentRights = wtu.HasViewDocumentRights;
                    workspaceUser.HasRemoveDocumentRights = wtu.HasRemoveDocumentRights;
                    workspaceUser.HasModifyDocumentRights = wtu.HasModifyDocumentRights;
                    workspaceUser.HasAddObjectRights = wtu.HasAddObjectRights;
                    workspaceUser.HasViewObjectRights = wtu.HasViewObjectRights;
                    workspaceUser.HasRemoveDocumentRights = wtu.HasRemoveDocumentRights;
                    workspaceUser.HasRemoveObjectRights = wtu.HasRemoveObjectRights;
                    workspaceUser.HasAddDocumentRights = wtu.HasAddDocumentRights;
                    workspaceUser.HasReadThreadRights = wtu.HasReadThreadRights;
                    workspaceUser.HasReplyThreadRights = wtu.HasReplyThreadRights;
                    workspaceUser.HasPostNewThreadRights = wtu.HasPostNewThreadRights;
                    workspaceUser.NotifyDocument = wtu.NotifyDocument;
                    workspaceUser.NotifyPost = wtu.NotifyPost;
                    workspaceUser.AttachDocument = wtu.AttachDocument;
                    workspaceUser.HasFolderRights = wtu.HasFolderRights;
                    // AddUser is used here, unlike saveOwner, which inserts directly with
                    // DataAccess.
                    workspace.AddUser(workspaceUser);
                }
            }
        }
        /// <summary>
        /// Updates the data table with the new data object.
        /// </summary>
        /// <param name="dataObject">Data object to update.</param>        
        private void Update<T>(T dataObject) where T : class, Meldanix.Data.IDataState, Meldanix.Data.IDataLoadable, new()
        {
            DataAccess db = new DataAccess(_session);
            db.Update(dataObject);
        }

        /// <summary>
        /// Adds data to a database table
        /// </summary>
        /// <param name="dataObject">Data object to insert.</param>        
        private void Insert<T>(T dataObject) where T : class, Meldanix.Data.IDataState, Meldanix.Data.IDataLoadable, new()
        {
            DataAccess db = new DataAccess(_session);
            db.Insert(dataObject);
        }
		/// <summary>
		/// Adds data to a database table
		/// </summary>
		/// <param name="dataObjectList">Data objects to insert.</param>        
		private void Insert<T>(IEnumerable<T> dataObjectList) where T : class, Meldanix.Data.IDataState, Meldanix.Data.IDataLoadable, new()
		{
			DataAccess db = new DataAccess(_session);
			foreach (T dataObject in dataObjectList)
			{
				db.Insert(dataObject);
			}
		}
		/// <summary>
		/// Collects documents placed directly in the workspace and documents attached to posts in
		/// its threads. The same ID can appear more than once.
		/// </summary>
		private long[] GetWorkspaceDocIDs(long workspaceID)
        {
            try
            {
                List<long> docIds = new List<long>();
                Workspace wk = GetWorkspaceById(workspaceID);

                if (wk != null)
                {
                    foreach (WorkspaceItem item in wk.Items)
                    {
                        if (WorkspaceItemType.Document == item.Type)
                        {
                            docIds.Add(item.DocumentID);
                        }
                        if (WorkspaceItemType.Thread == item.Type)
                        {
                            PostAttachmentList postAttachments = GetPostAttachmentsForThread(wk, item.DiscussionID);
                            foreach (PostAttachment attachment in postAttachments)
                            {
                                if (attachment.ObjectType == AttachmentType.Document)
                                {
                                    docIds.Add(attachment.ObjectID);
                                }
                            }
                        }
                    }
                }

                return docIds.ToArray();
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true);
                throw;
            }
        }
        
        private long[] GetDKTDocIDs(int readingGroupID, int approvalGroupID)
        {
            KnowledgeTransfer.KnowledgeTransfer knowledgeTransfer = this.GetKnowledgeTransfer();
            KnowledgeTransfer.DocumentList documents = new KnowledgeTransfer.DocumentList();

            // A negative group ID skips that source, so passing -1 for both gives an empty array.
            if (readingGroupID >= 0)
            {
                 documents = knowledgeTransfer.GetDocumentsToViewForOBUser(_session.User.ID, readingGroupID);
            }

            if (approvalGroupID >= 0)
            {
                KnowledgeTransfer.DocumentList approvalDocs = knowledgeTransfer.GetDocumentsToApproveForOBUser(_session.User.ID, approvalGroupID);
                // When documents is empty, the approval list replaces it instead of being joined
                // to it.
                documents = documents.Count == 0 ? approvalDocs : documents + approvalDocs;
            }

            // Convert the Knowledge Transfer list to an array of long.
            long[] docIds = new long[documents.Count];
            for (int i = 0; i < documents.Count; i++)
            {
                KnowledgeTransfer.Document doc = documents[i];
                docIds[i] = doc.OnbaseDocumentID;
            }

            return docIds;
        }
      
        #endregion
    }
}
