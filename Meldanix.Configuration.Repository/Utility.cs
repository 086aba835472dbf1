/*
 * Static helpers shared across the repository configuration code: style-name constants, bit-flag
 * tests and edits, epoch conversion, and conversions between ItemID values and the "ID" properties
 * of Element and ElementList data. The ID helpers agree on one rule: a null or ItemID.None id is
 * written as 0, and 0 or blank text reads back as ItemID.None, so round trips keep the "no item"
 * case. The element-list helpers find, add and remove entries by comparing each element's "ID"
 * with ItemID.DatabaseID. The load-balancing checks are async methods with synchronous wrappers,
 * and the last two helpers map operator types to localized text and turn a string into a readable
 * stream.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository
{
    public static class Utility
    {
        #region Style Names

        // The style names the components store their styles under: CSS properties, and the snippet's
        // custom properties as the template component lists them ("--snippet-font-size", ...).
        public const string STYLE_WIDTH = "width";
        public const string STYLE_HEIGHT = "height";
        public const string STYLE_BACKGROUND_COLOR = "background-color";
        public const string STYLE_TEXT_ALIGN = "text-align";
        public const string STYLE_BORDER_COLOR = "border-color";
        public const string STYLE_BORDER_STYLE = "border-style";
        public const string STYLE_BORDER_WIDTH = "border-width";
        public const string STYLE_SNIPPET_FONT_SIZE = "--snippet-font-size";
        public const string STYLE_SNIPPET_FONT_COLOR = "--snippet-font-color";
        public const string STYLE_SNIPPET_FONT_WEIGHT = "--snippet-font-weight";
        public const string STYLE_SNIPPET_FONT_FAMILY = "--snippet-font-family";
        public const string STYLE_SNIPPET_BORDER_COLOR = "--snippet-border-color";
        public const string STYLE_SNIPPET_BORDER_STYLE = "--snippet-border-style";
        public const string STYLE_SNIPPET_BORDER_WIDTH = "--snippet-border-width";
        public const string STYLE_SNIPPET_BORDER_RADIUS = "--snippet-border-radius";

        #endregion

        #region Bit Field Operations

        /// <summary>
        /// Converts the flag through IConvertible with no format provider and tests that every bit
        /// of it is set. For example, bitField 6 (binary 110) with flag 4 gives true, while flag 5
        /// gives false because bit 0 is clear. A zero flag always tests true.
        /// </summary>
        public static bool IsFlagSet<T>(long bitField, T flag)
            where T : struct, IConvertible
        {
            return IsFlagSet(bitField, flag.ToInt64(null));
        }

        /// <summary>
        /// Unsigned variant, for fields whose top bit is in use and would turn negative as a long.
        /// </summary>
        public static bool IsFlagSet<T>(ulong bitField, T flag)
            where T : struct, IConvertible
        {
            return IsFlagSet(bitField, flag.ToUInt64(null));
        }

        public static bool IsFlagSet(ulong bitField, ulong flag)
        {
            return (bitField & flag) == flag;
        }

        /// <summary>
        /// Both arguments share the type T, such as an enum compared against one of its own
        /// members, and both are widened to long before testing.
        /// </summary>
        public static bool IsFlagSet<T>(T bitField, T flag)
            where T : struct, IConvertible
        {
            return IsFlagSet(bitField.ToInt64(null), flag.ToInt64(null));
        }

        public static bool IsFlagSet(long bitField, long flag)
        {
            return (bitField & flag) == flag;
        }

        /// <summary>
        /// Sets or clears every bit of the flag and leaves bits outside it as they were. For
        /// example, bitField 5 (101) with flag 2 and on gives 7 (111), and bitField 5 with flag 4
        /// and off gives 1 (001).
        /// </summary>
        public static long SetFlag<T>(long bitField, T flag, bool on)
            where T : struct, IConvertible
        {
            return on ? bitField | flag.ToInt64(null)
                : bitField & ~(flag.ToInt64(null));
        }

        /// <summary>
        /// Returns a long rather than T, so callers working with an enum must cast the result back
        /// themselves.
        /// </summary>
        public static long SetFlag<T>(T bitField, T flag, bool on)
            where T : struct, IConvertible
        {
            return SetFlag(bitField.ToInt64(null), flag, on);
        }
        #endregion

        /// <summary>
        /// Seconds since 1970-01-01, as the repository stores dates, to a DateTime (see
        /// Meldanix.Public.Utility).
        /// </summary>
        public static DateTime EpochToDateTime(long epoch)
        {
            return Meldanix.Public.Utility.EpochToDateTime(epoch);
        }

        /// <summary>
        /// A DateTime to the seconds since 1970-01-01 the repository stores.
        /// </summary>
        public static long DateTimeToEpoch(DateTime dateTime)
        {
            return Meldanix.Public.Utility.DateTimeToEpoch(dateTime);
        }

        /// <summary>
        /// Looks items up one at a time in the order of idList, awaiting each fetch before starting
        /// the next. Elements whose item the repository does not return are skipped rather than
        /// failing, so the result can be shorter than the input. A null idList yields an empty
        /// collection.
        /// </summary>
        public static async Task<IEnumerable<T>> GetRepositoryItemsForIDsAsync<T>(
            Repository repository, RepositoryItemType repositoryItemType, IEnumerable<Element> idList) 
            where T : RepositoryItem
        {
            var repositoryItemList = new ObservableCollection<T>();
            if (idList != null)
            {
                foreach (var element in idList)
                {
                    var id = GetPropertyAsItemID(repositoryItemType, element, "ID");

                    //get item from server
                    var repositoryItem = await repository.TryGetRepositoryItemAsync<T>(id);
                    if (repositoryItem != null)
                    {
                        repositoryItemList.Add(repositoryItem);
                    }
                }
            }

            return repositoryItemList;
        }

        /// <summary>
        /// Writes the id the way element properties store it: null and ItemID.None both become "0",
        /// matching GetPropertyAsItemID, which reads "0" back as ItemID.None.
        /// </summary>
        public static string GetItemIDAsPropertyValue(this ItemID id)
        {
            if (id == null || id == ItemID.None)
            {
                return "0";
            }
            return Convert.ToString(id.DatabaseID);
        }

        /// <summary>
        /// Same rule as GetItemIDAsPropertyValue, for numeric properties: null or ItemID.None gives
        /// 0.
        /// </summary>
        public static long GetItemIDAsInt64PropertyValue(this ItemID id)
        {
            if (id == null || id == ItemID.None)
            {
                return 0L;
            }
            return id.DatabaseID;
        }

        /// <summary>
        /// A null element or a missing property yields ItemID.None; otherwise the value is turned
        /// into text and parsed by the string overload below.
        /// </summary>
        public static ItemID GetPropertyAsItemID(RepositoryItemType repositoryItemType, Element element, string name)
        {
            if (element == null || !element.ContainsProperty(name))
            {
                return ItemID.None;
            }

            var propertyValue = Convert.ToString(element[name]);
            return GetPropertyAsItemID(repositoryItemType, propertyValue);
        }

        /// <summary>
        /// There are three outcomes: blank text or "0" gives ItemID.None, text that is not a whole
        /// number gives null, and any other number gives a new ItemID of the given type, so "42"
        /// becomes ItemID(type, 42). Callers can therefore tell unparsable text (null) from an
        /// empty value (None).
        /// </summary>
        public static ItemID GetPropertyAsItemID(RepositoryItemType repositoryItemType, string propertyValue)
        {
            if (String.IsNullOrWhiteSpace(propertyValue))
            {
                return ItemID.None;
            }

            long id;
            if (!Int64.TryParse(propertyValue, out id))
            {
                return null;
            }

            //hardcode zero to be equal to 'none' item id
            if (id == 0)
            {
                return ItemID.None;
            }

            return new ItemID(repositoryItemType, id);
        }

        /// <summary>
        /// Numeric counterpart of the string overload: only 0 maps to ItemID.None, and every other
        /// value, negatives included, becomes an ItemID.
        /// </summary>
        public static ItemID GetPropertyAsItemID(RepositoryItemType repositoryItemType, Int64 propertyValue)
        {
            //hardcode zero to be equal to 'none' item id
            if (propertyValue == 0)
            {
                return ItemID.None;
            }

            return new ItemID(repositoryItemType, propertyValue);
        }

        public static IEnumerable<Element> GetAllElementsWithID(ElementList elementList, ItemID id)
        {
            // Matching compares only the numeric "ID" against id.DatabaseID, so the item type of
            // id plays no part. Unlike TryGetIDElementInElementList, this collects every match and
            // keeps list order.
            var foundElements = new List<Element>();

            // iterate each element to check the "ID" property and if match, return that element
            foreach (var element in elementList)
            {
                var elementID = Convert.ToInt64(element["ID"]);
                if (elementID == id.DatabaseID)
                {
                    foundElements.Add(element);
                }
            }

            return foundElements;
        }

        public static bool TryGetIDElementInElementList(ElementList elementList, ItemID id, out Element foundElement)
        {
            // iterate each element to check the "ID" property and if match, return that element
            foreach (var element in elementList)
            {
                // Returns at the first match, so with duplicate IDs the later elements are never
                // seen by this method or by the helpers built on it.
                var elementID = Convert.ToInt64(element["ID"]);
                if (elementID == id.DatabaseID)
                {
                    foundElement = element;
                    return true;
                }
            }

            foundElement = null;
            return false;
        }

        public static bool IsIDInElementList(ElementList elementList, ItemID id)
        {
            Element foundElement;
            return TryGetIDElementInElementList(elementList, id, out foundElement);
        }

        public static Element AddIDToElementList(ElementList elementList, ItemID id)
        {
            // -1 means append; AddIDToElementList(int, ...) treats every other index as an insert
            // position.
            return AddIDToElementList(-1, elementList, id);
        }
        public static Element AddIDToElementList(int toIndex, ElementList elementList, ItemID id)
        {
            // A null id adds nothing and returns null, so callers must check the result.
            if (id == null) return null;

            var element = new Element("Item");
            // The new element is named "Item" and carries only the DatabaseID, in the same "ID"
            // property the lookup helpers read.
            element["ID"] = id.DatabaseID;
            if (toIndex == -1)
            {
                elementList.Add(element);
            }
            else
            {
                elementList.Insert(toIndex, element);
            }
            return element;
        }

        public static bool RemoveIDFromElementList(ElementList elementList, ItemID id)
        {
            Element elementToRemove;
            // Only the first element with a matching ID is removed, and the return value says
            // whether one was found.
            if (TryGetIDElementInElementList(elementList, id, out elementToRemove))
            {
                elementList.Remove(elementToRemove);
                return true;
            }

            return false;
        }

        //Retrieve the updated repository item by item type and old ID and update the new updated ID in the respective element/element lists
        public static async Task UpdateItemIDInElementWithDatabaseIDAsync(
            Repository repository, RepositoryItemType repositoryItemType, Element element, string propertyName)
        {
            // Missing properties and values that do not parse as a whole number are left
            // untouched, without error.
            if (element == null || !element.ContainsProperty(propertyName)) return;
            
            long existingDatabaseID;
            var idstring = Convert.ToString(element[propertyName]);
            if (!Int64.TryParse(idstring, out existingDatabaseID))
            {
                return;
            }

            // A null result means the repository has no newer ID for this one, and the element
            // keeps its value. Otherwise the property is overwritten in place with the new ID.
            var updatedDatabaseID = 
                await repository.TryGetUpdatedDatabaseIDAsync(repositoryItemType, existingDatabaseID);
            if (updatedDatabaseID != null)
            {
                element[propertyName] = updatedDatabaseID;
            }
        }
        public static async Task UpdateItemIDInElementWithDatabaseIDAsync(
            Repository repository, RepositoryItemType repositoryItemType, ElementList idList)
        {
            if (idList == null) return;
            
            // Each element's "ID" is updated in turn, one awaited lookup at a time.
            foreach (var element in idList)
            {
                await UpdateItemIDInElementWithDatabaseIDAsync(repository, repositoryItemType, element, "ID");
            }
        }
        public static ElementList CreateValueElementList(long[] values)
        {
            // Produces a list named "Values" holding one unnamed element per input, each with a
            // "Value" property; an empty array gives an empty list.
            var elementList = new ElementList("Values");
            foreach (var value in values)
            {
                var element = new Element();
                element["Value"] = value;
                elementList.Add(element);
            }

            return elementList;
        }

        /// <summary>
        /// Can this queue contain load balancing settings in its LBMemberType per institution setting
        /// </summary>
        /// <param name="queue"></param>
        /// <param name="checkQueuesInstitutionalSetting"></param>
        /// <returns></returns>
        public static bool CanQueueContainLBSettingsPerInstitution(WFQueue queue, bool checkQueuesInstitutionalSetting)
        {
            // Blocks the caller on the async version through AsyncUtils.RunSynchronously and
            // passes no cancellation.
            return AsyncUtils.RunSynchronously(
                () => Utility.CanQueueContainLBSettingsPerInstitutionAsync(
                    queue, checkQueuesInstitutionalSetting, System.Threading.CancellationToken.None));
        }
        public static async Task<bool> CanQueueContainLBSettingsPerInstitutionAsync(
            WFQueue queue, bool checkQueuesInstitutionalSetting,
            System.Threading.CancellationToken cancellation)
        {
            // When the check is requested, a queue that is not institutional is rejected before
            // the repository's institution level is considered.
            if (checkQueuesInstitutionalSetting &&
                !await queue.GetIsInstitutionalAsync(cancellation))
            {
                return false;
            }

            // Partitioned institutions allow per-institution settings for user or group member
            // types, while NonInstitutionalQueue allows them only for users. For example,
            // Partitioned with Group gives true, but NonInstitutionalQueue with Group gives false.
            if (queue.Repository.InstitutionLevel == InstitutionLevel.Partitioned &&
                (queue.LoadBalanceMemberType == LoadBalanceMemberType.User ||
                 queue.LoadBalanceMemberType == LoadBalanceMemberType.Group))
            {
                return true;
            }
            if (queue.Repository.InstitutionLevel == InstitutionLevel.NonInstitutionalQueue &&
                queue.LoadBalanceMemberType == LoadBalanceMemberType.User)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Can this queue contain load balancing default recipient settings in its LBMemberType per institution setting
        /// </summary>
        /// <param name="queue"></param>
        /// <param name="checkQueuesInstitutionalSetting"></param>
        /// <returns></returns>
        public static bool CanQueueContainLBDefaultRecipientPerInstitution(WFQueue queue, bool checkQueuesInstitutionalSetting)
        {
            return AsyncUtils.RunSynchronously(
                () => Utility.CanQueueContainLBDefaultRecipientPerInstitutionAsync(
                    queue, checkQueuesInstitutionalSetting, System.Threading.CancellationToken.None));
        }
        public static async Task<bool> CanQueueContainLBDefaultRecipientPerInstitutionAsync(
            WFQueue queue, bool checkQueuesInstitutionalSetting,
            System.Threading.CancellationToken cancellation)
        {
            // Every queue that may hold per-institution load balancing settings may also hold a
            // default recipient, so that check comes first.
            if (await CanQueueContainLBSettingsPerInstitutionAsync(
                queue, checkQueuesInstitutionalSetting, cancellation))
            {
                return true;
            }
            // The institutional check is repeated because the call above also returns false for
            // reasons unrelated to it, such as member type.
            if (checkQueuesInstitutionalSetting &&
                !await queue.GetIsInstitutionalAsync(cancellation))
            {
                return false;
            }

            // If the queue is associated to a Partitioned Institution, the Queue is load balancing queue and 
            // Load Balancing Member Type = "Rules Based", then return True. 
            // (The queue must be Institutional since Default Recipient option is only available 
            // when queue is associated to an Institution).
            if (queue.Repository.InstitutionLevel == InstitutionLevel.Partitioned &&
                queue.LoadBalanceType == LoadBalanceType.RulesBased &&
                queue.LoadBalanceMemberType == LoadBalanceMemberType.RulesBased)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queries the common string files for the localizable keys for each operator type
        /// </summary>
        /// <param name="operatorType"></param>
        /// <returns></returns>
        public static string GetOperatorTypeDisplayString(OperatorType operatorType)
        {
            // Each operator maps to a key in the localized string tables; operators not listed
            // here get an empty string rather than an error.
            switch(operatorType)
            {
                case OperatorType.EqualTo:
                    return Strings.GetString("STR_RC_EQUALTO_OPER");
                case OperatorType.NotEqual:
                    return Strings.GetString("STR_RC_NOTEQUAL_OPER");
                case OperatorType.IsGreaterThan:
                    return Strings.GetString("STR_RC_GREATER_THAN_OPER");
                case OperatorType.IsGreaterThanOrEqualTo:
                    return Strings.GetString("STR_RC_GREATER_THAN_OR_EQUAL_TO_OPER");
                case OperatorType.IsLessThan:
                    return Strings.GetString("STR_RC_LESS_THAN_OPER");
                case OperatorType.IsLessThanOrEqualTo:
                    return Strings.GetString("STR_RC_LESS_THAN_OR_EQUAL_TO_OPER");
                case OperatorType.DaysBefore:
                    return Strings.GetString("STR_RC_DAYS_BEFORE");
                case OperatorType.DaysAfter:
                    return Strings.GetString("STR_RC_DAYS_AFTER");
                case OperatorType.Before:
                    return Strings.GetString("STR_RC_BEFORE");
                case OperatorType.Falls:
                    return Strings.GetString("STR_RC_FALLS_ON");
                case OperatorType.After:
                    return Strings.GetString("STR_RC_AFTER");
                case OperatorType.Between:
                    return Strings.GetString("STR_RC_BETWEEN");
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Converts a string into a stream.
        /// </summary>
        /// <param name="str">String to convert to a stream.</param>
        /// <returns>Stream generated from the <paramref name="str"/>.</returns>
        public static System.IO.Stream StreamFromString(string str)
        {
            // Writes the text with StreamWriter's default UTF-8 encoding, flushes so the bytes
            // reach the MemoryStream, and rewinds to position 0 so the caller reads from the
            // start.
            var stream = new System.IO.MemoryStream();
            // Disposing the writer would also close the MemoryStream, so it is left undisposed and
            // the returned stream stays readable. The caller owns the stream and must dispose it.
            var writer = new System.IO.StreamWriter(stream);
            writer.Write(str);
            writer.Flush();
            stream.Seek(0L, System.IO.SeekOrigin.Begin);
            return stream;
        }
    }
}
