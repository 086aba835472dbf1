/*
 * Exposes the filter-sharing notification bar as service methods that read their inputs from the
 * request and write their outputs to the response. A user shares a filter by inserting one
 * notification item per recipient. Recipients list their pending items and then accept them, which
 * creates a filter from the shared copy, or reject them, which deletes the item. Every method
 * first requires a valid session. Accept and reject also check that the notification belongs to
 * the caller before acting. The two static serializers are built once and reused across all calls
 * to shape response elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.Canvas.Services.WorkView
{
  /// <summary>
  /// Notification Bar
  /// </summary>
  [ServiceClass(typeof(CanvasProvider), "WorkView\\NotificationBarService")]
  public class NotificationBarService : WorkViewService
  {
    /// <summary>
    /// Builds both serializers once per type, renaming each property to the lowercase or camelCase
    /// key the client reads, such as FilterName becoming "filterName".
    /// </summary>
    static NotificationBarService()
    {
      _userIdAndNameSerializer = ElementSerializerFactory.BuildSerializer<UnassignedUser>()
        .AddProperty(nameof(UnassignedUser.ID)).RenameTo("id")
        .AddProperty(nameof(UnassignedUser.Name)).RenameTo("name")
        .AddProperty(nameof(UnassignedUser.IsFilterShared)).RenameTo("isfiltershared")
        .CreateSerializer();
      _copyFilterNotificationBarItemSerializer = ElementSerializerFactory.BuildSerializer<ICopyFilterNotificationBarItem>()
        .AddProperty(nameof(ICopyFilterNotificationBarItem.ID)).RenameTo("id")
        .AddProperty(nameof(ICopyFilterNotificationBarItem.CreatedDate)).RenameTo("createddate")
        .AddProperty(nameof(ICopyFilterNotificationBarItem.Description)).RenameTo("description")
        .AddProperty(nameof(ICopyFilterNotificationBarItem.FilterName)).RenameTo("filterName")
        .AddProperty(nameof(ICopyFilterNotificationBarItem.UserName)).RenameTo("userName")
        .AddProperty(nameof(ICopyFilterNotificationBarItem.ObjectType)).RenameTo("objecttype")
        .CreateSerializer();
    }

    /// <summary>
    /// Returns the caller's pending notifications as a list of serialized copy-filter elements.
    /// When there are none, "Items" is still added as an empty list.
    /// </summary>
    [ServiceMethod("GetNotificationBarItems")]
    [ServiceParameter("Items", false, ServiceParameterDirection.Out)]
    private void GetNotificationBarItems()
    {
      EnsureValidSession();

      // Get notifications for current user
      IFilterCopyService filterCopyService = ServiceProvider.GetRequiredService<IFilterCopyService>();
      ElementList elements = new ElementList();
      foreach (INotificationBarItem notification in filterCopyService.GetNotificationBarItems(Session, Session.User.ID))
      {
        // Only items that match the copy-filter item interface reach the response; any other
        // notification kind is skipped.
        if ((NotificationBarItem)notification is ICopyFilterNotificationBarItem item)
        {
          elements.Add(_copyFilterNotificationBarItemSerializer.CreateElement(item));
        }
      }

      // Set response
      SoaResponse.AddParameter("Items", elements);
    }

    /// <summary>
    /// Creates one notification per user in "Users", each addressed from the current user to that
    /// recipient. All items share the same object key, type, application and description.
    /// </summary>
    [ServiceMethod("InsertNotificationBarItem")]
    [ServiceParameter("ObjectType", true, ServiceParameterDirection.In)]
    [ServiceParameter("ObjectKey", true, ServiceParameterDirection.In)]
    [ServiceParameter("ApplicationID", true, ServiceParameterDirection.In)]
    [ServiceParameter("Description", true, ServiceParameterDirection.In)]
    [ServiceParameter("Users", true, ServiceParameterDirection.In)]
    private void InsertNotificationBarItem()
    {
      EnsureValidSession();

      IList<INotificationBarItem> items = new List<INotificationBarItem>();
      User user;
      long userNum = 0;
      UserGroupList userGroupList = null;
      // ObjectSubKey is not a declared parameter, so when the request leaves it out it defaults to
      // 0.
      long objectKey = GetRequestProperty("ObjectKey", 0L);
      long objectSubKey = GetRequestProperty("ObjectSubKey", 0L);
      UserGroupList currentUserGroupList = Session.User.GetUserGroups();
      ISecurityResolver securityResolver = ServiceProvider.GetRequiredService<ISecurityResolverFactory>().CreateSecurityResolver(Session.DataSourceName, SecurityContext.Default);
      // ObjectKey is treated as a filter ID here, so the caller must have access to the filter
      // before any recipient is handled.
      securityResolver.ValidateAccessToFilter(Session.User, objectKey);


      // Insert the notification bar items (create a list)
      foreach (Element userElement in GetRequestElementList("Users"))
      {
        userNum = Convert.ToInt64(userElement.GetProperty("id"));
        user = User.FromID(Session.DataSourceName, userNum);
        userGroupList = user.GetUserGroups();
        // A recipient is accepted only if they share at least one user group with the current
        // user. The first recipient that fails stops the whole request, and because saving happens
        // after the loop, none of the items are stored.
        bool hasCommonUserGroup = currentUserGroupList.Intersect(userGroupList).Any();
        if (!hasCommonUserGroup)
        {
          IFilter filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(Session, objectKey, false);
          throw new Exception(string.Format("Filter '{0}' cannot be shared with user '{1}', as current user '{2}' and user '{1}' does not belong to the same usergroup.", filter.NameLocalized, user.Name, Session.User.Name));
        }
        // ObjectType and ApplicationID default to 0 and Description to an empty string when they
        // are absent.
        items.Add(new NotificationBarItem()
        {
          ObjectType = (ObjectType)GetRequestProperty("ObjectType", 0L),
          ObjectKey = objectKey,
          ObjectSubKey = objectSubKey,
          CreatedDate = DateTime.Now,
          FromUserNum = Session.User.ID,
          ToUserNum = userNum,
          ApplicationID = Convert.ToInt64(GetRequestProperty("ApplicationID", 0L)),
          Description = Convert.ToString(GetRequestProperty("Description", string.Empty))
        });
      }

      // Save the notification bar items
      ServiceProvider.GetRequiredService<IFilterCopyService>().Insert(Session.DataSourceName, items);
    }

    [ServiceMethod("RejectCopyFilter")]
    [ServiceParameter("NotificationID", true, ServiceParameterDirection.In)]
    private void RejectCopyFilter()
    {
      EnsureValidSession();

      // Reject the notification
      IFilterCopyService filterCopyService = ServiceProvider.GetRequiredService<IFilterCopyService>();
      long notificationId = GetRequestProperty("NotificationID", 0L);
      // The ownership check must come before the delete, so that a caller cannot remove another
      // user's notification just by guessing its ID.
      EnsureNotificationOfCurrentUser(filterCopyService, notificationId);
      filterCopyService.DeleteNotificationBarItem(Session.DataSourceName, notificationId);
    }

    [ServiceMethod("AcceptCopyFilter")]
    [ServiceParameter("NotificationID", true, ServiceParameterDirection.In)]
    [ServiceParameter("AcceptCopySuccessFlag", true, ServiceParameterDirection.Out)]
    private void AcceptCopyFilter()
    {
      EnsureValidSession();

      // Accept the notification
      IFilterCopyService filterCopyService = ServiceProvider.GetRequiredService<IFilterCopyService>();
      long notificationId = GetRequestProperty("NotificationID", 0L);
      // The result of creating the filter is passed back unchanged as AcceptCopySuccessFlag. The
      // notification is not deleted here.
      EnsureNotificationOfCurrentUser(filterCopyService, notificationId);
      var copySuccess = filterCopyService.CreateFilterFromCopyFilterNotificationBarItem(Session, notificationId);
      SoaResponse.AddParameter("AcceptCopySuccessFlag", copySuccess);
    }

    /// <summary>
    /// Scans the current user's notifications for a copy-filter item with the given ID and returns
    /// when it finds one. For example, ID 42 missing from that list throws an exception, which
    /// stops the accept or reject before the filter-copy service is called.
    /// </summary>
    private void EnsureNotificationOfCurrentUser(IFilterCopyService filterCopyService, long notificationId)
    {
      foreach (INotificationBarItem notification in filterCopyService.GetNotificationBarItems(Session, Session.User.ID))
      {
        if ((NotificationBarItem)notification is ICopyFilterNotificationBarItem item && item.ID == notificationId)
          return;
      }
      throw new Exception(string.Format("Notification '{0}' was not found for user '{1}'.", notificationId, Session.User.Name));
    }

    /// <summary>
    /// Lists the users who are not yet assigned to the given filter, serialized with their id, name
    /// and isfiltershared flag.
    /// </summary>
    [ServiceMethod("GetUsersForCopyFilter")]
    [ServiceParameter("FilterID", true, ServiceParameterDirection.In)]
    [ServiceParameter("Unassigned", false, ServiceParameterDirection.Out)]
    private void GetUsersForCopyFilter()
    {
      EnsureValidSession();

      // Get the users that have not been assigned to the filter
      IFilter filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(Session, GetRequestProperty("FilterId", 0L), true);
      IList<UnassignedUser> userList = ServiceProvider.GetRequiredService<IFilterCopyService>().GetUnassignedUsers(Session, filter);
      SoaResponse.AddParameter("Unassigned", _userIdAndNameSerializer.CreateElementList(userList));
    }
    
    /// <summary>
    /// Shared across every request and created in the static constructor, so the property lists
    /// stay fixed while the process runs.
    /// </summary>
    private static readonly ElementSerializer<UnassignedUser> _userIdAndNameSerializer;
    private static readonly ElementSerializer<ICopyFilterNotificationBarItem> _copyFilterNotificationBarItemSerializer; 
  }
}
