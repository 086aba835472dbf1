using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Reflection.Emit;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Threading;
using System.Resources;
using Microsoft.Win32;
using Meldanix;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Configuration;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Hyl = Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Framework.Interop;
using Meldanix.Drawing;
using Meldanix.BarCodes;
using HO = Meldanix.UserDefinedCustomQuery;
using Meldanix.UserDefinedCustomQuery;
using Meldanix.PDF;
using Meldanix.PlatterManagement;
using Meldanix.Rendering;
using Meldanix.Rendering.Annotations;
using Meldanix.Rendering.Common;
using Meldanix.Rendering.Convertors;
using Meldanix.ReportingDashboards.Shared;
using DocumentFormat.OpenXml;
using Meldanix.Scanning.OnBase;
using Meldanix.Scanning;
using Meldanix.Scanning.Pipeline;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
namespace Meldanix.Core
{
/// <summary>
/// This class is used by the UserInfo provider so that the active user info will also be cached.
/// </summary>
public class CachedUserInfoProvider
{
#region Static Methods
///<summary>
/// Reloads the cached users from the database.
///</summary>
public void Refresh()
{
UserDataAccess data = new UserDataAccess(_dataSourceName);
init(data.GetAllUserInfoOrderedByID());
}
///<summary>
/// Gets collection of all users in the system, employing caching.
///</summary>
///<remarks>
/// Cached instance will be updated if userinfo added to database after first call.
/// The object routes the database request through system permissions, and filters
/// the users by the local Session's institution, if applicable.
///</remarks>
///<param name="session">Used to confirm permissions are granted and user can access data.</param>
///<exception cref="LegacyCoreException">Thrown if session invalid or call denied.</exception>
public UserInfoList GetAllowedUsers(Session session)
{
// filterInstitutions always returns a new list, so callers can modify the result without touching
// the cache.
lock (SyncLock)
return filterInstitutions(session, _userInfoListByName);
}
/// <summary>
/// Returns the UserInfo object with the given id.
/// </summary>
/// <param name="id"></param>
/// <returns>The matching UserInfo object.</returns>
public UserInfo Find(long id)
{
lock (SyncLock)
{
UserInfo ret = _userInfoListByID.Find(id);
// Ids of zero or below are never looked up in the database, so they only resolve if already
// cached.
if ((ret == null) && (id > 0))
{
UserDataAccess data = new UserDataAccess(_dataSourceName);
ret = data.GetUserInfo(id);
if (ret != null)
{
// Copy-on-write: new lists replace the old ones rather than being mutated, so AllUsers callers
// holding a reference see a stable snapshot.
UserInfoList lstByID = new UserInfoList();
lstByID.AddRange(_userInfoListByID);
lstByID.Add(ret);
// The ID list is kept sorted after each insert.
lstByID.SortByID();
System.Threading.Interlocked.Exchange(ref _userInfoListByID, lstByID);
UserInfoList lstByName = new UserInfoList();
lstByName.AddRange(_userInfoListByName);
lstByName.Add(ret);
// The by-name list is re-sorted after each insert to keep display-name order.
lstByName.SortByDisplayName(ret.DataSourceName);
System.Threading.Interlocked.Exchange(ref _userInfoListByName, lstByName);
}
}
return ret;
}
}
///<summary>
/// Convinence method for Find that takes only a name and uses the default <see cref="Meldanix.UserType"/>.
///</summary>
/// <param name="name">Name of the expected user.</param>
/// <returns>The matching UserInfo</returns>
public UserInfo Find(string name)
{
return Find(name, Meldanix.UserType.User); //default type
}
/// <summary>
/// Returns the user info that matches the name and type parameters.
/// </summary>
/// <param name="name"></param>
/// <param name="type"></param>
/// <returns>The matching UserInfo object.</returns>
public UserInfo Find(string name, Meldanix.UserType type)
{
UserInfo ret = null;
lock (SyncLock)
{
ICollection<UserInfo> infoFound = _userInfoListByName.FindAll(name);
if (infoFound != null)
{
foreach (UserInfo info in infoFound)
{
// No break, so when several cached users share the name and type, the last one in display-name
// order is returned.
if (info.UserType == type)
{
ret = info;
}
}
}
//If a user is returned that is not in the cache
//(Could have been added to the server, but not refreshed in CachedUserInfoProvider)
//add the user to the list and sort the list again
//By querying the database regardless of cache, we don't have to refresh the cache here.
//This makes this resiliant to being in an environment with two or more servers.
//Worst case, the user is not found, and we query the database. Unless we are passing bad information, this will be a relatively rare event.
if (ret == null)
{
// A cache miss always hits the database, so names that do not exist cost one query per call.
UserDataAccess data = new UserDataAccess(_dataSourceName);
ret = data.GetUserInfo(name, type);
if (ret != null)
{
UserInfoList lstByID = new UserInfoList();
lstByID.AddRange(_userInfoListByID);
UserInfoList lstByName = new UserInfoList();
lstByName.AddRange(_userInfoListByName);
// The fetched user may already be cached under its id with an older name, so that entry is removed
// first to avoid duplicates in both lists.
UserInfo tempI = lstByID.Find(ret.ID);
UserInfo tempN = lstByName.Find(ret.ID);
// The old entry is removed only if it is present in both lists, keeping the two lists consistent
// with each other.
if (tempI != null && tempN != null) //Remove old user from dictionary
{
lstByName.Remove(tempN);
lstByID.Remove(tempI);
}
lstByID.Add(ret);
lstByID.SortByID();
lstByName.Add(ret);
lstByName.SortByDisplayName(ret.DataSourceName);
// Both swaps happen under SyncLock, so Find calls see either both old lists or both new ones,
// though unlocked readers such as AllUsers may briefly see the new ID list with the old name list.
System.Threading.Interlocked.Exchange(ref _userInfoListByID, lstByID);
System.Threading.Interlocked.Exchange(ref _userInfoListByName, lstByName);
}
}
return ret;
}
}
///<summary>
/// Gets collection of Users in the same usergroup as the provided user. If provided user has TruePermissionsAdmin or is a
/// superuser, all users will be returned.
///</summary>
///<remarks>
/// Cached instance will be updated if userinfo added to database after first call.
/// The object routes the database request through system permissions, and filters
/// the users by the local Session's institution, if applicable.
///</remarks>
///<param name="session">Session of the calling user used to determine what users we can return.</param>
///<param name="groupId">Id of the group for which to return users.</param>
///<exception cref="CoreException">Thrown if session invalid or call denied.</exception>
public static UserInfoList GetUserInfoByUserGroup(Session session, long groupId)
{
UserGroupInfoList gil = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(session.DataSourceName).AllUserGroups;
// gi is used without a null check, so an unknown groupId fails at the next call.
UserGroupInfo gi = gil.Find(groupId);
SystemProperties props = SystemProperties.GetSystemProperties(session.DataSourceName);
return gi.GetMemberUserInfo(props.InstitutionLevel, session.User.Settings.InstitutionalSuperUser);
}
///<summary>
/// Gets a UserInfoList of all users in the given session user's institution that are members of the given valid groupId.
///</summary>
///<param name="session">The session to use when querying for users. If session user is not an TruePermissionsAdmin or superuser, result will be filtered by institution.</param>
///<param name="groupId">The valid group id to get users for.</param>
///<exception cref="ArgumentException">Thrown if groupId is not valid.</exception>
///<exception cref="ArgumentNullException">Thrown if either session or it's user is null.</exception>
///<returns>The UserInfoList of users that match the given criteria.</returns>
public static UserInfoList GetUserInfoForUserGroupAndInstitution(Session session, long groupId)
{
UserGroupInfoList gil = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(session.DataSourceName).AllUserGroups;
UserGroupInfo gi = gil.Find(groupId);
SystemProperties props = SystemProperties.GetSystemProperties(session.DataSourceName);
return gi.GetMemberUserInfo(props.InstitutionLevel, session.User.Settings.InstitutionalSuperUser, session.User.InstitutionID);
}
public static CachedUserInfoProvider GetCachedUserInfo(string dataSourceName)
{
// One provider instance is shared per data source; load runs only when the collection has no
// cached entry.
return CoreUtility.GetDatasourceCollection(dataSourceName, _loader, CacheKey.CachedUserInfoProvider);
}
/// <summary>
/// Returns all logged in users.
/// </summary>
/// <returns></returns>
public static UserInfoList GetLoggedInUsers(Session session)
{
UserDataAccess db = new UserDataAccess(session.DataSourceName);
UserInfoList ul = db.GetLoggedInUserInfos();
// Sorted by display name for this data source before return; GetAllowedLoggedInUsers returns the
// database order.
ul.SortByDisplayName(session.DataSourceName);
return ul;
}
///<summary>
/// This method calls the <see cref="UserDataAccess"/>.GetLoggedInUsers() method,
/// but without any system priviliges. It also filters the result set as necessary
/// based on the supplied <paramref name="session"/>.
///</summary>
///<param name="session">Current session context to use for determining filter criteria.</param>
///<returns>A UserInfoList collection of users that are logged in, and not hidden by vendors.</returns>
public static UserInfoList GetAllowedLoggedInUsers(Session session)
{
UserDataAccess db = new UserDataAccess(session.DataSourceName);
UserInfoList ul = db.GetLoggedInUserInfos();
return filterInstitutions(session, ul);
}
#endregion
#region Private Methods
private static CachedUserInfoProvider load(string dsn)
{
UserDataAccess data = new UserDataAccess(dsn);
return new CachedUserInfoProvider(dsn, data.GetAllUserInfoOrderedByID());
}
private void init(UserInfoList users)
{
//sort by name
UserInfoList lstByName = new UserInfoList();
lstByName.AddRange(users);
lstByName.SortByDisplayName(_dataSourceName);
//sort by id
UserInfoList lstByID = new UserInfoList();
lstByID.AddRange(users);
// Both lists are built before the lock is taken, so the lock is held only for the swap.
lock (SyncLock)
{
System.Threading.Interlocked.Exchange(ref _userInfoListByName, lstByName);
System.Threading.Interlocked.Exchange(ref _userInfoListByID, lstByID);
}
}
/// <summary>
/// Filters the list of users so that only those users that are allowed to
/// see each other are shown.
/// </summary>
/// <param name="session"></param>
/// <param name="userInfoList"></param>
/// <returns></returns>
private static UserInfoList filterInstitutions(Session session, UserInfoList userInfoList)
{
// Locks the list's own SyncLock, not the provider's, so enumeration here is guarded only against
// code that also locks that list.
lock (userInfoList.SyncLock)
{
UserInfoList lstRet = new UserInfoList();
//if institutions arent used or, if the current user is an institutional super user, just return the whole list.
if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel ==
InstitutionLevel.NoInstitution
||
session.User.Settings.InstitutionalSuperUser)
{
lstRet.AddRange(userInfoList);
}
else
{
foreach (UserInfo user in userInfoList)
{
//if we have the same institution, add to the list
if (user.InstitutionID == session.User.InstitutionID)
{
lstRet.Add(user);
}
}
}
return lstRet;
}
}
#endregion
#region Constructors
/// <summary>
/// Constructor.
/// </summary>
internal CachedUserInfoProvider(string dataSourceName, UserInfoList currentUsers)
{
this._dataSourceName = dataSourceName;
this.init(currentUsers);
}
#endregion
#region Members
private static DatasourceLoader<CachedUserInfoProvider> _loader =
new DatasourceLoader<CachedUserInfoProvider>(load);
private string _dataSourceName;
private UserInfoList _userInfoListByID;
private UserInfoList _userInfoListByName;
private object _syncLock = new Object();
#endregion
#region Properties
private object SyncLock
{
get
{
return _syncLock;
}
}
///<summary>
/// The collection of users with logged in with Active Sessions.
///</summary>
public UserInfoList ActiveUsers
{
get
{
return _userInfoListByName.ActiveUsers;
}
}
///<summary>
/// The collection of all users in the DataSource.
///</summary>
public UserInfoList AllUsers
{
get
{
return _userInfoListByName;
}
}
#endregion
}
/// <summary>
/// This class is used by the UserMailInfo provider so that the user mail info data will also be cached.
/// </summary>
public class CachedUserMailInfoProvider
{
#region Static Methods
/// <summary>
/// Gets a collection of usermailinfos for all users on the current OnBase system.
/// </summary>
/// <param name="dataSourceName"></param>
/// <returns></returns>
public static CachedUserMailInfoProvider GetCachedUserMailInfo(string dataSourceName)
{
CachedUserMailInfoProvider ci = CoreUtility.GetDatasourceCollection(dataSourceName, _loader,
CacheKey.CachedUserMailInfoProvider);
// Every lookup checks staleness, so a stale provider is reloaded on the first access after the
// interval.
ci.checkRefresh();
return ci;
}
#endregion
#region Private Methods
private void checkRefresh()
{
lock (SyncLock)
{
// The age is measured against the data source's clock rather than the local one, so the refresh
// interval is not skewed by server time differences. For example, a refresh at 10:00 by database
// time triggers the next refresh on the first call after 10:15.
if (((TimeSpan)(DataSource.GetDataSourceTime(_dataSourceName) - this.LastRefreshed)).TotalMinutes >
MINUTES_TO_REFRESH)
{
// Refresh runs while holding SyncLock; init takes the same lock again, which is allowed because
// Monitor locks are reentrant.
this.Refresh();
}
}
}
private static CachedUserMailInfoProvider load(string dsn)
{
UserDataAccess data = new UserDataAccess(dsn);
return new CachedUserMailInfoProvider(dsn, data.GetAllUserMailInfo());
}
private void init(UserMailInfoList users)
{
lock (SyncLock)
{
UserMailInfoList lstByID = new UserMailInfoList();
lstByID.AddRange(users);
System.Threading.Interlocked.Exchange(ref _umiList, lstByID);
// The refresh timestamp is set only after the new list is installed, so a failed load leaves the
// old time and retries on the next call.
_lastRefreshed = DataSource.GetDataSourceTime(_dataSourceName);
}
}
#endregion
#region Constructors
/// <summary>
/// Constructor.
/// </summary>
internal CachedUserMailInfoProvider(string dataSourceName, UserMailInfoList currentUsers)
{
this._dataSourceName = dataSourceName;
this.init(currentUsers);
}
#endregion
#region Members
private static DatasourceLoader<CachedUserMailInfoProvider> _loader =
new DatasourceLoader<CachedUserMailInfoProvider>(load);
private string _dataSourceName;
private DateTime _lastRefreshed;
private UserMailInfoList _umiList;
private const int MINUTES_TO_REFRESH = 15;
// object for synchronization
private Object _lock = new Object();
#endregion
#region Properties
private object SyncLock
{
get
{
return _lock;
}
}
private DateTime LastRefreshed
{
get
{
return _lastRefreshed;
}
}
#endregion
#region Methods
///<summary>
/// This returns UserMailInfo with a given user ID. If a UserMailInfo with the given id doesn't exist, it is retrieved upon which it is added to the CachedUserMailInfoProvider and returned.
///</summary>
///<param name="id">ID of a user.</param>
///<returns>UserMailInfo of the given user. If none exists in the Cache, it is retrieved upon which it is added to the Cache and returned.</returns>
public UserMailInfo Find(long id)
{
lock (SyncLock)
{
// Cache misses query the database for every id that does not exist, since a null result is never
// cached.
UserMailInfo ret = _umiList.Find(id);
if (ret == null)
{
UserDataAccess data = new UserDataAccess(_dataSourceName);
ret = data.GetUserMailInfo(id);
if (ret != null)
{
// A copy is built and swapped in rather than adding in place, so readers holding the old list
// never see it change.
UserMailInfoList lstByID = new UserMailInfoList();
lstByID.AddRange(_umiList);
lstByID.Add(ret);
System.Threading.Interlocked.Exchange(ref _umiList, lstByID);
}
}
return ret;
}
}
///<summary>
/// Manually refreshes the pool of users with a current copy.
///</summary>
public void Refresh()
{
UserDataAccess data = new UserDataAccess(_dataSourceName);
init(data.GetAllUserMailInfo());
}
#endregion
}
/// <summary>
/// Provides static helper methods used for compliance operations.
/// </summary>
public static class ComplianceUtility
{
/// <summary>
/// Appends keyword information to the string builder as part of the output data into a certificate of destruction.
/// </summary>
/// <param name="builder">
/// The string builder which will contain the content which will be a part of the certificate
/// of destruction.
/// </param>
/// <param name="rendition">
/// The rendition which will be stampeded later.
/// </param>
/// <param name="charactersPerLine">
/// The number of characters per line which are allowed in the certificate of destruction.
/// </param>
/// <param name="krl">
/// The keyword record list.
/// </param>
public static void CertificateOfDestructionKeywordInfoBuilder(StringBuilder builder,
Rendition rendition,
long charactersPerLine,
Meldanix.Common.Core.Keywords.KeywordRecordList krl)
{
builder.Append(Localization.Strings.GetString("STR_RC_COD_KEYWORDS"));
builder.AppendLine();
foreach (KeywordRecord kr in krl)
{
foreach (Keyword kw in kr.Keywords)
{
// Each keyword is formatted as "name: value" and wrapped on its own, so every keyword starts on a
// new line.
wrapLongString(builder,
String.Format("{0}: {1}", kw.KeywordType.NameLocalized, kw.GetLocalizedString(0)),
charactersPerLine);
}
}
}
/// <summary>
/// Appends the document information to the string builder as part of the output data into a
/// certificate of destruction.
/// </summary>
/// <param name="builder">
/// The string builder which will contain the content which will be a part of the certificate
/// of destruction.
/// </param>
/// <param name="rendition">
/// The rendition which will be stampeded later.
/// </param>
/// <param name="charactersPerLine">
/// The number of characters per line which are allowed in the certificate of destruction.
/// </param>
public static void CertificateOfDestructionDocumentInfoBuilder(StringBuilder builder, Rendition rendition,
long charactersPerLine)
{
builder.Append(Localization.Strings.GetString("STR_RC_CERTIFICATE_OF_DESTRUCTION"));
builder.AppendLine();
builder.AppendLine();
// Free-text names are wrapped because they can exceed the line width; numeric fields and dates are
// appended unwrapped.
wrapLongString(builder,
Localization.Strings.GetString("STR_RC_COD_DOCUMENTNAME", rendition.Document.NameLocalized),
charactersPerLine);
builder.Append(Localization.Strings.GetString("STR_RC_COD_DOCUMENTHANDLE", rendition.Document.ID));
builder.AppendLine();
builder.Append(Localization.Strings.GetString("STR_RC_COD_DATESTORED",
DateTimeFormatUtility.ToSafeString(rendition.Document.DateStored)));
builder.AppendLine();
builder.Append(Localization.Strings.GetString("STR_RC_COD_DOCUMENTDATE",
DateTimeFormatUtility.ToSafeString(rendition.Document.DocumentDate)));
builder.AppendLine();
builder.Append(Localization.Strings.GetString("STR_RC_COD_BATCHNUMBER", rendition.Document.BatchID));
builder.AppendLine();
wrapLongString(builder,
Localization.Strings.GetString("STR_RC_COD_DOCUMENTTYPENAME",
rendition.Document.DocumentType.NameLocalized),
charactersPerLine);
builder.Append(Localization.Strings.GetString("STR_RC_COD_DOCUMENTTYPENUMBER",
rendition.Document.DocumentTypeID));
builder.AppendLine();
}
/// <summary>
/// Wraps strings which are longer than the number of characters allowed per line.
/// </summary>
/// <param name="builder">
/// The string builder which will contain the content which will be a part of the certificate
/// of destruction.
/// </param>
/// <param name="longName">
/// The long string we are trying to wrap such that we can allow it to fit cleanly into the number of
/// characters per line in the certificate of destruction.
/// </param>
/// <param name="charactersPerLine">
/// The number of characters per line which are allowed in the certificate of destruction.
/// </param>
public static void wrapLongString(StringBuilder builder, string longName, long charactersPerLine)
{
// The long is truncated to int; a value of zero or below never shortens the string and the loop
// never ends.
int charactersPerLineInt = (int) charactersPerLine;
// An empty string appends nothing, not even a blank line.
while (longName.Length > 0)
{
int length = charactersPerLineInt;
// Account for the fact that there will be pieces left over at the end of the string.
if (longName.Length < length)
{
length = longName.Length;
}
builder.Append(longName.Substring(0, length));
builder.AppendLine();
longName = longName.Substring(length);
}
}
}
/// <summary>
/// A thread safe dictionary of string keys to cached objects.
/// </summary>
public class CacheMap : DisposableConcurrentDictionary<string, object>
{
/// <summary>
/// Disposes of any objects within the cache map that are not not null and are disposable.
/// </summary>
/// <param name="disposing">true if disposing</param>
/// <param name="loggingMethod">Replaced with a logging method that records each disposed object.</param>
protected override void Dispose(bool disposing, Action<object> loggingMethod = null)
{
// Any logging method passed by the caller is replaced, so every disposed entry is always logged
// through this logger.
loggingMethod = (o) =>
{
Meldanix.Logging.ILoggerExtensions.LogWithProfile(Logger.ILogger, Microsoft.Extensions.Logging.LogLevel.Information, "cache", $"{o.ToString()} is being disposed from CacheMap.");
};
base.Dispose(disposing, loggingMethod);
}
#region Methods
/// <summary>
/// Tries to add an item with the passed key, throws an argument exception if failed.
/// </summary>
/// <param name="key">The key for the item being added</param>
/// <param name="value">the actual item to be added.</param>
public void Add(string key, object value)
{
// Unlike the indexer, a duplicate key throws instead of overwriting.
if (!TryAdd(key, value))
{
throw new ArgumentException($"Unable to add duplicate key '{key}'.");
}
}
/// <summary>
/// Gets the item matching the passed key, if it exists, throws a key not found exception otherwise.
/// </summary>
/// <typeparam name="T">The type of item.</typeparam>
/// <param name="key">The key for the item within the CacheMap</param>
/// <returns>The item at the specified key.</returns>
public T Get<T>(string key)
{
var value = default(T);
// TryGetValue from a string/object map is bound to an out T here; T must match what the base class
// exposes for this to compile.
if (!this.TryGetValue(key, out value))
{
throw new KeyNotFoundException("Key not found: " + key);
}
return value;
}
#endregion
#region Constructors
/// <summary>
/// Default constructor.
/// </summary>
public CacheMap()
: base()
{
}
#endregion
}
//Maintain this for backwards compatibility
///<summary>
/// This class is used to cache objects on the server.
///</summary>
public class ServerCache : IDisposable
{
#region Public Methods
/// <summary>
/// This method attempts to add an (key, value) pair to the cache. Some other value might exist with the given key.
/// </summary>
/// <param name="key">The key for the value to be added.</param>
/// <param name="value">The value to be added in association with the given key.</param>
/// <returns>True if the add worked - false otherwise.</returns>
public bool TryAddItem(CacheKey key, object value)
{
object ignore;
return internalTryAddItem(key, value, out ignore);
}
/// <summary>
/// This method attempts to add an (key, value) pair to the cache. Some other value might exist with the given key.
/// </summary>
/// <param name="key">The key for the value to be added.</param>
/// <param name="value">The value to be added in association with the given key.</param>
/// <param name="existingValue">Any pre-existing value associated with the given key</param>
/// <returns>True if the add worked - false otherwise.</returns>
public bool TryAddItem(CacheKey key, object value, out object existingValue)
{
return internalTryAddItem(key, value, out existingValue);
}
/// <summary>
/// This method either adds a value to cache and returns whether the value was added or retrieves and existing
/// value in the cache at that key and returns it.
/// </summary>
/// <param name="key">The key for the value being added or retrieved.</param>
/// <param name="value">The value to be added</param>
/// <param name="existingValue">What the key resolved to, given that no operation occurred, or, the value added.</param>
/// <returns>True if the value was added, False if the value was retrieved.</returns>
public bool TryAddItem<T>(CacheKey key, Func<T> value, out T existingValue)
{
existingValue = default(T);
return internalTryAddItem(key, value, out existingValue);
}
/// <summary>
/// Adds an item to the cache using the key as the element's name and the value as the element's
/// value. If an element with the same name already exists, throws an exception to indicate an incorrect
/// use of this method.
/// </summary>
/// <param name="key">The name the cache will use when storing your value.</param>
/// <param name="value">The object to store in the cache.</param>
/// <returns>True if the item was successfully added to the cache.</returns>
public bool AddItem(CacheKey key, object value)
{
object ignore;
bool result = internalTryAddItem(key, value, out ignore);
// internalTryAddItem returns false only when a value already exists, which this method treats as
// misuse.
if (result == false)
{
throw new System.InvalidOperationException(string.Format("Failed to Add item with key '{0}' to cache. " +
"Item exists or the operation timed out.", key)
);
}
return true;
}
/// <summary>
/// Adds an item to the cache using the key as the element's name and the value as the element's
/// value. If an element with the same name already exists, throws an exception to indicate an incorrect
/// use of this method.
/// </summary>
/// <param name="key">The name the cache will use when storing your value.</param>
/// <param name="value">The object to store in the cache.</param>
/// <param name="removeExisting">True will remove the existing item in the cache.</param>
public void AddItem(CacheKey key, object value, bool removeExisting)
{
if (removeExisting == true)
{
AddOrReplaceItem(key, value);
}
else
{
AddItem(key, value);
}
}
/// <summary>
/// This method will add the passed key/value to cache, overwriting the pre-existing value in the cache.
/// </summary>
/// <param name="key">The key matching the item to be added.</param>
/// <param name="value">The item to be added.</param>
/// <param name="shouldDispose">Whether or not to dispose of a replaced item.</param>
public void AddOrReplaceItem(CacheKey key, object value, bool shouldDispose = true)
{
this._cache.AddOrReplace(key, value, shouldDispose);
}
///<summary>
/// This method allows for atomically adding or updating a cache element with the key and a function to create to value to be added or
/// update the existing value.
///</summary>
///<param name="key">Key of the cache element.</param>
///<param name="addFunc">The function to create the value to add.</param>
///<param name="updateFunc">The function that takes the key and existing value and makes a value to update with.</param>
///<returns>The new value or the value that was updated.</returns>
public object AddOrUpdateItem(CacheKey key, Func<CacheKey, object> addFunc, Func<CacheKey, object, object> updateFunc)
{
return this._cache.AddOrUpdate(key, addFunc, updateFunc);
}
/// <summary>
/// Adds the key value pair to the cache only if the existing value is null or empty. Does not replace the existing value
/// if it exists in the cache
/// </summary>
/// <param name="key">The key of the item in the cache.</param>
/// <param name="toAdd">The element to add if no element exists at key.</param>
/// <returns>The new value associated with the key (if no item originally existed at key) or the existing</returns>
public object GetOrAddItemIfNull(CacheKey key, object toAdd)
{
// On update, an existing non-null value is kept and only a null entry is replaced by toAdd; the
// result is what is now stored.
return this._cache.AddOrUpdate(key, toAdd, (ck, e) => e ?? toAdd);
}
/// <summary>
/// Adds the key value pair to the cache only if the existing value is null or empty. Does not replace the existing value
/// if it exists in the cache.
/// </summary>
/// <param name="key">The cache key to add an object for.</param>
/// <param name="toAddFactory">The factory to get the object to be added to the cache.</param>
/// <returns>The added value or the value already within the cahce.</returns>
public object GetOrAddItemIfNull(CacheKey key, Func<object> toAddFactory)
{
// The factory is called at most on the add path or when the stored value is null; a null factory
// stores null.
return this._cache.AddOrUpdate(key, (ck) => toAddFactory == null ? null : toAddFactory(), (ck, e) => e ?? (toAddFactory == null ? null : toAddFactory()));
}
/// <summary>
/// Returns the value of the item with the given key. If no item with the given key
/// can be found, null is returned.
/// </summary>
/// <param name="key">The key of the item we're searching for.</param>
/// <returns>The value of the item matching the passed in key.</returns>
public object GetItem(CacheKey key)
{
object ret = null;
this._cache.TryGetValue(key, out ret);
return ret;
}
/// <summary>
/// Gets the item from a cache if it exists with proper return value.
/// </summary>
/// <param name="key">item key.</param>
/// <param name="value">ouput item.</param>
/// <returns>whether or not the value exists.</returns>
public bool TryGetItem(CacheKey key, out object value)
{
this._cache.TryGetValue(key, out value);
// Returns false both for a missing key and for a key whose stored value is null.
return value != null;
}
/// <summary>
/// Attempts to get the value represented by the provided <paramref name="key"/> from cache.
/// </summary>
/// <typeparam name="T">Type of value being requested.</typeparam>
/// <param name="key">Key of item being retrieved.</param>
/// <param name="value">The value of the item being retrieved.</param>
/// <returns>whether or not the value exists.</returns>
public bool TryGetItem<T>(CacheKey key, out T value)
{
value = default(T);
object item = null;
// A stored null gives true with default(T), which differs from the non-generic overload that
// returns false for null.
return this._cache.TryGetValue(key, out item) && this.castValueAndNull(item, out value);
}
/// <summary>
/// This method will remove the given element from the cache.
/// </summary>
/// <param name="key">The key representing the element to remove.</param>
/// <param name="shouldDispose">If true, disposes of the removed value.</param>
/// <returns>The element that was removed.</returns>
public object RemoveItem(CacheKey key, bool shouldDispose = true)
{
object removed = null;
this.TryRemoveItem(key, shouldDispose, out removed);
return removed;
}
/// <summary>
/// This method will remove the given element from the cache.
/// </summary>
/// <typeparam name="T">The type of object being removed.</typeparam>
/// <param name="key">The key representing the element to remove.</param>
/// <param name="shouldDispose">If true, will dispose of the removed item if it's disposable.</param>
/// <returns>The element that was removed or a default(T) item.</returns>
public T RemoveItem<T>(CacheKey key, bool shouldDispose = true)
{
object removedObj = null;
// If the item is removed and disposed, removedObj has been set to null, so this returns default(T)
// even though removal succeeded.
if (this.TryRemoveItem(key, shouldDispose, out removedObj) && removedObj is T)
{
return (T)removedObj;
}
return default(T);
}
/// <summary>
/// This method will remove the given element from cache.
/// </summary>
/// <param name="key">The key representing the element to remove.</param>
/// <param name="shouldDispose">If true, disposes of the removed value.</param>
/// <param name="removed">The element that was removed if removal succeeds.</param>
/// <returns>True if able to remove the item.</returns>
public bool TryRemoveItem(CacheKey key, bool shouldDispose, out object removed)
{
removed = null;
try
{
if (this._cache.TryRemove(key, out removed))
{
if (shouldDispose)
{
this.disposeObject(removed);
// The reference is cleared after disposal so callers never receive an already-disposed object.
removed = null;
}
return true;
}
}
catch (System.ObjectDisposedException)
{
// We were already disposed, allow this exception to propagate.
throw;
}
catch (Exception e)
{
Meldanix.Logging.ILoggerExtensions.LogWithProfile(Logger.ILogger, Microsoft.Extensions.Logging.LogLevel.Error, "cache", e.Message);
}
return false;
}
/// <summary>
/// This method will empty the cache. It will not destroy the cache, do not use this instead of Dispose.
/// </summary>
public void Clear()
{
this.clearCacheObjects();
}
/// <summary>
/// Determines if the passed key is represented within cache.
/// </summary>
/// <param name="key">The key to inspect.</param>
/// <returns>True if the key is in Cache, false otherwise.</returns>
public bool ContainsKey(CacheKey key)
{
return this._cache.ContainsKey(key);
}
/// <summary>
/// This method takes a key representing an object in cache. If the object does not already exist, it
/// will use the passed in value to add it to the cache. Otherwise, the passed in value will be ignored.
/// </summary>
/// <param name="key">The key to use to search.</param>
/// <param name="value">The value to add if there is no existing value matching the passed key.</param>
/// <returns>The original value if it exists, or the passed value.</returns>
public object GetOrAddItem(CacheKey key, object value)
{
object existing = null;
internalTryAddItem(key, value, out existing);
return existing;
}
///<summary>
/// This method takes a key representing an object in Cache. If the object does not already exist, it
/// will use the passed in Func object to create and add a new value to Cache. Otherwise, the Func is
/// ignored.
///</summary>
///<param name="key">The CacheKey object representing the value to attempt to get or add.</param>
///<param name="func">The function to call to create the object to be added to cache if needed.</param>
///<returns>The object retrieved from / added to cache.</returns>
public object GetOrAddItem(CacheKey key, Func<object> func)
{
object existing = null;
this.internalTryAddItem(key, func, out existing);
return existing;
}
///<summary>
/// This method takes a key representing an object in Cache. If the object does not already exist, it
/// will use the passed in Func object to create and add a new value to Cache. Otherwise, the Func is
/// ignored.
///</summary>
///<typeparam name="T">Type of object being added/retrieved.</typeparam>
///<param name="key">The CacheKey object representing the value to attempt to get or add.</param>
///<param name="func">The function to call to create the object to be added to cache if needed.</param>
///<returns>The object retrieved from / added to cache.</returns>
public T GetOrAddItem<T>(CacheKey key, Func<T> func)
{
T existing = default(T);
this.internalTryAddItem(key, func, out existing);
return existing;
}
/// <summary>
/// This method looks for a value in cache at the given key. If the value does not exist, the passed value
/// will be added to cache instead and returned.
/// </summary>
/// <typeparam name="T">The type of value being retrieved</typeparam>
/// <param name="key">The key to cache map object containing the value.</param>
/// <param name="value">The value to add if the item does not exist</param>
/// <returns>The value matching the key or the value passed as an argument.</returns>
public T GetOrAddItem<T>(CacheKey key, T value)
{
object existing = null;
internalTryAddItem(key, value, out existing);
// A stored value of another type comes back as default(T) while remaining in the cache.
return existing is T ? (T)existing : default(T);
}
///<summary>
/// Determins if a cache map exists at key and is of proper type.
///</summary>
///<param name="key">Cache key to check.</param>
///<returns>Whether or not a CacheMap object exists at the provided key.</returns>
public bool KeyHoldsCacheMap(CacheKey key)
{
object ignore = null;
// Null values and values of other types both report false.
return TryGetItem(key, out ignore) && ignore is CacheMap;
}
/// <summary>
/// This method attempts to add an (key, value) pair to the cache at the provided cache map. The outer most map will be keyed
/// at the key provided within an instance of <see cref="CacheMap" /> object. <see cref="Dictionary" />.
/// </summary>
/// <param name="key">The CacheKey for the key in which to add the CacheMap</param>
/// <param name="cacheMapKey">The key for the nested CacheMap</param>
/// <param name="cacheMapValue">The value to be added in association with the given key.</param>
/// <returns>True if the add worked - false otherwise.</returns>
public bool TryAddToCacheMap(CacheKey key, string cacheMapKey, object cacheMapValue)
{
CacheMap subMap;
// With the default initialize, a missing map is created first, so this only fails if the key holds
// a non-CacheMap value or cacheMapKey is already present.
return TryGetCacheMap(key, out subMap) && subMap.TryAdd(cacheMapKey, cacheMapValue);
}
/// <summary>
/// This method attempts to add an (key, value) pair to the cache at the provided cache map. The outer most map will be keyed
/// at the key provided within an instance of <see cref="CacheMap" /> object. <see cref="Dictionary" />. Will remove a pre-existing
/// item at that key and dispose it. Regardless, ensures the value will be at the cache map after the operation completes.
/// </summary>
/// <param name="key">The CacheKey for the key in which to add the CacheMap</param>
/// <param name="cacheMapKey">The key for the nested CacheMap</param>
/// <param name="cacheMapValue">The value to be added in association with the given key.</param>
/// <returns>True if the add or replace worked - false otherwise.</returns>
public bool AddOrReplaceInCacheMap(CacheKey key, string cacheMapKey, object cacheMapValue)
{
CacheMap subMap;
if (TryGetCacheMap(key, out subMap))
{
// AddOrReplace is called without a dispose flag, so whether the replaced item is disposed depends
// on that method's default.
subMap.AddOrReplace(cacheMapKey, cacheMapValue);
return true;
}
return false;
}
/// <summary>
/// This method looks for a value in a CacheMap at the given key. If the value does not exist, the passed value
/// will be added instead and returned.
/// </summary>
/// <param name="key">The key to the CacheMap in the cache.</param>
/// <param name="cacheMapKey">Key to the value to look for in the CacheMap.</param>
/// <param name="toAdd">The value to add if the item does not exist</param>
/// <param name="returned">The value matching the key or the value passed as an argument.</param>
/// <returns>True if able to perform the operation, false otherwise.</returns>
public bool GetOrAddInCacheMap(CacheKey key, string cacheMapKey, object toAdd, out object returned)
{
CacheMap subMap;
returned = null;
if (TryGetCacheMap(key, out subMap))
{
// Loops until either a read finds the key or this thread's TryAdd succeeds; a failed TryAdd means
// another thread just added the key, so the next read returns its value.
while (!subMap.TryGetValue(cacheMapKey, out returned))
{
if (subMap.TryAdd(cacheMapKey, toAdd))
{
returned = toAdd;
return true;
}
}
// The key was found, and returned holds the stored value, which may differ from toAdd.
return true;
}
return false;
}
///<summary>
/// This method checks for a value of type T within the cache map at key. If the value exists but is null or doesn't match
/// type T, it is replaced by the provided value.
///</summary>
///<typeparam name="T">Type of value checking for an match not equal to, or doesn't exist, within cache map.</typeparam>
///<param name="key">The key to the CacheMap in the cache.</param>
///<param name="cacheMapKey">Key to the value to look for in the CacheMap.</param>
///<param name="value">The value to add or replace with.</param>
///<param name="returned">The value stored at the cacheMapKey within the CacheMap.</param>
///<returns>True if able to perform the operation, false otherwise.</returns>
public bool GetOrReplaceIfTypeDifferentInCacheMap<T>(CacheKey key, string cacheMapKey, T value, out T returned)
{
CacheMap subMap;
returned = default(T);
if (TryGetCacheMap(key, out subMap))
{
// do/while: if the key is missing and TryAdd then fails because another thread added it, the loop
// re-reads and type-checks that thread's value.
do
{
object existing = null;
if (subMap.TryGetValue(cacheMapKey, out existing))
{
// A null entry or one of another type is overwritten with value; castValueAndNull treats null as a
// match, so the null test is what forces null entries to be replaced.
if (existing == null || !this.castValueAndNull(existing, out returned))
{
// AddOrReplaceInCacheMap looks the map up again by key, so it acts on whatever map is stored under
// key at that moment.
this.AddOrReplaceInCacheMap(key, cacheMapKey, value);
returned = value;
}
return true;
}
}
while (!subMap.TryAdd(cacheMapKey, value));
returned = value;
return true;
}
return false;
}
/// <summary>
/// This method looks for a value at the given key within the CacheMap cache object represented at the key within cache.
/// If no key exists for the CacheMap at key within cache, the function will create a value with the provided valueFactory.
/// If no value exists at the provided key within the CacheMap, valueFactory will be used to create a new object to map to the provided cacheMapKey.
/// If the value that does exist at provided cacheMapKey within the CacheMap is a different type than what is output from valueFactory, the valueFactory
/// object will replace this value at cacheMapKey within the CacheMap.
/// </summary>
/// <typeparam name="T">The type of value being retrieved</typeparam>
/// <param name="key">Key to the CacheMap object in cache.</param>
/// <param name="cacheMapKey">Key to the value to look for in the CacheMap.</param>
/// <param name="valueFactory">Function to produce the value that would be added if the value at the cache map is not valid.</param>
/// <param name="returned">The value stored at the cacheMapKey within the CacheMap.</param>
/// <returns>True if able to perform the opeation, false otherwise.</returns>
public bool GetOrReplaceIfTypeDifferentInCacheMap<T>(CacheKey key, string cacheMapKey, Func<CacheKey, string, T> valueFactory, out T returned)
{
CacheMap subMap;
returned = default(T);
if (TryGetCacheMap(key, out subMap))
{
while (true)
{
object existing = null;
if (subMap.TryGetValue(cacheMapKey, out existing))
{
if (existing == null || !this.castValueAndNull(existing, out returned))
{
// The factory runs only when replacement is needed, and a null factory stores default(T).
var value = valueFactory == null ? default(T) : valueFactory(key, cacheMapKey);
this.AddOrReplaceInCacheMap(key, cacheMapKey, value);
returned = value;
}
return true;
}
var toAdd = valueFactory == null ? default(T) : valueFactory(key, cacheMapKey);
if (subMap.TryAdd(cacheMapKey, toAdd))
{
returned = toAdd;
return true;
}
// The freshly built value lost the TryAdd race to another thread and is discarded, so it is
// disposed before retrying.
this.disposeObject(toAdd);
}
}
return false;
}
/// <summary>
/// This method looks for a value in a CacheMap at the given key. If the value does not exist, the passed value
/// will be added instead and returned.
/// </summary>
/// <typeparam name="T">The type of value being retrieved</typeparam>
/// <param name="key">The key to the CacheMap in the cache.</param>
/// <param name="cacheMapKey">Key to the value to look for in the CacheMap.</param>
/// <param name="toAdd">The value to add if the item does not exist</param>
/// <param name="returned">The value matching the key or the value passed as an argument.</param>
/// <returns>True if able to perform the operation, false otherwise.</returns>
public bool GetOrAddInCacheMap<T>(CacheKey key, string cacheMapKey, T toAdd, out T returned)
{
returned = default(T);
object inner;
// Succeeds only if the map exists and the stored entry is null or a T; a stored value of another
// type gives false even though nothing was added.
return GetOrAddInCacheMap(key, cacheMapKey, toAdd, out inner) && castValueAndNull(inner, out returned);
}
/// <summary>
/// This method looks for a value in a CacheMap at the given key. If the value does not exist, the value will be created using
/// the valueFactory parameter and added to the CacheMap within the cache object represented at key.
/// </summary>
/// <typeparam name="T">The type of value being retrieved</typeparam>
/// <param name="key">The key to the CacheMap in the cache.</param>
/// <param name="cacheMapKey">Key to the value to look for in the CacheMap.</param>
/// <param name="valueFactory">A function that constructs a new instance of the object to be added to the CacheMap</param>
/// <param name="returned">The value matching the key or the value passed as an argument.</param>
/// <returns>True if able to perform the operation, false otherwise.</returns>
public bool GetOrAddInCacheMap<T>(CacheKey key, string cacheMapKey, Func<CacheKey, string, T> valueFactory,
out T returned)
{
CacheMap subMap;
returned = default(T);
if (TryGetCacheMap(key, out subMap))
{
while (true)
{
object existing = null;
if (subMap.TryGetValue(cacheMapKey, out existing))
{
// An existing entry of the wrong type yields false with returned at default(T); unlike
// GetOrReplaceIfTypeDifferentInCacheMap it is not replaced.
return this.castValueAndNull(existing, out returned);
}
else
{
// The factory is invoked without a null check here, unlike the replace variant.
T toAdd = valueFactory(key, cacheMapKey);
if (subMap.TryAdd(cacheMapKey, toAdd))
{
returned = toAdd;
return true;
}
else
{
// Losing the TryAdd race means toAdd is never cached, so it is disposed before the loop re-reads
// the winner.
this.disposeObject(toAdd);
}
}
}
}
return false;
}
/// <summary>
/// Tries to get a particular value from the cache map within the cache object identified by
/// the key parameter.
/// </summary>
/// <typeparam name="T">The type of the value in the cache map at the cache object</typeparam>
/// <param name="key">The key for the cache object containing the cache map.</param>
/// <param name="cacheMapKey">The key for the cache object within the cache map.</param>
/// <param name="value">The value of the object within the cache map, should it exist.</param>
/// <returns>True if the cache object exists, and the cache map object at key contains the cache map key and
/// the key is the correct type to convert to T, false otherwise.
/// </returns>
public bool TryGetValueFromCacheMap<T>(CacheKey key, string cacheMapKey, out T value)
{
object item = null;
value = default(T);
return this.TryGetValueFromCacheMap(key, cacheMapKey, out item) && this.castValueAndNull(item, out value);
}
/// <summary>
/// This method will remove a value from the cachemap within cache and dispose of it.
/// </summary>
/// <param name="key">The key to the cachemap to obtain.</param>
/// <param name="cacheMapKey">The key for the item within</param>
/// <returns>True if the operation was successfully removed.</returns>
public bool TryRemoveFromCacheMap(CacheKey key, string cacheMapKey)
{
object removed;
if (TryDetachFromCacheMap(key, cacheMapKey, out removed))
{
(removed as IDisposable)?.Dispose();
return true;
}
return false;
}
/// <summary>
/// This method will attempt to remove a value from an existing cachemap within cache.
/// </summary>
/// <param name="key">The key to the cachemap to obtain.</param>
/// <param name="cacheMapKey">The key for the item within</param>
/// <param name="removed">The object that was removed.</param>
/// <returns>True if the operation was successfully removed.</returns>
public bool TryDetachFromCacheMap(CacheKey key, string cacheMapKey, out object removed)
{
CacheMap subMap;
removed = null;
// initialize is false so a detach never creates an empty map as a side effect.
return this.TryGetCacheMap(key, out subMap, false) && subMap.TryRemove(cacheMapKey, out removed);
}
/// <summary>
/// This method attempts to remove an item from the cache map and cast it to the expected type.
/// </summary>
/// <typeparam name="T">The type of the item being removed</typeparam>
/// <param name="key">The key of the cache map holding the item (a cache object)</param>
/// <param name="cacheMapKey">The key in the cache map of the item being removed.</param>
/// <param name="removed">The object being removed. If null, the expected type will not be casted correctly.</param>
/// <returns>True if the operation succeeds, false otherwise.</returns>
public bool TryDetachFromCacheMap<T>(CacheKey key, string cacheMapKey, out T removed)
{
CacheMap subMap;
removed = default(T);
object item;
// The item is removed even when it fails the type check; in that case removed is default(T) and
// the method returns false.
return this.TryGetCacheMap(key, out subMap, false) && subMap.TryRemove(cacheMapKey, out item) && this.castValueAndNull(item, out removed);
}
/// <summary>
/// Delegate definition for logging messages generated by a failed access to cache resource.
/// </summary>
/// <param name="message">The failure message.</param>
public delegate void LogCacheMessageDelegate(string message);
/// <summary>
/// Identifies a threads that tried to access the cache, but could not acquire a lock and failed. Set this value,
/// to subscribe to messages generated by ServerCache when this occurs.
/// </summary>
public static event LogCacheMessageDelegate LogCacheMessage;
#endregion
#region Private functions
/// <summary>
/// Adds the value at the key unless a value already exists there.
/// </summary>
/// <param name="key">The key for the value to be added.</param>
/// <param name="value">The value to be added.</param>
/// <param name="existing">The existing value, or the added value.</param>
/// <returns>True if the value was added, false if a value already existed.</returns>
private bool internalTryAddItem(CacheKey key, object value, out object existing)
{
// Check-then-add loop: if another thread wins the TryAdd race, the next pass finds its value and
// returns false with that value, so the caller always sees whatever ended up stored under the key.
do
{
if (this._cache.TryGetValue(key, out existing))
{
return false;
}
}
while (!this._cache.TryAdd(key, value));
// Reached only after this thread's TryAdd succeeded, so the out value is the caller's own object.
existing = value;
return true;
}
/// <summary>
/// Adds a value created by the passed function at the key unless a value already exists there.
/// </summary>
/// <typeparam name="T">The type of value being added.</typeparam>
/// <param name="key">The key for the value to be added.</param>
/// <param name="valueFunc">The function that creates the value to be added.</param>
/// <param name="existing">The existing value, or the added value.</param>
/// <returns>True if the value was added, false if a value already existed.</returns>
private bool internalTryAddItem<T>(CacheKey key, Func<T> valueFunc, out T existing)
{
object found = null;
while (true)
{
// Lock-free fast path for keys already present; the factory is never run when a value exists.
if (this._cache.TryGetValue(key, out found))
{
// If the stored value is not a T, castValueAndNull leaves existing at default(T) while still
// returning false, so callers get default rather than an exception.
this.castValueAndNull(found, out existing);
return false;
}
// Re-checking under _sync means only one thread at a time runs a factory here, so an expensive
// value is normally built once per key. Writers that bypass this lock can still win the TryAdd,
// which is why the loop continues.
lock (this._sync)
{
if (this._cache.TryGetValue(key, out found))
{
this.castValueAndNull(found, out existing);
return false;
}
// A null factory stores default(T) under the key, which callers then read back as a null entry.
T toAdd = valueFunc == null ? default(T) : valueFunc();
if (this._cache.TryAdd(key, toAdd))
{
existing = toAdd;
return true;
}
// The factory's value lost the race to another writer and is never stored, so it is disposed here
// rather than leaked; the loop then returns the winner's value.
this.disposeObject(toAdd);
}
}
}
/// <summary>
/// Sets the value at the key, replacing any existing value.
/// </summary>
/// <param name="key">The key for the value.</param>
/// <param name="value">The value to set.</param>
private void internalAddOrUpdateItem(CacheKey key, object value)
{
// The indexer overwrites without disposing the previous value.
this._cache[key] = value;
}
/// <summary>
/// Logs the fact that a specific method could not for a specific reason.
/// </summary>
/// <param name="methodName">String name of the method that was being called.</param>
private void logToCache(string methodName)
{
if (LogCacheMessage != null)
{
// The message contains a literal line break followed by the indentation spaces inside the string
// literal.
string msg = string.Format("Request for access to cache timed out in method {0} due to a deadlock condition or another \r\n                                   thread executing a long running operation while holding an exclusive lock", methodName);
LogCacheMessage(msg);
}
}
#endregion
#region Constructor/Destructor
///<summary>
/// Default constructor.
///</summary>
internal ServerCache()
{
this._cache = new DisposableConcurrentDictionary<CacheKey, object>();
}
#endregion
#region IDispose
///<summary>
/// Provides a method to gracefully release resources allocated to this object instance.
///</summary>
/// <remarks>This implementation of the Pattern does not implement a Finalize method
/// or Destructor because there are no unmanaged resources.
/// Reference: DG.NET 2003 Microsoft Corporation,
/// (http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpguide/html/cpconcleaningupunusedresources.asp).</remarks>
public void Dispose()
{
Dispose(true);
// Take this object off the finalization queue to prevent finalization code for
// this object from executing a second time.
GC.SuppressFinalize(this);
}
///<summary>
/// Provides the object environment to free resources during Dispose.
///</summary>
/// <remarks>This implementation of the Pattern does not implement a Finalize method
/// for the ServerCache class because there are no unmanaged resources.
/// Reference: DG.NET 2003 Microsoft Corporation,
/// (http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpguide/html/cpconcleaningupunusedresources.asp).</remarks>
protected virtual void Dispose(bool isDisposing)
{
try
{
// Disposal takes _sync so it cannot interleave with a factory-based add that holds the same lock.
lock (this._sync)
{
// Test to see if Dispose has already been called.
if (this._disposed == false)
{
if (isDisposing == true)
{
this.clearCacheObjects();
}
// Do not allow repeat Dispose behavior
this._disposed = true;
}
}
}
catch (Exception e)
{
Meldanix.Logging.ILoggerExtensions.LogWithProfile(Logger.ILogger, Microsoft.Extensions.Logging.LogLevel.Error, "cache", e.Message);
}
}
#endregion
#region Private
/// <summary>
/// Clears all the cache resources held by the ServerCache object.
/// </summary>
private void clearCacheObjects()
{
// Every value is disposed before the dictionary is cleared, so items stored in the cache must not
// be used after Clear or Dispose. Entries added concurrently during the enumeration may be cleared
// without being disposed.
foreach (KeyValuePair<CacheKey, object> kvp in this._cache)
{
this.disposeObject(kvp.Value);
}
this._cache.Clear();
}
/// <summary>
/// Handles the disposal of an object. First tries to dispose it as if it were a com object, and if that fails,
/// tries to dispose it as a regular .Net object.
/// </summary>
/// <param name="toDispose">The object being disposed</param>
private void disposeObject(object toDispose)
{
// COM objects are released through the COM path; all other values are disposed only if they
// implement IDisposable.
if (UtilityMethods.IsComObject(toDispose))
{
// Releasing all the COM objects driving this connection.
UtilityMethods.SafeReleaseComObject(toDispose);
}
else // The connection is .NET-based, not a COM thing.
{
(toDispose as IDisposable)?.Dispose();
}
}
#endregion
#region Methods - CacheMap related
///<summary>
/// This method obtains the cache map at the given key within cache. If the CacheMap does not exist and
/// <paramref name="initialize"/> is true, it is initialized to the given CacheKey.
///</summary>
///<param name="key">The CacheKey that is used to reach the desired item in the cache.</param>
///<param name="initialize">Whether or not to initialize a new cache map to add to cache if the current does not exist.</param>
///<param name="map">The CacheMap to return.</param>
///<returns>True if a cache map was obtained, false otherwise.</returns>
public bool TryGetCacheMap(CacheKey key, out CacheMap map, bool initialize = true)
{
map = null;
if (initialize)
{
// A new CacheMap is allocated on every call, even when one already exists; GetOrAddItem keeps the
// existing one and discards the new instance.
map = this.GetOrAddItem(key, new CacheMap());
}
else
{
// The generic TryGetItem yields false and a null map when the stored value is not a CacheMap, so a
// key holding another type never creates or exposes a map.
this.TryGetItem(key, out map);
}
// With initialize true this can still be false if the key holds a non-CacheMap value, because the
// cast in GetOrAddItem<T> gives null.
return map != null;
}
///<summary>
/// This attempts to get the value at the cache map key within an existing cache map at a key within cache.
/// No cache map is created if none exists.
///</summary>
///<param name="key">The key to the cache map to be obtained with cache.</param>
///<param name="cacheMapKey">The key for the item within within cache map at cache key.</param>
///<param name="value">The value found, if any.</param>
///<returns>True if the cache map exists and contains the cache map key.</returns>
public bool TryGetValueFromCacheMap(CacheKey key, string cacheMapKey, out object value)
{
CacheMap subMap;
value = null;
return TryGetCacheMap(key, out subMap, false) && subMap.TryGetValue(cacheMapKey, out value);
}
/// <summary>
/// Determines if the given value is null or of type T, and outputs it as type T.
/// </summary>
/// <typeparam name="T">The type of the value to deteremine if it matches the provided type.</typeparam>
/// <param name="val">The value to check for type matching</param>
/// <param name="casted">The value as type T, or the default of T.</param>
/// <returns>True if the value is null or of type T, false otherwise.</returns>
private bool castValueAndNull<T>(object val, out T casted)
{
// Null counts as a match for any T, so callers cannot tell a stored null from a missing or typed
// value through this helper alone.
casted = default(T);
if (val == null)
{
return true;
}
else if (val is T)
{
casted = (T)val;
return true;
}
return false;
}
#endregion
#region Members
/// <summary>
/// The object holding the items kept in this cache.
/// </summary>
private DisposableConcurrentDictionary<CacheKey, object> _cache;
/// <summary>
/// Whether the ServerCache has been disposed already.
/// </summary>
private bool _disposed = false;
/// <summary>
/// Used to prevent reading the cache while flushing it.
/// </summary>
private object _sync = new object();
#endregion
}
}
namespace Meldanix.Core
{
/// <summary>
/// DataObjectContainer class that creates a container for a particular DataObject using a Session.
/// Implementing this class to contain DataObjects allows the use of CoreDataObjectContainerSessionState to remove
/// items from the Cache when the Session has expired.
/// </summary>
/// <typeparam name="T">Type of DataObject</typeparam>
public class CoreDataObjectContainerSessionBased<T> : DataObjectContainer<T>, ICoreSessionState
where T : DataObject, IDataLoadable, IDataState, new()
{
#region Member Vars
private Session _session;
#endregion
#region Constructors
/// <summary>
/// Simple constructor.
/// </summary>
public CoreDataObjectContainerSessionBased()
{
}
/// <summary>
/// Sets the DataObject instance that the container holds.
/// </summary>
/// <param name="dataObject"></param>
public CoreDataObjectContainerSessionBased(T dataObject) : base(dataObject)
{
}
#endregion
#region Properties
/// <summary>
/// Get or set the Session object associated with this class.
/// </summary>
public virtual Session Session
{
get { return this._session; }
set { this._session = value; }
}
/// <summary>
/// The Session object.
/// </summary>
public object SessionObject
{
get
{
return this._session;
}
set
{
// A null or a non-Session value throws, so this setter never clears the session; the typed Session
// property can set it to null.
Session session = value as Session;
if (session != null)
{
this._session = session;
}
else
{
throw new ArgumentException(
"Session must be of Type Session, and cannot be null.",
"value");
}
}
}
#endregion
}
}
