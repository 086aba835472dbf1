using System;
using System.Linq;
using Meldanix.Core.Audit;
using Meldanix.Core.Collaboration.Data;
using Schema = FenteLor;

namespace Meldanix.Core.Collaboration {
    /// <summary>
    /// Manages the creation of <see cref="CollaborationAuditEntry"/> objects.
    /// </summary>
    public class Logger {
        /// <summary>
        /// Do not call
        /// </summary>
        private Logger() { }
        #region general business methods
        /// <summary>
        /// Log an action where a search was performed.
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="template">The workspace template that was searched</param>
        /// <param name="activeOnly">whether inactive workspaces are returned</param>
        /// <param name="withAttributes">whether workspace attributes were also retrieved</param>
        public static void LogSearch(Session session, WorkspaceTemplate template, bool activeOnly, bool withAttributes) {
            // The template and both flags are stored exactly as the caller passes them. No
            // workspace is set on a search entry.
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Template = template;
            newEntry.ActiveOnly = activeOnly;
            newEntry.WithAttributes = withAttributes;
            // The event is set before Save is called, as in every method here, so the stored entry
            // carries its type when it is saved.
            newEntry.Event = EventType.SearchedWorkspaces;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where workspace attributes are retrieved.
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace that the attributes are retrieved from</param>
        public static void LogAttributesViewed(Session session, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Event = EventType.AttributesViewed;
            newEntry.Save();
        }
        /// <summary>
        /// Log the adding of a new attribute to a specific workspace.
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace in which the attribute is being added</param>
        /// <param name="attr">the attribute being added</param>
        public static void LogAttributeAdded(Session session, Workspace workspace, WorkspaceAttributeValue attr) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            // The attribute value object itself is stored on the entry next to its workspace.
            // Added and removed use the same two fields and differ only by event.
            newEntry.Attribute = attr;
            newEntry.Event = EventType.AttributesAdded;
            newEntry.Save();
        }
        /// <summary>
        /// Log the removal of an attribute to a specific workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace from which the attribute is being removed</param>
        /// <param name="attr">the attribute being removed</param>
        public static void LogAttributeRemoved(Session session, Workspace workspace, WorkspaceAttributeValue attr) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Attribute = attr;
            newEntry.Event = EventType.AttributesRemoved;
            newEntry.Save();
        }
        /// <summary>
        /// Log the creation of a new workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the newly created workspace</param>
        public static void LogWorkspaceCreated(Session session, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Event = EventType.WorkspaceCreated;
            newEntry.Save();
        }
        /// <summary>
        /// Log the creation of a new workspace from a template
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the newly created workspace</param>
        /// <param name="template">the template the new workspace is being created from</param>
        public static void LogWorkspaceCreatedFromTemplate(Session session, Workspace workspace, WorkspaceTemplate template) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            // Both the new workspace and its source template are recorded. The plain creation
            // method sets only Workspace and logs a different event.
            newEntry.Template = template;
            newEntry.Event = EventType.WorkspaceCreatedWTemplate;
            newEntry.Save();
        }
        /// <summary>
        /// Log the activation of a workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace being activated</param>
        public static void LogWorkspaceActivated(Session session, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            // Activation and deactivation log the same field and differ only in the event.
            newEntry.Event = EventType.WorkspaceActivated;
            newEntry.Save();
        }
        /// <summary>
        /// Log the deactivation of a workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace being deactivated</param>
        public static void LogWorkspaceDeactivated(Session session, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Event = EventType.WorkspaceDeactivated;
            newEntry.Save();
        }
        /// <summary>
        /// Log the opening of a workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace being opened</param>
        public static void LogWorkspaceOpened(Session session, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Event = EventType.WorkspaceOpened;
            newEntry.Save();
        }
        /// <summary>
        /// Log the addition of a document to a workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace being added to</param>
        /// <param name="doc">the document being added</param>
        public static void LogAddedItem(Session session, Workspace workspace, Document doc) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Document = doc;
            newEntry.Event = EventType.DocumentAdded;
            newEntry.Save();
            // This second entry is what adds the document history record, and only the document
            // overloads of the add, remove and post methods write one. It is created only after
            // the collaboration entry has already been saved, so if anything from here on throws,
            // the collaboration entry stays written with no matching history entry.
            Core.Audit.LogTransactionItem.DocumentProcessAddedToWorkspace entry2 = Meldanix.Core.Audit.AuditEntry.NewEntry<Core.Audit.LogTransactionItem.DocumentProcessAddedToWorkspace>(session);
            entry2.Document = doc;
            // The workspace name and ID are copied onto the history entry as they are at this
            // moment, so a later rename of the workspace does not change what this entry shows.
            // Both reads need a non-null workspace, and the collaboration entry has already been
            // saved before they run.
            entry2.WorkspaceName = workspace.Name;
            entry2.WorkspaceID = workspace.ID;
            entry2.Save();
        }
        /// <summary>
        /// Log the removal of a document from a workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace being removed from</param>
        /// <param name="doc">the document being removed</param>
        public static void LogRemovedItem(Session session, Workspace workspace, Document doc) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Document = doc;
            newEntry.Event = EventType.DocumentRemoved;
            newEntry.Save();
            // Same two-step order as the add case: the collaboration entry is saved first and the
            // history entry second, so a failure here leaves only the first one written.
            Core.Audit.LogTransactionItem.DocumentProcessRemovedFromWorkspace entry2 = Meldanix.Core.Audit.AuditEntry.NewEntry<Core.Audit.LogTransactionItem.DocumentProcessRemovedFromWorkspace>(session);
            entry2.Document = doc;
            // Name and ID are taken from the workspace at the time of removal, so the history
            // still names the workspace after it changes.
            entry2.WorkspaceName = workspace.Name;
            entry2.WorkspaceID = workspace.ID;
            entry2.Save();
        }
        /// <summary>
        /// Log the addition of a Workview object to a workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace being added to</param>
        /// <param name="obj">the Workview object being added</param>
        public static void LogAddedItem(Session session, Workspace workspace, Schema.rmobject obj) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            // Unlike the document overload, adding a Workview object writes only the collaboration
            // entry and no document history entry.
            newEntry.WorkviewObject = obj;
            newEntry.Event = EventType.WorkviewObjectAdded;
            newEntry.Save();
        }
        /// <summary>
        /// Log the removal of a Workview object from a workspace
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace being removed from</param>
        /// <param name="obj">the Workview object being removed</param>
        public static void LogRemovedItem(Session session, Workspace workspace, Schema.rmobject obj) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.WorkviewObject = obj;
            // Removing a Workview object writes no document history entry either, only the
            // collaboration entry.
            newEntry.Event = EventType.WorkviewObjectRemoved;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a post is created
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="post">the post being created</param>
        /// <param name="workspace">the workspace the post is being added to</param>
        public static void LogNewPost(Session session, Post post, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Post = post;
            newEntry.Event = EventType.PostedToWorkspace;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a post is created
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="post">the post being created</param>
        /// <param name="doc">the document the post is being added to</param>
        public static void LogNewPost(Session session, Post post, Document doc) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Document = doc;
            newEntry.Post = post;
            // Three overloads log PostedToObject, for a document, a Workview object and an agenda
            // item. Which one wrote an entry can only be told from which of Document,
            // WorkviewObject or AgendaManagementAgendaItem is set, so each must keep setting only
            // its own target.
            newEntry.Event = EventType.PostedToObject;
            newEntry.Save();
            // Only a post on a document writes a history entry. Posts on a workspace, a Workview
            // object or an agenda item write the collaboration entry alone.
            Core.Audit.LogTransactionItem.DocumentProcessCreatedPost entry2 = Meldanix.Core.Audit.AuditEntry.NewEntry<Core.Audit.LogTransactionItem.DocumentProcessCreatedPost>(session);
            entry2.Document = doc;
            // The subject is copied as it is when the post is created. Reading Subject and ID
            // needs a non-null post, and the collaboration entry has already been saved before
            // this line runs.
            entry2.PostSubject = post.Subject;
            entry2.PostID = post.ID;
            entry2.Save();
        }
        /// <summary>
        /// Log an action where a post is created
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="post">the post being created</param>
        /// <param name="obj">the Workview object the post is being added to</param>
        public static void LogNewPost(Session session, Post post, Schema.rmobject obj) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.WorkviewObject = obj;
            newEntry.Post = post;
            // Same event as the document and agenda item posts. The target is recorded in
            // WorkviewObject, not Document.
            newEntry.Event = EventType.PostedToObject;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a post is created
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="post">the post being created</param>
        /// <param name="agendaItem">the agenda item the post is being added to</param>
        public static void LogNewPost(Session session, Post post, Schema.amagendaitem agendaItem) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.AgendaManagementAgendaItem = agendaItem;
            newEntry.Post = post;
            // Same event as the other object posts. Here the target goes in
            // AgendaManagementAgendaItem.
            newEntry.Event = EventType.PostedToObject;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a document is attached to a post.
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="post">the post the document is being attached to</param>
        /// <param name="doc">the document being attached</param>
        public static void LogAttachedDocToPost(Session session, Post post, Document doc) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Post = post;
            // Both the post and the attached document are recorded, but no document history entry
            // is written for an attachment.
            newEntry.Document = doc;
            newEntry.Event = EventType.AttachedDocToPost;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where the threads on a workspace are retrieved
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="workspace">the workspace the threads are retrieved from</param>
        public static void LogViewedThreads(Session session, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Workspace = workspace;
            newEntry.Event = EventType.ViewedThreads;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where the threads on a document are retrieved
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="doc">the document the threads are retrieved from</param>
        public static void LogViewedThreads(Session session, Document doc) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Document = doc;
            // ViewedThreads is shared by the workspace, document and Workview object overloads.
            // The field that is filled in is the only thing that tells them apart.
            newEntry.Event = EventType.ViewedThreads;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where the threads on a Workview object are retrieved
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="obj">the Workview object the threads are retrieved from</param>
        public static void LogViewedThreads(Session session, Schema.rmobject obj) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.WorkviewObject = obj;
            // The Workview object overload fills only WorkviewObject and writes no document
            // history entry.
            newEntry.Event = EventType.ViewedThreads;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a post is retrieved
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="post">the post being retrieved</param>
        public static void LogViewedPost(Session session, Post post) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Post = post;
            newEntry.Event = EventType.ViewedPost;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a post is subscribed
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="post">the post being subscribed</param>
        public static void LogSubscribedNotifications(Session session, Post post) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Post = post;
            newEntry.Event = EventType.SubscribedNotifications;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a post is unsubscribed
        /// </summary>
        /// <param name="session">the session establishing the log</param>
        /// <param name="post">the post being unsubscribed</param>
        public static void LogUnsubscribedNotifications(Session session, Post post) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Post = post;
            newEntry.Event = EventType.UnsubscribedNotifications;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a user is added to a workspace
        /// </summary>
        public static void LogUserAdded(Session session, UserInfo user, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            // The same User field is used for workspace, thread and template membership. The
            // Workspace, Post or Template field together with the event tells which one changed.
            newEntry.User = user;
            newEntry.Workspace = workspace;
            newEntry.Event = EventType.UserAddedToWorkspace;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a user is removed from a workspace
        /// </summary>
        public static void LogUserRemoved(Session session, UserInfo user, Workspace workspace) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.User = user;
            newEntry.Workspace = workspace;
            newEntry.Event = EventType.UserRemovedFromWorkspace;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a user is added to a thread
        /// </summary>
        public static void LogUserAdded(Session session, UserInfo user, Post thread) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.User = user;
            // A thread is passed and stored as a Post, so thread entries fill the Post field.
            newEntry.Post = thread;
            newEntry.Event = EventType.UserAddedToThread;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a user is removed from a thread
        /// </summary>
        public static void LogUserRemoved(Session session, UserInfo user, Post thread) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.User = user;
            newEntry.Post = thread;
            newEntry.Event = EventType.UserRemovedFromThread;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a user is added as a Template Administrator
        /// </summary>
        public static void LogUserAdded(Session session, UserInfo user, WorkspaceTemplate template) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.User = user;
            // Template administrator changes fill Template rather than Workspace.
            newEntry.Template = template;
            newEntry.Event = EventType.UserAddedToTemplate;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a user is removed as a Template Administrator
        /// </summary>
        public static void LogUserRemoved(Session session, UserInfo user, WorkspaceTemplate template) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.User = user;
            newEntry.Template = template;
            newEntry.Event = EventType.UserRemovedFromTemplate;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a user group is added to a thread
        /// </summary>
        public static void LogUserGroupAdded(Session session, UserGroup userGroup, Post thread) {
            CollaborationAuditEntry newEntry = newLog(session);
            // Group changes use UserGroup, not User, so queries for user changes do not match
            // them.
            newEntry.UserGroup = userGroup;
            newEntry.Post = thread;
            newEntry.Event = EventType.UserGroupAddedToThread;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a user group is removed from a thread
        /// </summary>
        public static void LogUserGroupRemoved(Session session, UserGroup userGroup, Post thread) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.UserGroup = userGroup;
            newEntry.Post = thread;
            newEntry.Event = EventType.UserGroupRemovedFromThread;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where a template was created
        /// </summary>
        public static void LogTemplateCreated(Session session, WorkspaceTemplate template) {
            CollaborationAuditEntry newEntry = newLog(session);
            // Creation, settings changes and defaults changes all record only the template and
            // differ by event alone.
            newEntry.Template = template;
            newEntry.Event = EventType.TemplateCreated;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where the settings of a template were changed
        /// </summary>
        public static void LogChangedTmplSettings(Session session, WorkspaceTemplate template) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Template = template;
            newEntry.Event = EventType.TemplateSettingsChanged;
            newEntry.Save();
        }
        /// <summary>
        /// Log an action where the defaults of a template were changed
        /// </summary>
        public static void LogChangedTmplDefaults(Session session, WorkspaceTemplate template) {
            CollaborationAuditEntry newEntry = newLog(session);
            newEntry.Template = template;
            newEntry.Event = EventType.TemplateDefaultsChanged;
            newEntry.Save();
        }
        #endregion

        /// <summary>
        /// A helper function to create a new log for the provided session
        /// </summary>
        private static CollaborationAuditEntry newLog(Session session) {
            // Every entry in this class is created through here, so each one is tied to the
            // session passed in. The helper returns the entry unsaved, and each caller sets the
            // event and its fields before calling Save.
            return Meldanix.Core.Audit.AuditEntry.NewEntry<CollaborationAuditEntry>(session);
        }
    }
}
