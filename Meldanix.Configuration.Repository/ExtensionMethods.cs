/*
 * Extension helpers for the configuration repository: they test whether an item type is flagged to
 * refresh only for new items, decide whether an item falls within one scope ID or any of a set,
 * move Element and ElementList objects to and from XML streams, strings and files, and turn a
 * RepositoryItemType into a display string from the localized resources. The only shared state is
 * the set of flagged types. The static constructor fills it once, before any member of the class
 * runs, and it is only read afterwards. The XML helpers do not depend on one another or on that
 * set.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Meldanix.Configuration.Repository
{
    public static class ExtensionMethods
    {
        #region [private]

        /// <summary>
        /// Holds the enum values whose declaring field carries OnlyRefreshForNewItemsAttribute; it
        /// is written only in the static constructor, so later lookups see a fixed set.
        /// </summary>
        private static HashSet<RepositoryItemType> _onlyRefreshedForNewItems;

        static ExtensionMethods()
        {
            _onlyRefreshedForNewItems = new HashSet<RepositoryItemType>();
            // Enum members appear to reflection as public static fields, so this walks every
            // declared member and keeps those marked with the attribute; GetValue(null) returns
            // the boxed enum value, which Cast turns back into RepositoryItemType, and members
            // sharing a value end up as one entry in the set.
            foreach (var itemType in typeof(RepositoryItemType)
                .GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                .Where(field => field.GetCustomAttributes(typeof(OnlyRefreshForNewItemsAttribute), false).Any())
                .Select(field => field.GetValue(null)).Cast<RepositoryItemType>())
            {
                _onlyRefreshedForNewItems.Add(itemType);
            }
        }

        #endregion

        /// <summary>
        /// Hash lookup in the set built by the static constructor; a value without the attribute,
        /// including one that matches no declared member, gives false.
        /// </summary>
        public static bool IsOnlyRefreshForNewItems(this RepositoryItemType itemType)
        {
            return _onlyRefreshedForNewItems.Contains(itemType);
        }

        /// <summary>
        /// Determines whether or not this item is within one of this item's scopes.
        /// Use to determine whether or not a workflow item is within the scope of
        /// a particular application.
        /// </summary>
        /// <param name="item">Item to check</param>
        /// <param name="scopeId">ID of application to check against</param>
        /// <returns>True if this item is within one of this application's scopes.
        /// </returns>
        public static async System.Threading.Tasks.Task<bool> InScopeOfAsync(this RepositoryItem item, ItemID scopeId, System.Threading.CancellationToken cancellation)
        {
            // Items that implement IScope decide by their own awaited scope list: the result is
            // true only when that collection contains scopeId, and the type-based checks below are
            // never reached for them.
            if (item is IScope)
            {
                return (await (((IScope)item).GetScopedToAsync(cancellation).ConfigureAwait(false))).Contains(scopeId);
            }
            // Items without IScope fall back to identity: an Application or Workflow is in scope
            // only of its own ID, e.g. a workflow whose ID is 7 matches scopeId 7 and nothing
            // else, and every other type returns false.
            switch (item.RepositoryItemType)
            {
                case RepositoryItemType.Application:
                {
                    return item.ID == scopeId;
                }
                case RepositoryItemType.Workflow:
                {
                    if (item.ID == scopeId)
                    {
                        return true;
                    }
                    // A workflow whose ID differs leaves the switch and reaches the shared false
                    // below.
                    break;
                }
            }
            return false;
        }
        /// <summary>
        /// Determines whether or not this item is within one of this item's scopes.
        /// Use to determine whether or not a workflow item is within the scope of
        /// a particular application.
        /// </summary>
        /// <param name="item">Item to check</param>
        /// <param name="scopeIdList">A list containing the ID of the application to check against</param>
        /// <returns>True if this item is within one of this application's scopes.</returns>
        public static async System.Threading.Tasks.Task<bool> InScopeOfAnyAsync(this RepositoryItem item, HashSet<ItemID> scopeIdList, System.Threading.CancellationToken cancellation)
        {
            // Same rule as InScopeOfAsync but against a set: an IScope item matches when any of
            // its scoped IDs is in scopeIdList, checked by hash lookup and stopping at the first
            // hit.
            if (item is IScope)
            {
                foreach (var id in await ((IScope)item).GetScopedToAsync(cancellation).ConfigureAwait(false))
                {
                    if (scopeIdList.Contains(id)) return true;
                }

                // An IScope item with an empty scope list, or an empty scopeIdList, ends here with
                // false.
                return false;
            }
            else if (item.RepositoryItemType == RepositoryItemType.Workflow)
            {
                // Only Workflow items fall back to their own ID here; unlike InScopeOfAsync, an
                // Application that does not implement IScope goes to the last branch and gives
                // false even when its ID is in the set.
                return scopeIdList.Contains(item.ID);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes the whole document, including any declaration node it holds, through an
        /// XmlTextWriter with default settings, so the text is not indented; the string is taken
        /// from the underlying StringWriter.
        /// </summary>
        public static string GetXmlString(this XmlDocument xmlDoc)
        {
            string xmlString = string.Empty;
            using (StringWriter strWriter = new StringWriter())
            {
                XmlTextWriter xmlWriter = new XmlTextWriter(strWriter);
                xmlDoc.WriteTo(xmlWriter);
                xmlString = strWriter.ToString();
            }
            return xmlString;
        }

        /// <summary>
        /// Same steps as the XmlDocument overload but for one node and its subtree, so a
        /// declaration appears only if the node itself is one.
        /// </summary>
        public static string GetXmlString(this XmlNode xmlNode)
        {
            string xmlString = string.Empty;
            using (StringWriter strWriter = new StringWriter())
            {
                XmlTextWriter xmlWriter = new XmlTextWriter(strWriter);
                xmlNode.WriteTo(xmlWriter);
                xmlString = strWriter.ToString();
            }
            return xmlString;
        }

        #region Methods to convert XML to Element and ElementList objects

        public static Element ConvertToElement(this Stream xmlStream)
        {
            // XmlReader.Create over a Stream leaves CloseInput false by default, so disposing the
            // reader at the end of this block leaves the caller's stream open and still owned by
            // the caller.
            using (XmlReader xmlReader = XmlReader.Create(xmlStream))
            {
                // Skip past the XML declaration <?xml ...?>
                while (xmlReader.Read())
                {
                    // The loop stops on the first node that is not an XML declaration, so
                    // Element.ReadXml starts past any <?xml ...?>; on a stream with no nodes, Read
                    // returns false and ReadXml is handed a reader at end of input.
                    if (xmlReader.NodeType != XmlNodeType.XmlDeclaration)
                        break;
                }
                Element workingElement = new Element();
                // ReadXml takes the reader where the loop left it and fills the new Element from
                // there.
                workingElement.ReadXml(xmlReader);
                return workingElement;
            }
        }

        /// <summary>
        /// Same steps as ConvertToElement, except that the content after the declaration is read
        /// into a new ElementList.
        /// </summary>
        public static ElementList ConvertToElementList(this Stream xmlStream)
        {
            using (XmlReader xmlReader = XmlReader.Create(xmlStream))
            {
                // Skip past the XML declaration <?xml ...?>
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType != XmlNodeType.XmlDeclaration)
                        break;
                }
                ElementList workingElementList = new ElementList();
                workingElementList.ReadXml(xmlReader);
                return workingElementList;
            }
        }

        #endregion

        /// <summary>
        /// Builds a list named listName and copies range into it through AddRange below, so range
        /// is enumerated once and its order is kept.
        /// </summary>
        public static ElementList ToElementList(this IEnumerable<Element> range, string listName)
        {
            var list = new ElementList(listName);
            list.AddRange(range);
            return list;
        }

        /// <summary>
        /// Wraps the elements in a new list under ElementList's default name, in enumeration order.
        /// </summary>
        public static ElementList ToElementList<T>(this IEnumerable<T> range) where T : Element
        {
            var list = new ElementList();
            // An IEnumerable<T> whose T derives from Element is accepted as IEnumerable<Element>
            // through covariance, so the elements go to AddRange without being copied first.
            list.AddRange(range);
            return list;
        }

        /// <summary>
        /// Appends each element with elemList.Add, one at a time in enumeration order; whether
        /// duplicates are kept is up to ElementList.Add, and an empty range leaves the list
        /// unchanged.
        /// </summary>
        public static void AddRange(this ElementList elemList, IEnumerable<Element> range)
        {
            foreach (var elem in range)
            {
                elemList.Add(elem);
            }
        }

        /// <summary>
        /// Writes the element as UTF-8 XML with no indentation, starting at the stream's current
        /// position.
        /// </summary>
        public static void WriteToStream(this Element element, Stream stream)
        {
            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            // XmlWriter.Create over a Stream leaves CloseOutput false, so the stream stays open
            // after this block; disposing the writer flushes its buffer, so the stream holds the
            // full XML only once the block ends.
            using (var xmlWriter = XmlWriter.Create(stream, settings))
            {
                element.WriteXml(xmlWriter);
            }
        }

        /// <summary>
        /// Same as the Element overload but writes the whole list.
        /// </summary>
        public static void WriteToStream(this ElementList elementList, Stream stream)
        {
            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            using (var xmlWriter = XmlWriter.Create(stream, settings))
            {
                elementList.WriteXml(xmlWriter);
            }
        }

        #region Methods to convert Element and ElementList objects to a string

        /// <summary>
        /// Returns indented XML text; the StringBuilder is read only after the using block because
        /// disposing the writer flushes its buffer, and reading earlier could miss the last part of
        /// the output.
        /// </summary>
        public static string ToXmlString(this Element element)
        {
            var stringBuilder = new StringBuilder();
            var settings = new XmlWriterSettings() { Indent = true };
            using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings))
            {
                element.WriteXml(xmlWriter);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Same as the Element overload but for the whole list.
        /// </summary>
        public static string ToXmlString(this ElementList elementList)
        {
            var stringBuilder = new StringBuilder();
            var settings = new XmlWriterSettings() { Indent = true };
            using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings))
            {
                elementList.WriteXml(xmlWriter);
            }
            return stringBuilder.ToString();
        }


        #endregion

        #region Methods to write Element and ElementList objects to XML files

        /// <summary>
        /// XmlWriter.Create with a path creates the file, replacing any file of that name, and
        /// writes indented XML in the default UTF-8 encoding; leaving the using block closes the
        /// file.
        /// </summary>
        public static void SaveXMLToFile(this Element element, string fileName)
        {
            var settings = new XmlWriterSettings() { Indent = true };
            using (XmlWriter xmlWriter = XmlWriter.Create(fileName, settings))
            {
                element.WriteXml(xmlWriter);
            }
        }

        /// <summary>
        /// Same as the Element overload but writes the whole list to the file.
        /// </summary>
        public static void SaveXMLToFile(this ElementList elementList, string fileName)
        {
            var settings = new XmlWriterSettings() { Indent = true };
            using (XmlWriter xmlWriter = XmlWriter.Create(fileName, settings))
            {
                elementList.WriteXml(xmlWriter);
            }
        }

        #endregion

        #region [ToLocalizedString]
        /// <summary>
        /// Turns an item type into its display name by asking Strings.GetString for a fixed
        /// resource key per type.
        /// </summary>
        public static string ToLocalizedString(this RepositoryItemType itemType)
        {
            switch (itemType)
            {
                case RepositoryItemType.Workflow:
                    return Strings.GetString("STR_RC_LIFECYCLE");
                case RepositoryItemType.Queue:
                    return Strings.GetString("STR_RC_QUEUE");
                case RepositoryItemType.TaskList:
                    return Strings.GetString("STR_RC_TASKLIST");
                case RepositoryItemType.WorkAction:
                    // WorkAction and Action share STR_RC_ACTION, Notification and Alert share
                    // STR_RC_NOTIFICATION, and Timer and Alerts share STR_RC_TIMER, so each of
                    // those pairs displays the same text.
                    return Strings.GetString("STR_RC_ACTION");
                case RepositoryItemType.BusinessRule:
                    return Strings.GetString("STR_RC_RULE");
                case RepositoryItemType.DocumentTypeGroup:
                    return Strings.GetString("STR_RC_DOCUMENTTYPEGROUP");
                case RepositoryItemType.DocumentType:
                    return Strings.GetString("STR_RC_DOCUMENTTYPE");
                case RepositoryItemType.KeywordType:
                    return Strings.GetString("STR_RC_KEYWORDTYPE");
                case RepositoryItemType.FolderType:
                    return Strings.GetString("STR_RC_FOLDERTYPE");
                case RepositoryItemType.OrganizationalChart:
                    return Strings.GetString("STR_RC_ORGANIZATIONAL_CHART");
                case RepositoryItemType.Calendar:
                    return Strings.GetString("STR_RC_CALENDAR");
                case RepositoryItemType.NoteType:
                    return Strings.GetString("STR_RC_NOTETYPE");
                case RepositoryItemType.UserGroup:
                    return Strings.GetString("STR_RC_USERGROUP");
                case RepositoryItemType.Timer:
                    return Strings.GetString("STR_RC_TIMER");
                case RepositoryItemType.TaskProcessingForm:
                    return Strings.GetString("STR_RC_USER_FORM");
                case RepositoryItemType.CustomQuery:
                    return Strings.GetString("STR_RC_CUSTOMQUERY");
                case RepositoryItemType.FolderTemplate:
                    return Strings.GetString("STR_RC_FOLDER_TEMPLATE");
                case RepositoryItemType.VBScript:
                    return Strings.GetString("STR_RC_VB_SCRIPT");
                case RepositoryItemType.Notification:
                    return Strings.GetString("STR_RC_NOTIFICATION");
                case RepositoryItemType.Role:
                    return Strings.GetString("STR_RC_ROLE"); 
                case RepositoryItemType.PrintQueue:
                    return Strings.GetString("STR_RC_PRINTQUEUE");
                case RepositoryItemType.PrintFormat:
                    return Strings.GetString("STR_RC_PRINTFORMAT");
                case RepositoryItemType.CurrencyFormat:
                    return Strings.GetString("STR_RC_CURRENCY_FORMAT");
                case RepositoryItemType.WorkflowCache:
                    return Strings.GetString("STR_RC_WF_CACHE");
                case RepositoryItemType.ContentSource:
                    return Strings.GetString("STR_RC_CONTENT_SOURCE");
                case RepositoryItemType.VRGroup:
                    return Strings.GetString("STR_RC_READINGGROUP");
                case RepositoryItemType.VRApprovalGroup:
                    return Strings.GetString("STR_RC_READING_GROUP_APPROVAL_GROUP");
                case RepositoryItemType.DiskGroup:
                    return Strings.GetString("STR_RC_DISKGROUP");
                case RepositoryItemType.DocumentTemplate:
                    return Strings.GetString("STR_RC_DOCUMENT_TEMPLATE");
                case RepositoryItemType.Transition:
                    return Strings.GetString("STR_RC_TRANSITION");
                case RepositoryItemType.UserAccount:
                    return Strings.GetString("STR_RC_USER_ACCOUNT");
                case RepositoryItemType.RecordsManagement_KeywordSet:
                    return Strings.GetString("STR_RC_KEYWORD_SET");
                case RepositoryItemType.UnityScript:
                    return Strings.GetString("STR_RC_UNITY_SCRIPT");
                case RepositoryItemType.RIMEvent:
                    return Strings.GetString("STR_RC_RIM_EVENT");
                case RepositoryItemType.RIMEventSet:
                    return Strings.GetString("STR_RC_RIM_EVENT_SET");
                case RepositoryItemType.RecordsManagement_HoldReason:
                    return Strings.GetString("STR_RC_HOLD_REASON");
                case RepositoryItemType.WebServiceInformation:
                    return Strings.GetString("STR_RC_WEB_SERVICE_INFORMATION");
                case RepositoryItemType.KeywordRecordType:
                    return Strings.GetString("STR_RC_KEYWORD_RECORD_TYPE");
                case RepositoryItemType.EntityType:
                    return Strings.GetString("STR_RC_ENTITY_TYPE");
                case RepositoryItemType.PortfolioType:
                    return Strings.GetString("STR_RC_PORTFOLIO_TYPE");

                case RepositoryItemType.PortfolioRelation:
                    return Strings.GetString("STR_RC_PORTFOLIO_RELATION");

                // WFO
                case RepositoryItemType.ApprovalRole:
                    return Strings.GetString("STR_RC_APPROVAL_ROLE");
                case RepositoryItemType.WorkflowEvent:
                    return Strings.GetString("STR_RC_WORKFLOW_EVENT");
                // Unity
                case RepositoryItemType.Application:
                    return Strings.GetString("STR_RC_APPLICATION");
                case RepositoryItemType.Class:
                    return Strings.GetString("STR_RC_CLASS");
                case RepositoryItemType.Attribute:
                    return Strings.GetString("STR_RC_ATTRIBUTE");
                // Onbase App Server
                case RepositoryItemType.Scheduler:
                    // Scheduler and MobileApp, and Evaluator through ReportingDashboard further
                    // down, read keys with the STR_OS_ prefix; the other types use STR_RC_ keys.
                    return Strings.GetString("STR_OS_TRIGGER");
                case RepositoryItemType.MobileApp:
                    return Strings.GetString("STR_OS_MOBILE_APP");
                // DataViews
                case RepositoryItemType.DataSet:
                    return Strings.GetString("STR_RC_DATA_SET");
                case RepositoryItemType.Filter:
                    return Strings.GetString("STR_RC_FILTER");
                case RepositoryItemType.FilterBar:
                    return Strings.GetString("STR_RC_FILTER_BAR");
                case RepositoryItemType.FilterBarItem:
                    return Strings.GetString("STR_RC_FILTER_BAR_ITEM");
                case RepositoryItemType.SubFilter:
                    return Strings.GetString("STR_RC_FILTER_BAR_SUB_FILTER");
                case RepositoryItemType.ConstraintSet:
                    return Strings.GetString("STR_RC_CONSTRAINTSET");
                case RepositoryItemType.Alert:
                    return Strings.GetString("STR_RC_NOTIFICATION");
                case RepositoryItemType.View:
                    return Strings.GetString("STR_RC_VIEW");
                case RepositoryItemType.KeyTypeMap:
                    return Strings.GetString("STR_RC_KEY_TYPE_MAP");
                case RepositoryItemType.FullTextCatalog:
                    return Strings.GetString("STR_RC_FULL_TEXT_CATALOG");
                case RepositoryItemType.Action:
                    return Strings.GetString("STR_RC_ACTION");
                case RepositoryItemType.Folder:
                    return Strings.GetString("STR_RC_FOLDER");
                case RepositoryItemType.Alerts:
                    return Strings.GetString("STR_RC_TIMER");
                // folder type associations
                case RepositoryItemType.DocTypeToFolderTypeAssociation:
                    return Strings.GetString("STR_RC_DOC_TYPE_ASSOC");
                // others
                case RepositoryItemType.ClassFolderTypeAssociation:
                    return Strings.GetString("STR_RC_CLASS_FOLDER_TYPE");
                case RepositoryItemType.Evaluator:
                    return Strings.GetString("STR_OS_EVALUATOR");
                case RepositoryItemType.ProcessQueue:
                    return Strings.GetString("STR_OS_SCAN_PROCESS");
                case RepositoryItemType.ScanQueue:
                    return Strings.GetString("STR_OS_SCAN_QUEUE");
                case RepositoryItemType.StatusStep:
                    return Strings.GetString("STR_OS_STATUS_STEP");
                case RepositoryItemType.APITask:
                    return Strings.GetString("STR_OS_API_TASK");
                case RepositoryItemType.ReportingDashboard:
                    return Strings.GetString("STR_OS_REPORTING_DASHBOARDS");

                // A type with no case here gets its enum member name, which is not localized; a
                // value matching no declared member comes back as its number.
                default:
                    return itemType.ToString();
            }
        }

        #endregion
    }
}
