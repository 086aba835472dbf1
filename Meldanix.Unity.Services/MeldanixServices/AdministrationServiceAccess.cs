/*
 * Translates each administration operation into a named request on the shared service client and
 * turns the response back into model objects. Every method builds a request from an
 * "AdministrationService\\..." path, adds parameters, calls Execute once, and then reads named
 * parameters or elements from the response. Collections such as user groups and named licenses are
 * sent as ElementList containers of single-property Elements. Returned elements go to the
 * deserializers in the Formatters namespace. The class declares no fields of its own, and every
 * operation is an explicit interface implementation, so callers reach them only through
 * IAdministrationServiceAccess.
 */
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity.Services.MeldanixServices
{
  internal class AdministrationServiceAccess : ServiceAccessBase, IAdministrationServiceAccess
  {
    public AdministrationServiceAccess(Application application, UnityServiceClient serviceClient)
      : base(application, serviceClient)
    {
    }

    #region IAdministrationServiceAccess Implementation

    /// <summary>
    /// Sends the keyword as serialized by KeywordSerializer, with the operator and principal enums
    /// widened to long; isUserName is sent under the key "isUsername". The response is discarded.
    /// </summary>
    void IAdministrationServiceAccess.AddSecurityKeyword(Meldanix.Unity.Keyword keyword, SecurityKeywordOperator keywordOperator, SecurityKeywordPrincipal securityKeywordPrinciple, long principalNum, bool isUserName)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\AddSecurityKeyword");
      request.AddParameter("keyword", new KeywordSerializer().Serialize(keyword));
      request.AddParameter("keywordOperator", (long)keywordOperator);
      request.AddParameter("keywordPrincipal", (long)securityKeywordPrinciple);
      request.AddParameter("principalNum", principalNum);
      request.AddParameter("isUsername", isUserName);
      this.ServiceClient.Execute(request);
    }

    /// <summary>
    /// Each group is reduced to its ID and wrapped in a "UserGroupID" element under the property
    /// "userGroupID". The whole list is sent as "groupNums" in one request, and an empty sequence
    /// still sends the request with an empty list.
    /// </summary>
    void IAdministrationServiceAccess.AddUserToGroups(long userNum, IEnumerable<UserGroup> userGroups)
    {
      var groupList = new ElementList("UserGroupIDs");
      foreach (UserGroup ug in userGroups)
      {
        var e = new Element("UserGroupID");
        e.Properties.Add("userGroupID", ug.ID);
        groupList.Add(e);
      }
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\AddUserToGroups");
      request.AddParameter("userNum", userNum);
      request.AddParameter("groupNums", groupList);
      this.ServiceClient.Execute(request);
    }

    /// <summary>
    /// Builds a partial update: only properties that are set become parameters, and null or empty
    /// strings are left out rather than sent.
    /// </summary>
    User.UpdatedUserMetaData IAdministrationServiceAccess.ChangeUserProperty(long userNum, Unity.User.UpdateUserProperties editableUserProperties)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\ChangeUserProperty");
      request.AddParameter("userNum", userNum);

      if (editableUserProperties.EmailAddress != null)
      {
        request.AddParameter("emailAddress", editableUserProperties.EmailAddress);
      }
      if (editableUserProperties.RealName != null)
      {
        request.AddParameter("realName", editableUserProperties.RealName);
      }
      // A primary group takes precedence over RemovePrimaryUserGroup. With no group and the flag
      // set, ID 0 is sent in its place.
      if (editableUserProperties.PrimaryUserGroup != null)
      {
        request.AddParameter("primaryUserGroupID", editableUserProperties.PrimaryUserGroup.ID);
      }
      else if (editableUserProperties.RemovePrimaryUserGroup)
      {
        request.AddParameter("primaryUserGroupID", 0L);
      }
      if (!string.IsNullOrEmpty(editableUserProperties.UserName))
      {
        request.AddParameter("userName", editableUserProperties.UserName);
      }
      // changePasswordAtLogin is sent only together with a non-empty password.
      if (!string.IsNullOrEmpty(editableUserProperties.Password))
      {
        request.AddParameter("password", editableUserProperties.Password);
        request.AddParameter("changePasswordAtLogin", editableUserProperties.ChangePasswordAtLogin);
      }

      // Each named license property is a nullable bool, and null means the license is not
      // mentioned. IDs 0, 1 and 2 stand for the client, workflow and WorkView licenses, the same
      // IDs CreateUser sends.
      if (editableUserProperties.NamedClientLicense != null ||
          editableUserProperties.NamedWorkflowLicense != null ||
          editableUserProperties.NamedWorkViewLicense != null)
      {
        ElementList namedLicenses = new ElementList("NamedLicenses");
        if (editableUserProperties.NamedClientLicense != null)
        {
          var namedUserLicense = new Element("NamedUserLicense");
          namedUserLicense.Properties.Add("NamedUserLicenseID", 0);
          // true maps to LicenseToggle value 0 and false to 1. For example, NamedWorkflowLicense =
          // false produces an element with NamedUserLicenseID 1 and LicenseToggle 1.
          var changeToggle = (UserAdministration.LicenseToggle)((bool)editableUserProperties.NamedClientLicense ? 0 : 1);
          namedUserLicense.Properties.Add("LicenseToggle", (int)changeToggle);
          namedLicenses.Add(namedUserLicense);
        }
        if (editableUserProperties.NamedWorkflowLicense != null)
        {
          var namedUserLicense = new Element("NamedUserLicense");
          namedUserLicense.Properties.Add("NamedUserLicenseID", 1);
          var changeToggle = (UserAdministration.LicenseToggle)((bool)editableUserProperties.NamedWorkflowLicense ? 0 : 1);
          namedUserLicense.Properties.Add("LicenseToggle", (int)changeToggle);
          namedLicenses.Add(namedUserLicense);
        }
        if (editableUserProperties.NamedWorkViewLicense != null)
        {
          var namedUserLicense = new Element("NamedUserLicense");
          namedUserLicense.Properties.Add("NamedUserLicenseID", 2);
          var changeToggle = (UserAdministration.LicenseToggle)((bool)editableUserProperties.NamedWorkViewLicense ? 0 : 1);
          namedUserLicense.Properties.Add("LicenseToggle", (int)changeToggle);
          namedLicenses.Add(namedUserLicense);
        }
        request.AddParameter("namedUserLicenses", namedLicenses);
        // namedUserError is sent only when at least one license is being changed.
        request.AddParameter("namedUserError", editableUserProperties.ThrowExceptionOnNamedLicenseNotAvailable);
      }
      Response r = this.ServiceClient.Execute(request);
      var responseInfo = new User.UpdatedUserMetaData();

      // Each response field is optional. An absent field leaves the matching UpdatedUserMetaData
      // property at its default.
      if (r["newUserName"] != null)
      {
        responseInfo.Username = Convert.ToString(r["newUserName"]);
      }
      if (r["newDisplayName"] != null)
      {
        responseInfo.DisplayName = Convert.ToString(r["newDisplayName"]);
      }
      if (r["NamedLicenses"] != null)
      {
        // Each returned license element is read through an else-if chain, so only the first
        // matching key is used. An element carrying several keys sets only the client flag.
        foreach (Element ele in (ElementList)r.Parameters.AccessList("NamedLicenses"))
        {
          if (ele.ContainsProperty("namedClient"))
          {
            responseInfo.NamedClient = Convert.ToBoolean(ele.GetProperty("namedClient"));
          }
          else if (ele.ContainsProperty("namedWorkflow"))
          {
            responseInfo.NamedWorkflow = Convert.ToBoolean(ele.GetProperty("namedWorkflow"));
          }
          else if (ele.ContainsProperty("namedWorkView"))
          {
            responseInfo.NamedWorkView = Convert.ToBoolean(ele.GetProperty("namedWorkView"));
          }
        }
      }
      return responseInfo;
    }

    /// <summary>
    /// Sends the template group ID and the new name under "UserGroupName", then deserializes the
    /// "UserGroup" element. The `as` cast yields null if that entry is not an Element.
    /// </summary>
    UserGroup IAdministrationServiceAccess.CopyUserGroup(long templateUserGroupID, string newUserGroupName)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\CopyUserGroup");
      request.AddParameter("templateUserGroupID", templateUserGroupID);
      request.AddParameter("UserGroupName", newUserGroupName);
      Element element = (this.ServiceClient.Execute(request).Parameters.AccessElement("UserGroup")) as Element;
      return new UserGroupDeserializer(this.Application).Deserialize(element);
    }

    /// <summary>
    /// The returned User is filled from the input properties; only ID, DisplayName and the named
    /// license flags come from the response.
    /// </summary>
    User IAdministrationServiceAccess.CreateUser(NewUserProperties newUserProperties)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\CreateUser");
      request.AddParameter("userName", newUserProperties.UserName);
      request.AddParameter("password", newUserProperties.Password);
      request.AddParameter("integratedSecurityLogonOnly", newUserProperties.IntegratedSecurityLogonOnly);

      var meldanixUser = new User(this.Application);

      // ToUpper (current culture) changes only the returned object, and the request carries the
      // name as given. A null UserName throws NullReferenceException here, before anything is
      // sent.
      meldanixUser.Name = newUserProperties.UserName.ToUpper();
      // Null RealName and EmailAddress become empty strings, and those normalized values are what
      // is sent.
      meldanixUser.RealName = newUserProperties.RealName ?? string.Empty;
      meldanixUser.EmailAddress = newUserProperties.EmailAddress ?? string.Empty;

      request.AddParameter("realName", meldanixUser.RealName);
      request.AddParameter("emailAddress", meldanixUser.EmailAddress);

      // Makes sure the primary group is also in the group list. When UserGroups is null, the
      // caller's NewUserProperties is modified to hold a list with only the primary group. When
      // the list lacks the primary ID, that ID is appended only to the outgoing parameters.
      // Example: primary 7 with groups [3, 5] sends 3, 5, 7, and [7, 3] sends 7, 3. With an empty
      // list, All returns true, so only 7 is sent.
      bool appendPrimaryUserGroup = false;
      if (newUserProperties.PrimaryUserGroup != null)
      {
        request.AddParameter("primaryUserGroupID", newUserProperties.PrimaryUserGroup.ID);
        if (newUserProperties.UserGroups == null)
        {
          newUserProperties.UserGroups = new List<UserGroup> { newUserProperties.PrimaryUserGroup };
        }
        else if (newUserProperties.UserGroups.All(ug => ug.ID != newUserProperties.PrimaryUserGroup.ID))
        {
          appendPrimaryUserGroup = true;
        }
      }
      // No userGroups parameter is sent when there is neither a list nor a primary group.
      if (newUserProperties.UserGroups != null)
      {
        var ug = new ElementList("UserGroupIDs");
        foreach (var userGroup in newUserProperties.UserGroups)
        {
          var ele = new Element("UserGroupID");
          ele.Properties.Add("UserGroupID", userGroup.ID);
          ug.Add(ele);
        }
        if (appendPrimaryUserGroup)
        {
          var ele = new Element("UserGroupID");
          ele.Properties.Add("UserGroupID", newUserProperties.PrimaryUserGroup.ID);
          ug.Add(ele);
        }
        request.AddParameter("userGroups", ug);
      }

      // Licenses are only assigned here, so each element carries just its ID and no toggle, unlike
      // ChangeUserProperty.
      if (newUserProperties.AssignNamedClientLicense || newUserProperties.AssignNamedWorkflowLicense || newUserProperties.AssignNamedWorkviewLicense)
      {
        var namedLicenses = new ElementList("NamedLicenses");
        if (newUserProperties.AssignNamedClientLicense)
        {
          var namedUserLicense = new Element("NamedUserLicense");
          namedUserLicense.Properties.Add("NamedUserLicenseID", 0);
          namedLicenses.Add(namedUserLicense);
        }
        if (newUserProperties.AssignNamedWorkflowLicense)
        {
          var namedUserLicense = new Element("NamedUserLicense");
          namedUserLicense.Properties.Add("NamedUserLicenseID", 1);
          namedLicenses.Add(namedUserLicense);
        }
        if (newUserProperties.AssignNamedWorkviewLicense)
        {
          var namedUserLicense = new Element("NamedUserLicense");
          namedUserLicense.Properties.Add("NamedUserLicenseID", 2);
          namedLicenses.Add(namedUserLicense);
        }
        request.AddParameter("namedUserLicenses", namedLicenses);
      }
      // namedUserError is sent on every create, even when no license is requested.
      request.AddParameter("namedUserError", newUserProperties.ThrowExceptionOnNamedLicenseNotAvailable);
      if (newUserProperties.TemplateUser != null)
      {
        request.AddParameter("templateUserID", newUserProperties.TemplateUser.ID);
      }

      Response response = this.ServiceClient.Execute(request);

      // A null newUserID converts to 0, and a null displayName converts to an empty string.
      long newUserID = Convert.ToInt64(response["newUserID"]);
      meldanixUser.ID = newUserID;

      string displayName = Convert.ToString(response["displayName"]);
      meldanixUser.DisplayName = displayName;

      // Parses the license flags the same way ChangeUserProperty does, but writes them onto the
      // User.
      if (response["NamedLicenses"] != null)
      {
        foreach (Element ele in (ElementList)response.Parameters.AccessList("NamedLicenses"))
        {
          if (ele.ContainsProperty("namedClient"))
          {
            meldanixUser.NamedClientLicense = Convert.ToBoolean(ele.GetProperty("namedClient"));
          }
          else if (ele.ContainsProperty("namedWorkflow"))
          {
            meldanixUser.NamedWorkflowLicense = Convert.ToBoolean(ele.GetProperty("namedWorkflow"));
          }
          else if (ele.ContainsProperty("namedWorkView"))
          {
            meldanixUser.NamedWorkViewLicense = Convert.ToBoolean(ele.GetProperty("namedWorkView"));
          }
        }
      }
      return meldanixUser;
    }

    void IAdministrationServiceAccess.DeleteUser(long userNum)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\DeleteUser");
      request.AddParameter("userNum", userNum);
      this.ServiceClient.Execute(request);
    }

    /// <summary>
    /// The "securityKeywords" entry is cast with `as`, so an entry that is not a list reaches the
    /// deserializer as null.
    /// </summary>
    SecurityKeywordList IAdministrationServiceAccess.GetSecurityKeywords(SecurityKeywordPrincipal keywordPrincipal, long principalNum)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\GetSecurityKeywords");
      request.AddParameter("keywordPrincipal", (long)keywordPrincipal);
      request.AddParameter("principalNum", principalNum);
      Response response = this.ServiceClient.Execute(request);
      ElementList securityKeywords = (response.Parameters.AccessList("securityKeywords")) as ElementList;
      return new SecurityKeywordDeserializer(this.Application).DeserializeList(securityKeywords);
    }

    /// <summary>
    /// Both identifiers are optional. The ID is sent only when positive and the name only when
    /// non-empty; if both are given, both are sent. Returns null when the response holds no user.
    /// </summary>
    User IAdministrationServiceAccess.GetUser(long userID, string userName)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\GetUser");

      if (userID > 0)
      {
        request.AddParameter("userId", userID);
      }
      if (!string.IsNullOrEmpty(userName))
      {
        request.AddParameter("userName", userName);
      }
      Response r = this.ServiceClient.Execute(request);
      Element element = null;

      // Version 2 responses carry the user as a structured element. Otherwise the user arrives as
      // an XML string, which ReadXml parses into a fresh Element. In both branches a missing user
      // returns null before the deserializer runs.
      if (r.SerializationContext.IsClientVersion2)
      {
        if (!r.Parameters.Values.ContainsKey("user"))
        {
          return null;
        }
        element = (Element)r.Parameters.AccessElement("user");
      }
      else
      {
        string inXml = r.Parameters.Values["user"] as string;
        if (string.IsNullOrEmpty(inXml))
        {
          return null;
        }
        element = new Element();
        element.ReadXml(inXml);
      }
      return new UserDeserializer(this.Application).Deserialize(element);
    }

    UserNamedLicenses IAdministrationServiceAccess.GetNamedLicensesForUser(long userId)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\GetNamedLicensesForUser");
      request.AddParameter("userId", userId);

      Response response = this.ServiceClient.Execute(request);

      var namedLicensesInfo = new UserNamedLicenses();

      // Reads all three flags from a single "NamedLicenses" element, whereas CreateUser and
      // ChangeUserProperty iterate a list. The direct cast throws InvalidCastException if the
      // entry is some other type.
      var elem = (Element)response.Parameters.AccessElement("NamedLicenses");
      namedLicensesInfo.Client = Convert.ToBoolean(elem["namedClient"]);
      namedLicensesInfo.WorkView = Convert.ToBoolean(elem["namedWorkView"]);
      namedLicensesInfo.Workflow = Convert.ToBoolean(elem["namedWorkflow"]);
      return namedLicensesInfo;
    }

    UserGroupList IAdministrationServiceAccess.GetUserGroups()
    {
      // This is the only operation that goes through the base GetList helper instead of building
      // its request inline.
      return this.GetList<UserGroup, UserGroupList>("AdministrationService\\GetUserGroups", new UserGroupDeserializer(this.Application), false);
    }

    /// <summary>
    /// GetUsers and GetUsersInGroup both read the response entry "list". GetUsersInGroup adds the
    /// group ID under the lower-case key "usergroupID".
    /// </summary>
    UserList IAdministrationServiceAccess.GetUsers()
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\GetUsers");
      ElementList users = (this.ServiceClient.Execute(request).Parameters.AccessList("list")) as ElementList;
      return new UserDeserializer(this.Application).DeserializeList(users);
    }

    UserList IAdministrationServiceAccess.GetUsersInGroup(long userGroupID)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\GetUsersInGroup");
      request.AddParameter("usergroupID", userGroupID);
      ElementList users = (this.ServiceClient.Execute(request).Parameters.AccessList("list")) as ElementList;
      return new UserDeserializer(this.Application).DeserializeList(users);
    }

    /// <summary>
    /// Lock, unlock and delete each send only userNum and ignore the response.
    /// </summary>
    void IAdministrationServiceAccess.LockUserAccount(long userNum)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\LockUserAccount");
      request.AddParameter("userNum", userNum);
      this.ServiceClient.Execute(request);
    }

    /// <summary>
    /// Same parameters as AddSecurityKeyword, plus keywordTypeID sent as "keywordType".
    /// </summary>
    void IAdministrationServiceAccess.RemoveSecurityKeyword(Meldanix.Unity.Keyword keyword, long keywordTypeID, SecurityKeywordOperator keywordOperator, SecurityKeywordPrincipal keywordPrincipal, long principalNum, bool isUsername)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\RemoveSecurityKeyword");
      request.AddParameter("keyword", new KeywordSerializer().Serialize(keyword));
      request.AddParameter("keywordType", keywordTypeID);
      request.AddParameter("keywordOperator", (long)keywordOperator);
      request.AddParameter("keywordPrincipal", (long)keywordPrincipal);
      request.AddParameter("principalNum", principalNum);
      request.AddParameter("isUsername", isUsername);
      this.ServiceClient.Execute(request);
    }

    /// <summary>
    /// Mirrors AddUserToGroups with the same list shape and keys; only the service path differs.
    /// </summary>
    void IAdministrationServiceAccess.RemoveUserFromGroups(long userNum, IEnumerable<UserGroup> userGroups)
    {
      var groupList = new ElementList("UserGroupIDs");
      foreach (UserGroup ug in userGroups)
      {
        var e = new Element("UserGroupID");
        e.Properties.Add("userGroupID", ug.ID);
        groupList.Add(e);
      }
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\RemoveUserFromGroups");
      request.AddParameter("userNum", userNum);
      request.AddParameter("groupNums", groupList);
      this.ServiceClient.Execute(request);
    }

    void IAdministrationServiceAccess.UnlockUserAccount(long userNum)
    {
      Request request = this.ServiceClient.CreateRequest("AdministrationService\\UnlockUserAccount");
      request.AddParameter("userNum", userNum);
      this.ServiceClient.Execute(request);
    }

    #endregion
  }
}
