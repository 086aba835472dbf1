/*
 * Manages test and survey question categories and the privileges users hold on them. The factory
 * creates a QuestionCategoryContext and a UserInfoListCache for the data source unless both are
 * supplied. Reads convert tsqcategory rows into QuestionCategory objects. User assignments are
 * tsugxqcategory rows whose categorypriv holds QuestionCategoryPrivileges flags, and
 * GetAssignedUsers joins them with the cached active users. The Session overloads only pass
 * session.User.ID on to the overloads that take an ID.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.TestsAndSurveys;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
namespace Meldanix.Core.DataAccessAdapter
{
  public class QuestionCategoryDataAccessAdapterFactory : IQuestionCategoryDataAccessFactory
  {
    #region IQuestionCategoryDataAccessFactory Members

    public IQuestionCategoryDataAccess Create(string dataSource)
    {
      return Create(dataSource, QuestionCategoryContext.Create(dataSource), new UserInfoListCache());
    }
    public IQuestionCategoryDataAccess Create(string dataSource, IQuestionCategoryContext context, UserInfoListCache userInfoCache)
    {
      return new QuestionCategoryDataAccessAdapter(dataSource, context, userInfoCache);
    }

    #endregion
  }

  public class QuestionCategoryDataAccessAdapter : IQuestionCategoryDataAccess
  {
    string _dataSourceName;
    IQuestionCategoryContext _context;
    UserInfoListCache _userInfoCache;

    public QuestionCategoryDataAccessAdapter(string dataSource, IQuestionCategoryContext context, UserInfoListCache userInfoCache)
    {
      _dataSourceName = dataSource;
      _context = context;
      _userInfoCache = userInfoCache;
    }

    #region IQuestionCategoryDataAccess Members

    public QuestionCategoryList GetQuestionCategories()
    {
      return _context.GetQuestionCategories().ConvertTo<tsqcategory, QuestionCategoryList>(_dataSourceName);
    }

    public QuestionCategory GetQuestionCategoryByID(long ID)
    {
      var cat = _context.GetQuestionCategoryByID(ID);
      // A missing category gives null instead of a converted object.
      return cat == null ? null : cat.ConvertTo<tsqcategory, QuestionCategory>(_dataSourceName);
    }
    public void InsertCategory(QuestionCategory category)
    {
      // Only a category marked as new is inserted; for any other category the call does nothing.
      if (category.IsNew)
      {
        tsqcategory questionCat = category.As<QuestionCategory, tsqcategory>();
        _context.InsertCategory(questionCat);
      }
    }
    public void UpdateCategory(QuestionCategory category)
    {
      // A category that is not dirty is not written.
      if (category.IsDirty)
      {
        tsqcategory questionCat = category.As<QuestionCategory, tsqcategory>();
        _context.UpdateCategory(questionCat);
      }
    }

    public List<QCUser> GetAssignedUsers(QuestionCategory category)
    {
      // The category's assignment rows are converted into a plain list of tsugxqcategory before
      // they are matched against users.
      var assignedUsers = _context.GetAssignedUsers(category.ID).ConvertTo<tsugxqcategory, DataObjectList<tsugxqcategory>>(_dataSourceName);
      List<QCUser> qcuserList = new List<QCUser>();
      var users = _userInfoCache.GetCacheActiveUserInfo(_dataSourceName);
      foreach (tsugxqcategory item in assignedUsers)
      {
        // Users missing from the active-user cache, which includes inactive users, are dropped
        // from the result.
        var userInfo = users.Find(item.usernum);
        if (userInfo is not null)
        {
          var qcUser = new QCUser(userInfo, (QuestionCategoryPrivileges)item.categorypriv);
          qcuserList.Add(qcUser);
        }
      }
      return qcuserList;
    }
    public bool DoesUserHavePrivilegesToQuestionCategories(long userID)
    {
      // True when the count the context returns for the user is above zero.
      return _context.GetQuestionCategoryUserWithPrivilages(userID) > 0;
    }
    public void AddUserWithAllPrivileges(QuestionCategory category, long userID)
    {
      var categoryUserPriv = new tsugxqcategory
      {
        tsqcategorynum = category.ID,
        usernum = userID,
        categorypriv = (long)(QuestionCategoryPrivileges.Read |
                       QuestionCategoryPrivileges.Write |
                       QuestionCategoryPrivileges.SetOwner)
      };
      // The row is flagged as new and dirty before the insert, as SaveAssignedUsers also does.
      categoryUserPriv.IsNew = true;
      categoryUserPriv.IsDirty = true;
      _context.InsertQuestionCategoryUser(categoryUserPriv);
    }
    public void SaveAssignedUsers(QuestionCategory category, List<QCUser> users)
    {
      // Every existing assignment for the category is deleted first and the list is then inserted
      // anew, so an empty list leaves the category with no assigned users.
      _context.DeleteQuestionCategoryUser(category.ID);
      foreach (var item in users)
      {
        var categoryUserPriv = new tsugxqcategory
        {
          tsqcategorynum = category.ID,
          usernum = item.ID,
          categorypriv = (long)item.Privileges
        };
        categoryUserPriv.IsNew = true;
        categoryUserPriv.IsDirty = true;

        _context.InsertQuestionCategoryUser(categoryUserPriv);
      }
    }

    public QuestionCategoryList GetQuestionCategories(Session session)
    {
      return GetQuestionCategories(session.User.ID);
    }
    public QuestionCategoryList GetQuestionCategories(long id)
    {
      // Returns the categories that the context links to this user ID.
      return _context.GetUserQuestionCategoriesByID(id)
                     .ConvertTo<tsqcategory, QuestionCategoryList>(_dataSourceName);
    }
    public void SetNewSuperUserAsOwner(long catID, long userID)
    {
      // The context takes the user ID first and the category ID second, the reverse of this
      // method's parameter order.
      _context.SetNewSuperUserAsOwner(userID, catID);
    }

    public Dictionary<Tuple<long, string>, List<Tuple<long, string>>> GetOtherSuperUserCateogories(Session session)
    {
      return GetOtherSuperUserCateogories(session.User.ID);
    }
    public Dictionary<Tuple<long, string>, List<Tuple<long, string>>> GetOtherSuperUserCateogories(long userID)
    {
      IEnumerable<AggregateDataObject> results = _context.GetOtherSuperUserCateogories(userID, 3L);

      Dictionary<Tuple<long, string>, List<Tuple<long, string>>> returnValue = new Dictionary<Tuple<long, string>, List<Tuple<long, string>>>();

      foreach (var aggObj in results)
      {
        var category = aggObj.GetDataObject<tsqcategory>();
        var user = aggObj.GetDataObject<useraccount>();
        // Tuple compares by value, so rows with the same user number and name share one key. For
        // example, rows (5, "ann", category 1) and (5, "ann", category 2) give one key (5, "ann")
        // with two category entries.
        var privKey = new Tuple<long, string>(user.usernum, user.username);
        List<Tuple<long, string>> catData;

        // TryGetValue finds the list already started for this user; the first row for a user
        // starts a new list.
        if (!returnValue.TryGetValue(privKey, out catData))
        {
          catData = new List<Tuple<long, string>>();
          catData.Add(new Tuple<long, string>(category.tsqcategorynum, category.tscategoryname));
          returnValue.Add(privKey, catData);
        }
        else
        {
          catData.Add(new Tuple<long, string>(category.tsqcategorynum, category.tscategoryname));
          returnValue[privKey] = catData;
        }

      }

      return returnValue;
    }

    public Dictionary<QuestionCategory, QuestionCategoryPrivileges> GetUserQuestionCategories(Session session)
    {
      return GetUserQuestionCategories(session.User.ID);
    }
    public Dictionary<QuestionCategory, QuestionCategoryPrivileges> GetUserQuestionCategories(long userID)
    {
      IEnumerable<AggregateDataObject> results = _context.GetUserQuestionCategories(userID);
      Dictionary<QuestionCategory, QuestionCategoryPrivileges> returnValue = new Dictionary<QuestionCategory, QuestionCategoryPrivileges>();

      foreach (var aggObj in results)
      {
        var category = new QuestionCategory(aggObj.GetDataObject<tsqcategory>());
        var assignment = aggObj.GetDataObject<tsugxqcategory>();
        // Dictionary.Add throws if a category equal to an earlier key appears; whether two
        // categories count as equal depends on QuestionCategory's equality.
        returnValue.Add(category, (QuestionCategoryPrivileges)assignment.categorypriv);
      }

      return returnValue;
    }
    #endregion

  }
  public class UserInfoListCache
  {
    /// <summary>
    /// Returns only the active users of the cached list; virtual so that a subclass can supply its
    /// own list.
    /// </summary>
    public virtual UserInfoList GetCacheActiveUserInfo(string dataSourceName)
    {
      return UserInfoList.GetCachedUserInfo(dataSourceName).ActiveUsers;
    }
  }
}
