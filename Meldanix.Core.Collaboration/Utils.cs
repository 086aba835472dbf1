using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.XPath;

using Meldanix;
using Meldanix.Logging.Legacy;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.PDF;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Drawing;
using System.Collections.Immutable;

namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Utility class for collaboration module
    /// This class should not be used directly
    /// </summary>
    /// \~
    public class Utils
    {
        /// <summary>
        /// Create a table definition for a given workspace template
        /// </summary>
        /// <param name="wksTemplate"></param>
        /// <param name="coreSession"></param>
        /// <returns></returns>
        internal static TableDefinition GetTableDefinition(Data.WorkspaceTemplate wksTemplate, Session coreSession)
        {
            // The table name is "cbworkspace" followed by the template ID, so template 7 gives
            // cbworkspace7. WorkspaceSearch joins a table built to the same pattern.
            string tableName = string.Format("cbworkspace{0}", wksTemplate.ID);
            Data.WorkspaceAttributeList wksAttributes = wksTemplate.GetAttributes(coreSession);
            // There is one slot more than the attribute count because slot 0 holds the
            // workspacenum key. Attribute i goes into slot i + 1.
            ColumnDefinition[] columnDefs = new ColumnDefinition[wksAttributes.Count + 1];
            columnDefs[0] = new ColumnDefinition("workspacenum", DataType.Integer);
            columnDefs[0].IsPrimary = true;

            for (int i = 0; i < wksAttributes.Count; i++)
            {
                // Only string attributes carry a length. Each column is named "attr" plus the
                // attribute ID, which matches the wst.attr{id} columns used in WorkspaceSearch.
                if (wksAttributes[i].DataType == AttributeDataType.String)
                {
                    columnDefs[i + 1] = new ColumnDefinition(
                        "attr" + wksAttributes[i].ID.ToString(),
                        GetDataType(wksAttributes[i].DataType),
                        wksAttributes[i].AttributeDataLength);
                }
                else
                {
                    columnDefs[i + 1] = new ColumnDefinition(
                        "attr" + wksAttributes[i].ID.ToString(),
                        GetDataType(wksAttributes[i].DataType));
                }

            }
            return new TableDefinition(tableName, columnDefs);
        }

        /// <summary>
        /// Generates an XML representation of all the posts in the passed list
        /// </summary>
        /// <param name="postList"></param>
        /// <param name="postAttachList"></param>
        /// <returns></returns>
        internal static string GetXMLRepresentation(Data.PostList postList,
            Data.PostAttachmentList postAttachList, Session coreSession)
        {
            // Posts are expected in nested-set order, with each thread row followed by its
            // replies. Every element opened here must be closed exactly once, either inside the
            // loop or after it.
            StringBuilder xml = new StringBuilder("<AllDiscussionThreads>");
            long LFT = 0;
            long RGT = 0;
            long depth = 0;
            long prevDepth = 0;

            //	We must compute the unread replies for each post before we construt the XML representation
            //	of the thread.  The structure of the Post data allows us to easily find out how many replies
            //	have been made to each post, but determining which of those replies are unread requires
            //	extra computation.

            int[] unreadCounts = Utils.ComputeUnread(postList);

            // The module is only used below to resolve the names of attachment documents.
            Module module = new Module();
            module.Initialize(coreSession);

            List<long> postIdList = new List<long>();
            // The stack holds the list indices of elements that are still open. It is pushed once
            // per element and popped once per closing tag, so its top is the nearest open
            // ancestor.
            Stack<int> postIndices = new Stack<int>(postList.Count);

            for (int i = 0; i < postList.Count; i++)
            {
                Data.Post p = postList[i];

                

                // A post ID that appears twice in the list is written only once, and the later
                // copy is skipped.
                if (!postIdList.Contains(p.ID))
                {

                    postIdList.Add(p.ID);
                    if (p.IsThread)
                    {
                        // Before a new thread opens, every post still open under the previous
                        // thread is closed, and then the previous thread itself is closed.
                        if (depth > 0)
                        {
                            for (int j = 0; j < depth; j++)
                            {
                                xml.Append("</post>");
                                postIndices.Pop();
                            }
                        }
                        if (i > 0)
                        {
                            xml.Append("</thread>");
                            postIndices.Pop();
                        }
                        depth = 0;
                        LFT = p.LFT;
                        RGT = p.RGT;
                    }

                    // LFT and RGT hold the previous post's bounds. A post whose LFT is exactly one
                    // more than the previous LFT is that post's first child, so the depth grows by
                    // one.
                    prevDepth = depth;
                    if (LFT == p.LFT - 1)
                    {
                        depth++;
                    }

                    // Any gap between the previous RGT and this LFT counts the levels being
                    // climbed. For example, a previous RGT of 5 and an LFT of 8 lowers the depth
                    // by 2.
                    if (RGT < p.RGT - 2)
                        depth -= (p.LFT - RGT - 1);

                    if (prevDepth != 0)
                    {
                        if (prevDepth >= depth)
                        {
                            // This closes the previous post and every level being left. For
                            // example, prevDepth 3 and depth 2 closes two elements: the previous
                            // sibling and its parent.
                            for (int k = 0; k < prevDepth - depth + 1; k++)
                            {
                                xml.Append("</post>");
                                postIndices.Pop();
                            }
                        }
                    }

                    if (p.IsThread)
                    {
                        xml.Append("<thread id='");
                    }
                    else
                    {
                        xml.Append("<post id='");
                    }

                    xml.Append(p.ID);

                    if (i > 0)
                    {
                        Data.Post previousPost = postList[i - 1];
                        xml.Append("' previousPostID='");
                        xml.Append(previousPost.ID);
                    }

                    if (i < (postList.Count - 1))
                    {
                        Data.Post nextPost = postList[i + 1];
                        // If the next row repeats this post's ID, the row after it is used as the
                        // next post.
                        if (nextPost.ID == p.ID && postList.Count > (i + 2))
                        {
                            // This is to catch a bug in the old stored procCollaboration that can cause
                            // a post to be in the select twice. this should no longer happen since
                            // the new getPosts sp does cause this since it has both for ordering
                            nextPost = postList[i + 2];
                        }

                        xml.Append("' nextPostID='");
                        xml.Append(nextPost.ID);
                    }

                    xml.Append("' creatorID='");
                    xml.Append(p.UserID);
                    xml.Append("' creatorName='");
                    // Missing users are shown as "NO USER" rather than failing.
                    CachedUserInfoProvider userInfoProvider = UserInfoList.GetCachedUserInfo(coreSession.DataSourceName);
                    UserInfo user = userInfoProvider.Find(p.UserID);

                    string userName = (user != null) ? user.DisplayName : "NO USER";
                    xml.Append(HttpUtility.HtmlEncode(userName));
                    xml.Append("' date='");
                    xml.Append(p.DatePosted.ToString());
                    xml.Append("' isRead='");
                    xml.Append(p.IsRead);
                    xml.Append("'>");
                    xml.Append("<name><![CDATA[");
                    string displayText = "";
                    // Subjects longer than 200 characters are cut to 197 characters plus "...",
                    // which is 200 characters in all.
                    if (p.Subject.Length > 200)
                    {
                        displayText = p.Subject.Substring(0, 197) + "...";
                    }
                    else
                    {
                        displayText = p.Subject;
                    }

                    xml.Append(displayText);
                    xml.Append("]]></name>");

                    // Try to extract the quoted text from the post.  If we are able to extract it then
                    // we can remove it from the post text and add a special tag to the XML.  This is
                    // strictly for formatting/rendering of imbedded posts in the thread viewer.

                    // See if the previous index is in our stack
                    string postText = p.Text;
                    string quotedText = "";

                    // The top of the stack is the post this one replies to. The text is only split
                    // when it ends with exactly that post's formatted quote block.
                    if (postIndices.Count > 0)
                    {
                        int prevPostIndex = postIndices.Peek();
                        Data.Post prevPost = postList[prevPostIndex];

                        UserInfo prevUser = userInfoProvider.Find(prevPost.UserID);
                        string prevUserName = (prevUser != null) ? prevUser.DisplayName : "NO USER";

                        quotedText = String.Format("---------------------------------------------------------------\r\nAuthor: {0}\r\nDate: {1}\r\nSubject: {2}\r\n\r\n{3}", prevUserName, prevPost.DatePosted, prevPost.Subject, prevPost.Text);


                        // See if we can find the quoted text in our post text
                        if (p.Text.EndsWith(quotedText))
                        {
                            // The quoted block is removed from the post text and written
                            // separately as quotedText.
                            postText = p.Text.Substring(0, p.Text.Length - quotedText.Length);
                        }
                        else
                        {
                            quotedText = "";
                        }
                    }

                    xml.Append("<text><![CDATA[");
                    xml.Append(postText);
                    xml.Append("]]></text>");

                    if (quotedText.Length > 0)
                    {
                        xml.Append("<quotedText><![CDATA[");
                        xml.Append(quotedText);
                        xml.Append("]]></quotedText>");
                    }


                    StringBuilder otherInfo = new StringBuilder();
                    otherInfo.Append(p.Subject);
                    otherInfo.Append(" ");
                    otherInfo.Append(Meldanix.Localization.Strings.GetString("STR_RC_BY"));
                    otherInfo.Append(": ");
                    otherInfo.Append(userName);
                    otherInfo.Append(" ");

                    otherInfo.Append(Meldanix.Localization.Strings.GetString("STR_RC_ON"));
                    otherInfo.Append(" ");
                    otherInfo.Append(p.DatePosted.ToString());

                    // This is the number of unread posts anywhere beneath this post, taken from
                    // ComputeUnread with the same index.
                    if (unreadCounts[i] > 0)
                    {
                        otherInfo.AppendFormat(" ({0} {1})",
                            unreadCounts[i],
                            Meldanix.Localization.Strings.GetString("STR_RC_UNREAD_REPLIES"));
                    }

                    xml.Append("<otherInfo><![CDATA[");
                    xml.Append(otherInfo.ToString());
                    xml.Append("]]></otherInfo>");

                    // get a list of the attachments and add them to the XML
                    Data.PostAttachmentList postAttachments = postAttachList.GetAttachmentsForPost(p.ID);

                    if (postAttachments.Count > 0)
                        xml.Append("<attachments>");

                    for (int j = 0; j < postAttachments.Count; j++)
                    {
                        Data.PostAttachment postAttachment = postAttachments[j];
                        // The document name is HTML-encoded because it is placed inside a
                        // single-quoted attribute.
                        string docName = HttpUtility.HtmlEncode(module.GetDocumentName(postAttachment.ObjectID));
                        xml.Append(String.Format("<attachment name='{0}' id='{1}' />",
                            docName, postAttachment.ObjectID));
                    }

                    if (postAttachments.Count > 0)
                        xml.Append("</attachments>");

                    LFT = p.LFT;
                    RGT = p.RGT;
                    postIndices.Push(i);
	            }			
            }

            // These closings balance the last thread's open posts. The stack is not popped here
            // because it is no longer used.
            if (depth > 0)
            {
                for (int j = 0; j < depth; j++)
                {
                    xml.Append("</post>");
                }
            }

            // An empty list produces only the root element, with no thread.
            if (postList.Count > 0)
            {
                xml.Append("</thread>");
            }

            xml.Append("</AllDiscussionThreads>");
            return xml.ToString();
        }

        /// <summary>
        /// Converts an AttributeDataType to a DataType
        /// </summary>
        /// <param name="attributeDataType"></param>
        /// <returns></returns>
        static DataType GetDataType(AttributeDataType attributeDataType)
        {
            // Attribute types that are not mapped here produce DataType.Unknown.
            switch (attributeDataType)
            {
                case AttributeDataType.Integer:
                    return DataType.Integer;
                case AttributeDataType.String:
                    return DataType.VarChar;
                case AttributeDataType.DateTime:
                    return DataType.DateTime;
                default:
                    return DataType.Unknown;
            }
        }


        /// <summary>
        /// Determines whether the passed doc type id allows this session's
        /// user to modify any documents of this type.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="docId"></param>
        /// <returns></returns>
        public static bool CheckModifyDocumentRights(Session session, int docId)
        {
            Document doc = Document.FromID(session, docId);
            return User.GetDocumentTypePrivileges(session,
                DocumentPrivilege.Modify,
                doc.DocumentTypeID);
        }

        /// <summary>
        /// Checks to see if a user has the assigned workspace rights.
        /// </summary>
        public static bool CheckWorkspaceRights(User user, Workspace workspace, WorkspaceRights rights)
        {
            // owners have all rights
            if (user.ID == workspace.OwnerUserID)
                return true;

            // users need all flags specified by the passed in WorkspaceRights flags.

            // if the user is not invited to the workspace then exit.
            Data.WorkspaceUser usr = workspace.Users.Find(workspace.ID, user.ID);

            // Membership is checked only after the owner test, so an owner passes even without a
            // membership row.
            if (usr == null)
                return false;

            bool ret = true;

            // Every requested flag must be held. If no flags are requested, any member passes.
            if ((rights & WorkspaceRights.Administration) != 0)
                ret = ret && usr.HasAdministrationRights;

            if ((rights & WorkspaceRights.Folder) != 0)
                ret = ret && usr.HasFolderRights;

            return ret;
        }

        /// <summary>
        /// Asserts a user has the assigned workspace rights.
        /// </summary>
        public static void AssertWorkspaceRights(User user, Workspace workspace, WorkspaceRights rights)
        {
            // throws an exception if the user does not have the rights specified
            if (Utils.CheckWorkspaceRights(user, workspace, rights) == false)
                throw new CollaborationInsufficientRightsException("The user does not have sufficient rights.");
        }

        /// <summary>
        /// Checks to see if a user has the assigned document rights.
        /// </summary>
        public static bool CheckDocumentRights(User user, Workspace workspace, DocumentRights rights)
        {
            // owners have all rights
            if (user.ID == workspace.OwnerUserID)
                return true;

            // users need all flags specified by the passed in DocumentRights flags.

            // if the user is not invited to the workspace then exit.
            Data.WorkspaceUser usr = workspace.Users.Find(workspace.ID, user.ID);

            if (usr == null)
                return false;

            bool ret = true;

            // Each requested flag has to be held by the member, and a flag that is not requested
            // is not checked.
            if ((rights & DocumentRights.AddDocument) != 0)
                ret = ret && usr.HasAddDocumentRights;

            if ((rights & DocumentRights.ModifyDocument) != 0)
                ret = ret && usr.HasModifyDocumentRights;

            if ((rights & DocumentRights.RemoveDocument) != 0)
                ret = ret && usr.HasRemoveDocumentRights;

            if ((rights & DocumentRights.ViewDocument) != 0)
                ret = ret && usr.HasViewDocumentRights;

            return ret;
        }

        /// <summary>
        /// Asserts a user has the assigned document rights.
        /// </summary>
        public static void AssertDocumentRights(User user, Workspace workspace, DocumentRights rights)
        {
            // throws an exception if the user does not have the rights specified
            if (Utils.CheckDocumentRights(user, workspace, rights) == false)
                throw new CollaborationInsufficientRightsException("The user does not have sufficient rights.");
        }

        /// <summary>
        /// Checks to see if a user has the assigned workview rights.
        /// </summary>
        public static bool CheckWorkviewRights(User user, Workspace workspace, WorkviewRights rights)
        {
            // owners have all rights
            if (user.ID == workspace.OwnerUserID)
                return true;

            // users need all flags specified by the passed in WorkviewRights flags.

            // if the user is not invited to the workspace then exit.
            Data.WorkspaceUser usr = workspace.Users.Find(workspace.ID, user.ID);

            if (usr == null)
                return false;

            bool ret = true;

            // These checks follow the same all-flags rule as the workspace and document checks.
            if ((rights & WorkviewRights.AddObject) != 0)
                ret = ret && usr.HasAddObjectRights;

            if ((rights & WorkviewRights.RemoveObject) != 0)
                ret = ret && usr.HasRemoveObjectRights;

            if ((rights & WorkviewRights.ViewObject) != 0)
                ret = ret && usr.HasViewObjectRights;

            return ret;
        }

        /// <summary>
        /// Asserts a user has the assigned workview rights.
        /// </summary>
        public static void AssertWorkviewRights(User user, Workspace workspace, WorkviewRights rights)
        {
            // throws an exception if the user does not have the rights specified
            if (Utils.CheckWorkviewRights(user, workspace, rights) == false)
                throw new CollaborationInsufficientRightsException("The user does not have sufficient rights.");
        }


        /// <summary>
        /// Checks to see if a user has the assigned thread rights.
        /// </summary>
        public static bool CheckThreadRights(User user, Workspace workspace, ThreadRights rights)
        {
            // owners have all rights
            if (user.ID == workspace.OwnerUserID)
                return true;

            // users need all flags specified by the passed in ThreadRights flags.

            // if the user is not invited to the workspace then exit.
            Data.WorkspaceUser usr = workspace.Users.Find(workspace.ID, user.ID);

            if (usr == null)
                return false;

            bool ret = true;

            // These checks follow the same all-flags rule, here applied to thread flags.
            if ((rights & ThreadRights.PostNew) != 0)
                ret = ret && usr.HasPostNewThreadRights;

            if ((rights & ThreadRights.Read) != 0)
                ret = ret && usr.HasReadThreadRights;

            if ((rights & ThreadRights.Reply) != 0)
                ret = ret && usr.HasReplyThreadRights;

            return ret;
        }

        /// <summary>
        /// Asserts a user has the assigned thread rights.
        /// </summary>
        public static void AssertThreadRights(User user, Workspace workspace, ThreadRights rights)
        {
            // throws an exception if the user does not have the rights specified
            if (Utils.CheckThreadRights(user, workspace, rights) == false)
                throw new CollaborationInsufficientRightsException("The user does not have sufficient rights.");
        }

        // accepts a list of posts and creates an array of unread counts for each post where the unread count is
        // the total number of posts that are contained within the thread (post and it's responses) and have not
        // been marked as read.

        public static int[] ComputeUnread(Data.PostList postList)
        {
            // If an ID appears twice in the list, it maps to its last index.
            Dictionary<long, int> postIDMap = new Dictionary<long, int>();

            //First construct a map of the post ids to indexes

            for (int i = 0; i < postList.Count; i++)
            {
                Data.Post curPost = postList[i];
                postIDMap[curPost.ID] = i;
            }

            int[] unreadCounts = new int[postList.Count];

            //  Loop through the list and for each post that has not been marked as read follow the hierarchy of posts to the
            //  thread level and count the unread posts along the way

            for (int i = 0; i < postList.Count; i++)
            {
                Data.Post curPost = postList[i];

                // Each unread post adds one to every ancestor up to the thread, not to itself. For
                // example, an unread reply under post B, which sits under thread A, raises both B
                // and A by one.
                if (!curPost.IsRead)
                {
                    long parentId = curPost.ParentPostID;
                    // go up through our parent nodes, tallying up our unread count
                    while (parentId > 0)
                    {
                        // The parent must be in the list, because a missing key makes the
                        // dictionary throw KeyNotFoundException.
                        int index = postIDMap[parentId];
                        unreadCounts[index]++;
                        parentId = postList[index].ParentPostID;
                    }
                }
            }

            return unreadCounts;

        }

        /// <summary>
        /// Gets the current thread security setting.  True allows a user to see all threads within a workspace, and false only the threads that are assigned to a security pool they are a member of.
        /// </summary>
        /// <param name="coreSession"></param>
        /// <returns></returns>
        public static bool GetThreadSecuritySettings(Session coreSession)
        {
            bool ret = false;

            SystemSettingsList settings = SystemSettings.GetSystemSettings(coreSession.DataSourceName);

            if (settings["COLLABORATIONTHREADSECURITY"] != null)
            {
                // The result is true only when the setting is exactly "DISABLE", compared
                // case-sensitively. An absent setting gives false.
                ret = settings["COLLABORATIONTHREADSECURITY"].ToString() == "DISABLE";
            }
            else
                ret = false;

            return ret;
        }
    }
}
