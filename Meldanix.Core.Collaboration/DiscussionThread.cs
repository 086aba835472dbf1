/*
 * Represents a discussion thread post that keeps its own access list of users and user groups,
 * stored as post security rows, together with the email notification rows tied to the thread, and
 * computes last-activity figures on demand. UpdateUsersAndGroups drives the main path: UpdateUsers
 * and then UpdateUserGroups compare the requested IDs with lists loaded once by
 * initializeUsersAndGroups, insert or delete security rows, drop notifications of removed members
 * and switch UseSecurity on. The users newly granted access, widened by members of newly granted
 * groups, may then be notified. The three cached lists are shared by every access-list method, and
 * the five last-activity values share one loader, PopulateLastActivityInfo, which fills them all
 * at once.
 */
using Meldanix.Data.Legacy;
using Meldanix.Core.Collaboration.Data;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Encapsulates the Collaboration "Discussion Thread" module.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "DiscussionThread", Namespace = "")]
    public class DiscussionThread : Post, IComparable
    {
        /// <summary>
        /// Caches filled together by initializeUsersAndGroups; null means not loaded yet.
        /// _postSecurityList holds the raw security rows, which the removal methods search to find
        /// the row to delete for a given user or group.
        /// </summary>
        private UserInfoList _userList;
        private UserGroupList _userGroupList;
        private PostSecurityList _postSecurityList;

        /// <summary>
        /// Sentinel values mark a field as not loaded: MinValue for the date, a negative number for
        /// the ID and counts, and null or empty for the text. Each getter calls
        /// PopulateLastActivityInfo when it sees its own sentinel.
        /// </summary>
        private DateTime _lastActivityDate = DateTime.MinValue;
        private long _lastActivityUserID = -1;
        private string _lastActivityText = null;
        private long _replyCount = -1;
        private long _unreadReplyCount = -1;

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DiscussionThread() : base()
        {
        }

        /// <summary>
        /// Constructor that takes a <paramref name="subject"/> and a <paramref name="text"/>
        /// body.
        /// </summary>
        /// <param name="subject">The thread subject</param>
        /// <param name="text">The thread text</param>
        public DiscussionThread(string subject, string text) : base(subject, text)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets whether or not security is enabled for this thread. This can 
        /// be enabled by inserting post security, disabled by deleting it.
        /// </summary>
        [XmlAttribute()]
        public override bool UseSecurity
        {
            get { return base.UseSecurity; }
            set
            {
                // The getter reads the base flag, so the side effects below run only on an actual
                // change of state, while the base value is assigned afterwards in every case.
                if (UseSecurity != value)
                {
                    if (value)  // set to true
                    {
                        // Turning security on removes notification subscriptions of anyone who is
                        // neither the thread author nor on the access list, directly or through a
                        // listed group.
                        DeleteNotificationsForNonUsers();
                    }
                    else   // set to false
                    {
                        // Turning security off deletes every user and group security row but
                        // passes false, so existing notification subscriptions are kept.
                        RemoveAllUsersAndGroups(false);
                    }
                }

                // Assigned after the branches, so while DeleteNotificationsForNonUsers or
                // RemoveAllUsersAndGroups runs, the base flag still holds the old value.
                base.UseSecurity = value;
            }
        }

        /// <summary>
        /// Gets and optionally updates the "email on post" flag. Defaults to
        /// false.
        /// </summary>
        [XmlAttribute()]
        public bool Notify
        {
            // Queries the database on every read: the current session user counts as subscribed
            // when a discussion-thread notification row exists for them keyed by PostThreadID.
            get
            {
                DataAccess data = new DataAccess(Session);
                PostNotify postNotify = data.GetPostNotify(Session.User.ID,
                    NotificationType.DiscussionThread, this.PostThreadID);

                return postNotify == null ? false : true;
            }
            set
            {
                // Reading Notify here costs one lookup and makes the setter do nothing when the
                // requested state already holds, so subscribing twice inserts only one row.
                if (Notify != value)
                {
                    DataAccess data = new DataAccess(Session);
                    if (value)
                    {
                        PostNotify postNotify = new PostNotify();
                        postNotify.UserID = Session.User.ID;
                        postNotify.Type = NotificationType.DiscussionThread;
                        postNotify.ThreadID = PostThreadID;
                        postNotify.DiscussionGroupID = 0;   // 0 for discussion threads

                        data.Insert(postNotify);
                        Logger.LogSubscribedNotifications(Session, this);
                    }
                    else
                    {
                        // Unsubscribing fetches the existing row again so that the exact record is
                        // handed to Delete.
                        PostNotify postNotify = data.GetPostNotify(Session.User.ID,
                            NotificationType.DiscussionThread, this.PostThreadID);
                        data.Delete(postNotify);
                        Logger.LogUnsubscribedNotifications(Session, this);
                    }
                }
            }
        }

        /// <summary>
        /// The date of the last post (or thread creation, if no posts exist).
        /// </summary>
        public DateTime LastActivityDate
        {
            get
            {
                // On first read this loads every post of the thread; if the thread has no posts
                // the loader returns early, the sentinel stays and every later read queries again.
                if (_lastActivityDate == DateTime.MinValue)
                {
                    PopulateLastActivityInfo();
                }
                return _lastActivityDate;
            }

            set { _lastActivityDate = value; }
        }

        /// <summary>
        /// The user ID of the author of the last post (or thread creation, if no posts exist).
        /// </summary>
        public long LastActivityUserID
        {
            get 
            {
                if (_lastActivityUserID < 0)
                {
                    PopulateLastActivityInfo();
                }
                return _lastActivityUserID;
            }

            set { _lastActivityUserID = value; }
        }

        /// <summary>
        /// The message text of the last post (or thread creation, if no posts exist).
        /// </summary>
        public string LastActivityText
        {
            get 
            {
                // Unlike the other getters this one treats an empty string like null, so a latest
                // post with empty text triggers a reload on each read.
                if (string.IsNullOrEmpty(_lastActivityText))
                {
                    PopulateLastActivityInfo();
                }
                return _lastActivityText; 
            }

            set { _lastActivityText = value; }
        }

        /// <summary>
        /// The count of replies for this discussion thread.
        /// </summary>
        public long ReplyCount
        {
            get
            {
                // Stays -1 when the thread has no posts, because the loader assigns nothing in
                // that case.
                if (_replyCount < 0)
                {
                    PopulateLastActivityInfo();
                }
                return _replyCount;
            }

            set { _replyCount = value; }
        }

        /// <summary>
        /// The count of unread replies for this discussion thread.
        /// </summary>
        public long UnreadReplyCount
        {
            get
            {
                if (_unreadReplyCount < 0)
                {
                    PopulateLastActivityInfo();
                }
                return _unreadReplyCount;
            }

            set { _unreadReplyCount = value; }
        }

        #endregion Properties

        #region Methods

        #region Public Methods

        /// <summary>
        /// Get the containing list of Single User information associated with this
        /// discussion thread.
        /// </summary>
        public UserInfoList GetUsers()
        {
            // Loads the caches on first use and returns the cached list itself, so a caller that
            // changes it changes the thread's in-memory access list.
            initializeUsersAndGroups();
            return _userList;
        }

        /// <summary>
        /// Get the containing list of <see cref="UserGroup"/> information associated with this
        /// discussion thread.
        /// </summary>
        public UserGroupList GetUserGroups()
        {
            initializeUsersAndGroups();
            return _userGroupList;
        }

        /// <summary>
        /// Update the users and user groups associated with this discussion thread
        /// </summary>
        /// <param name="userIDs">The list of <see cref="UserInfo"/> Id's</param>
        /// <param name="userGroupIDs">The list of <see cref="UserGroup"/> Id's</param>
        /// <param name="workspace">The <see cref="Workspace"/> associated with this thread
        /// This is required if <paramref name="notify"/> is true.</param>
        /// <param name="notify">Boolean indicating the users should be notified.</param>
        /// <returns>True on success, false on failure</returns>
        public bool UpdateUsersAndGroups(
            long[] userIDs,
            long[] userGroupIDs,
            Workspace workspace,
            bool notify)
        {
            bool rc = true;

            try
            {
                // Users are updated before groups: UpdateUsers still sees the old group list when
                // deciding which notifications to keep, and UpdateUserGroups checks members of
                // removed groups against the final individual user list.
                UserInfoList newUsers = UpdateUsers(userIDs);
                UserGroupList newUserGroups = UpdateUserGroups(userGroupIDs);

                // Widens the newly granted users with members of each newly added group, skipping
                // IDs already present. Example: new users {5} and a new group with members {5, 8}
                // give {5, 8}. Members of groups that were already listed are not added.
                int count = newUserGroups.Count;
                for (int i = 0; i < count; i++)
                {
                    UserInfoList usersInfo = newUserGroups[i].GetUsersInfo(this.Session);

                    int totalUsers = usersInfo.Count;
                    for (int j = 0; j < totalUsers; j++)
                    {
                        UserInfo userInfo = usersInfo[j];
                        if (newUsers.Find(userInfo.ID) == null)
                        {
                            newUsers.Add(userInfo);
                        }
                    }
                }

                // Only people granted access in this call are candidates; when a workspace is
                // given, GetUnnotifiedUsers narrows them before NotifyNewUsers runs.
                if (notify)
                {
                    newUsers = GetUnnotifiedUsers(newUsers, workspace);

                    DataAccess data = new DataAccess(this.Session);
                    data.NotifyNewUsers(
                        this,
                        newUsers,
                        workspace);
                }
            }
            catch (Exception exception)
            {
                // Any exception is logged and turned into a false result; security rows already
                // inserted or deleted by this call stay as they are.
                Meldanix.Logging.ErrorViewerWriter.Write(exception, true);
                rc = false;
            }

            return rc;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fills all five last-activity fields through their setters rather than their getters, so
        /// it never re-enters itself. ReplyCount is taken as one less than the number of posts
        /// returned.
        /// </summary>
        private void PopulateLastActivityInfo()
        {
            Module mod = new Module(this.Session);

            PostList replyPosts = mod.GetAllPostsByDiscussionId(0, this.ID);
            // With no posts nothing is assigned, leaving every sentinel in place so each getter
            // will retry the load.
            if (replyPosts == null || replyPosts.Count == 0)
            {
                return;
            }
            Post latestPost = replyPosts[0];

            long numUnreadPosts = 0;

            // The latest post is the one with the greatest DatePosted; only a strictly later date
            // replaces it, so on a tie the earlier post in list order wins. Example: posts dated
            // 1, 3, 3 with only the second unread give the second post as latest and an unread
            // count of 1.
            foreach (Post post in replyPosts)
            {
                if (post.DatePosted > latestPost.DatePosted)
                {
                    latestPost = post;
                }
                if (post.IsRead == false)
                {
                    numUnreadPosts++;
                }
            }

            LastActivityDate = latestPost.DatePosted;
            LastActivityUserID = latestPost.UserID;
            LastActivityText = latestPost.Text;
            // Example: four posts in the list give a ReplyCount of 3. The unread count is not
            // reduced the same way; it counts every post in the list whose IsRead is false.
            ReplyCount = replyPosts.Count - 1;  // remove 1 for the initial post, add only replies
            UnreadReplyCount = numUnreadPosts;
        }

        /// <summary>
        /// Makes the stored individual access list match userIDs and returns only the users newly
        /// granted in this call. An ID is granted only if it is found among the cached active
        /// users, so unknown or inactive IDs are skipped. A null or empty array removes every user
        /// along with their notifications, and either way UseSecurity ends up true.
        /// </summary>
        private UserInfoList UpdateUsers(long[] userIDs)
        {
            UserInfoList newUsers = new UserInfoList();

            if (userIDs != null && userIDs.Length > 0)
            {
                initializeUsersAndGroups();

                DataAccess data = new DataAccess(this.Session);
                // IDs are resolved against the cached active-user list for the session's data
                // source instead of querying the database per ID.
                UserInfoList userInfoList = UserInfoList.GetCachedUserInfo(this.Session.DataSourceName).ActiveUsers;

                for (int i = 0; i < userIDs.Length; i++)
                {
                    long insertUserID = userIDs[i];
                    // A user already on the list gets no second security row; a repeated ID in the
                    // array is skipped as well, because its first occurrence is added to _userList
                    // before the next one is checked.
                    if (_userList.Find(insertUserID) == null)
                    {
                        UserInfo userInfo = userInfoList.Find(insertUserID);

                        if (userInfo != null)
                        {
                            // Success! Add new users to a List to be returned by this function
                            newUsers.Add(userInfo);

                            PostSecurity postSecurity = new PostSecurity();
                            postSecurity.PostThreadID = this.ID;
                            postSecurity.IsGroup = false;
                            postSecurity.UserID = insertUserID;
                            postSecurity.UserGroupID = 0;

                            data.Insert(postSecurity);

                            // Update to Discussion Thread Users
                            _userList.Add(userInfo);
                            Logger.LogUserAdded(Session, userInfo, this);
                        }
                    }
                }

                // Removals are collected first and applied after the loop, because removing from
                // _userList while indexing it against a fixed count would skip entries or run past
                // the end.
                UserInfoList deletedUsers = new UserInfoList();

                int count = _userList.Count;
                for (int i = 0; i < count; i++)
                {
                    UserInfo deleteUser = _userList[i];
                    bool found = false;

                    for (int j = 0; j < userIDs.Length; j++)
                    {
                        if (deleteUser.ID == userIDs[j])
                        {
                            found = true;
                            break;
                        }
                    }

                    // A listed user whose ID is absent from userIDs loses the security row, and
                    // through DeleteNotificationsForThisUser also the notification unless they are
                    // the author or still reach the thread through a listed group.
                    if (!found)
                    {
                        PostSecurity postSecurity = _postSecurityList.Find(
                            this.ID,
                            deleteUser.ID,
                            false);

                        data.Delete(postSecurity);
                        DeleteNotificationsForThisUser(deleteUser);

                        deletedUsers.Add(deleteUser);
                        Logger.LogUserRemoved(Session, deleteUser, this);
                    }
                }

                int userCount = deletedUsers.Count;
                for (int i = 0; i < userCount; i++)
                {
                    UserInfo deleteUser = deletedUsers[i];
                    _userList.Remove(deleteUser);
                }
            }
            else
            {
                // Null or empty input clears every individual user and deletes their notifications
                // as well.
                RemoveAllUsers(true);
            }

            // enable security
            this.UseSecurity = true;

            // By this point UseSecurity is true; if it was false before,
            // DeleteNotificationsForNonUsers has already run against the updated user list.
            return newUsers;
        }

        /// <summary>
        /// Group counterpart of UpdateUsers with the same add, compare and remove steps, returning
        /// only the groups newly added in this call.
        /// </summary>
        private UserGroupList UpdateUserGroups(long[] userGroupIDs)
        {
            UserGroupList newUserGroups = new UserGroupList();

            if (userGroupIDs != null && userGroupIDs.Length > 0)
            {
                initializeUsersAndGroups();

                DataAccess data = new DataAccess(this.Session);
                // Requested group IDs are resolved only against the groups the current session
                // user belongs to, so a group outside that set is never added.
                UserGroupList userGroupList = this.Session.User.GetUserGroups();

                for (int i = 0; i < userGroupIDs.Length; i++)
                {
                    long insertUserGroupID = userGroupIDs[i];
                    if (_userGroupList.Find(insertUserGroupID) == null)
                    {
                        UserGroup userGroup = userGroupList.Find(insertUserGroupID);

                        if (userGroup != null)
                        {
                            // Success! Add new users to a List to be returned by this function
                            newUserGroups.Add(userGroup);

                            PostSecurity postSecurity = new PostSecurity();
                            postSecurity.PostThreadID = this.ID;
                            postSecurity.IsGroup = true;
                            postSecurity.UserID = 0;
                            postSecurity.UserGroupID = insertUserGroupID;

                            data.Insert(postSecurity);

                            // Update to Discussion Thread Users
                            _userGroupList.Add(userGroup);
                            Logger.LogUserGroupAdded(Session, userGroup, this);
                        }
                    }
                }

                UserGroupList deletedUserGroups = new UserGroupList();

                int count = _userGroupList.Count;
                for (int i = 0; i < count; i++)
                {
                    UserGroup deleteUserGroup = _userGroupList[i];
                    bool found = false;

                    for (int j = 0; j < userGroupIDs.Length; j++)
                    {
                        if (deleteUserGroup.ID == userGroupIDs[j])
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        PostSecurity postSecurity = _postSecurityList.Find(
                            this.ID,
                            deleteUserGroup.ID,
                            true);

                        data.Delete(postSecurity);
                        DeleteNotificationsForThisUserGroup(deleteUserGroup);

                        deletedUserGroups.Add(deleteUserGroup);
                        Logger.LogUserGroupRemoved(Session, deleteUserGroup, this);
                    }
                }

                int userGroupCount = deletedUserGroups.Count;
                for (int i = 0; i < userGroupCount; i++)
                {
                    UserGroup deleteUserGroup = deletedUserGroups[i];
                    _userGroupList.Remove(deleteUserGroup);
                }
            }
            else
            {
                // As in UpdateUsers, null or empty input removes every group together with its
                // members' notifications.
                RemoveAllUserGroups(true);
            }

            // enable security
            this.UseSecurity = true;

            return newUserGroups;
        }

        /// <summary>
        /// A simple class used to support sorting a list of DiscussionThreads by their LastActivityDate
        /// property.
        /// </summary>
        public class SortByLastActivityDateComparer : IComparer<DiscussionThread>
        {
            /// <summary>
            /// Arguments are passed in reversed order, which sorts newest activity first. Each
            /// LastActivityDate read may load the thread's posts, so a sort can hit the database
            /// once for each thread not yet loaded.
            /// </summary>
            public int Compare(DiscussionThread x, DiscussionThread y)
            {
                // versus `x.LastActivityDate.CompareTo( y.LastActivityDate )` to reverse the order
                return DateTime.Compare(y.LastActivityDate, x.LastActivityDate);
            }
        }

        #endregion Private Methods

        #region IComparable Members

        /// <summary>
        /// Compares <paramref name="obj"/> to this <see cref="DiscussionThread"/>.
        /// </summary>
        /// <param name="obj">An <see cref="Object"/> to compare to.</param>
        /// <returns>0 if the objects ID's are equal, otherwise -1.</returns>
        public int CompareTo(object obj)
        {
            // Works as an equality test rather than an ordering: 0 when the other object is a
            // DiscussionThread with the same ID, otherwise -1, including for null or any other
            // type.
            DiscussionThread d = obj as DiscussionThread;

            if (d != null && this.ID == d.ID)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

        #endregion

        #region Notification Related Methods

        /// <summary>
        /// Returns the given list itself when workspace is null. Otherwise it keeps only users
        /// found as members of the workspace whose NotifyPost flag is off. Example: A as a member
        /// with NotifyPost on, B as a member with it off and C not a member yield only B.
        /// </summary>
        private UserInfoList GetUnnotifiedUsers(
            UserInfoList users,
            Workspace workspace)
        {
            UserInfoList unnotifiedUsers = new UserInfoList();

            if (workspace != null)
            {
                // only return users that don't have email notification set to receive updates
                // to workspace members
                foreach (UserInfo userInfo in users)
                {
                    WorkspaceUser workspaceUser =
                        workspace.Users.Find(
                        workspace.ID,
                        userInfo.ID);

                    if (workspaceUser != null && !workspaceUser.NotifyPost)
                    {
                        unnotifiedUsers.Add(userInfo);
                    }
                }
            }
            else
            {
                unnotifiedUsers = users;
            }

            return unnotifiedUsers;
        }

        /// <summary>
        /// Users are cleared before groups, so when removeNotifications is true the user pass still
        /// sees the groups when deciding whose notifications to keep.
        /// </summary>
        private void RemoveAllUsersAndGroups(bool removeNotifications)
        {
            RemoveAllUsers(removeNotifications);
            RemoveAllUserGroups(removeNotifications);
        }

        /// <summary>
        /// Deletes the security row found for each listed user, optionally their notification too,
        /// then empties the cache; _postSecurityList itself is left unchanged.
        /// </summary>
        private void RemoveAllUsers(bool removeNotifications)
        {
            initializeUsersAndGroups();

            DataAccess data = new DataAccess(this.Session);
            for (int i = 0; i < _userList.Count; i++)
            {
                UserInfo user = _userList[i];
                PostSecurity postSecurity = _postSecurityList.Find(
                    this.ID,
                    user.ID,
                    false);

                data.Delete(postSecurity);
                if (removeNotifications)
                {
                    DeleteNotificationsForThisUser(user);
                }
                Logger.LogUserRemoved(Session, user, this);
            }

            // Cleared only after the loop so that the index walk over _userList stays valid.
            _userList.Clear();
        }

        private void RemoveAllUserGroups(bool removeNotifications)
        {
            initializeUsersAndGroups();

            DataAccess data = new DataAccess(this.Session);
            for (int i = 0; i < _userGroupList.Count; i++)
            {
                UserGroup userGroup = _userGroupList[i];
                PostSecurity postSecurity = _postSecurityList.Find(
                        this.ID,
                        userGroup.ID,
                        true);

                data.Delete(postSecurity);
                if (removeNotifications)
                {
                    DeleteNotificationsForThisUserGroup(userGroup);
                }
                Logger.LogUserGroupRemoved(Session, userGroup, this);
            }

            _userGroupList.Clear();
        }

        // Because this is the only way to track and remove the unique DiscussionThread followers,
        // we're going to have to recalculate that list every time, which is the only downside.
        private void DeleteNotificationsForNonUsers()
        {
            // Walks every discussion-thread notification of this thread and deletes a row only
            // when its user is not the thread author, not an individually listed user and not a
            // member of any listed group.
            DataAccess data = new DataAccess(this.Session);
            UserInfoList users = GetUsers();
            PostNotifyList postNotifications = data.GetPostNotifications(NotificationType.DiscussionThread, this.ID);

            for (int i = 0; i < postNotifications.Count; i++)
            {
                PostNotify postNotify = postNotifications[i];
                bool shouldDelete = false;
                // The thread author's own subscription is never removed here.
                if (postNotify.UserID != this.UserID)
                {
                    if (users != null && users.Find(postNotify.UserID) == null)
                    {
                        // Group members are fetched again for every notification row checked, so
                        // the work grows with rows times groups.
                        UserGroupList groups = GetUserGroups();
                        bool isUserUserGroupMember = false;
                        if (groups != null)
                        {
                            for (int j = 0; j < groups.Count; j++)
                            {
                                UserInfoList users2 = groups[j].GetUsersInfo(Session);
                                if (users2 != null && users2.Find(postNotify.UserID) != null)
                                {
                                    isUserUserGroupMember = true;
                                }
                            }
                        }
                        if (!isUserUserGroupMember)
                        {
                            shouldDelete = true;
                        }
                    }
                }
                if (shouldDelete)
                {
                    data.Delete(postNotify);
                }
            }
        }

        /// <summary>
        /// Removes this thread's notification for a user who has just lost individual access,
        /// keeping it when the user is the thread author or appears among the members of any listed
        /// group.
        /// </summary>
        private void DeleteNotificationsForThisUser(UserInfo user)
        {
            DataAccess data = new DataAccess(this.Session);

            PostNotify postNotify = data.GetPostNotify(
                user.ID,
                NotificationType.DiscussionThread,
                this.ID);

            if (postNotify != null && user.ID != this.UserID)
            {
                UserGroupList groups = GetUserGroups();
                bool isUserGroupMember = false;
                if (groups != null)
                {
                    for (int i = 0; i < groups.Count; i++)
                    {
                        UserList users = groups[i].GetUsers(this.Session);
                        if (users != null)
                        {
                            User u = users.Find(user.ID);
                            if (u != null)
                            {
                                isUserGroupMember = true;
                            }
                        }
                    }
                }
                if (!isUserGroupMember)
                {
                    data.Delete(postNotify);
                }
            }
        }

        /// <summary>
        /// For each member of a removed group, deletes their notification for this thread unless
        /// they are the author or are individually on the access list.
        /// </summary>
        private void DeleteNotificationsForThisUserGroup(UserGroup userGroup)
        {
            UserInfoList users = userGroup.GetUsersInfo(this.Session);
            if (users != null)
            {
                DataAccess data = new DataAccess(this.Session);

                UserInfoList posters = GetUsers();
                for (int i = 0; i < users.Count; i++)
                {
                    UserInfo u = users[i];
                    // GetUsers returns the current individual list, which at this point already
                    // reflects any user changes made earlier in the same update.
                    if (this.UserID != u.ID && posters != null)
                    {
                        UserInfo ui = posters.Find(u.ID);
                        if (ui == null)
                        {
                            PostNotify postNotify = data.GetPostNotify(
                                u.ID,
                                NotificationType.DiscussionThread,
                                this.ID);

                            if (postNotify != null)
                            {
                                data.Delete(postNotify);
                            }
                        }
                    }
                }
            }
        }

        #endregion Notification Related Methods

        /// <summary>
        /// Loads the three caches once; later calls return at once while all three are non-null.
        /// Rows marked as groups resolve against the current session user's groups and the others
        /// against the cached active users; rows that resolve to nothing are left out of the lists
        /// but stay in _postSecurityList.
        /// </summary>
        private void initializeUsersAndGroups()
        {
            // If GetDiscussionThreadSecurity returns null, _postSecurityList stays null and the
            // next call rebuilds both lists from scratch.
            if (_userList == null || _userGroupList == null || _postSecurityList == null)
            {
                _userList = new UserInfoList();
                _userGroupList = new UserGroupList();

                DataAccess data = new DataAccess(this.Session);
                _postSecurityList = data.GetDiscussionThreadSecurity(this.ID);

                UserInfoList userInfoList = UserInfoList.GetCachedUserInfo(this.Session.DataSourceName).ActiveUsers;

                if (_postSecurityList != null)
                {
                    UserGroupList userGroupList = Session.User.GetUserGroups();

                    for (int i = 0; i < _postSecurityList.Count; i++)
                    {
                        PostSecurity postSecurity = _postSecurityList[i];

                        if (postSecurity.IsGroup)
                        {
                            UserGroup userGroup = userGroupList.Find(postSecurity.UserGroupID);
                            if (userGroup != null)
                            {
                                _userGroupList.Add(userGroup);
                            }
                        }
                        else
                        {
                            UserInfo userInfo = userInfoList.Find(postSecurity.UserID);
                            if (userInfo != null)
                            {
                                _userList.Add(userInfo);
                            }
                        }
                    }

                    // Only the user list is sorted by name; groups keep the order of the security
                    // rows.
                    _userList.SortByName();
                }
            }
        }

        #endregion Methods
    }
}
