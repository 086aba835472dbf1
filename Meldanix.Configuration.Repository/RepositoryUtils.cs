/*
 * Static helpers for repository configuration code. They cover five areas: comparing item
 * collections, converting dotted attribute addresses and ID maps to and from Element lists,
 * turning service exceptions into error codes or user-facing messages, pulling attribute, filter
 * and sequence IDs out of WorkView token text, and converting attribute values between normalized
 * and localized strings. The rest build unique names by appending numbered suffixes and resolve
 * workflow scope values to the items they point at. ConvertDataAddressToString and
 * ConvertStringToDataAddress are inverses, and GetUpdatedDottedAddress runs through both around a
 * copy-context remap. The workflow helpers share the scope constants below: a life cycle ID, or 0,
 * -1 or -2 meaning that the sub-scope holds a system task, system event or API task ID. No mutable
 * state is kept beyond the compiled regexes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Public;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using Meldanix.Workflow;
using Meldanix.WorkView;
using AttributeType = Meldanix.WorkView.AttributeType;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using WFTaskFlags = Meldanix.Workflow.DatabaseFlags.TaskListFlags;

namespace Meldanix.Configuration.Repository {
    using ObjectType = Meldanix.WorkView.ObjectType;
    public static class RepositoryUtils {
        // Keep these constants in sync with wvutil.h SCOPE_xxx
        public const long SystemTaskScope = 0L;
        /// <summary>
        /// Scope value under which the sub-scope is a WFEvent database ID, as read by
        /// GetWFScopedUnderID and GetUpdatedDatabaseIDForWFSubScopeAsync.
        /// </summary>
        public const long SystemEventScope = -1L;
        /// <summary>
        /// Scope value under which the sub-scope is a WFApiTask database ID.
        /// </summary>
        public const long ApiTaskScope = -2L;

        /// <summary>
        /// Selectors passed to DateTimeFormatUtility.GetDateFormatString for the user-facing side
        /// of the date conversions. The normalized side instead asks
        /// GetDateFormatStringForTheInvariantCulture for DateTimeFormat.DateTime or
        /// DateTimeFormat.Date.
        /// </summary>
        private const DateTimeFormat LocalizedDateTimeFormat = (DateTimeFormat)13;
        private const DateTimeFormat LocalizedDateFormat = (DateTimeFormat)14;

        /// <summary>
        /// Inclusive bounds used by IsRepositoryClosingOrClosed. Every state whose underlying value
        /// lies between these two counts as closing or closed, so the check relies on the enum's
        /// numeric ordering.
        /// </summary>
        private const RepositoryState FirstClosingOrClosedState = (RepositoryState)2;
        private const RepositoryState LastClosingOrClosedState = (RepositoryState)5;

        /// <summary>
        /// Matches "&lt;&lt;", a word character, one or more word characters or dots, a word
        /// character, then "&gt;&gt;". "&lt;&lt;Customer.Name&gt;&gt;" matches, but
        /// "&lt;&lt;ab&gt;&gt;" does not, because at least three characters are needed between the
        /// brackets.
        /// </summary>
        private static Regex _attribWVNotificationRegex = new Regex("<<\\w[\\w\\.]+\\w>>");
        /// <summary>
        /// Matches "&lt;&lt;@~" followed by word characters or whitespace and "&gt;&gt;". For
        /// example, "&lt;&lt;@~Open Items&gt;&gt;" later yields the filter name "Open Items".
        /// </summary>
        private static Regex _filterWVNotificationRegex = new Regex(@"<<@~[\w\s]+>>");

        // match %A5 or %A(1.3) or %A(12)
        private static Regex _attribWVTokenRegex = new Regex(@"%A\d+|%A\((\d+\.)*\d+\)");

        // match %S[3] or %S[name], don't allow numbers to match to names, so we can't have names that are only digits
        private static Regex _sequenceWVTokenRegex = new Regex(@"%S\[\d+\]|%S\[\w+\]");

        /// <summary>
        /// Takes the sorted-list path only when T is exactly RepositoryItem (not a subclass) and at
        /// least one input is not already a RepositoryItemSortedList. In every other case,
        /// including both inputs already being sorted lists, LINQ Except is used, which compares
        /// with T's default equality and returns each surviving item once.
        /// </summary>
        public static void GetAddedAndRemovedItems<T>(IEnumerable<T> originalList, IEnumerable<T> newList, out T[] addedList, out T[] removedList) {
            if (typeof(T) == typeof(RepositoryItem)) {
                // Only inputs that are not already sorted lists get wrapped; an input that already
                // is one is used as it stands.
                if (!((object)originalList is RepositoryItemSortedList) || !((object)newList is RepositoryItemSortedList)) {
                    var sortedOriginalList = (object)originalList as RepositoryItemSortedList;
                    if (sortedOriginalList == null) {
                        sortedOriginalList = new RepositoryItemSortedList(originalList.Cast<RepositoryItem>());
                    }
                    var sortedNewList = (object)newList as RepositoryItemSortedList;
                    if (sortedNewList == null) {
                        sortedNewList = new RepositoryItemSortedList(newList.Cast<RepositoryItem>());
                    }

                    // Membership goes through the sorted lists' Contains rather than Except. The
                    // Cast back to T succeeds because T is RepositoryItem on this path.
                    addedList = sortedNewList.Where<IRepositoryItem>(o => !sortedOriginalList.Contains(o)).Cast<T>().ToArray();
                    removedList = sortedOriginalList.Where<IRepositoryItem>(o => !sortedNewList.Contains(o)).Cast<T>().ToArray();
                    return;
                }
            }

            // Example: original {A, B}, new {B, C, C} gives added {C} and removed {A}. Except
            // yields distinct elements, so the duplicate C appears once.
            addedList = newList.Except(originalList).ToArray();
            removedList = originalList.Except(newList).ToArray();
        }

        /// <summary>
        /// Items are matched only by ID.DatabaseID through each list's Find. An item counts as
        /// present if the other list holds any item with the same database ID, and the Where filter
        /// itself does not drop duplicates.
        /// </summary>
        public static void GetAddedAndRemovedItems<T>(RepositoryItemList<T> originalList, RepositoryItemList<T> newList, out RepositoryItemList<T> addedList, out RepositoryItemList<T> removedList) where T : class, IRepositoryItem {
            addedList = new RepositoryItemList<T>(newList.Where(o => originalList.Find(o.ID.DatabaseID) == null).Cast<T>());
            removedList = new RepositoryItemList<T>(originalList.Where(o => newList.Find(o.ID.DatabaseID) == null).Cast<T>());
        }

        /// <summary>
        /// Joins the IDs with dots, with no leading or trailing dot. [12, 4, 7] gives "12.4.7", and
        /// an empty sequence gives an empty string.
        /// </summary>
        public static string ConvertDataAddressToString(IEnumerable<long> dataAddress) {
            var builder = new StringBuilder();
            foreach (long address in dataAddress) {
                if (builder.Length > 0) {
                    builder.Append(".");
                }
                builder.Append(address);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Inverse of ConvertDataAddressToString. "12.x.7" gives [12, 7] by default, but an empty
        /// result when emptyIfInvalid is true. Empty segments such as the middle of "12..7" also
        /// fail to parse and follow the same rule.
        /// </summary>
        public static IEnumerable<long> ConvertStringToDataAddress(string attributeList, bool emptyIfInvalid = false) {
            var dataAddress = new List<long>();
            // Null, empty and whitespace-only input all give an empty sequence, whatever
            // emptyIfInvalid is set to.
            if (string.IsNullOrWhiteSpace(attributeList)) {
                return Enumerable.Empty<long>();
            }

            foreach (string part in attributeList.Split(new[] { '.' })) {
                long address;
                if (long.TryParse(part, out address)) {
                    dataAddress.Add(address);
                } else if (emptyIfInvalid) {
                    // A single unparsable segment discards everything parsed so far.
                    return Enumerable.Empty<long>();
                }
            }
            return dataAddress;
        }

        /// <summary>
        /// Follows InnerException only, so an AggregateException holding several errors reports
        /// just its first inner one. The loop stops at the first non-aggregate exception or at an
        /// aggregate with no inner exception. The argument must not be null.
        /// </summary>
        public static Exception GetFirstNonAggregateException(Exception e) {
            while (e.InnerException != null && e is AggregateException) {
                e = e.InnerException;
            }
            return e;
        }

        /// <summary>
        /// Returns true only when a non-blank code was found. A ServiceException's code wins over
        /// the MeldanixException check.
        /// </summary>
        public static bool TryGetErrorCodeForServiceException(Exception e, out string errorCode) {
            // Unwrapping first lets an AggregateException from a faulted task report the error
            // code of the exception it wraps.
            e = GetFirstNonAggregateException(e);
            errorCode = string.Empty;

            var serviceException = e as ServiceException;
            if (serviceException != null) {
                errorCode = serviceException.Error.ErrorCode;
            } else {
                var meldanixException = e as MeldanixException;
                if (meldanixException != null) {
                    errorCode = meldanixException.ErrorCode;
                }
            }

            return !string.IsNullOrWhiteSpace(errorCode);
        }

        /// <summary>
        /// Always assigns message: the service error text, the MeldanixException message, or the
        /// plain exception message, in that order of preference. Returns true only for the codes
        /// listed in the switch. Example: a ServiceException with "DOMAIN_NOT_FOUND" gets the
        /// localized domain-not-found string and returns true. A plain InvalidOperationException
        /// leaves the code empty, hits default, and returns false while message keeps its own
        /// Message text.
        /// </summary>
        public static bool TryGetMessageForServiceException(Exception e, out string message) {
            var isKnownError = true;
            // Unwrapped the same way as in TryGetErrorCodeForServiceException, so both methods see
            // the same exception.
            e = GetFirstNonAggregateException(e);
            var errorCode = string.Empty;

            var serviceException = e as ServiceException;
            if (serviceException != null) {
                errorCode = serviceException.Error.ErrorCode;
                message = serviceException.Error.Message;
            } else {
                var meldanixException = e as MeldanixException;
                if (meldanixException != null) {
                    errorCode = meldanixException.ErrorCode;
                    message = meldanixException.Message;
                } else {
                    message = e.Message;
                }
            }

            // The string switch compares codes ordinally and case-sensitively. A code differing
            // only in case falls to default and returns false.
            switch (errorCode) {
                case "SESSION_AUTHENTICATION_FAILED":
                    message = Strings.GetString("STR_OS_CONNECT_FAILED_AUTH_FAILED");
                    break;
                case "DATABASEVERSION_NOTSUPPORTED":
                    message = Strings.GetString("STR_OS_CONNECT_FAILED_DBSCHEMAVER_NOTSUPPORTED");
                    break;
                case "CRYPTOCONFIGSETTING_NOTSUPPORTED":
                    message = Strings.GetString("STR_RC_INVALID_CRYPTOGRAPHY_SETTINGS_LOGON");
                    break;
                case "SESSION_USER_ACCOUNT_LOCKED":
                    message = Strings.GetString("STR_OS_CONNECT_FAILED_USERLOCKED_BADPWDCOUNT");
                    break;
                case "SESSION_SYSTEM_LOCKEDOUT":
                    message = Strings.GetString("STR_OS_SYSTEM_CURRENTLY_LOCKED_OUT");
                    break;
                case "DOMAIN_NOT_FOUND":
                    message = Strings.GetString("STR_OS_CONNECT_FAILED_DOMAIN_NOT_FOUND");
                    break;
                case "NO_LICENSE_FOR_REPOSITORY":
                    message = Strings.GetString("STR_OS_DATABASE_HAS_NO_REPLICENSES");
                    break;
                case "INVALID_SESSIONID":
                    message = Strings.GetString("STR_RC_NO_CONFIG_PRIV");
                    break;
                case "CONFIG_MIGRATION_LOCKOUT":
                    message = Strings.GetString("STR_RC_DB_CONFIGMIG_LOCKED");
                    break;
                // These codes count as known (the method returns true), but the message text from
                // the exception is passed through unchanged.
                case "INVALID_EXPORT_PACKAGE":
                case "EXPORT_PACKAGE_FAILED_VERIFICATION":
                case "FAILED_TO_OBTAIN_IMPORT_LOCK":
                case "GENERAL_IMPORT_FAILURE":
                case "UNSUPPORTED_MODELER_CLIENT_VERSION":
                case "WORKVIEW_DBSCHEMA_REQUIRES_UPGRADE":
                case "WORKVIEW_DBSCHEMA_MISSING":
                case "PASSWORD_ACCOUNTLOCKED":
                    //keep the message from the service
                    break;
                // Unknown codes, including the empty code from a non-service exception, still
                // leave a usable message in the out parameter.
                default:
                    isKnownError = false;
                    break;
            }

            return isKnownError;
        }

        /// <summary>
        /// Each dictionary entry becomes one Element with "ID" set to the key and "IDList" set to a
        /// nested list from ConvertToIdElementList. Entries appear in dictionary enumeration order.
        /// ConvertElementListToId2HashSetIdMap reverses this.
        /// </summary>
        public static ElementList ConvertId2HashSetIdMapToElementList(Dictionary<long, HashSet<long>> map) {
            var elementList = new ElementList("Info");
            foreach (KeyValuePair<long, HashSet<long>> pair in map) {
                var element = new Element();
                element["ID"] = pair.Key;
                element["IDList"] = ConvertToIdElementList(pair.Value);
                elementList.Add(element);
            }
            return elementList;
        }

        /// <summary>
        /// Reads lists written by ConvertId2HashSetIdMapToElementList. A missing "IDList" or a
        /// value that is not an ElementList makes the cast throw.
        /// </summary>
        public static Dictionary<long, HashSet<long>> ConvertElementListToId2HashSetIdMap(ElementList elementList) {
            var map = new Dictionary<long, HashSet<long>>();
            foreach (Element element in elementList) {
                // Convert.ToInt64 accepts any convertible numeric value or numeric string stored
                // under "ID".
                long id = Convert.ToInt64(element["ID"]);
                IEnumerable<long> idList = ConvertFromIdElementList((ElementList)element["IDList"]);
                // If two elements carry the same ID, the later one replaces the earlier set rather
                // than merging with it. Duplicate IDs inside one list collapse in the HashSet.
                map[id] = new HashSet<long>(idList);
            }
            return map;
        }

        /// <summary>
        /// Same Element layout as ConvertId2HashSetIdMapToElementList, but the ID lists are
        /// enumerables rather than sets. Their contents are written in enumeration order, and
        /// duplicates are kept.
        /// </summary>
        public static ElementList ConvertId2IdMapToElementList(Dictionary<long, IEnumerable<long>> map) {
            var elementList = new ElementList("Info");
            foreach (KeyValuePair<long, IEnumerable<long>> pair in map) {
                var element = new Element();
                element["ID"] = pair.Key;
                element["IDList"] = ConvertToIdElementList(pair.Value);
                elementList.Add(element);
            }
            return elementList;
        }

        /// <summary>
        /// Duplicate keys in the element list are resolved with the last one winning.
        /// </summary>
        public static Dictionary<long, IEnumerable<long>> ConvertElementListToId2IdMap(ElementList elementList) {
            var map = new Dictionary<long, IEnumerable<long>>();
            foreach (Element element in elementList) {
                long id = Convert.ToInt64(element["ID"]);
                IEnumerable<long> idList = ConvertFromIdElementList((ElementList)element["IDList"]);
                // The stored value is the deferred iterator from ConvertFromIdElementList, not a
                // copy. Each enumeration walks the nested element list again, so later changes to
                // that list show through, and conversion errors surface only when the value is
                // read.
                map[id] = idList;
            }
            return map;
        }

        /// <summary>
        /// Unlike the map forms, this keeps the order and any repeated IDs of the input. The
        /// Element layout is the same, so either reader accepts the output, although map readers
        /// collapse repeated IDs.
        /// </summary>
        public static ElementList ConvertId2IdListToElementList(IEnumerable<Tuple<long, IEnumerable<long>>> list) {
            var elementList = new ElementList("Info");
            foreach (Tuple<long, IEnumerable<long>> entry in list) {
                var element = new Element();
                element["ID"] = entry.Item1;
                element["IDList"] = ConvertToIdElementList(entry.Item2);
                elementList.Add(element);
            }
            return elementList;
        }

        /// <summary>
        /// An iterator: nothing is read until the caller enumerates, and each enumeration re-reads
        /// the element list.
        /// </summary>
        public static IEnumerable<Tuple<long, IEnumerable<long>>> ConvertElementListToId2IdList(ElementList elementList) {
            foreach (Element element in elementList) {
                long id = Convert.ToInt64(element["ID"]);
                IEnumerable<long> idList = ConvertFromIdElementList((ElementList)element["IDList"]);
                yield return new Tuple<long, IEnumerable<long>>(id, idList);
            }
        }

        /// <summary>
        /// Builds the inner list used under "IDList". Each ID becomes an Element with a single "ID"
        /// value, in input order.
        /// </summary>
        public static ElementList ConvertToIdElementList(IEnumerable<long> idList) {
            var elementList = new ElementList("ID");
            foreach (long id in idList) {
                var element = new Element();
                element["ID"] = id;
                elementList.AddFast(element);
            }
            return elementList;
        }

        /// <summary>
        /// Deferred as well. A value under "ID" that Convert.ToInt64 cannot handle throws when that
        /// element is reached, not when this method is called.
        /// </summary>
        public static IEnumerable<long> ConvertFromIdElementList(ElementList elementList) {
            foreach (Element element in elementList) {
                yield return Convert.ToInt64(element["ID"]);
            }
        }

        /// <summary>
        /// Casting eventSource to RepositoryItem throws InvalidCastException if it is not one. The
        /// in-memory rmunityscript of the matching script type, if loaded, gets its status changed
        /// first, so the item's data shows the new state at once. The repository command then
        /// carries the change; the local edit happens before and independently of how that command
        /// ends.
        /// </summary>
        public static Task SetWVEventSourceScriptHookActiveStatusAsync(Meldanix.Configuration.Repository.Items.Interfaces.ISupportWorkViewEvents eventSource, Meldanix.WorkView.UnityScriptType scriptType, bool setActive,System.Threading.CancellationToken cancellation) {
            var item = (RepositoryItem)eventSource;

            //try to get the existing
            var existingScript = item.RepositoryItemData.GetDataObjects<rmunityscript>(string.Empty).FirstOrDefault(o => o.scripttype == ((long)scriptType));
            // When no script of that type is loaded, only the command runs and nothing local
            // changes.
            if (existingScript != null) {
                existingScript.status = (long)(setActive ? UnityScriptStatus.Active : UnityScriptStatus.Inactive);
            }

            return item.Repository.ExecuteCommandAsync(new SetUnityScriptEventActiveStatusCommand(item, scriptType, setActive),cancellation);
        }

        /// <summary>
        /// Same cast requirement as SetWVEventSourceScriptHookActiveStatusAsync. Unlike that
        /// method, no local data object is touched before the command is queued.
        /// </summary>
        public static Task DeleteUnityScriptEventHook(Meldanix.Configuration.Repository.Items.Interfaces.ISupportWorkViewEvents eventSource, Meldanix.WorkView.UnityScriptType scriptType,System.Threading.CancellationToken cancellation) {
            var item = (RepositoryItem)eventSource;
            return item.Repository.ExecuteCommandAsync(new DeleteUnityScriptEvent(item, scriptType),cancellation);
        }
        /// <summary>
        /// Collects attribute IDs named inside "&lt;&lt;...&gt;&gt;" notification tokens. Each
        /// dotted part is looked up by exact, case-sensitive name among cls.Attributes only.
        /// Unknown parts are skipped and repeated names add the ID again. Example:
        /// "&lt;&lt;Customer.Name&gt;&gt;" with a class that has "Name" but not "Customer" yields
        /// just Name's ID. A null class gives an empty list.
        /// </summary>
        public static IEnumerable<ItemID> GetAttributeIdsFromNotificationTokensInString(string text,WVClass cls) {
            var attributeIds = new List<ItemID>();

            if (string.IsNullOrWhiteSpace(text))
            {
                return attributeIds;
            }

            if (cls != null) {
                // Only tokens meeting the regex's minimum length are considered, so "<<ab>>" is
                // never examined.
                foreach (Match match in _attribWVNotificationRegex.Matches(text)) {
                    //remove braces
                    string val = match.Value.Replace("<<", String.Empty);
                    val = val.Replace(">>", String.Empty);

                    //split by dot so we can find the attrib names
                    var parts = val.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < parts.Length; i++) {
                        string part = parts[i];
                        // string.Equals(string) is ordinal, so "name" does not match an attribute
                        // called "Name".
                        var attrib = cls.Attributes.FirstOrDefault(x => x.Name.Equals(part));
                        if (attrib != null) {
                            attributeIds.Add(attrib.ID);
                        }
                    }
                }
            }

            return attributeIds;
        }

        /// <summary>
        /// Returns the ID of every filter whose name equals the text of a "&lt;&lt;@~name&gt;&gt;"
        /// token, compared ordinally. Several filters with the same name all get added, and a token
        /// repeated in the text adds them again. Blank text returns an empty list without loading
        /// filters.
        /// </summary>
        public static async Task<IEnumerable<ItemID>> GetFilterIdsFromNotificationTokensInStringAsync(string text, Repository repository) {
            var filterIds = new List<ItemID>();

            if (string.IsNullOrWhiteSpace(text)) {
                return filterIds;
            }

            // The regex admits only word characters and whitespace in the name, so stripping "@"
            // and "~" removes only the token markers.
            foreach (Match match in _filterWVNotificationRegex.Matches(text)) {
                var val = match.Value.Replace("<<", String.Empty);
                val = val.Replace("@", String.Empty);
                val = val.Replace("~", String.Empty);
                val = val.Replace(">>", String.Empty);

                // The filter list is fetched again for every match, so each token costs a full
                // filter load.
                var filters = await WVFilter.GetFiltersAsync(repository);
                foreach (WVFilter filter in filters) {
                    if ((await filter.GetNameAsync()).Equals(val)) {
                        filterIds.Add(filter.ID);
                    }
                }
            }

            return filterIds;
        }

        /// <summary>
        /// Returns one address array per "%A" token, in text order. "%A5" gives [5], "%A(1.3)"
        /// gives [1, 3], and "%A(12)" gives [12]. These numbers are not checked against any class
        /// here.
        /// </summary>
        public static List<long[]> GetAttributeIdsFromTokensInString(string text) {
            var attributeIds = new List<long[]>();

            if (string.IsNullOrWhiteSpace(text)) {
                return attributeIds;
            }

            //loop through all of the attribs that are encoded with the super based %A
            // don't do an attrib tag regex here, allow these to end up as the id 0, which the user can
            //  fix later.  This case is for when these are not yet mapped, not an error.
            foreach (Match match in _attribWVTokenRegex.Matches(text)) {
                //remove %A and (
                string val = match.Value.Replace("%A", String.Empty).Replace("(", String.Empty).Replace(")", String.Empty);

                //parse the data addresses
                var values = new List<long>();
                // The regex guarantees digit-only segments, so after removing "%A" and the
                // parentheses the split yields just the address parts.
                foreach (string parsedValue in val.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)) {
                    long addressVal;
                    // A parse can fail here only when a segment overflows long. Parsing then stops
                    // and the array keeps the segments before it, which may be none.
                    if (!long.TryParse(parsedValue, out addressVal)) {
                        break;
                    }
                    values.Add(addressVal);
                }

                // An empty array is still added for a token whose first segment overflows, so the
                // result count matches the token count.
                attributeIds.Add(values.ToArray());
            }

            return attributeIds;
        }

        /// <summary>
        /// Numeric tokens such as "%S[3]" become a WVSequence ItemID directly, without checking
        /// that the sequence exists. Name tokens such as "%S[Orders]" are resolved with
        /// WVSequence.FromNameAsync and dropped if no sequence has that name.
        /// </summary>
        public static async Task<IEnumerable<ItemID>> GetSequenceIdsFromTokensInStringAsync(Repository repository, string text, CancellationToken cancellation) {
            var sequenceIds = new List<ItemID>();

            if (string.IsNullOrWhiteSpace(text)) {
                return sequenceIds;
            }

            foreach (Match match in _sequenceWVTokenRegex.Matches(text)) {
                string value = match.Value;
                value = value.Replace("%S", string.Empty);
                value = value.Replace("[", string.Empty);
                value = value.Replace("]", string.Empty);
                // All-digit contents are always treated as an ID, which is why a sequence name
                // made only of digits cannot be referenced by name.
                if (long.TryParse(value, out long id)) {
                    sequenceIds.Add(new ItemID(RepositoryItemType.WVSequence, id));
                } else {
                    WVSequence sequence = await WVSequence.FromNameAsync(repository, value, cancellation);
                    if (sequence != null) {
                        sequenceIds.Add(sequence.ID);
                    }
                }
            }

            return sequenceIds;
        }

        /// <summary>
        /// Blank or non-numeric text returns false with ItemID.None. "0" returns true with
        /// ItemID.None, and "42" returns true with a new ItemID of the given type and 42. Parsing
        /// uses long.TryParse defaults, so surrounding whitespace and a leading sign are accepted,
        /// and "-5" yields an ID of -5.
        /// </summary>
        public static bool TryGetPropertyAsItemID(RepositoryItemType repositoryItemType,string propertyValue, out ItemID id)
        {
            id = ItemID.None;

            if (string.IsNullOrWhiteSpace(propertyValue)) {
                return false;
            }

            if (!long.TryParse(propertyValue, out long dbId))
            {
                return false;
            }

            // Zero is accepted as a valid "no item" value, which is how callers tell an explicit
            // empty reference from unparsable text.
            if (dbId == 0)
            {
                id = ItemID.None;
                return true;
            }

            id = new ItemID(repositoryItemType, dbId);
            return true;
        }


        #region vvv clr on zero code vvv
        /// <summary>
        /// Same lookup as GetWFContentTypeAsyncDoNotConvertLegacyAsync, except that a Legacy result
        /// is reported as Content. Only the returned value changes; whatever the inner method
        /// already saved is left as it was.
        /// </summary>
        public static async Task<WorkItemType> GetWFContentTypeAsync(Meldanix.Configuration.Repository.Items.RepositoryItem item,Func<long> fnGetFlags,Func<WorkItemType> fnGetWFContentTypeColumn,Func<WorkItemType,Task> fnSetWFContentTypeColumn,long hasContentTypeSetFlag) {
            var results = await GetWFContentTypeAsyncDoNotConvertLegacyAsync(item,fnGetFlags,fnGetWFContentTypeColumn,fnSetWFContentTypeColumn,hasContentTypeSetFlag);
            // Any other value, including Unknown, passes through unchanged.
            if (results == WorkItemType.Legacy) {
                return WorkItemType.Content;
            }
            return results;
        }

        /// <summary>
        /// When the flag bit from fnGetFlags is set, the stored column is returned and no scope
        /// lookup happens. Otherwise the item must implement IScopedUnder (the cast throws if not),
        /// and the content type is read from whatever it is scoped under. Only a concrete result is
        /// written back through fnSetWFContentTypeColumn: not Unknown, All or zero, and only when a
        /// setter was supplied.
        /// </summary>
        public static async Task<WorkItemType> GetWFContentTypeAsyncDoNotConvertLegacyAsync(Meldanix.Configuration.Repository.Items.RepositoryItem item,Func<long> fnGetFlags,Func<WorkItemType> fnGetWFContentTypeColumn,Func<WorkItemType,Task> fnSetWFContentTypeColumn,long hasContentTypeSetFlag) {
            //the ct for this task was already determined, save off the property and return it
            if (FlagUtility.IsFlagSet(fnGetFlags(),hasContentTypeSetFlag)) {
                // Returns the stored column as is, so a stored Legacy value reaches
                // GetWFContentTypeAsync and is converted there.
                return fnGetWFContentTypeColumn();
            }

            // Stays Unknown when nothing is scoped above the item or when the parent is none of
            // the four handled types.
            var contentType = WorkItemType.Unknown;
            //get the content type from the parent up the chain
            var scopedUnder = await (((IScopedUnder)item).GetScopedUnderAsync(CancellationToken.None));
            // The scope lookup uses CancellationToken.None, so this step cannot be cancelled by
            // the caller.
            if (scopedUnder != null) {
                switch (scopedUnder.RepositoryItemType) {
                    case RepositoryItemType.WFLifeCycle:
                        contentType = (WorkItemType)((WFLifeCycle)scopedUnder).dataObject.wfcontenttype;
                        break;
                    case RepositoryItemType.WFTaskList:
                        contentType = (WorkItemType)((WFTaskList)scopedUnder).dataObject.wfcontenttype;
                        break;
                    case RepositoryItemType.WFEvent:
                        contentType = (WorkItemType)((WFEvent)scopedUnder).dataObject.wfcontenttype;
                        break;
                    case RepositoryItemType.WFApiTask:
                        //api task
                        contentType = (WorkItemType)((WFApiTask)scopedUnder).dataObject.wfcontentype;
                        break;
                }
            }

            //save to the content type setting
            if ((contentType != WorkItemType.Unknown) && (contentType != WorkItemType.All) && (contentType != 0) && (fnSetWFContentTypeColumn != null)) {
                // Whether the has-content-type flag gets set is left to the supplied setter; this
                // method only calls it.
                await fnSetWFContentTypeColumn(contentType);
            }
            
            return contentType;
        }
        #endregion

        #region DataType Conversions

        /// <summary>
        /// Converts a stored value to display form according to the attribute's data type. Returns
        /// false with a null result when parsing fails or the type is not handled. There is no
        /// blank-input shortcut here, so an empty numeric or date value returns false. Memo and
        /// Keyword call Trim directly and need a non-null string.
        /// </summary>
        public static bool TryGetLocalizedFromNormalized(WVAttribute attribute, string normalizedString,out string localizedString) {
            long lngValue;
            double dblValue;
            decimal decValue;
            localizedString = null;

            // Types not listed in the switch fall out of it and return false.
            switch (attribute.DataType) {
                // INTEGER & LOOKUP
                case AttributeType.Integer:
                // Integer and Lookup share one path: a whole number, optionally with group
                // separators and a sign on either side.
                case AttributeType.Lookup: {
                        // Parses with CurrentUICulture and formats with CurrentCulture, with no
                        // group separators. Under en-US, "1,234" becomes "1234".
                        if (long.TryParse(normalizedString,
                            NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowThousands,
                            CultureInfo.CurrentUICulture,
                            out lngValue)) {
                            localizedString = lngValue.ToString(CultureInfo.CurrentCulture);
                            return true;
                        }
                        break;
                    }

                //CURRENCY
                case AttributeType.Currency: {
                        // Reads an invariant decimal and renders it with the UI culture's currency
                        // pattern. Under en-US, "1234.5" becomes "$1,234.50".
                        if (decimal.TryParse(normalizedString,
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture,
                            out decValue)) {
                            localizedString = decValue.ToString("c", CultureInfo.CurrentUICulture.NumberFormat);
                            return true;
                        }
                        break;
                    }

                //FLOAT
                case AttributeType.Float: {
                        // The output precision comes from formatAndLocalizeFloatingPointPrecision,
                        // based on the attribute's precision settings.
                        if (double.TryParse(normalizedString,
                            NumberStyles.Float,
                            CultureInfo.CurrentUICulture,
                            out dblValue)) {
                            localizedString = formatAndLocalizeFloatingPointPrecision(dblValue,attribute);
                            return true;
                        }
                        break;
                    }

                //NUMERIC
                case AttributeType.Numeric: {
                        // Uses the current culture's default parse, then pads or rounds to
                        // DataLength decimals. With DataLength 2 under en-US, "3.14159" becomes
                        // "3.14" and "3" becomes "3.00".
                        if (decimal.TryParse(normalizedString, out decValue)) {
                            localizedString = decValue.ToString("F" + attribute.DataLength.ToString(),CultureInfo.CurrentUICulture.NumberFormat);
                            return true;
                        }
                        break;
                    }

                //DATETIME
                case AttributeType.DateTime: {
                        // The pattern comes from the invariant-culture format for DateTime, and
                        // the parse must match it exactly. The provider passed is
                        // CurrentUICulture, which supplies symbols such as separators and AM/PM
                        // designators.
                        var format = DateTimeFormatUtility.GetDateFormatStringForTheInvariantCulture(DateTimeFormat.DateTime);
                        DateTime dtVal;
                        // On success, the value is rewritten with the localized pattern from
                        // LocalizedDateTimeFormat under CurrentCulture. Date follows the same two
                        // steps with the date-only formats.
                        if (DateTime.TryParseExact(normalizedString,format,CultureInfo.CurrentUICulture,DateTimeStyles.None,out dtVal)) {
                            var localizedFormat = DateTimeFormatUtility.GetDateFormatString(LocalizedDateTimeFormat);
                            localizedString = dtVal.ToString(localizedFormat,CultureInfo.CurrentCulture);
                            return true;
                        }
                        break;
                    }
                //DATE
                case AttributeType.Date:
                    {
                        var format = DateTimeFormatUtility.GetDateFormatStringForTheInvariantCulture(DateTimeFormat.Date);
                        DateTime dtVal;
                        if (DateTime.TryParseExact(normalizedString,format,CultureInfo.CurrentUICulture,DateTimeStyles.None,out dtVal)) {
                            var localizedFormat = DateTimeFormatUtility.GetDateFormatString(LocalizedDateFormat);
                            localizedString = dtVal.ToString(localizedFormat,CultureInfo.CurrentCulture);
                            return true;
                        }
                        break;
                    }
                //MEMO
                case AttributeType.Memo: {
                        //make sure there are no leading and trailing whitespaces.
                        localizedString = normalizedString.Trim();
                        // Memo and Keyword never fail, whatever the text; only surrounding
                        // whitespace is removed.
                        return true;
                    }
                //KEYWORD
                case AttributeType.Keyword: {
                        localizedString = normalizedString.Trim();
                        return true;
                    }
            } //end switch

            // Reached after a failed parse or for an unhandled data type; localizedString is still
            // null.
            return false;
        } //end method GetLocalizedFromNormalized


        /// <summary>
        /// Converts user input back to the stored form, mirroring TryGetLocalizedFromNormalized
        /// with the cultures swapped for most types. Returns false with a null result when parsing
        /// fails or the type is not handled.
        /// </summary>
        public static bool TryGetNormalizedFromLocalized(WVAttribute attribute,string localizedString,out string normalizedString) {
            long lngValue;
            double dblValue;
            decimal decValue;
            normalizedString = null;

            //if the given values are empty just return emptystring
            if (string.IsNullOrWhiteSpace(localizedString)) {
                // The blank check runs before the type switch, so empty input succeeds for every
                // data type, including types the switch does not handle.
                normalizedString = string.Empty;
                return true;
            }

            // Unlisted types return false for non-blank input.
            switch (attribute.DataType) {
                // INTEGER & LOOKUP
                case AttributeType.Integer:
                case AttributeType.Lookup: {
                        // Read with UI-culture rules, written invariantly with no group
                        // separators. Under en-US, " -1,234 " becomes "-1234".
                        if (long.TryParse(localizedString,
                            NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowThousands,
                            CultureInfo.CurrentUICulture,
                            out lngValue)) {
                            normalizedString = lngValue.ToString(CultureInfo.InvariantCulture);
                            return true;
                        }
                        break;
                    }
                    //CURRENCY
                case AttributeType.Currency: {
                        // Currency symbols and grouping follow the UI culture, and the result
                        // always has two decimals. Under en-US, "$1,234.5" becomes "1234.50", and
                        // "12.345" becomes "12.35" because F2 rounds.
                        if (decimal.TryParse(localizedString,
                            NumberStyles.Currency,
                            CultureInfo.CurrentUICulture.NumberFormat,
                            out decValue)) {
                            normalizedString = decValue.ToString("F2", CultureInfo.InvariantCulture);
                            return true;
                        }
                        break;
                    }

                    //FLOAT
                case AttributeType.Float: {
                        // Input is read invariantly, and "G" writes the shortest form that
                        // round-trips the double, so "2.50" becomes "2.5".
                        if (double.TryParse(localizedString,
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture,
                            out dblValue)) {
                            normalizedString = dblValue.ToString("G",CultureInfo.InvariantCulture);
                            return true;
                        }
                        break;
                    }

                    //NUMERIC
                case AttributeType.Numeric: {
                        // DataLength is not used in this direction. Plain "F" uses the invariant
                        // culture's two default decimal digits, so "3.14159" becomes "3.14".
                        if (decimal.TryParse(localizedString,
                            NumberStyles.Float,
                            CultureInfo.InvariantCulture,
                            out decValue)) {
                            // Rounding to two places here means values with more decimals lose
                            // precision when stored.
                            normalizedString = decValue.ToString("F",CultureInfo.InvariantCulture);
                            return true;
                        }
                        break;
                    }
                    //DATETIME
                case AttributeType.DateTime: {
                        // This is the reverse of the DateTime branch in
                        // TryGetLocalizedFromNormalized: parse exactly with the localized pattern,
                        // then write with the invariant pattern. The invariant provider is used on
                        // both sides here.
                        var format = DateTimeFormatUtility.GetDateFormatString(LocalizedDateTimeFormat);
                        DateTime dtVal;
                        // An input that does not match the localized pattern exactly, including
                        // extra or missing parts, returns false.
                        if (DateTime.TryParseExact(localizedString,format,CultureInfo.InvariantCulture,DateTimeStyles.None,out dtVal)) {
                            var normalizedFormat = DateTimeFormatUtility.GetDateFormatStringForTheInvariantCulture(DateTimeFormat.DateTime);
                            normalizedString = dtVal.ToString(normalizedFormat,CultureInfo.InvariantCulture);
                            return true;
                        }
                        break;
                    }
                    //DATE
                case AttributeType.Date: {

                        var format = DateTimeFormatUtility.GetDateFormatString(LocalizedDateFormat);
                        DateTime dtVal;
                        if (DateTime.TryParseExact(localizedString,format,CultureInfo.InvariantCulture,DateTimeStyles.None,out dtVal)) {
                            var normalizedFormat = DateTimeFormatUtility.GetDateFormatStringForTheInvariantCulture(DateTimeFormat.Date);
                            normalizedString = dtVal.ToString(normalizedFormat,CultureInfo.InvariantCulture);
                            return true;
                        }
                        break;
                    }
                    //MEMO
                case AttributeType.Memo: {
                        //make sure there are no trailing whitespaces
                        normalizedString = localizedString.Trim();
                        return true;
                    }
                    //KEYWORD
                case AttributeType.Keyword: {
                        normalizedString = localizedString.Trim();
                        return true;
                    }
            } //end switch

            // Only failed parses and unhandled types reach this point, since blank input already
            // returned true.
            return false;
        }

        //display the float with the correct required precision
        private static string formatAndLocalizeFloatingPointPrecision(double num,WVAttribute attribute) {
            // Plain "F" uses CurrentCulture's default decimal digits, for example 2 under en-US.
            var format = "F";
            // The attribute's precision applies only when SpecifyPrecision is on and DataLength
            // lies inside the allowed float precision range, inclusive at both ends.
            var isWVPrecision = attribute.SpecifyPrecision && attribute.DataLength >= attribute.MinimumFloatPrecision && attribute.DataLength <= attribute.MaximumFloatPrecision;
            // The fixed precision is used only if it loses no digits. With DataLength 4, 1.5 has
            // one decimal, so it gives "1.5000". The value 1.123456 has six decimals, so it falls
            // back to plain "F" and shows "1.12" under en-US.
            if (isWVPrecision && getNumPrecision(num) <= attribute.DataLength) {
                format = format + attribute.DataLength.ToString();
            }
            return num.ToString(format,CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Counts the digits after '.' in the value's general-format text, ignoring trailing zeros.
        /// For example, 1.250 gives "1.25", so 2, and 3.0 gives "3", so 0. Only '.' is searched for
        /// as the separator.
        /// </summary>
        private static int getNumPrecision(double num) {
            // "G" without a provider formats with the current culture.
            var str = num.ToString("G");
            if (str.IndexOf('.') >= 0) {
                var strArray = str.Split(new[] { '.' });
                if (strArray.Length > 1) {
                    // Trailing zeros are trimmed so they do not count as required precision.
                    return strArray[1].TrimEnd('0').Length;
                }
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Rounds each value to two decimals (Math.Round's default to-even midpoint rule), then
        /// compares exactly. Values 1.234 and 1.226 both become 1.23 and compare equal. Values
        /// 1.234 and 1.236 become 1.23 and 1.24 and compare unequal, although they are only 0.002
        /// apart.
        /// </summary>
        public static bool IsEqualToTwoDecimalPlaces(double value1,double value2) {
            var v1 = Math.Round(value1, 2);
            var v2 = Math.Round(value2, 2);
            return v1 == v2;
        }

        /// <summary>
        /// The state is read once, so both bounds are tested against the same value.
        /// </summary>
        public static bool IsRepositoryClosingOrClosed(IRepository repository) {
            var state = repository.State;
            return state >= FirstClosingOrClosedState && state <= LastClosingOrClosedState;
        }

        /// <summary>
        /// Candidate 0 is startingName unchanged; candidates 1 to 10000 add "(n)", trimming the
        /// base to fit maxNameLength. The first name with no existing item of itemType is returned.
        /// Example: with "Report" and "Report(1)" taken, "Report(2)" comes back. Each candidate
        /// costs one repository lookup, and after 10001 misses an exception is thrown.
        /// </summary>
        public static async Task<string> CreateUniqueNameAsync(Repository repository, RepositoryItemType itemType,int maxNameLength,string startingName, CancellationToken cancellation = default) {
           
            int attempt = 0;
            // The bound is inclusive, so 10001 candidates are checked in total.
            while (attempt <= 10000) {
                
                string newName;

                //first try the name without any mods
                if (attempt == 0) {
                    //this may be too big, the db will truncate
                    newName = startingName;
                } else {
                    // Returns null if "(n)" alone is longer than maxNameLength.
                    newName = AppendNumberInBracketsToString(startingName, maxNameLength, attempt);
                }

                //test to see if there
                var item = await repository.TryGetFirstItemAsync<RepositoryItem>(newName, itemType, cancellation);
                // Only the absence of a same-named item of this type counts; other item types may
                // share the name.
                if (item == null) {
                    return newName;
                }
                attempt++;
            }

            // Thrown only after every candidate up to 10000 is taken.
            throw new Exception(String.Format("Failed to generate a unique name for {0}, with starting name: {1}", itemType, startingName));
        }

        /// <summary>
        /// Same numbering scheme as the unscoped overload, but the lookup includes scopedToItem. A
        /// name is therefore free when no item of that type is found under that scope, even if one
        /// exists elsewhere.
        /// </summary>
        public static async Task<string> CreateUniqueNameAsync(Repository repository, RepositoryItemType itemType, ItemID scopedToItem, int maxNameLength, string startingName, CancellationToken cancellation = default) {

            int attempt = 0;
            while (attempt <= 10000) {

                string newName;

                //first try the name without any mods
                if (attempt == 0) {
                    //this may be too big, the db will truncate
                    newName = startingName;
                }
                else {
                    newName = AppendNumberInBracketsToString(startingName, maxNameLength, attempt);
                }

                //test to see if there
                var item = await repository.TryGetFirstItemAsync<RepositoryItem>(newName, itemType, scopedToItem, cancellation);
                // Returned as soon as the scoped lookup finds nothing.
                if (item == null) {
                    return newName;
                }
                attempt++;
            }

            throw new Exception(String.Format("Failed to generate a unique name for {0}, with starting name: {1}", itemType, startingName));
        }
        /// <summary>
        /// Uniqueness is decided by the caller's callback instead of a repository lookup. The loop
        /// stops at the first candidate for which fnIsNameUnique returns false. Candidates 0 to 100
        /// are tried, and an empty string comes back instead of an exception when all of them fail.
        /// </summary>
        public static async Task<string> CreateUniqueNameAsync(int maxNameLength,string startingName,Func<string,Task<bool>> fnIsNameUnique, CancellationToken cancellation = default) {
            var attempt = 0;
            // Inclusive bound: 101 candidates, far fewer than the repository overloads.
            while (attempt <= 100) {

                string newName;

                //first try the name without any mods
                if (attempt == 0) {
                    //this may be too big, the db will truncate
                    newName = startingName;
                }
                else {
                    newName = AppendNumberInBracketsToString(startingName, maxNameLength, attempt);
                }

                //test to see if there
                if (!await fnIsNameUnique(newName)) {
                    // The returned name is the first one for which the callback returned false.
                    return newName;
                }
                attempt++;
            }
            // Callers must treat an empty string as no name found.
            return string.Empty;
        }

        /// <summary>
        /// Appends "(number)" and trims the base so the whole result fits in maxLength. "Quarterly"
        /// with maxLength 10 and number 3 leaves room for 7 characters, giving "Quarter(3)". "Tax"
        /// gives "Tax(3)". Returns null when the bracket alone exceeds maxLength, for example
        /// maxLength 2.
        /// </summary>
        public static string AppendNumberInBracketsToString(this string baseName, int maxLength, int number) {
            var bracketed = string.Format("({0})", number);
            // When the bracket exactly equals maxLength, the room is 0 and the result is the
            // bracket alone.
            if (maxLength - bracketed.Length < 0) {
                return null;
            }

            // A base exactly as long as the room takes the Substring branch, which keeps it whole,
            // so the result is the same either way.
            if (baseName.Length < maxLength - bracketed.Length) {
                return baseName + bracketed;
            }
            // A null baseName throws at the length check above rather than here.
            return baseName.Substring(0, maxLength - bracketed.Length) + bracketed;
        }

        /// <summary>
        /// Same fitting rule as AppendNumberInBracketsToString with a caller-chosen prefix and
        /// suffix. Prefix " - ", empty suffix and number 2 turn "Name" into "Name - 2" when it
        /// fits. Returns null when prefix, number and suffix together exceed maxLength.
        /// </summary>
        public static string AppendNumberToString(string baseName, int maxLength, long number, string prefix, string suffix) {
            var bracketed = string.Format("{0}{1}{2}",prefix,number,suffix);
            if (maxLength - bracketed.Length < 0) {
                return null;
            }

            if (baseName.Length < maxLength - bracketed.Length) {
                return string.Format("{0}{1}",baseName,bracketed);
            }
            return string.Format("{0}{1}", baseName.Substring(0, maxLength - bracketed.Length), bracketed);
        }

        /// <summary>
        /// Candidate 0 is startingName; later candidates use AppendNumberToString with the given
        /// prefix and suffix. Like the other callback overload, the loop stops at the first
        /// candidate for which fnIsNameUnique returns false. When candidates 0 through attempts are
        /// all rejected, an exception is thrown.
        /// </summary>
        public static async Task<string> CreateUniqueNameAsync(int maxNameLength, string startingName, string prefix, string suffix, Func<string, Task<bool>> fnIsNameUnique,long attempts = long.MaxValue, CancellationToken cancellation = default) {
            long attempt = 0;
            // The bound is inclusive, so attempts + 1 candidates are checked.
            while (attempt <= attempts) {

                string newName;

                //first try the name without any mods
                if (attempt == 0) {
                    //this may be too big, the db will truncate
                    newName = startingName;
                }
                else {
                    // Null prefix and suffix are treated as empty, so the number is appended bare,
                    // as in "Name2".
                    newName = AppendNumberToString(startingName, maxNameLength, attempt, prefix ?? string.Empty, suffix ?? string.Empty);
                }

                //test to see if there
                if (!await fnIsNameUnique(newName).ConfigureAwait(false)) {
                    // ConfigureAwait(false) on the callback means the loop may continue off the
                    // caller's synchronization context.
                    return newName;
                }
                attempt++;
            }

            // Unlike the 100-attempt overload, running out of candidates throws rather than
            // returning an empty string.
            throw new Exception("Failed to generate a unique name for starting name: " + startingName);
        }

        /// <summary>
        /// Maps the three mobile object types to their item type and loads the item by ID. Any
        /// other ObjectType throws.
        /// </summary>
        public static async Task<RepositoryItem> GetItemForObjectTypeAsync(Repository repository, ObjectType type, long id)
        {
            // The ItemID is built from the same ID with the item type matching each case, so the
            // ID must be a database ID of that item type.
            switch (type) {
                case ObjectType.MobileApp:
                    return await WVMobileApp.FromIDAsync(repository, new ItemID(RepositoryItemType.WVMobileApp, id)).ConfigureAwait(false);
                case ObjectType.MobileComponent:
                    return await WVMobileComponent.FromIDAsync(repository, new ItemID(RepositoryItemType.WVMobileComponent, id)).ConfigureAwait(false);
                case ObjectType.MobileFloatingActionButton:
                    return await WVMobileFloatingActionButton.FromIDAsync(repository, new ItemID(RepositoryItemType.WVMobileFloatingActionButton, id)).ConfigureAwait(false);                
                default:
                    throw new Exception(string.Format("Unsupported type {0}", type));
            }
        }

        // searches up the tree of scope items for types of the requested type to return
        private static async Task<IEnumerable<T>> GetParentScopeItemsInternalAsync<T>(IScope item, bool includeItemInResults) where T : class {

            // A null item ends this branch of the recursion with an empty list.
            var parentItems = new List<T>();
            if (item == null) {
                return parentItems;
            }

            //check
            var itemAsT = item as T;
            // The starting item is included only on request; recursive calls always pass true, so
            // every scope reached higher up is included when it is a T.
            if (includeItemInResults && (itemAsT != null)) {
                parentItems.Add(itemAsT);
            }

            var scopedToItem = item as IScope;
            if (scopedToItem != null) {
                // Results come out depth-first in scoped-to order. An ancestor reachable by two
                // paths appears twice.
                var scopedTo = await scopedToItem.GetScopedToAsync(System.Threading.CancellationToken.None).ConfigureAwait(false);
                // Each scoped-to ID is loaded through the repository; an ID that does not resolve
                // gives null, which matches neither test below and is skipped.
                foreach (ItemID scopedItemId in scopedTo) {

                    // this should get this item from the cache since we have it
                    RepositoryItem scopedItem = await item.Repository.TryGetRepositoryItemAsync<RepositoryItem>(scopedItemId).ConfigureAwait(false);
                    // Skips an entry that resolves to the item itself, so a self-reference does
                    // not recurse forever.
                    if (scopedItem != item) {
                        if (scopedItem is IScope) {
                            // A scoped item that is itself a scope is added through the recursive
                            // call, when it is a T, together with its own ancestors.
                            parentItems.AddRange(await GetParentScopeItemsInternalAsync<T>((IScope)scopedItem,true).ConfigureAwait(false));
                        } else if (scopedItem is T) {
                            parentItems.Add(scopedItem as T);
                        }
                    }
                }
            }
            return parentItems;
        }

        /// <summary>
        /// Accepts an IScope directly, or an IRepositoryItemContainer whose Item is used. Null or
        /// any other object yields an empty result.
        /// </summary>
        public static Task<IEnumerable<T>> GetParentScopeItemsAsync<T>(object item, bool includeItemInResults) where T : class {
            if (item == null) {
                return Task.FromResult(Enumerable.Empty<T>());
            }

            if (item is IScope) {
                return GetParentScopeItemsInternalAsync<T>((IScope)item, includeItemInResults);
            }
            else if (item is IRepositoryItemContainer) {
                // If the container's Item is not an IScope, the cast gives null and the internal
                // method returns an empty list.
                return GetParentScopeItemsInternalAsync<T>(((IRepositoryItemContainer)item).Item as IScope, includeItemInResults);
            }

            return Task.FromResult(Enumerable.Empty<T>());
        }

        /// <summary>
        /// Remaps each segment of a dotted attribute address through the copy context. A segment
        /// becomes the copied attribute's database ID when a mapping exists and is kept otherwise.
        /// For example, with 12 mapped to 512, "12.40" becomes "512.40". Segments that are not
        /// numbers are dropped without notice.
        /// </summary>
        public static string GetUpdatedDottedAddress(string oldAddress,WVCopyContext copyContext)
        {
            if (string.IsNullOrWhiteSpace(oldAddress))
            {
                return string.Empty;
            }
            // Called without emptyIfInvalid, so bad segments vanish while the rest are kept.
            var dataAddress = ConvertStringToDataAddress(oldAddress);
            var newAddress = new List<long>();

            // Every segment is treated as a WVAttribute database ID for the lookup.
            foreach (long database in dataAddress)
            {
                var oldAttributeID = new ItemID(RepositoryItemType.WVAttribute, database);
                RepositoryItem newItem = null;
                //add the new one if he copy context was able to map it
                if (copyContext.TryGetNewItem<RepositoryItem>(oldAttributeID, out newItem))
                {
                    // The new item's DatabaseID replaces the old segment in place, so the address
                    // keeps its length and order.
                    newAddress.Add(newItem.DatabaseID);
                }
                else
                {
                    // Unmapped segments stay as they were, leaving references to attributes
                    // outside the copied set untouched.
                    newAddress.Add(database);
                }
            }

            return ConvertDataAddressToString(newAddress);
        }

        /// <summary>
        /// Returns an API task ID only for ApiTask scope; every other scope type gives ItemID.None.
        /// </summary>
        public static ItemID GetApiTaskIdFromScope(WFScopeType scopeType, long subScope) {
            if (scopeType == WFScopeType.ApiTask) {
                return new ItemID(RepositoryItemType.WFApiTask, subScope);
            }
            return ItemID.None;
        }

        /// <summary>
        /// Returns null for a null item or for any scope type other than ApiTask. An item that is
        /// itself a WFApiTask is returned directly. Otherwise the task is loaded by its ApiTaskID.
        /// </summary>
        public static async Task<WFApiTask> GetApiTaskAsync(IApiTaskScope item,CancellationToken cancellation) {
            if (item == null || item.ScopeType != WFScopeType.ApiTask) {
                return null;
            }
            var apiTaskItem = item as WFApiTask;
            // The repository lookup runs only when the item is not itself the task.
            return apiTaskItem ?? await item.Repository.TryGetRepositoryItemAsync<WFApiTask>(item.ApiTaskID, cancellation);
        }



        /// <summary>
        /// Resolves the ID with GetWFScopedUnderID, then asks the repository for it. Scope values
        /// outside the known ranges therefore request ItemID.None.
        /// </summary>
        public static async Task<RepositoryItem> GetWFScopedUnderAsync(Repository repository, long scope, long subScope, CancellationToken cancellation = default) {
            //life cycle scoping
            var itemID = GetWFScopedUnderID(scope, subScope);
            return await repository.TryGetRepositoryItemAsync<RepositoryItem>(itemID,cancellation);            
        }
        /// <summary>
        /// Maps a stored scope and sub-scope pair to the item it points at. Scope 42 gives
        /// WFLifeCycle 42, ignoring the sub-scope. Scope 0 with sub-scope 7 gives WFTaskList 7, -1
        /// gives WFEvent 7, and -2 gives WFApiTask 7. Scopes from -3 down to -999999 give
        /// ItemID.None.
        /// </summary>
        public static ItemID GetWFScopedUnderID(long scope, long subScope) {
            // The scope value itself is the life cycle ID for positive scopes and for scopes at or
            // below -1000000.
            if (scope > 0 || scope <= -1000000L) {
                return new ItemID(RepositoryItemType.WFLifeCycle, scope);
            }
            if (scope == SystemTaskScope) { //no scope - so a system task
                return new ItemID(RepositoryItemType.WFTaskList, subScope);
            }
            if (scope == SystemEventScope) { //event
                return new ItemID(RepositoryItemType.WFEvent, subScope);
            }
            if (scope == ApiTaskScope) {
                return new ItemID(RepositoryItemType.WFApiTask, subScope);
            }
            return ItemID.None;
        }


        /// <summary>
        /// Returns the value to store as the sub-scope after database IDs may have changed. For a
        /// positive scope it returns SystemTaskScope (0). For scopes 0, -1 and -2 it asks the
        /// repository for the updated ID of the matching item type. Other scope values, or a lookup
        /// that returns null, leave subScope unchanged.
        /// </summary>
        public static async Task<long> GetUpdatedDatabaseIDForWFSubScopeAsync(Repository repository,long scope,long subScope,CancellationToken cancellation = default) {
            // Only positive scopes take this early return; very negative life cycle scopes go
            // through the switch and keep their sub-scope.
            if (scope > 0) {
                return SystemTaskScope;
            }
            long? outValue = null;
            // Each case picks the item type that GetWFScopedUnderID uses for the same scope value.
            switch (scope) {
                case ApiTaskScope:
                    outValue = await repository.TryGetUpdatedDatabaseIDAsync(RepositoryItemType.WFApiTask,subScope,cancellation);
                    break;
                case SystemEventScope:
                    outValue = await repository.TryGetUpdatedDatabaseIDAsync(RepositoryItemType.WFEvent,subScope,cancellation);
                    break;
                case SystemTaskScope:
                    outValue = await repository.TryGetUpdatedDatabaseIDAsync(RepositoryItemType.WFTaskList,subScope,cancellation);
                    break;
            }

            // A null lookup result, meaning no replacement ID was found, keeps the existing
            // sub-scope.
            if (outValue == null) {
                outValue = subScope;
            }

            return outValue.Value;
        }

        #region vvv clr on zero code vvv
        /// <summary>
        /// Answers based on the item's scoped-under parent. Life cycles report IsUnity, task lists
        /// report their unity system task flag, events and API tasks are always true, and any other
        /// type is false. A null parent makes the type read throw, so the item must have one.
        /// </summary>
        public static async Task<bool> IsUnityAsync(IScopedUnder item,CancellationToken cancellation = default) {
            var scopeItem = await item.GetScopedUnderAsync(cancellation);
            // The decision depends only on the parent's type and data, not on the item passed in.
            switch (scopeItem.RepositoryItemType) {
                case RepositoryItemType.WFLifeCycle: {
                        return ((WFLifeCycle)scopeItem).IsUnity;
                    }
                case RepositoryItemType.WFTaskList: {
                        return FlagUtility.IsFlagSet(((WFTaskList)scopeItem).dataObject.flags,WFTaskFlags.IsUnitySystemTaskFlag);
                    }
                case RepositoryItemType.WFEvent:
                case RepositoryItemType.WFApiTask: {
                        return true;
                    }
                default: {
                        return false;
                    }
            }
        }
        #endregion

        /// <summary>
        /// Throws unless the item can be used as a workflow scope. Life cycles and API tasks are
        /// always accepted. Events are accepted only when IsSystemEvent is true and task lists only
        /// when IsSystemTask is true. Every other item type is rejected.
        /// </summary>
        public static void VerifyIsValidWFScopeToItem(Meldanix.Configuration.Repository.Items.RepositoryItem scopedTo) {

            var isValid = false;
            // isValid starts false, so any item type missing from the switch ends in the
            // exception.
            switch (scopedTo.RepositoryItemType) {
                case RepositoryItemType.WFLifeCycle:
                    isValid = true;
                    break;
                case RepositoryItemType.WFEvent: {
                    isValid = ((WFEvent)scopedTo).IsSystemEvent;
                        break;
                    }
                case RepositoryItemType.WFTaskList: {
                        isValid =  ((WFTaskList)scopedTo).IsSystemTask;
                        break;
                    }
                case RepositoryItemType.WFApiTask:
                    isValid = true;
                    break;
            }

            // The message embeds the item's string form so the rejected item can be identified.
            if (!isValid) {
                throw new Exception(string.Format("Item {0} is not a valid scope (life cycle, system task, system event or API task",scopedTo));
            }
        }
    }
}
