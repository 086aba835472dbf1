using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Meldanix.Core.Distribution;
using Meldanix.Core.License;
using Meldanix.Core.Mail;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using FenteLor;

using Task = System.Threading.Tasks.Task;
using Meldanix.Diagnostics;

namespace Meldanix.Core.Collaboration.Data
{
	internal class DataAccess : DataAccessBase
	{
		private Session _session;
		private int _firstNonBaseThreadPostIndex;
		private readonly string HTTPMODESETTING = "COLLABORATIONURLHTTPMODE";
		private readonly string SERVERNAMESETTING = "COLLABORATIONURLSERVERNAME";
		private readonly string VIRTUALROOTSETTING = "COLLABORATIONURLVIRTUALROOT";
		private readonly string LOGINPAGE = "Login.aspx";

		#region Constructors

		public DataAccess(Session session) : base(session.DataSourceName)
		{
			_session = session;
		}

		internal DataAccess(string datasourcename) : base(datasourcename)
		{
		}

		#endregion

		#region Overridden Attach method

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			obj.SessionObject = _session;
		}

		#endregion

		/// <summary>
		/// Returns an empty string unless the mode, server name and virtual root settings are all
		/// present and non-empty. Example: mode "HTTPS", server "srv" and root "app" give
		/// "https:\\srv\app\Login.aspx"; only the mode is lower-cased. The settings are read again
		/// on every access.
		/// </summary>
		private string NotificationURL
		{
			get
			{
				var strLink = String.Empty;
				SystemSettingsList configSettings = SystemSettings.GetSystemSettings(_session.DataSourceName);
				
				// Ensure all the Virtual Globals have been populated from AllowURL
				if (configSettings.Contains(HTTPMODESETTING) && !String.IsNullOrEmpty(configSettings[HTTPMODESETTING]))
				{
					if (configSettings.Contains(SERVERNAMESETTING))
					{
						if (!String.IsNullOrEmpty(configSettings[SERVERNAMESETTING]))
						{
							if (configSettings.Contains(VIRTUALROOTSETTING))
							{
								if (!String.IsNullOrEmpty(configSettings[VIRTUALROOTSETTING]))
								{
									strLink = String.Format(@"{0}:\\{1}\{2}\{3}",
										configSettings[HTTPMODESETTING].ToLowerInvariant(),
										configSettings[SERVERNAMESETTING],
										configSettings[VIRTUALROOTSETTING],
										LOGINPAGE);
								}
							}
						}
					}
				}
			
				return strLink;
			}
		}

		#region Data Retrieval methods

		/// <summary>
		/// A read mark is inserted only if none exists for this user and post. The count and insert
		/// are separate statements with no lock between them.
		/// </summary>
		public void MarkPostAsViewd(Post post)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbreadpost.Columns.USERNUM, this._session.User.ID);
			wc.Add(cbreadpost.Columns.POSTID, post.ID);

			DataOperation dOp = this.NewDataOperation();
			long exists = dOp.SelectCount<ReadPost>(wc);

			if (exists == 0)
			{
				ReadPost readPost = new ReadPost();
				readPost.UserID = this._session.User.ID;
				readPost.PostID = post.ID;
				readPost.ThreadID = post.PostThreadID;
				dOp.Insert(readPost);
			}
		}

		/// <summary>
		/// Without ViewDocument rights on the workspace, an empty list is returned rather than an
		/// error.
		/// </summary>
		internal PostAttachmentList GetPostAttachmentsForThread(Workspace workspace,
			long postThreadId)
		{
			PostAttachmentList postAttachments = new PostAttachmentList();
			if (Utils.CheckDocumentRights(_session.User, workspace, DocumentRights.ViewDocument))
			{
				postAttachments = GetPostAttachmentsForThread(postThreadId);
			}

			return postAttachments;
		}

		internal PostAttachmentList GetPostAttachmentsForThread(long postThreadId)
		{
			PostAttachmentList postAttachments = new PostAttachmentList();
			
			JoinTable jtPost = new JoinTable(typeof(Post));
			JoinTable jtPostAttachments = new JoinTable(typeof(PostAttachment));
			JoinTable jtItemData = new JoinTable(typeof(itemdata));
			Join joinPost = new Join(jtPostAttachments, jtPost, JoinType.Inner);
			joinPost.Condition.Add(jtPost[cbpost.Columns.POSTID],
				jtPostAttachments[cbpostattachments.Columns.POSTID]);
			joinPost.AddSelectColumns(jtPostAttachments.Columns);
			Join joinItemdata = new Join(jtItemData, joinPost, JoinType.Inner);
			joinItemdata.Condition.Add(jtPostAttachments[cbpostattachments.Columns.OBJECTID],
				jtItemData[itemdata.Columns.ITEMNUM]);
			JoinWhereClause jwc = new JoinWhereClause();
			jwc.Add(jtPost[cbpost.Columns.POSTTHREADID], postThreadId);
			postAttachments = NewDataOperation().SelectList<PostAttachmentList>(joinItemdata, jwc);

			// Double Check that all items are attached to documents the user can access, 
			// we already have filtered the workspace
			var tempPostAttachments = new PostAttachmentList();
			
			// Each attachment is checked against read privilege on its document type. Any failure,
			// including a missing document, is logged and the attachment is dropped rather than
			// returned.
			foreach (PostAttachment attachment in postAttachments)
			{
				try
				{
					var doc = Document.FromID(_session, attachment.ObjectID);
					if (doc == null)
						throw new CollaborationInvalidStateException("Failed to get document by id.");

					if (User.GetDocumentTypePrivileges(_session, DocumentPrivilege.Privileges_Read, doc.DocumentTypeID))
					{
						tempPostAttachments.Add(attachment);
					}
				}
				catch (Exception ex)
				{
					// User does not have access to the document
					ErrorViewerWriter.Write(ex);
				}
			}

			postAttachments = tempPostAttachments;

			return postAttachments;
		}

		internal PostList GetAllPostsForWorkspace(long workspaceID)
		{
			PostList posts = null;
			JoinTable jtPost = new JoinTable(typeof(Post));
			JoinTable jtWorkspaceItem = new JoinTable(typeof(WorkspaceItem));
			Join join = new Join(jtPost, jtWorkspaceItem, JoinType.Inner);
			join.Condition.Add(jtPost[cbpost.Columns.POSTTHREADID],
				jtWorkspaceItem[cbwksitems.Columns.THREADID]);
			// Posts are ordered by thread and then lft, which gives each thread's posts in tree
			// order.
			join.AddSelectColumns(jtPost.Columns);

			JoinWhereClause joinWhere = new JoinWhereClause();
			joinWhere.Add(jtWorkspaceItem[cbwksitems.Columns.TYPEOFITEM],
				Convert.ToInt64(WorkspaceItemType.Thread));
			joinWhere.Add(jtWorkspaceItem[cbwksitems.Columns.WORKSPACENUM], workspaceID);

			JoinOrderClause order = new JoinOrderClause();
			order.Add(jtPost[cbpost.Columns.POSTTHREADID]);
			order.Add(jtPost[cbpost.Columns.LFT]);

			posts = NewDataOperation().SelectList<PostList>(join, joinWhere, order);

			return posts;
		}

		internal PostList GetAllPostsForWorkspace(long workspaceID, long discussionThreadID)
		{
			PostList posts = null;
			JoinTable jtPost = new JoinTable(typeof(Post));
			JoinTable jtReadPost = new JoinTable(typeof(ReadPost));
			// The read-mark join is limited to the current user. A null "readusernum" means that
			// user has not read the post.
			Join post_ReadPost = new Join(jtPost, jtReadPost, JoinType.LeftOuter);
			post_ReadPost.Condition.Add(jtPost[cbpost.Columns.POSTID],
				jtReadPost[cbreadpost.Columns.POSTID]);
			post_ReadPost.Condition.Add(jtReadPost[cbreadpost.Columns.USERNUM],
				this._session.User.ID);
			post_ReadPost.AddSelectColumns(jtPost.Columns);
			post_ReadPost.AddSelectColumn(jtReadPost[cbreadpost.Columns.USERNUM], "readusernum");

			JoinWhereClause joinWhere = new JoinWhereClause();
			joinWhere.Add(jtPost[cbpost.Columns.POSTTHREADID], discussionThreadID);

			JoinOrderClause order = new JoinOrderClause();
			order.Add(jtPost[cbpost.Columns.POSTTHREADID]);
			order.Add(jtPost[cbpost.Columns.LFT]);

			posts = NewDataOperation().SelectList<PostList>(post_ReadPost, joinWhere, order);

			return posts;
		}

		internal Post GetPost(long postID)
		{
			Post post = null;
			WhereClause wc = new WhereClause();
			wc.Add(cbpost.Columns.POSTID, postID);
			post = NewDataOperation().Select<Post>(wc);

			return post;
		}

		internal rmobject GetWorkviewObjectData(long objectID)
		{
			// Negative object ids are refused here with an exception.
			if (objectID < 0) throw new Exception("External objects are not supported by this Collaboration call.");

			rmobject data = null;
			WhereClause wc = new WhereClause();
			wc.Add(rmobject.Columns.OBJECTID, objectID);

			data = NewDataOperation().Select<rmobject>(wc);

			return data;
		}

		internal amagendaitem GetAgendaItem(long objectID)
		{
			amagendaitem item = null;
			WhereClause wc = new WhereClause();
			wc.Add(amagendaitem.Columns.AGENDAITEMNUM, objectID);

			item = NewDataOperation().Select<amagendaitem>(wc);

			return item;
		}

		internal DiscussionThreadList GetDiscussionThreadsForWorkspace(int workspaceID)
		{
			DiscussionThreadList discussionThreads = null;
			JoinTable jtPost = new JoinTable(typeof(Post));
			JoinTable jtWorkspaceItem = new JoinTable(typeof(WorkspaceItem));
			Join join = new Join(jtPost, jtWorkspaceItem, JoinType.Inner);
			join.Condition.Add(jtPost[cbpost.Columns.POSTTHREADID],
				jtWorkspaceItem[cbwksitems.Columns.THREADID]);
			join.AddSelectColumns(jtPost.Columns);

			JoinWhereClause joinWhere = new JoinWhereClause();
			joinWhere.Add(jtWorkspaceItem[cbwksitems.Columns.WORKSPACENUM], workspaceID);
			// ParentPostID 0 restricts the result to thread roots.
			joinWhere.Add(jtPost[cbpost.Columns.PARENTPOSTID], 0);

			discussionThreads = NewDataOperation().SelectList<DiscussionThreadList>(join, joinWhere);

			return discussionThreads;
		}

		internal long GetDiscussionThreadCount(PostObjectType objectType, long objectID)
		{
			long count = 0;
			WhereClause whereClause = new WhereClause();
			whereClause.Add(cbpostobjects.Columns.OBJECTTYPE, Convert.ToInt64(objectType), Connector.And);
			whereClause.Add(cbpostobjects.Columns.OBJECTID, objectID, Connector.And);
			count = NewDataOperation().SelectCount<PostObject>(whereClause);
			return count;
		}

		internal DiscussionThreadList GetDiscussionThreads(PostObjectType objectType, long objectID)
		{
			DiscussionThreadList threads = null;
			StringBuilder sql = new StringBuilder(512);
			// The group ids and user ids are written into this SQL as numbers taken from the
			// session. A thread is returned if it is unsecured, if the user created it, or if a
			// security row matches the user (userorgroup 1) or one of the user's groups
			// (userorgroup 2).
			sql.Append("SELECT cp.postid, cp.postthreadid,cp.parentpostid,cp.usernum,cp.postdate,cp.postsubject,cp.posttext,cp.usessecurity,cp.lft,cp.rgt, cps.userorgroup FROM dranerel.cbpostobjects cpo, ( dranerel.cbpost cp ");
			sql.Append("LEFT OUTER JOIN dranerel.cbpostsecurity cps ON cps.postthreadid = cp.postthreadid AND ( ");
			sql.AppendFormat("( cps.usernum = {0} AND cps.userorgroup = 1 ) OR ", this._session.User.ID);
			sql.Append("( cps.userorgroup = 2 and cps.usergroupnum IN ( ");

			UserGroupList userGroups = this._session.User.GetUserGroups();
			for (int i = 0; i < userGroups.Count; i++)
			{
				if (i > 0) sql.Append(", ");
				UserGroup userGroup = (UserGroup)userGroups[i];
				sql.AppendFormat("{0}", userGroup.ID);
			}
			if (userGroups.Count == 0) sql.Append("NULL");

			// These closing brackets close the IN list, the group branch, the OR branch and the
			// open bracket after "dranerel.cbpost cp". The count must match the brackets opened above.
			sql.Append(" ) ) ) ) ");
			sql.Append("WHERE cp.postthreadid = cpo.postthreadid ");
			sql.AppendFormat("AND cpo.objecttype = {0} ", Convert.ToInt64(objectType));
			sql.AppendFormat("AND cpo.objectid = {0} ", objectID);
			sql.Append("AND cp.parentpostid = 0 ");
			// The LEFT OUTER JOIN gives a row with a null userorgroup when no security row
			// matches. That null is what excludes secured threads the user cannot see.
			sql.AppendFormat("AND ( cp.usessecurity = 0 OR cp.usernum = {0} OR cps.userorgroup IS NOT NULL ) ", _session.User.ID);

			DataOperation dOp = NewDataOperation();
			try
			{
				// If the query fails, the error is logged and an empty list is returned, so
				// callers cannot tell a failure from "no threads".
				threads = dOp.SelectList<DiscussionThreadList>(sql.ToString(), 0);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
				threads = new DiscussionThreadList();
			}

			return threads;
		}

		internal DiscussionThreadList GetDiscussionThreadsNoSecurityApplied(PostObjectType objectType, long objectID)
		{
			DiscussionThreadList threads = null;

			JoinTable jtPost = new JoinTable(typeof(Post));
			JoinTable jtPostObject = new JoinTable(typeof(PostObject));
			Join join = new Join(jtPostObject, jtPost, JoinType.Inner);
			join.Condition.Add(jtPostObject[cbpostobjects.Columns.POSTTHREADID],
				jtPost[cbpost.Columns.POSTTHREADID]);
			join.Condition.Add(jtPostObject[cbpostobjects.Columns.OBJECTTYPE],
				Convert.ToInt64(objectType));
			join.Condition.Add(jtPostObject[cbpostobjects.Columns.OBJECTID], objectID);
			join.AddSelectColumns(jtPost.Columns);

			JoinWhereClause where = new JoinWhereClause();
			where.Add(jtPost[cbpost.Columns.PARENTPOSTID], 0, Operator.Equals);

			threads = NewDataOperation().SelectList<DiscussionThreadList>(join, where);

			return threads;
		}

		internal PostList GetAllPosts(PostObjectType objectType, long objectID)
		{
			PostList posts = null;
			JoinTable jtPost = new JoinTable(typeof(Post));
			JoinTable jtParentPost = new JoinTable(typeof(Post));
			JoinTable jtPostObject = new JoinTable(typeof(PostObject));
			JoinTable jtPostSecurity = new JoinTable(typeof(PostSecurity));
			JoinTable jtReadPost = new JoinTable(typeof(ReadPost));

			Join jPostAndPostObject = new Join(jtPost, jtPostObject, JoinType.Inner);
			jPostAndPostObject.Condition.Add(jtPost[cbpost.Columns.POSTTHREADID],
				jtPostObject[cbpostobjects.Columns.POSTTHREADID]);
			jPostAndPostObject.Condition.Add(jtPostObject[cbpostobjects.Columns.OBJECTTYPE],
				Convert.ToInt64(objectType));
			jPostAndPostObject.Condition.Add(jtPostObject[cbpostobjects.Columns.OBJECTID], objectID);
			jPostAndPostObject.AddSelectColumns(jtPost.Columns);

			Join jPostAndPostSecurity = new Join(jPostAndPostObject, jtPostSecurity, JoinType.LeftOuter);
			jPostAndPostSecurity.Condition.Add(jtPostSecurity[cbpostsecurity.Columns.POSTTHREADID],
				jtPost[cbpost.Columns.POSTTHREADID]);

			Join jPostAndReadPost = new Join(jPostAndPostSecurity, jtReadPost, JoinType.LeftOuter);
			jPostAndReadPost.Condition.Add(jtReadPost[cbreadpost.Columns.POSTID],
				jtPost[cbpost.Columns.POSTID]);
			jPostAndReadPost.Condition.Add(jtReadPost[cbreadpost.Columns.USERNUM],
				this._session.User.ID);
			jPostAndReadPost.AddSelectColumn(jtReadPost[cbreadpost.Columns.USERNUM], "readusernum");

			// The second cbpost alias is joined on postid = postthreadid, which gives the thread
			// root. Its usessecurity is selected as "usessecurity2", so each post carries the
			// root's setting.
			Join jPostAndParentPost = new Join(jPostAndReadPost, jtParentPost, JoinType.Inner);
			jPostAndParentPost.Condition.Add(jtParentPost[cbpost.Columns.POSTID],
				jtPost[cbpost.Columns.POSTTHREADID]);
			jPostAndParentPost.AddSelectColumn(jtParentPost[cbpost.Columns.USESSECURITY],
				"usessecurity2");

			// The root clause ORs these cases: an unsecured thread root; posts written by the user
			// or roots; a user security row; a group security row; and threads the user created.
			JoinWhereClause jwcRoot = new JoinWhereClause();
			JoinWhereClause jwcParentInner = new JoinWhereClause();

			jwcParentInner.Add(jtParentPost[cbpost.Columns.USESSECURITY],
				0, Connector.Or);
			jwcRoot.Add(jwcParentInner, Connector.Or);

			JoinWhereClause jwcGeneral = new JoinWhereClause();
			jwcGeneral.Add(jtPost[cbpost.Columns.USERNUM],
				this._session.User.ID, Connector.Or);
			jwcGeneral.Add(jtPost[cbpost.Columns.PARENTPOSTID],
				0, Operator.Equals, Connector.And);

			jwcRoot.Add(jwcGeneral, Connector.Or);

			JoinWhereClause jwcSecurity = new JoinWhereClause();

			JoinWhereClause jwcTIPSecurity = new JoinWhereClause();
			jwcTIPSecurity.Add(jtPostSecurity[cbpostsecurity.Columns.USERORGROUP],
				Convert.ToInt64(PostSecurityType.User), Connector.And);
			jwcTIPSecurity.Add(jtPostSecurity[cbpostsecurity.Columns.USERNUM],
				this._session.User.ID, Connector.And);

			JoinWhereClause jwcGroup = new JoinWhereClause();
			jwcGroup.Add(jtPostSecurity[cbpostsecurity.Columns.USERORGROUP],
				Convert.ToInt64(PostSecurityType.Group), Connector.And);

			// Each group adds its own OR condition on the group number. This inner clause is ANDed
			// with the Group row type, so a group row matches only for the user's own groups.
			JoinWhereClause jwcInnerGroup = new JoinWhereClause();
			UserGroupList userGroups = this._session.User.GetUserGroups();
			for (int i = 0; i < userGroups.Count; i++)
			{
				UserGroup userGroup = (UserGroup)userGroups[i];
				jwcInnerGroup.Add(jtPostSecurity[cbpostsecurity.Columns.USERGROUPNUM],
					userGroup.ID, Connector.Or);
			}

			jwcGroup.Add(jwcInnerGroup, Connector.And);

			jwcSecurity.Add(jwcTIPSecurity, Connector.Or);
			jwcSecurity.Add(jwcGroup, Connector.Or);

			jwcRoot.Add(jwcSecurity, Connector.Or);

			JoinWhereClause jwcCreator = new JoinWhereClause();
			jwcCreator.Add(jtParentPost[cbpost.Columns.USERNUM], _session.User.ID, Connector.Or);
			jwcRoot.Add(jwcCreator, Connector.Or);

			JoinOrderClause order = new JoinOrderClause();
			order.Add(jtPost[cbpost.Columns.POSTTHREADID]);
			order.Add(jtPost[cbpost.Columns.LFT]);

			DataOperation dOp = NewDataOperation();
			// When GetThreadSecuritySettings is true, no WHERE clause is applied and every post on
			// the object is returned. The filter below is used only when the setting is false.
			if (Utils.GetThreadSecuritySettings(_session))
			{
				posts = dOp.SelectList<PostList>(jPostAndParentPost, null, order);
			}
			else
			{
				posts = dOp.SelectList<PostList>(jPostAndParentPost, jwcRoot, order);
			}

			return posts;
		}

		/// <summary>
		/// Returns null both when the post does not exist and when the current user may not read
		/// it, so callers cannot tell these cases apart.
		/// </summary>
		internal DiscussionThread GetDiscussionThreadByID(long discussionThreadId)
		{
			bool userHasAccess = true;
			WhereClause where = new WhereClause();
			where.Add(cbpost.Columns.POSTID, discussionThreadId);

			DiscussionThread thread = NewDataOperation().Select<DiscussionThread>(where);
			if (thread == null)
				return null;

			// Threads without security pass this step. For secured threads, the creator always
			// passes.
			if (thread.UseSecurity)
			{
				userHasAccess = false;
				if (thread.UserID == _session.User.ID)
				{
					userHasAccess = true;
				}
				else
				{
					WhereClause wc = new WhereClause();
					wc.Add(cbpostsecurity.Columns.POSTTHREADID, thread.ID);
					// the thread can be either secured per the legacy mechanism, i.e. legacy alwaysviewflag == TRUE or secured per security mechanism introduced in 2021, i.e. legacy alwaysviewflag == FALSE,
					// so the acceptable secured posts depend on the alwaysviewflag's current toggle state: TRUE or FALSE
					if (!Utils.GetThreadSecuritySettings(_session))
					{
						// Legacy mechanism should be applied.
						WhereClause wc2 = new WhereClause();
						wc.Add(wc2, Connector.And);

						// Now add an OR clause for each group that this User is a member
						WhereClause wcOr = new WhereClause();
						wcOr.Add(cbpostsecurity.Columns.USERORGROUP, Convert.ToInt32(PostSecurityType.User));
						wcOr.Add(cbpostsecurity.Columns.USERNUM, _session.User.ID);
						wc2.Add(wcOr, Connector.Or);

						WhereClause wcOrUser = new WhereClause();
						wcOrUser.Add(cbpostsecurity.Columns.USERORGROUP, Convert.ToInt32(PostSecurityType.Group));
						wc2.Add(wcOrUser, Connector.Or);

						WhereClause wcInnerOr = new WhereClause();
						foreach (UserGroup userGroup in _session.User.GetUserGroups())
						{
							wcInnerOr.Add(cbpostsecurity.Columns.USERGROUPNUM, userGroup.ID, Connector.Or);
						}
						wcOrUser.Add(wcInnerOr, Connector.And);

						if (NewDataOperation().SelectList<PostSecurityList>(wc).Count > 0)
						{
							userHasAccess = true;
						}
					}
					else	// Persistent mechanism (alwaysviewflag == FALSE) should be applied 
					{
						userHasAccess = true;
					}
				}
			}

			// check to see if they belong to a workspace that has permission to see this thread
			if (userHasAccess)
			{
				Workspace wksAny = getWorkspaceForThread(discussionThreadId);
				if (wksAny != null)
				{
					// if the user has rights to the post any workspace on threads, they can view it
					userHasAccess = Utils.CheckThreadRights(_session.User, wksAny, ThreadRights.Read);
				}
			}

			if (!userHasAccess)
				return null;

			return thread;
		}

		internal PostSecurityList GetDiscussionThreadSecurity(long discussionThreadId)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbpostsecurity.Columns.POSTTHREADID, discussionThreadId);
			return NewDataOperation().SelectList<PostSecurityList>(wc);
		}

		public PostNotify GetPostNotify(long userID, NotificationType type, long objectID)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbpostnotify.Columns.USERNUM, userID);
			wc.Add(cbpostnotify.Columns.THREADORGROUP, Convert.ToInt64(type));
			// Only thread and group types are accepted; any other type throws.
			if (NotificationType.DiscussionThread == type)
			{
				wc.Add(cbpostnotify.Columns.THREADID, objectID);
			}
			else if (NotificationType.DiscussionGroup == type)
			{
				wc.Add(cbpostnotify.Columns.GROUPID, objectID);
			}
			else
			{
				throw new ApplicationException("Invalid notification type.");
			}

			return NewDataOperation().Select<PostNotify>(wc);
		}

		public PostObject GetPostObjectByThreadID(long threadID)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbpostobjects.Columns.POSTTHREADID, threadID);
			return NewDataOperation().Select<PostObject>(wc);
		}

		public PostNotifyList GetPostNotifications(NotificationType type, long objectID)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbpostnotify.Columns.THREADORGROUP, Convert.ToInt64(type));

			if (NotificationType.DiscussionThread == type)
			{
				wc.Add(cbpostnotify.Columns.THREADID, objectID);
			}
			else if (NotificationType.DiscussionGroup == type)
			{
				wc.Add(cbpostnotify.Columns.GROUPID, objectID);
			}
			else
			{
				throw new ApplicationException("Invalid notification type.");
			}

			return NewDataOperation().SelectList<PostNotifyList>(wc);
		}

		/// <summary>
		/// Inserts a new discussion thread.
		/// </summary>
		/// <param name="subject">Subject of the thread.</param>
		/// <param name="text">Text of the thread.</param>
		/// <returns>A reference to the new thread's dataobject.</returns>
		internal DiscussionThread CreateNewThread(string subject,
			string text)
		{
			DiscussionThread newThread = new DiscussionThread();

			// Get an ID from the dbkeygen table
			newThread.ID = KeyGenerator.GenerateLegacyKey(DataSourceName,
				LegacyKeys.PostID);

			// A root post is its own thread, so its thread id equals its post id. ParentPostID 0
			// marks it as a root in every root-only query here.
			newThread.PostThreadID = newThread.ID;
			newThread.DatePosted = DataSource.GetDataSourceTime(_session.DataSourceName);
			newThread.ParentPostID = 0;
			newThread.Text = text;
			newThread.Subject = subject;
			newThread.UserID = this._session.User.ID;
			// A new root with no replies spans lft 1 and rgt 2. The copy and reply code treat lft
			// + 1 == rgt as "has no children".
			newThread.LFT = 1;
			newThread.RGT = 2;
			newThread.SessionObject = this._session;
			Insert(newThread);

			return newThread;
		}

		/// <summary>
		/// Replies to a post with the specified text
		/// </summary>
		/// <param name="postId">id of the post to reply to</param>
		/// <param name="subject">subject of the reply</param>
		/// <param name="text">message part of the reply</param>
		/// <returns>a reference to a new post object</returns>
		internal Post ReplyToPost(long postId, string subject, string text)
		{
			Post newPost = null;
			// The insert and both shift updates share one transaction. Committing the insert alone
			// would leave overlapping lft/rgt ranges in the thread.
			using (TransactionScope ts = ObtainTransactionScope())
			{
				// get the parent
				Post parentPost = GetDiscussionThreadByID(postId);

				newPost = new Post();
				newPost.DatePosted = DataSource.GetDataSourceTime(_session.DataSourceName);
				newPost.ParentPostID = parentPost.ID;
				newPost.PostThreadID = parentPost.PostThreadID;
				newPost.Text = text;
				newPost.Subject = subject;
				newPost.UserID = this._session.User.ID;
				// The reply is placed as the parent's last child in the nested set: lft is the
				// parent's old rgt and rgt is one more. Example: a parent with lft 1 and rgt 2
				// gets a reply with lft 2 and rgt 3. The shifts below then move the parent's rgt
				// to 4.
				newPost.LFT = parentPost.RGT;
				newPost.RGT = parentPost.RGT + 1;
				newPost.SessionObject = this._session;

				// Insert (the object will grab a new post id, set the two
				// LFT|RGT varibles at the same time)
				Insert(newPost);

				// update the other LFTs/RGTs in the thread
				updateLFTs(parentPost.PostThreadID, newPost.ID,
					parentPost.RGT);
				updateRGTs(parentPost.PostThreadID, newPost.ID,
					parentPost.RGT);

				ts.Commit();
			}

			return newPost;
		}

		/// <summary>
		/// Attaches a post to a document.
		/// </summary>
		/// <param name="postId">Post to attach.</param>
		/// <param name="attachType">Type of item to attach.</param>
		/// <param name="objectId">ID of item to attach.</param>
		/// <returns>Reference to the data object for the new attachment.</returns>
		internal PostAttachment AttachToPost(long postId,
			AttachmentType attachType, long objectId)
		{
			PostAttachment attachment = null;
			Document doc = null;

			// Returns null without inserting when the type is not Document, when the user lacks
			// read privilege, or when the post belongs to another user.
			if (AttachmentType.Document == attachType)
			{
				doc = Document.FromID(_session, objectId);
				if (doc == null)
					throw new CollaborationInvalidStateException("Failed to get document by id.");

				if (User.GetDocumentTypePrivileges(_session,
					DocumentPrivilege.Privileges_Read, doc))
				{
					Post post = GetDiscussionThreadByID(postId);
					if (post == null)
						throw new CollaborationInvalidStateException("Failed to get post by id.");

					// Ensure post belongs to current user
					// NEW (HSO 224150) - Ensures current user has add document rights to the thread being posted and active workspace
					if (post.UserID == this._session.User.ID)
					{
						// Check rights
						// First get the workspace
						Workspace ws = getWorkspaceForThread(post.PostThreadID);
						// Workspace rules apply only when the thread is in a workspace: it must be
						// active and the user needs AddDocument rights. Otherwise the attachment
						// is inserted with no further check.
						if (ws != null)	// Post was within a workspace
						{
							if (ws.Active)
							{
								if (!Utils.CheckDocumentRights(_session.User, ws, DocumentRights.AddDocument))
								{
									throw new CollaborationInsufficientRightsException("User does not have Add Document rights.");
								}
							}
							else
							{
								throw new CollaborationWorkspaceClosedException("Workspace is inactive.");
							}
						}

						using (TransactionScope ts = ObtainTransactionScope())
						{
							attachment = new PostAttachment();
							attachment.ObjectType = attachType;
							attachment.PostID = postId;
							attachment.ObjectID = objectId;

							Insert(attachment);
							ts.Commit();
						}

						// User Activity
						if (AttachmentType.Document == attachType)
						{
							Logger.LogAttachedDocToPost(this._session, post, doc);
						}
					}
				}
			}

			return attachment;
		}

		/// <summary>
		/// Notifies the users in the UserInfoList of a reply to the provided post
		/// </summary>
		/// <param name="post">the post</param>
		/// <param name="userList">the users to be notified</param>
		public void NotifyNewUsers(Post post, Core.UserInfoList userList)
		{
			NotifyNewUsers(post, userList, null);
		}

		/// <summary>
		/// Notifies the users in the UserInfoList of a reply to the provided post
		/// </summary>
		/// <param name="post">the post</param>
		/// <param name="userList">the users to be notified</param>
		/// <param name="workspace">workspace where the post exists</param>
		public void NotifyNewUsers(Post post, Core.UserInfoList userList, Workspace workspace)
		{
			// When no workspace is given, the thread's workspace is looked up. A found workspace
			// that is inactive sends nothing, and no fallback is used.
			if (workspace == null)
			{
				// attempt to find workspace in which this post exists
				workspace = getWorkspaceForThread(post.PostThreadID);
			}

			if (workspace != null)
			{
				if (workspace.Active)
				{
					notify(post, userList, workspace);
				}
			}
			else
			{
				// try the post object - if its not a workspace, then we are on an annotation/www/agenda item/box
				// document/document version/object
				PostObject po = PostObject.FromThreadID(this._session, post.PostThreadID);
				if (po != null)
				{
					// Notification for posts on annotations/etc
					if (po.ObjectType == PostObjectType.Document)
					{
						// post is on a document
						Document doc = po.Document;
						if (doc != null)
						{
							notifyPostOnDocument(post, userList, doc.ID, doc.NameLocalized);
						}
					}
					else if (po.ObjectType == PostObjectType.WorkviewObject)
					{
						// post is on a workview object
						rmobject rm = GetWorkviewObjectData(po.ObjectID);
						if (rm != null)
						{
							notifyPostOnObject(post, userList, rm.objectid, rm.rmobjectname);
						}
					}
					else if (po.ObjectType == PostObjectType.AgendaManagerAgendaItem)
					{
						// post is on an agenda item
						amagendaitem rm = GetAgendaItem(po.ObjectID);
						if (rm != null)
						{
							notifyPostOnAgendaItem(post, userList, rm.agendaitemnum, rm.agendatitle);
						}
					}
					else
					{
						notify(post, userList, null);
					}
				}
			}
		}

		/// <summary>
		/// Notifies users of a new post
		/// </summary>
		/// <param name="post">the post</param>
		public void NotifyNewPost(Post post)
		{
			NotifyNewPost(post, null, -1);
		}

		/// <summary>
		/// Notifies users of a new post on a document
		/// </summary>
		/// <param name="post">the post</param>
		/// <param name="doc">the doc</param>
		public void NotifyNewPostOnDocument(Post post, Document doc)
		{
			// get the notifications to deal with in advance
			PostNotifyList notifications = GetPostNotifications(NotificationType.DiscussionThread,
				post.PostThreadID);

			notifyPostOnDocument(post, getPostUserRecipients(notifications, post),
				doc.ID, doc.NameLocalized);
		}

		/// <summary>
		/// Notifies users of a new post on a workview object
		/// </summary>
		/// <param name="post">the post</param>
		/// <param name="wvObj">the workview</param>
		public void NotifyNewPostOnWVObject(Post post, rmobject wvObj)
		{
			// get the notifications to deal with in advance
			PostNotifyList notifications = GetPostNotifications(NotificationType.DiscussionThread,
				post.PostThreadID);

			notifyPostOnObject(post, getPostUserRecipients(notifications, post),
				wvObj.objectid, wvObj.rmobjectname);
		}

		/// <summary>
		/// Notifies users of a new post on a agenda item
		/// </summary>
		/// <param name="post">the post</param>
		/// <param name="agendaItem">the agenda item</param>
		public void NotifyNewPostOnAgendaItem(Post post, amagendaitem agendaItem)
		{
			// get the notifications to deal with in advance
			PostNotifyList notifications = GetPostNotifications(NotificationType.DiscussionThread,
				post.PostThreadID);

			notifyPostOnAgendaItem(post, getPostUserRecipients(notifications, post),
				agendaItem.agendaitemnum, agendaItem.agendatitle);
		}

		public void NotifyNewPost(Post post, Workspace workspace, long documentID = -1)
		{
			// get the notifications to deal with in advance
			PostNotifyList notifications = GetPostNotifications(NotificationType.DiscussionThread,
				post.PostThreadID);

			if (workspace == null)
			{
				// attempt to find workspace
				workspace = getWorkspaceForThread(post.PostThreadID);
			}

			// Workspace notification applies only to active workspaces. An inactive workspace
			// falls through to the non-workspace path below.
			if (workspace != null && workspace.Active)
			{
				WorkspaceUserList transUsers = new WorkspaceUserList();
				Core.UserInfoList userInfoList = post.Thread.GetUsers();
				UserGroupList groups = post.Thread.GetUserGroups();
				foreach (UserGroup group in groups)
				{
					Core.UserInfoList usergroupInfoList = group.GetUsersInfo(_session);
					userInfoList.AddRange(usergroupInfoList);
				}

				// The Thread Security always use security setting says use the post's use security setting
				// So if Thread Security Set to persistent and your post allows everyone to view
				// This MUST be changed so that the post will notify the new members
				if (post.UseSecurity && (!Utils.GetThreadSecuritySettings(_session)))
				{
					// Get the recipients based upon rights to the forum and the post security
					foreach (WorkspaceUser tmpUser in workspace.Users)
					{
						// Check rights
						Core.UserInfo tmpInfo = userInfoList.Find(tmpUser.UserID);
						// Check post security
						if (tmpInfo != null || post.Thread.UserID == tmpUser.UserID)
						{
							transUsers.Add(tmpUser);
						}
					}
				}
				else
				{
					transUsers = workspace.Users;
				}

				// Now check whether a user should be notified, this is based on forum or thread rights
				WorkspaceUserList futureusers = new WorkspaceUserList();
				// A candidate is notified if their workspace setting asks for post notices or they
				// subscribed to this thread.
				for (int i = 0; i < transUsers.Count; i++)
				{
					WorkspaceUser cUser = transUsers[i];
					// Check if user explicitly needs to be notified or has thread security
					if (cUser.NotifyPost)
					{
						futureusers.Add(cUser);
					}
					else if (notifications.Find(cUser.UserID,
						NotificationType.DiscussionThread,
						post.PostThreadID) != null)
					{
						futureusers.Add(cUser);
					}
				}

				notify(post, getWorkspaceUserRecipients(futureusers, post), workspace);
			}
			else
			{
				Document doc = null;

				// A positive documentID adds the document name to the subject. If the document is
				// not found, the plain notification is sent.
				if (documentID > 0)
				{
					doc = Document.FromID(_session, documentID);
					if (doc != null)
					{
						notify(post, getPostUserRecipients(notifications, post), null, doc.NameLocalized);
						return;
					}
				}

				notify(post, getPostUserRecipients(notifications, post), null);
			}
		}

		#region Notification Recipients

		/// <summary>
		/// Keeps users with read thread rights who are active. In legacy mode with a secured
		/// thread, they must also be a thread user, a member of a thread group, or the thread
		/// creator.
		/// </summary>
		private Core.UserInfoList getWorkspaceUserRecipients(WorkspaceUserList workspaceUserList, Post post)
		{
			Core.UserInfoList activeUsers = Meldanix.Core.UserInfoList.GetCachedUserInfo(
				_session.DataSourceName).ActiveUsers;

			Core.UserInfoList userInfoList = post.Thread.GetUsers();

			// The workspace might also grant access on the basis of group membership
			UserGroupList groups = post.Thread.GetUserGroups();
			foreach (UserGroup group in groups)
			{
				Core.UserInfoList usergroupInfoList = group.GetUsersInfo(_session);
				userInfoList.AddRange(usergroupInfoList);
			}
			
			Core.UserInfoList recipients = new Core.UserInfoList();
			foreach (WorkspaceUser wksUser in workspaceUserList)
			{
				if (wksUser.HasReadThreadRights)
				{
					Core.UserInfo ui = activeUsers.Find(wksUser.UserID);
					if (ui != null)
					{
						if (post.Thread.UseSecurity && !Utils.GetThreadSecuritySettings(this._session) )
						{
							Core.UserInfo tdSecurityUser = userInfoList.Find(ui.ID);
							if (tdSecurityUser != null || post.Thread.UserID == ui.ID)
							{
								recipients.Add(ui);
							}
						}
						else
						{
							recipients.Add(ui);
						}
					}
				}
			}
			return recipients;
		}

		/// <summary>
		/// With no subscriptions this returns an empty list without reading users. Subscribers who
		/// are not active users are skipped.
		/// </summary>
		private Core.UserInfoList getPostUserRecipients(PostNotifyList notifications, Post post)
		{
			Core.UserInfoList recipientsList = new Core.UserInfoList();
			if (notifications.Count > 0)
			{
				Core.UserInfoList activeUsers = Meldanix.Core.UserInfoList.GetCachedUserInfo(
					_session.DataSourceName).ActiveUsers;

				Core.UserInfoList userInfoList = post.Thread.GetUsers();
				
				// The workspace might also grant access on the basis of group membership
				UserGroupList groups = post.Thread.GetUserGroups();
				foreach (UserGroup group in groups)
				{
					Core.UserInfoList usergroupInfoList = group.GetUsersInfo(_session);
					userInfoList.AddRange(usergroupInfoList);
				}

				foreach (PostNotify notify in notifications)
				{
					Core.UserInfo ui = activeUsers.Find(notify.UserID);
					if (ui != null)
					{
						// The Thread Security always use security setting says use the post's use security setting
						// So if Thread Security Set to persistent and your post allows everyone to view
						// A notification will go out to any non-safe recepients who are having hte notification set
						// by the Newer code but failed against the Thread Security
						// So in this way the Post Security Felll to consider the "Always view" setting for the thread.

						if (post.Thread.UseSecurity && ((!Utils.GetThreadSecuritySettings(this._session))))
						{
							Core.UserInfo tdSecurityUser = userInfoList.Find(ui.ID);
							if (tdSecurityUser != null || post.Thread.UserID == ui.ID)
							{
								recipientsList.Add(ui);
							}
						}
						else
						{
							recipientsList.Add(ui);
						}
					}
				}
			}

			return recipientsList;
		}
		#endregion

		#region Notification methods

		private void SendInternalNotification(string subject, string body, long userID)
		{
			ISendInternalMailMessage message =
					Core.Mail.InternalMailMessage.NewMessage(_session);
			message.AddRecipient(RecipientType.User, userID);
			message.Subject = subject;
			message.Body = body;
			message.Send();
		}

		private void SendExternalNotification(string subject, string body, string link, string email)
		{
			EmailRequest emailRequest = new EmailRequest("",null, "","",null,System.Net.Mail.MailPriority.Normal);
			emailRequest.AddRecipient(email, EmailRecipientType.To);
			emailRequest.Subject = subject;

			StringBuilder message = new StringBuilder();
			message.Append("<html><body>");
			// The body is HTML-encoded before the markup is added, so text from a post cannot add
			// tags. The anchor and footer are added after encoding.
			message.Append(System.Net.WebUtility.HtmlEncode(body));

			// appending html
			if ((NotificationURL.Length > 0) && (link.Length > 0))
			{
				message.AppendLine();
				message.AppendLine();
				message.AppendFormat("<a href='{0}'>{1}</a>", link,
					Strings.GetString("STR_RC_NOTIFICATION_POST_LINK_WEB"));
			}

			message.AppendLine();
			message.AppendLine("---------------------------------------------------------------");
			message.AppendLine(Strings.GetString("STR_RC_NOREPLY"));

			message.Append("</body></html>");
			// Line breaks become <br/> after encoding. The second replace covers
			// Environment.NewLine where it differs from "\r\n".
			message.Replace("\r\n", "<br/>");
			message.Replace(System.Environment.NewLine, "<br/>");
			emailRequest.Body = message.ToString();
			// The request is queued only if the address was accepted as a recipient.
			if (emailRequest.HasRecipients)
				EmailRequest.Enqueue(this._session, emailRequest);
		}

		private void notify(Post post, Core.UserInfoList recipients, Workspace workspace, string subjectAddition="")
		{
			if (recipients.Count > 0)
			{
				// This lookup assumes the author is in the cached user list; Find returning null
				// would throw here.
				string postUser = Core.UserInfoList.GetCachedUserInfo(
					_session.DataSourceName).Find(post.UserID).Name;
				string postDate = post.DatePosted.ToString();
				string parentPostSubject = post.Thread.Subject;
				string link = String.Empty;
				string subject = String.Empty;
				string message = String.Format(Strings.GetString("STR_RC_THREAD_POST_MESSAGE"),
					post.Subject, postUser, postDate, parentPostSubject, post.Text);

				// Only workspace posts get a link. Posts outside a workspace get a subject,
				// optionally with the addition appended after " - ".
				if (workspace != null)
				{
					subject = String.Format("{0}; {1}: {2}",
						Strings.GetString("STR_RC_DEFAULT_COLLAB_SUBJECT"),
						Strings.GetString("STR_RC_WORKSPACE"),
						workspace.Name);
					message = String.Format(Strings.GetString("STR_RC_WORKSPACE_POST_MESSAGE"),
						post.Subject, postUser, postDate, parentPostSubject, workspace.Name, post.Text);
					link = String.Format("{0}?threadid={1}&postid={2}&workspaceid={3}", NotificationURL,
						post.PostThreadID, post.ID, workspace.ID);
				}
				else if (!String.IsNullOrEmpty(subjectAddition))
				{
					subject = String.Format("{0} - {1}", Strings.GetString("STR_RC_DEFAULT_COLLAB_SUBJECT"), subjectAddition);
				}
				else
				{
					subject = Strings.GetString("STR_RC_DEFAULT_COLLAB_SUBJECT");
				}

				// Users without an e-mail address get internal mail. All others get e-mail only,
				// never both.
				foreach (Core.UserInfo recipient in recipients)
				{
					// If notifying thread, we need to insert the external notification
					if (string.IsNullOrEmpty(recipient.EmailAddress))
					{
						SendInternalNotification(subject, message, recipient.ID);
					}
					else
					{
						SendExternalNotification(subject,
												 message,
												 link,
												 recipient.EmailAddress);
					}
				}
			} // if
		}

		private void notifyPostOnDocument(Post post, Core.UserInfoList recipients, long docID, string documentName)
		{
			if (recipients.Count > 0)
			{
				string subject = String.Format("{0} - {1}", Strings.GetString("STR_RC_DEFAULT_COLLAB_SUBJECT"),
					documentName);
				string postUser = Core.UserInfoList.GetCachedUserInfo(
					_session.DataSourceName).Find(post.UserID).Name;
				string postDate = post.DatePosted.ToString();
				string parentPostSubject = post.Thread.Subject;
				string message = String.Format(Strings.GetString("STR_RC_THREAD_POST_DOCUMENT_MESSAGE"),
					post.Subject, postUser, postDate, parentPostSubject, documentName, post.Text);
				string link = String.Format("{0}?threadid={1}&postid={2}&docid={3}",
					NotificationURL, post.PostThreadID, post.ID, docID);

				foreach (Core.UserInfo recipient in recipients)
				{
					// If notifying thread, we need to insert the external notification
					if (string.IsNullOrEmpty(recipient.EmailAddress))
					{
						SendInternalNotification(subject, message, recipient.ID);
					}
					else
					{
						SendExternalNotification(subject,
												 message,
												 link,
												 recipient.EmailAddress);
					}
				}
			} // if
		}

		private void notifyPostOnObject(Post post, Core.UserInfoList recipients, long objectID,
			string objectName)
		{
			if (recipients.Count > 0)
			{
				string subject = Strings.GetString("STR_RC_DEFAULT_COLLAB_SUBJECT");
				string postUser = Core.UserInfoList.GetCachedUserInfo(
					_session.DataSourceName).Find(post.UserID).Name;
				string postDate = post.DatePosted.ToString();
				string parentPostSubject = post.Thread.Subject;
				string message = String.Format(Strings.GetString("STR_RC_THREAD_POST_OBJECT_MESSAGE"),
					post.Subject, postUser, postDate, parentPostSubject, objectName, post.Text);
				string link = String.Empty;

				if (objectID > 0)
				{
					link = String.Format("{0}?threadid={1}&postid={2}&objectid={3}",
						NotificationURL, post.PostThreadID, post.ID, objectID);
				}

				foreach (Core.UserInfo recipient in recipients)
				{
					// If notifying thread, we need to insert the external notification
					if (string.IsNullOrEmpty(recipient.EmailAddress))
					{
						SendInternalNotification(subject, message, recipient.ID);
					}
					else
					{
						SendExternalNotification(subject,
												 message,
												 link,
												 recipient.EmailAddress);
					}
				}
			} // if
		}

		private void notifyPostOnAgendaItem(Post post, Core.UserInfoList recipients, long objectID,
			string objectName)
		{
			if (recipients.Count > 0)
			{
				// Agenda titles longer than 300 characters are cut to 300 and followed by "...".
				// Example: a 350-character title becomes 303 characters.
				if (objectName.Length > 300)
					objectName = objectName.Substring(0, 300) + "...";

				string subject = String.Format("{0} - {1}", Strings.GetString("STR_RC_DEFAULT_COLLAB_SUBJECT"),
					objectName);

				// we need to build a message for either a first post, or a subsequent reply post

				StringBuilder sb = new StringBuilder();
				sb.Append("<html><body>");
				sb.AppendFormat("<b>{0}:</b> {1}",
					Strings.GetString("STR_RC_THREAD"), System.Net.WebUtility.HtmlEncode(post.Thread.Subject));
				sb.AppendLine();
				sb.AppendLine();
				sb.AppendFormat("<b>{0}:</b> {1}",
					Strings.GetString("STR_RC_AGENDA_ITEM"), System.Net.WebUtility.HtmlEncode(objectName));

				sb.AppendLine();
				sb.AppendLine();

				// For a reply, the text covers this post and each ancestor up to the root. For a
				// root post, only the original text is included.
				if (post.ParentPostID > 0)
				{
					//this is a reply to an existing post, we should display the work performed
					string parentPostinfo = GetParentPostNotificationText(post);

					sb.Append(parentPostinfo);
				}
				else
				{
					//this is a first post
					string firstPostInfo = GetOriginalPostNotificationText(post);

					sb.Append(firstPostInfo);
				}

				sb.AppendLine(Strings.GetString("STR_RC_NOREPLY"));

				sb.Append("</body></html>");
				String message = sb.Replace("\r\n", "<br/>").Replace(System.Environment.NewLine, "<br/>").ToString();

				// Agenda item notices go only to recipients with an e-mail address. Users without
				// one get nothing, and no internal mail is sent.
				foreach (Core.UserInfo recipient in recipients)
				{
					if (!string.IsNullOrEmpty(recipient.EmailAddress))
					{
						EmailRequest notification = new EmailRequest("",null, "", "", null,System.Net.Mail.MailPriority.Normal);

						notification.AddRecipient(recipient.EmailAddress, EmailRecipientType.To);
						notification.Subject = subject;
						notification.Body = message;
						if (notification.HasRecipients)
							EmailRequest.Enqueue
								(_session, notification);
					}
				}
			} // if
		}
		private string GetParentPostNotificationText(Post post)
		{
			StringBuilder sb = new StringBuilder();
			if (post != null)
			{
				string parentPostUser = Meldanix.Core.User.FromID(_session.DataSourceName, post.UserID).DisplayName;

				sb.AppendFormat("<b>{0}:</b> {1}",
					Strings.GetString("STR_RC_POSTED_BY"), System.Net.WebUtility.HtmlEncode(parentPostUser));

				sb.AppendLine();

				sb.AppendFormat("<b>{0}:</b> {1}",
					Strings.GetString("STR_RC_REPLY_DATE"), post.DatePosted);

				sb.AppendLine();
				sb.AppendLine();

				//Removing the original thread notification from the email
				int threadNotificationRemainder = post.Text.IndexOf("\r\n\r\n--------------------");

				if (threadNotificationRemainder > -1)
				{
					string cleanText = post.Text.Substring(0, threadNotificationRemainder);

					sb.AppendLine(System.Net.WebUtility.HtmlEncode(cleanText));
				}
				else
				{
					sb.AppendLine(System.Net.WebUtility.HtmlEncode(post.Text));
				}

				sb.AppendLine();
				sb.AppendLine("---------------------------------------------------------------");

				// The walk continues with the parent post, recursing until ParentPostID is 0. The
				// depth therefore equals the reply depth.
				post = GetPost(post.ParentPostID);

				if (post.ParentPostID > 0)
				{
					string parentPostinfo2 = GetParentPostNotificationText(post);

					sb.Append(parentPostinfo2);
				}
				else
				{
					string firstPostInfo2 = GetOriginalPostNotificationText(post);

					sb.Append(firstPostInfo2);
				}
			} // if

			return sb.ToString();
		}

		private string GetOriginalPostNotificationText(Post post)
		{
			StringBuilder sb = new StringBuilder();

			if (post != null)
			{
				string postUser = Meldanix.Core.User.FromID(_session.DataSourceName, post.UserID).DisplayName;

				sb.AppendFormat("<b>{0}:</b> {1}",
					Strings.GetString("STR_RC_AUTHOR"), System.Net.WebUtility.HtmlEncode(postUser));

				sb.AppendLine();

				sb.AppendFormat("<b>{0}:</b> {1}",
					Strings.GetString("STR_RC_DATE"), post.DatePosted);

				sb.AppendLine();
				sb.AppendLine();

				sb.AppendLine(System.Net.WebUtility.HtmlEncode(post.Text));
				sb.AppendLine();
				sb.AppendLine("---------------------------------------------------------------");
			} // if

			return sb.ToString();
		}

		#endregion

		private Workspace getWorkspaceForThread(long threadId)
		{
			JoinTable jtWorkspace = new JoinTable(typeof(Workspace));
			JoinTable jtWorkspaceItem = new JoinTable(typeof(WorkspaceItem));
			Join join = new Join(jtWorkspace, jtWorkspaceItem, JoinType.Inner);
			join.Condition.Add(jtWorkspace[cbworkspace.Columns.WORKSPACENUM],
				jtWorkspaceItem[cbwksitems.Columns.WORKSPACENUM]);
			join.AddSelectColumns(jtWorkspace.Columns);

			JoinWhereClause joinWhere = new JoinWhereClause();
			joinWhere.Add(jtWorkspaceItem[cbwksitems.Columns.TYPEOFITEM],
				Convert.ToInt64(WorkspaceItemType.Thread));
			joinWhere.Add(jtWorkspaceItem[cbwksitems.Columns.THREADID], threadId);

			return NewDataOperation().Select<Workspace>(join, joinWhere);
		}

		/// <summary>
		/// Runs _updateLFTQuery, which moves RGT values. Parameter order is thread, bound value,
		/// then excluded post id, matching the query's three Value slots.
		/// </summary>
		private void updateLFTs(long threadID, long newPostId, long criteriaRGT)
		{
			try
			{
				_updateLFTQuery.Execute(NewDataOperation(),
					threadID, criteriaRGT, newPostId);
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to update LFTs.  _updateLFTQuery.", ex);
			}
		}

		/// <summary>
		/// Runs _updateRGTQuery, which moves LFT values. Parameter order is thread, bound value,
		/// then excluded post id, matching the query's three Value slots.
		/// </summary>
		private void updateRGTs(long threadID, long newPostId, long criteriaLFT)
		{
			try
			{
				_updateRGTQuery.Execute(NewDataOperation(),
					threadID, criteriaLFT, newPostId);
			}
			catch (Exception ex)
			{
				throw new Exception("Failed to update RGTs.  _updateRGTQuery", ex);
			}
		}

		/// <summary>
		/// The folder row is inserted here, but the returned workspace item is not. The caller must
		/// insert it.
		/// </summary>
		internal WorkspaceItem CreateFolder(string name, Workspace workspace, WorkspaceItem inFolder)
		{
			WorkspaceFolder newFolder = new WorkspaceFolder();
			newFolder.Name = name;
			Insert(newFolder);

			WorkspaceItem wItem = new WorkspaceItem();
			wItem.DateAdded = DataSource.GetDataSourceTime(_session.DataSourceName);
			wItem.FolderID = newFolder.ID;
			// A null parent folder means top level, stored as 0.
			if (inFolder != null)
				wItem.InFolderID = inFolder.FolderID;
			else
				wItem.InFolderID = 0;
			wItem.Type = WorkspaceItemType.Folder;
			wItem.WorkspaceID = workspace.ID;
			wItem.UserAdded = _session.User.ID;
			wItem.ItemName = newFolder.Name;

			return wItem;
		}
		internal void RemoveFolder(long folderId)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbwksfolder.Columns.CBFOLDERNUM, folderId);
			NewDataOperation().Delete<WorkspaceFolder>(wc);
		}
		internal WorkspaceFolder GetWorkspaceFolderById(long folderId)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbwksfolder.Columns.CBFOLDERNUM, folderId);
			return NewDataOperation().Select<WorkspaceFolder>(wc);
		}

		/// <summary>
		/// Gets a GenericDataObject containing the custom info for the specified workspace
		/// </summary>
		/// <param name="workspace">The workspace from which to get the attribute values</param>
		/// <returns>A GenericDataObject containing the custom info for the provided workspace</returns>
		public GenericDataObject GetWksAttributeValues(Workspace workspace)
		{
			WorkspaceTemplate template = CollaborationGlobals.GetWorkspaceTemplates(_session.DataSourceName).Find(workspace.TemplateID);
			// A workspace whose template is not found has no attribute table, so null is returned.
			// When no row exists yet, an empty object for the table is returned instead.
			if (template == null)
				return null;

			TableDefinition table = Utils.GetTableDefinition(template, _session);

			WhereClause wc = new WhereClause();
			wc.Add("workspacenum", workspace.ID);

			GenericDataObject genDO = NewDataOperation().SelectGeneric(table, wc);
			if (genDO == null)
				genDO = new GenericDataObject(table);

			return genDO;
		}

		/// <summary>
		/// Gets a GenericDataObject containing the count of custom info for the specified workspace
		/// </summary>
		/// <param name="workspace">The workspace from which we are counting the attribute values</param>
		/// <returns>Number of attribute values</returns>
		public long GetWksAttributeValueCount(Workspace workspace)
		{
			WorkspaceTemplate template = CollaborationGlobals.GetWorkspaceTemplates(_session.DataSourceName).Find(workspace.TemplateID);
			if (template == null)
				return 0;

			TableDefinition table = Utils.GetTableDefinition(template, _session);

			WhereClause wc = new WhereClause();
			wc.Add("workspacenum", workspace.ID);

			return NewDataOperation().SelectCount(table, wc);
		}

		/// <summary>
		/// Get the workspace with the specified id.
		/// </summary>
		/// <param name="workspaceId"></param>
		/// <returns></returns>
		public Workspace GetWorkspaceById(long workspaceId)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbworkspace.Columns.WORKSPACENUM, workspaceId);
			return NewDataOperation().Select<Workspace>(wc);
		}

		/// <summary>
		/// Gets a list of workspaces from the database
		/// that the specified user has access rights to.
		/// </summary>
		/// <returns>A WorkspaceList with the retrieved workspaces.</returns>
		/// <param name="onlyActive">only get active workspaces if true</param>
		public WorkspaceList GetWorkspaces(bool onlyActive)
		{
			WorkspaceList wItems = new WorkspaceList();
			foreach(AggregateDataObject ado in onlyActive
				? _getWorkspacesQuery.ExecuteList(NewDataOperation(), _session.User.ID, 0)
				: _getAllWorkspacesQuery.ExecuteList(NewDataOperation(), _session.User.ID))
			{
				wItems.Add(new Workspace(_session, ado.GetDataObject<cbworkspace>()));
			}
			return wItems;
		}		

		/// <summary>
		/// Gets a list of workspaces from the database
		/// that the specified user has access rights to
		/// along with the users in the workspace.
		/// </summary>
		/// <param name="onlyActive">only get active workspaces if true</param>
		/// <returns>A WorkspaceList with the retrieved workspaces and users.</returns>
		public WorkspaceList GetWorkspacesWithUsers(bool onlyActive)
		{
			WorkspaceList workspaces = GetWorkspaces(onlyActive);

			long[] workspaceIds = new long[workspaces.Count];
			for (int i = 0; i < workspaces.Count; i++)
			{
				Workspace w = workspaces[i];
				workspaceIds[i] = w.ID;
			}

			// There is one OR condition per workspace id, so users for all workspaces come back in
			// a single query. With no workspaces, the clause is empty.
			WhereClause whereClause = new WhereClause();
			for(int i=0; i<workspaceIds.Length; i++)
				whereClause.Add(cbwksusers.Columns.WORKSPACENUM, workspaceIds[i], Operator.Equals, Connector.Or);
			
			WorkspaceUserList allUsers = NewDataOperation().SelectList<WorkspaceUserList>(whereClause);
			
			// Users are split per workspace in memory. This is a nested loop with a cost of
			// workspaces times users.
			for (int i = 0; i < workspaces.Count; i++)
			{
				Workspace parent = workspaces[i];
				WorkspaceUserList usersForWorkspace = new WorkspaceUserList();
				for (int j = 0; j < allUsers.Count; j++)
				{
					WorkspaceUser wrkUser = allUsers[j];
					if (wrkUser.WorkspaceID == parent.ID)
						usersForWorkspace.Add(wrkUser);
				}
				parent.SetUsers(usersForWorkspace);
			}
			return workspaces;
		}

		/// <summary>
		/// Updates an existing workspace entry in the Meldanix.System table.
		/// </summary>
		/// <param name="workspace"></param>
		public void UpdateWorkspace(Workspace workspace)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbworkspace.Columns.WORKSPACENUM, workspace.ID, Connector.And);

			NewDataOperation().Update<Workspace>(workspace, wc);
		}

		/// <summary>
		/// Updates an existing workspace's attribute values
		/// </summary>
		/// <param name="genDO">GenericDataObject that contains the new attribute values</param>
		/// <param name="workspaceId">The id of the workspace whose attributes are being updated</param>
		public void UpdateWorkspaceAttributes(GenericDataObject genDO, long workspaceId)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbworkspace.Columns.WORKSPACENUM, workspaceId, Connector.And);

			NewDataOperation().Update<GenericDataObject>(genDO, wc);
		}

		/// <summary>
		/// Inserts a new workspace into the cbworkspace table.
		/// </summary>
		/// <param name="workspace"></param>
		[Obsolete("Use templated Insert", true)]
		public Workspace InsertWorkspace(Workspace workspace)
		{
			Insert(workspace);
			return workspace;
		}

		/// <summary>
		/// Gets a list of users associated with a Workspace.
		/// </summary>
		/// <param name="workspace">Workspace object.</param>
		/// <returns></returns>
		public WorkspaceUserList GetWorkspaceUsers(Workspace workspace)
		{
			// Each user gets the given workspace object set, so reading Workspace later needs no
			// query.
			WorkspaceUserList ret = GetWorkspaceUsers(workspace.ID);
			// now populate each users parent workspace to avoid hitting the db again.
			for (int i = 0; i < ret.Count; i++)
			{
				ret[i].Workspace = workspace;
			}
			return ret;
		}

		/// <summary>
		/// Gets a list of users associated with a Workspace.
		/// </summary>
		/// <param name="workspaceID">ID of the Workspace.</param>
		/// <returns></returns>
		public WorkspaceUserList GetWorkspaceUsers(long workspaceID)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbwksusers.Columns.WORKSPACENUM, workspaceID);
			return NewDataOperation().SelectList<WorkspaceUserList>(wc);
		}

		#region Workspace Item Retrieval
		private WorkspaceItemList GetThreadsInWorkspace(DatabaseContext context, 
			long workspaceID)
		{
			WorkspaceItemList threads = new WorkspaceItemList();

			foreach(AggregateDataObject ado in context.Execute(
				_wksThreadsQuery, workspaceID))
			{
				WorkspaceItem wi = new WorkspaceItem(ado.GetDataObject<cbwksitems>());
				wi.SessionObject = this._session;
				threads.Add(wi);
			}
				
			return threads;
		}

		private WorkspaceItemList GetDocumentsInWorkspace(DatabaseContext context, 
			long workspaceID)
		{
			WorkspaceItemList docs = new WorkspaceItemList();

			foreach(AggregateDataObject ado in context.Execute(_wksDocsQuery, 
				workspaceID))
			{
				WorkspaceItem wi = new WorkspaceItem(ado.GetDataObject<cbwksitems>());
				wi.SessionObject = this._session;
				docs.Add(wi);
			}

			return docs;
		}	

		#region Static Queries
		private static IQuery _wksThreadsQuery =
			Select
				.Columns(cbwksitems.Columns.WORKSPACENUM,
					cbwksitems.Columns.TYPEOFITEM,
					cbwksitems.Columns.THREADID,
					cbwksitems.Columns.FLAGS,
					cbwksitems.Columns.DATEADDED,
					cbwksitems.Columns.USERADDED,
					cbwksitems.Columns.SECURITYFLAGS)
				.From<cbwksitems>()
				.Where.Column(cbwksitems.Columns.WORKSPACENUM).Equals.Value.And
				.Column(cbwksitems.Columns.TYPEOFITEM).Equals.ConstantValue(
					WorkspaceItemType.Thread)
				.OrderAscendingBy.Column(cbwksitems.Columns.DATEADDED)
				.EndQuery;
			
		/// <summary>
		/// Only documents whose itemdata status is 0 are listed. The inner join also drops
		/// workspace items whose document row no longer exists.
		/// </summary>
		private static IQuery _wksDocsQuery =
			Select
				.Columns(cbwksitems.Columns.WORKSPACENUM,
					cbwksitems.Columns.TYPEOFITEM,
					cbwksitems.Columns.THREADID,
					cbwksitems.Columns.FLAGS,
					cbwksitems.Columns.ITEMNUM,
					cbwksitems.Columns.DATEADDED,
					cbwksitems.Columns.USERADDED,
					cbwksitems.Columns.SECURITYFLAGS)
				.From<cbwksitems>()
				.InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM)
					.Equals.Column(cbwksitems.Columns.ITEMNUM)
				.Where.Column(cbwksitems.Columns.WORKSPACENUM).Equals.Value.And
				.Column(cbwksitems.Columns.TYPEOFITEM).Equals.ConstantValue(
					WorkspaceItemType.Document).And
				.Column(itemdata.Columns.STATUS).Equals.ConstantValue(0)
				.OrderAscendingBy.Column(cbwksitems.Columns.DATEADDED)
				.EndQuery;

		#region Workview query

		/// <summary>
		/// Queries the cbwksitems and workview tables to return active workview objects
		/// associated with a particular Workspace.
		/// </summary>
		private static IQuery _wksWorkViewQuery =
			Select
			.Columns(cbwksitems.Columns.WORKSPACENUM,
			cbwksitems.Columns.TYPEOFITEM,
			cbwksitems.Columns.THREADID,
			cbwksitems.Columns.FLAGS,
			cbwksitems.Columns.OBJECTID,
			cbwksitems.Columns.DATEADDED,
			cbwksitems.Columns.USERADDED,
			cbwksitems.Columns.SECURITYFLAGS)
			.From<cbwksitems>()
			.InnerJoin<rmobject>().On.Column(rmobject.Columns.OBJECTID)
			.Equals.Column(cbwksitems.Columns.OBJECTID)
			.Where.Column(cbwksitems.Columns.WORKSPACENUM).Equals.Value.And
			.Column(cbwksitems.Columns.TYPEOFITEM).Equals.ConstantValue(
			WorkspaceItemType.WorkviewObject).And
			.Column(rmobject.Columns.ACTIVESTATUS).Equals.ConstantValue(0)
			.OrderAscendingBy.Column(cbwksitems.Columns.DATEADDED)
			.EndQuery;

		private WorkspaceItemList GetWorkViewObjectsInWorkspace(DatabaseContext context,
			long workspaceID)
		{
			WorkspaceItemList objs = new WorkspaceItemList();

			foreach (AggregateDataObject ado in context.Execute(_wksWorkViewQuery,
				workspaceID))
			{
				WorkspaceItem wi = new WorkspaceItem(ado.GetDataObject<cbwksitems>());
				wi.SessionObject = this._session;
				objs.Add(wi);
			}

			return objs;
		}
		#endregion
		#endregion
		#region New Workspace IDataObject getter methods
		/// <summary>
		/// This query has two bound values: the user number and the ACTIVE value. GetWorkspaces
		/// passes 0 when onlyActive is true and otherwise uses _getAllWorkspacesQuery.
		/// </summary>
		private static IQuery _getWorkspacesQuery =
			Select
				.From<cbworkspace>()
				.InnerJoin<cbwksusers>().On
					.Column(cbwksusers.Columns.WORKSPACENUM)
					.Equals.Column(cbworkspace.Columns.WORKSPACENUM)
				.Where.Column(cbwksusers.Columns.USERNUM).Equals.Value.And
				.Column(cbworkspace.Columns.ACTIVE).Equals.Value
				.OrderAscendingBy.Column(cbworkspace.Columns.WORKSPACENAME)
				.EndQuery;

		/// <summary>
		/// Same as _getWorkspacesQuery without the ACTIVE filter. Its one bound value is the user
		/// number.
		/// </summary>
		private static IQuery _getAllWorkspacesQuery =
			Select
				.From<cbworkspace>()
				.InnerJoin<cbwksusers>().On
					.Column(cbwksusers.Columns.WORKSPACENUM)
					.Equals.Column(cbworkspace.Columns.WORKSPACENUM)
				.Where.Column(cbwksusers.Columns.USERNUM).Equals.Value
				.OrderAscendingBy.Column(cbworkspace.Columns.WORKSPACENAME)
				.EndQuery;

		public WorkspaceItemList GetWorkspaceItems(Workspace workspace)
		{
			WorkspaceItemList ret = new WorkspaceItemList();

			bool docRights = Utils.CheckDocumentRights(_session.User, workspace,
				DocumentRights.ViewDocument);
			bool objRights = Utils.CheckWorkviewRights(_session.User, workspace,
				WorkviewRights.ViewObject);
			bool thdRights = Utils.CheckThreadRights(_session.User, workspace,
				ThreadRights.Read);

			// if the user does have license rights but the workspace has objects it can't view
			if (objRights && 
				LicenseManager.GetLicenseManager(_session.DataSourceName).GetLicenseCount(_session, ClientProductCode.AgendaManagement) <= 0)
			{
				objRights = false;
			}

			if ( docRights || objRights || thdRights )
			{
				DatabaseContext context = new DatabaseContext(this._session.DataSourceName);
				// Workspaces can only contain discussions, documents, and/or workview objects
				// Get all that we can.
				// If the user does not have at least one of these privleges
				// they should not have been able to get this far.
				// See GetWorkspaces();
				if (thdRights)
				{
                    ret.AddRange(GetThreadsInWorkspace(context, workspace.ID));
                }
				if (docRights)
				{
                    ret.AddRange(GetDocumentsInWorkspace(context, workspace.ID));
                }
				if (objRights)
				{
                    ret.AddRange(GetWorkViewObjectsInWorkspace(context, workspace.ID));
                }
				// In legacy security mode, threads the user cannot open are removed.
				// GetDiscussionThreadByID is called once per thread, so this costs one or more
				// queries per item.
				if ( !Utils.GetThreadSecuritySettings(this._session ) && ret.Count > 0 )
				{
					WorkspaceItemList transition = new WorkspaceItemList();
					for ( int i = 0; i < ret.Count; i++)
					{
						WorkspaceItem item = ret[ i ];
						if ( WorkspaceItemType.Thread == item.Type && null == GetDiscussionThreadByID( item.DiscussionID ))
						{
							transition.Add( item );
						}
					}
					for ( int i = 0; i < transition.Count; i++)
					{
						ret.Remove( transition[ i ]);
					}
				}
			}

			// Sort by date
			ret.Sort((WorkspaceItem a, WorkspaceItem b) =>
			   {
				   return a.DateAdded.CompareTo(b.DateAdded);
			   });

			return ret;
		}
		#endregion

		#region Workspace Template
		/// <summary>
		/// Gets a list of available workspace templates.
		/// </summary>
		/// <returns>A list of available workspace templates.</returns>
		public WorkspaceTemplateList GetWorkspaceTemplates()
		{
			OrderClause oc = new OrderClause();
			oc.Add(cbwkstemplate.Columns.WKSTEMPLATENAME, OrderType.Ascending);
			return NewDataOperation().SelectList<WorkspaceTemplateList>(null, oc);
		}

		/// <summary>
		/// Gets a list of users associated with a Workspace Template.
		/// </summary>
		/// <param name="workspaceTemplateID"></param>
		/// <returns></returns>
		public WorkspaceTemplateUserList GetWorkspaceTemplateUsers(long workspaceTemplateID)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbwkstemplate.Columns.WKSTEMPLATENUM, workspaceTemplateID);
			return NewDataOperation().SelectList<WorkspaceTemplateUserList>(wc);
		}
		/// <summary>
		/// Gets a list of Workspace Attributes.
		/// </summary>
		/// <returns></returns>
		public WorkspaceAttributeList GetWorkspaceAttributes()
		{
			OrderClause oc = new OrderClause();
			oc.Add(cbwksattr.Columns.SEQNUM, OrderType.Ascending);
			return NewDataOperation().SelectList<WorkspaceAttributeList>(null, oc);
		}
		/// <summary>
		/// Gets a list of Workspace Folders for a particular WorkspaceTemplate
		/// </summary>
		/// <param name="workspaceTemplateID"></param>
		/// <returns></returns>
		public WorkspaceTemplateFolderList GetWorkspaceTemplateFolders(long workspaceTemplateID)
		{
			WhereClause wc = new WhereClause();
			wc.Add(cbwkstmplfldr.Columns.WKSTEMPLATENUM, workspaceTemplateID);
			return NewDataOperation().SelectList<WorkspaceTemplateFolderList>(wc);
		}
		#endregion
		#endregion
		/// <summary>
		/// Executes the provided SQL statement which should find a list
		/// of workspaces, select the columns: cbworkspace:workspacenum, workspacename, active,
		/// creationdate, uniqueid, removable, templatenum, templatename, cbwkstemplate:active, 
		/// datecreated, tableorviewname, dbtype, cabinetname
		/// </summary>
		/// <param name="sql">The sql to execute</param>
		/// <returns>WorkspaceList containing the results of the query</returns>
		public WorkspaceList SearchWorkspaces(string sql)
		{
			// The SQL text is run as given; the expected columns are listed in the summary above.
			return NewDataOperation().SelectList<WorkspaceList>(sql, 0);
		}

		#endregion // Overloaded versions of data-getting methods

		#region Methods for Document Copy Support
		/// <summary>
		/// Copies any discussion threads associated with the source document
		/// to the target document.
		/// </summary>
		/// <param name="sourceDocumentID"></param>
		/// <param name="targetDocumentID"></param>
		public void CopyDiscussionThreads(long sourceDocumentID, long targetDocumentID)
		{
			// Cheat a bit by "wrapping" the inserts in a single connection
			using (this.ObtainSustainedConnection())
			{
				DataOperation dataOpOut = this.NewDataOperation();
				_firstNonBaseThreadPostIndex = 0;

				IEnumerable<AggregateDataObject> allPosts = _getAllPostsForDocumentQuery
					.ExecuteList(dataOpOut, sourceDocumentID);
				foreach(cbpost post in getPosts(allPosts, 0))
				{
					long oldThreadID = post.postthreadid;
					// Setting postid to 0 with IsNew true makes the insert assign a fresh key. The
					// old thread id is kept first, because it is needed to find this root's
					// children in the source rows.
					post.postid = 0;
					post.IsNew = true;
					dataOpOut.Insert(post);

					// reset it as the parentid will also be the id
					post.postthreadid = post.postid;
					post.IsDirty = true;
					dataOpOut.Update(post);

					// Still have to insert association with object
					cbpostobjects trdPostObj = new cbpostobjects();
					trdPostObj.postthreadid = post.postthreadid;
					trdPostObj.objecttype = Convert.ToInt64(PostObjectType.Document);
					trdPostObj.objectid = targetDocumentID;
					trdPostObj.IsNew = true;
					dataOpOut.Insert(trdPostObj);

					// Recursively insert for each
					if ((post.lft + 1) != post.rgt)
					{
						CopyDisccusionThreadsRecursive(
							dataOpOut, allPosts,
							oldThreadID, post.postthreadid,
							post.postthreadid);
					}
				}
			}
		}

		/// <summary>
		/// Recursively handles post inserts for copy support.
		/// </summary>
		/// <param name="dOp">Data connection for inserts.</param>
		/// <param name="allPosts">All posts of the source document.</param>
		/// <param name="oldThreadParentID">Original id of parent post.</param>
		/// <param name="newThreadParentID">New id of parent post.</param>
		/// <param name="newPostThreadID">Thread id the new post belongs to.</param>
		private void CopyDisccusionThreadsRecursive(DataOperation dOp,
			IEnumerable<AggregateDataObject> allPosts, long oldThreadParentID,
			long newThreadParentID, long newPostThreadID)
		{
			foreach (cbpost post in getPosts(allPosts, oldThreadParentID))
			{
				// The source id is kept before postid is cleared, because the children of this
				// post are looked up by their old parent id.
				long oldChildID = post.postid;
				post.postid = 0;
				post.postthreadid = newPostThreadID;
				// The copy is attached to its new parent's fresh id and to the new thread id,
				// while lft and rgt keep their source values.
				post.parentpostid = newThreadParentID;
				post.IsNew = true;
				dOp.Insert(post);

				// Recursively insert for each
				if((post.lft + 1) != post.rgt)
				{
					CopyDisccusionThreadsRecursive(dOp, allPosts,
						oldChildID, post.postid, newPostThreadID);
				}
			}
		}

		/// <summary>
		/// Returns the Posts from IEnumerable where the Parent Post id equals the 
		/// provided parentID
		/// </summary>
		/// <param name="posts">the posts to select from</param>
		/// <param name="parentID">the id of the parent of the posts to return</param>
		/// <returns>a DataObjectList of cbpost with parentpostID == parentID</returns>
		private DataObjectList<cbpost> getPosts(IEnumerable<AggregateDataObject> posts,
			long parentID)
		{
			DataObjectList<cbpost> postList = new DataObjectList<cbpost>();

			// The query result is materialised again on every call. Callers pass the same
			// enumerable, so each level of recursion walks a list of the same rows.
			List<AggregateDataObject> allPosts = posts.ToList();

			// Hacky but...
			// First time out we are selecting entire base thread;
			// keep track of where the thread's posts start...
			for(int i = (parentID == 0) ? 0 : _firstNonBaseThreadPostIndex; 
				i < allPosts.Count; i++)
			{
				// Each row is cloned, so clearing postid and reinserting the clone leaves the row
				// in the shared result list unchanged. A later lookup by the old parent id still
				// finds it.
				cbpost current = allPosts[i].GetDataObject<cbpost>().Clone() as cbpost;

				// done
				if (current.parentpostid > parentID)
				{
					// The index is stored on the instance and set only while it is still 0. It
					// is reset at the start of each copy.
					if(parentID == 0 && _firstNonBaseThreadPostIndex == 0)
						_firstNonBaseThreadPostIndex = i;

					break;
				}
				if (current.parentpostid == parentID)
				{
					postList.Add(current);
				}
			}

			return postList;
		}

		#region Static Queries
		/// <summary>
		/// Results are ordered by parent post id and then date. getPosts depends on this order to
		/// stop scanning once the parent id grows past the one it wants. Object type 1 is bound as
		/// a constant here, while CopyDiscussionThreads writes PostObjectType.Document for the
		/// copies.
		/// </summary>
		private static IQuery _getAllPostsForDocumentQuery =
			Select.From<cbpost>()
				.InnerJoin<cbpostobjects>().On.Column(cbpost.Columns.POSTTHREADID)
					.Equals.Column(cbpostobjects.Columns.POSTTHREADID)
				.Where.Column(cbpostobjects.Columns.OBJECTTYPE).Equals.ConstantValue(1).And
					.Column(cbpostobjects.Columns.OBJECTID).Equals.Value
				.OrderAscendingBy.Column(cbpost.Columns.PARENTPOSTID).OrderAscendingBy
					.Column(cbpost.Columns.POSTDATE).EndQuery;

		/// <summary>
		/// Despite its name, this query adds 2 to the RGT column. It applies to every post in the
		/// thread whose RGT is at least the insertion point, except the new post. Example: the
		/// parent has lft 1 and rgt 4, and the new child takes lft 4 and rgt 5. The parent's rgt
		/// becomes 6, so it still encloses the child.
		/// </summary>
		private static IModifierQuery<cbpost> _updateLFTQuery =
			Meldanix.Data.Update<cbpost>.Set.Column(cbpost.Columns.RGT)
				.Equals.ThisColumn.Plus.ConstantValue(2)
				.Where.Column(cbpost.Columns.POSTTHREADID).Equals.Value.And
					.Column(cbpost.Columns.RGT).GreaterThanEquals.Value.And
					.Column(cbpost.Columns.POSTID).NotEquals.Value
					.EndQuery;

		/// <summary>
		/// Despite its name, this query adds 2 to the LFT column. It applies to every post in the
		/// thread whose LFT is at least the insertion point, except the new post. Posts to the
		/// right of the insertion shift by 2 because the new node takes two numbers.
		/// </summary>
		private static IModifierQuery<cbpost> _updateRGTQuery =
			Meldanix.Data.Update<cbpost>.Set.Column(cbpost.Columns.LFT)
				.Equals.ThisColumn.Plus.ConstantValue(2)
				.Where.Column(cbpost.Columns.POSTTHREADID).Equals.Value.And
					.Column(cbpost.Columns.LFT).GreaterThanEquals.Value.And
					.Column(cbpost.Columns.POSTID).NotEquals.Value
					.EndQuery;
		#endregion
		#endregion
	}
}
