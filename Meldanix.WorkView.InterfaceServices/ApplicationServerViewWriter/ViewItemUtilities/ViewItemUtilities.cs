/*
 * Builds the JSON and HTML strings that a web viewer's client controls request from the server:
 * document and dataset autocomplete lists, filter results, folder contents, live object updates
 * and error pages. Dataset lookups match values by substring or by a '*' wildcard regex, and a
 * localized "None" entry is added to the list. A live update writes client-edited values onto an
 * object and fires its class triggers. It then sends back only values whose addresses appear on
 * the screen or on the chosen filter, with a rebuilt header and its SHA-256 hash. Embedded filter
 * results go through a per-session cache keyed by filter GUID, which decides whether the query
 * runs again and keeps sorts, constraints and paging between requests.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Html;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Core;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.WorkView.InterfaceServices.QueryResultWriters;
using Meldanix.WorkView.InterfaceServices.Services;
using Microsoft.Extensions.Logging;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities
{
    using DataSetValue = Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts.DataSetValue;
    /// <summary>
    /// Static container; each nested class groups the helpers for one kind of view item, and the
    /// two private document searches here are shared by the attach lookup in Attribute.
    /// </summary>
    internal static class ViewItemUtilities
    {
        #region Internal

        /// <summary>
        /// Returns autocomplete entries for the documents attached directly to the object whose
        /// localized name contains the search term, ignoring case under the current culture; a null
        /// Documents collection yields an empty list, not an error.
        /// </summary>
        internal static DataContractList<AutoCompleteResult> GetStaticDocuments(Meldanix.ISession session, IObject wvObject,
            string searchTerm)
        {
            // Filled only with matches; callers merge it into a larger list, so an empty list is a
            // normal result.
            var results = new DataContractList<AutoCompleteResult>();
            if (wvObject.Documents != null)
            {
                // Exception is caught by validating object javascript code. It will fall back on manual entry.
                foreach (var iStaticDocument in wvObject.Documents)
                {
                    // Each entry is cast to the concrete ObjectDocument, so the document name and
                    // item number can be read from it.
                    var o = (ObjectDocument)iStaticDocument;
                    // Loads the full document through the session only to get its localized name;
                    // the item number used as the result's id comes from the object document
                    // itself.
                    string nameLocalized = o.GetDocument(session).NameLocalized;

                    // Case-insensitive "contains" test; every static match is labelled with the
                    // same localized "static folder" category string.
                    if (StringUtils.Contains(nameLocalized, searchTerm, StringComparison.CurrentCultureIgnoreCase))
                    {
                        results.Add(GenerateDocumentResult(nameLocalized, o.ItemNum,
                            Strings.GetString("STR_RC_WV_UC_FOLDER_TYPE_STATIC")));
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Returns autocomplete entries from the class's dynamic folders: every folder of the class
        /// when allFolders is true, otherwise only the folder with the given id. Each match is
        /// tagged with the folder's localized name as its category.
        /// </summary>
        internal static DataContractList<AutoCompleteResult> GetDynamicDocuments(IObject wvObject, Meldanix.ISession session, long folderId,
            string searchTerm, bool allFolders)
        {
            var results = new DataContractList<AutoCompleteResult>();

            // Built as one list so the same loop serves both the single-folder and the all-folders
            // case.
            CoreObjectList<IDocFolder> folderList = new CoreObjectList<IDocFolder>();
            if (allFolders)
            {
                // With allFolders set, folderId is not read at all.
                folderList.AddRange(wvObject.Class.Folders);
            }
            else
            {
                // Only the folder found by id is searched; Find's result is added as is.
                folderList.Add(wvObject.Class.Folders.Find(folderId));
            }

            // Category text used until a folder supplies a localized name. The variable is not
            // reset per folder: with folders "Invoices" then one with a null name, the second
            // folder's matches are also labelled "Invoices".
            string folderName = "Dynamic";
            foreach (var folder in folderList)
            {
                if (folder.NameLocalized != null)
                {
                    folderName = folder.NameLocalized;
                }

                // The folder resolves its documents for this object through the session, so the
                // contents depend on the object passed in.
                foreach (var objectDocument in folder.GetDocuments(session, wvObject))
                {
                    // Exception is caught by validating object javascript code. It will fall back on manual entry.
                    IDocument document = objectDocument.GetDocument(session);

                    // A document that cannot be loaded is skipped silently, so the rest of the
                    // folder still produces results.
                    if (document != null)
                    {
                        string nameLocalized = document.NameLocalized;
                        if (StringUtils.Contains(nameLocalized, searchTerm, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // The object document's item number becomes the result id, and the
                            // folder name chosen above becomes the category.
                            results.Add(GenerateDocumentResult(nameLocalized, objectDocument.ItemNum, folderName));
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Packs one autocomplete row. Label and value both carry the document name, so the client
        /// shows and inserts the same text, and the item number is sent as a string in
        /// RelatedObjectId.
        /// </summary>
        private static AutoCompleteResult GenerateDocumentResult(string itemname, long itemnum, string folderName)
        {
            var retVal = new AutoCompleteResult
            {
                label = itemname,
                value = itemname,
                category = folderName,
                RelatedObjectId = itemnum.ToString()
            };
            return retVal;
        }

        #endregion Internal

        #region Attribute

        /// <summary>
        /// Helpers for attribute controls: dataset value lists, filter-backed datasets, the
        /// document attach search, and the live update round trip with its supporting private
        /// steps.
        /// </summary>
        public class Attribute
        {
            #region Public

            /// <summary>
            /// Convenience overload that passes a null search term, which the main overload treats
            /// as "return every value".
            /// </summary>
            public static string BuildDataSetValuesJSONString(Meldanix.Core.Session session,
                long dataSetId,
                string parentValue,
                DataSetBehavior behavior)
            {
                return ViewItemUtilities.Attribute.BuildDataSetValuesJSONString(session, dataSetId, parentValue, null, behavior);
            }

            /// <summary>
            /// Builds a JSON array text by hand from the dataset's values. No term or "*" returns
            /// all values, a term with '*' is matched as a wildcard, and anything else is a
            /// case-insensitive substring. Every value entry ends with a comma, and a final "None"
            /// entry with an empty value closes the list, so the array is valid even when nothing
            /// matches.
            /// </summary>
            public static string BuildDataSetValuesJSONString(Meldanix.ISession session,
                long dataSetId,
                string parentValue,
                string searchTerm,
                DataSetBehavior behavior)
            {
                // The dataset is looked up by the session's data source name and the given id
                // before any values are read.
                IDataSet dataset = ServiceProvider.GetRequiredService<IDataSetProvider>().FromID(session.DataSourceName, dataSetId);
                // Checked here because both value branches below call methods on the dataset.
                Guard.VerifyArgumentNotNull(dataset, "dataset");

                StringBuilder sb = new StringBuilder();
                // Assigned by one of the two provider calls below, so it is never read while still
                // null.
                ICoreObjectList<IDataSetValue> dataList = null;

                //Use the provided datasetId to retrieve a List of IDataSetValues from the Provider
                // Send the new behavior enum down to the provider to determine which set of values to return
                if (behavior == DataSetBehavior.ViewerObjectExtension)
                {
                    // ViewerObjectExtension uses the provider's current value lookup, filtered by
                    // the parent value for cascading lists.
                    dataList = dataset.GetDataSetValues(parentValue);
                }
                else
                {
                    // Every other behavior uses the legacy lookup, still keyed by the parent
                    // value.
                    dataList = dataset.GetDataSetValuesLegacy(parentValue);
                }

                //if no search term is provided, return all the values..a.k.a b.c. the old way
                if (String.IsNullOrEmpty(searchTerm) || searchTerm.Trim().Equals("*"))
                {
                    //0 = Normal (the jquery ui autocomplete/combobox still needs a value attribute, so we will give it the datavalue)
                    //1 = Blank/None Value
                    //2 = Maxium results exceeded

                    if (dataList.Count > 0)
                    {
                        // Each value gets the same escaped text as label and value. For values
                        // "Red" and "Blue" this writes two RESULTS entries, each followed by a
                        // comma, before the "None" entry.
                        foreach (var value in dataList)
                        {
                            // The value is escaped once here and written as label and value.
                            var displayValue = HtmlUtility.EscapeStringForJSON(value.DataValue);
                            sb.Append("{").AppendFormat("\"label\": \"{0}\", \"value\": \"{0}\", \"type\": \"{1}\"",
                                displayValue, DataSetResultType.RESULTS).Append("},");
                        }
                    }
                }
                else
                {
                    IEnumerable<IDataSetValue> SearchHits;
                    // A lone "*" never reaches here because it was handled as "return all" above;
                    // "a*" or "**" do, and they go through the regex matcher.
                    if (searchTerm.Contains('*'))    //See if the search term was passed down with a wildcard
                    {
                        //build a wildcard regex search object
                        var wildcardSearch = new DatasetWildcardSearch(searchTerm);
                        // FindAll is lazy, so the regex runs when the loop below enumerates the
                        // hits.
                        SearchHits = wildcardSearch.FindAll(dataList);
                    }
                    else
                    {
                        //if not, we will do a normal search, .i.e.
                        SearchHits = dataList.Where(X => X.DataValue.ToLowerInvariant().Contains(searchTerm.ToLowerInvariant()));
                    }

                    // Matches are written exactly as in the unfiltered branch: an escaped label
                    // equal to the value, a RESULTS type and a trailing comma.
                    foreach (var value in SearchHits)
                    {
                        var displayValue = HtmlUtility.EscapeStringForJSON(value.DataValue);
                        sb.Append("{").AppendFormat("\"label\": \"{0}\", \"value\": \"{0}\", \"type\": \"{1}\"",
                                        displayValue, DataSetResultType.RESULTS).Append("},");
                    }
                }
                //Add the "None" value
                sb.Append("{").AppendFormat("\"label\": \"{0}\", \"value\": \"\", \"type\": \"{1}\"",
                                    HtmlUtility.EscapeStringForJSON(string.Format("< {0} >", Strings.GetString("STR_RC_NONE"))), DataSetResultType.NONE).Append("}");

                // The "None" entry was appended last without a comma, so wrapping in brackets
                // gives a complete array, for example [ {...Red...},{...Blue...},{"label": "< None
                // >", "value": "", ...} ].
                return string.Format("[ {0} ]", sb.ToString());
            }

            /// <summary>
            /// Dataset values backed by a filter: runs the dataset's filter as a lookahead query
            /// with the search term and the pseudo object, and serializes the rows as DataSetValue
            /// contracts. Each row can carry MAAC key/value pairs, and the "None" entry goes first
            /// for Legacy behavior and last for every other behavior.
            /// </summary>
            public static string BuildFilterDataSetValuesJSONString(Meldanix.ISession session,
                IDataSet dataSet, string searchTerm, PseudoObjectModel pseudoObject, DataSetBehavior datasetBehavior)
            {
                // Left empty when the query has no view attributes, in which case the lookahead
                // gets no ordering column.
                string firstOrderBy = string.Empty;

                // The filter id comes from the dataset definition, not from the caller.
                IFilter filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(session, dataSet.FilterID, false);

                string searchTermCopy = searchTerm;
                //If it's not a full text filter, add the wildcard character to the search term since no wildcard is the same as '=' so it returns unintended results
                if (!filter.Class.IsFullTextIndexed && !searchTerm.Contains('*'))
                {
                    // Example: on a filter whose class is not full-text indexed, "acme" becomes
                    // "acme*", so it works as a prefix search rather than an exact match. A term
                    // that already holds '*' is kept as typed.
                    searchTermCopy = string.Format("{0}*", searchTerm);
                }

                // The query is built from the dataset, its filter, the adjusted term and the
                // pseudo object, which can carry values from an unsaved object.
                var query = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(new CreateFilterDataSetFilterQueryProps(session, dataSet, filter, searchTermCopy, pseudoObject));

                var attributes = query.ViewAttributes;
                if (EnumerableUtils.HasItems(attributes))
                {
                    // Results are ordered by the first view attribute's data address.
                    firstOrderBy = attributes[0].DataAddress;
                }
                var jdcList = new DataContractList<DataSetValue>();

                // Returns either the rows or a flag saying the result cap was passed, together
                // with the cap that applies.
                var maxResults = query.GetFormattedLookaheadResults(firstOrderBy, null);

                // None doesn't show on autocomplete
                if (datasetBehavior == DataSetBehavior.Legacy)
                {
                    // Legacy lists put "None" first; the matching block at the end covers the
                    // other behaviors, so exactly one "None" entry is added either way.
                    jdcList.Add(new DataSetValue
                    {
                        label = string.Format("< {0} >", Strings.GetString("STR_RC_NONE")),
                        value = string.Empty,
                        type = Convert.ToString(DataSetResultType.NONE)
                    });
                }
                // We need to return nothing on the autocomplete
                if (maxResults.HasExceededMaxResults)
                {
                    // When the cap is passed no rows are listed; a single message entry with an
                    // empty value and TOO_MANY_RESULTS type replaces them, with the cap put into
                    // the localized text.
                    var displayValue = HtmlUtility.EscapeStringForJSON(Strings.GetString("STR_RC_MAXIMUMRESULTS_REACHED", maxResults.MaxResultsAllowed));
                    jdcList.Add(new DataSetValue
                    {
                        label = displayValue,
                        value = string.Empty,
                        type = Convert.ToString(DataSetResultType.TOO_MANY_RESULTS)
                    });
                }
                else if (EnumerableUtils.HasItems(maxResults.Results))
                {
                    foreach (var result in maxResults.Results)
                    {
                        // Each row's MAAC dictionary is copied into a list of Key/Value contract
                        // objects so it can be serialized along with the row.
                        var maacs = new List<MAACValue>();
                        foreach (var kvp in result.MAACValues)
                        {
                            maacs.Add(new MAACValue()
                            {
                                Key = kvp.Key,
                                Value = kvp.Value
                            });
                        }

                        // Label is the row's display text, while value is the backing value the
                        // control stores, so the two can differ.
                        jdcList.Add(new DataSetValue()
                        {
                            label = result.DisplayName,
                            value = result.BackingValue,
                            type = Convert.ToString(DataSetResultType.RESULTS),
                            maacValues = maacs
                        });
                    }
                }

                // None shows on combobox if expected
                if (datasetBehavior != DataSetBehavior.Legacy)
                {
                    // Non-legacy lists put "None" after the rows or after the cap message.
                    jdcList.Add(new DataSetValue
                    {
                        label = string.Format("< {0} >", Strings.GetString("STR_RC_NONE")),
                        value = string.Empty,
                        type = Convert.ToString(DataSetResultType.NONE)
                    });
                }
                
                // The list is serialized by its own ToJSON, unlike the hand-built string in
                // BuildDataSetValuesJSONString.
                return jdcList.ToJSON();
            }

            /// <summary>
            /// Finds extra column values for a chosen dataset entry. It runs the dataset's filter
            /// with the term, takes the first row and the first view attribute (the dataset
            /// column), and only when that row's dataset value equals the term, ignoring case,
            /// returns the row's other columns as Key/Value pairs. Otherwise it returns an empty
            /// string.
            /// </summary>
            public static string BuildFilterDataSetViewDataJSONString(Meldanix.ISession session, IDataSet dataSet, string searchTerm, PseudoObjectModel pseudoObject)
            {
                IFilter filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(session, dataSet.FilterID, false);

                IFilterQuery query = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(new CreateFilterDataSetFilterQueryProps(session, dataSet, filter, searchTerm, pseudoObject));

                // Passes -1 as the row count and keeps only the first row; no rows gives a null
                // row here.
                var viewData = query.Execute(-1, false).ElementAtOrDefault(0);
                // The first view attribute is taken as the dataset's own column; its value is
                // compared with the term and left out of the output.
                var dataSetAttr = query.ViewAttributes.FirstOrDefault();

                object dataSetValue = null;
                if (viewData != null)
                {
                    // The value is read from the row by data address and stays null when the field
                    // is not found.
                    viewData.TryGetFieldValueBy(dataSetAttr.DataAddress, out dataSetValue);
                }

                // Example: term "acme", row dataset column "ACME" passes; a row "Acme Corp" does
                // not, so a partial match never fills the other fields.
                if (dataSetAttr != null && dataSetValue != null && string.Equals(searchTerm, Convert.ToString(dataSetValue), StringComparison.CurrentCultureIgnoreCase))
                {
                    StringBuilder stringBuilder = new StringBuilder(1024);
                    // Each row item pairs a data address (Item1) with its value (Item2).
                    foreach (var item in viewData.ToList())
                    {
                        var attribute = query.ViewAttributes.FirstOrDefault(o => o.DataAddress == item.Item1);
                        // Only columns that are view attributes of the query, other than the
                        // dataset column, are written, keyed by their heading name.
                        if (attribute != null && attribute.DataAddress != dataSetAttr.DataAddress)
                        {
                            stringBuilder.Append("{");
                            stringBuilder.AppendFormat("\"Key\":\"{0}\",", HtmlUtility.EscapeStringForJSON(attribute.HeadingName));
                            stringBuilder.AppendFormat("\"Value\":\"{0}\"", HtmlUtility.EscapeStringForJSON(item.Item2));
                            stringBuilder.Append("},");
                        }
                    }

                    // Drops the trailing comma, so a City column "Paris" gives
                    // [{"Key":"City","Value":"Paris"}]; with no other columns the result is "[]".
                    return string.Format("[{0}]", stringBuilder.ToString().TrimEnd(new[] { ',' }));
                }

                // An empty string, not an empty array, tells the caller the term matched no exact
                // dataset entry.
                return string.Empty;
            }

            /// <summary>
            /// Search used when attaching documents. "All" merges the object's static documents
            /// with those of every class folder, "Dynamic" searches only folderId and "Static" only
            /// the object's own documents. Any other folderType gives an empty JSON list.
            /// </summary>
            internal static string WriteDocumentAttachResutls(Meldanix.ISession session, long folderId, long classId, long objectId, string folderType,
                string searchTerm)
            {
                DataContractList<AutoCompleteResult> results = new DataContractList<AutoCompleteResult>();
                // The object is loaded once and shared by both searches under "All".
                IObject wvObject = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, classId, objectId, GetObjectFlags.None);

                switch (folderType)
                {
                    case "All":
                        
                        // Static matches are added first, so they come before dynamic matches in
                        // the output.
                        results.AddRange(GetStaticDocuments(session, wvObject, searchTerm));
                        // Passing true makes the dynamic search cover every folder of the class,
                        // so folderId does not limit "All".
                        results.AddRange(GetDynamicDocuments(wvObject, session, folderId, searchTerm, true));
                        break;

                    case "Dynamic":
                        results.AddRange(GetDynamicDocuments(wvObject, session, folderId, searchTerm, false));
                        break;

                    case "Static":
                        results.AddRange(GetStaticDocuments(session, wvObject, searchTerm));
                        break;
                }

                return results.ToJSON();
            }

            /// <summary>
            /// Handles a live update from a screen or an embedded filter. It loads the class,
            /// screen and object, and requires both Edit and Read rights. It keeps only incoming
            /// values whose address is visible on that screen or filter and applies them to the
            /// object, then fires class triggers. It returns the requested visible targets, plus a
            /// new header when no filter is involved.
            /// </summary>
            internal static LiveUpdateResponse ResolveLiveUpdates(Meldanix.ISession session, LiveUpdate liveUpdatePackage)
            {
                //get the class, screen, and object via the liveupdate package
                long classID = Convert.ToInt64(liveUpdatePackage.ClassID);
                // The package carries its ids as values that Convert.ToInt64 turns into numbers;
                // one that cannot be converted throws before any lookup.
                long screenID = Convert.ToInt64(liveUpdatePackage.ScreenID);
                long filterId = Convert.ToInt64(liveUpdatePackage.FilterID);
                long objectID = Convert.ToInt64(liveUpdatePackage.ObjectID);
                var componentManager = ServiceProvider.GetRequiredService<IComponentManager>();

                // Each lookup below throws its own exception when nothing is found, so the
                // response is never built for a missing class, screen or object.
                IClass wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classID);
                if (wvClass is null)
                {
                    throw new InvalidClassException(Strings.GetString("STR_RC_WV_CLASSDOESNOTEXIST", classID));
                }

                IScreen screen = componentManager.GetScreenByID(session, screenID);
                if (screen is null)
                {
                    throw new Exception("Screen not found");
                }
                
                // The object is loaded through the class already found, so a class/object mismatch
                // shows up as a missing object.
                IObject wvObject = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, wvClass, objectID, GetObjectFlags.None);
                if (wvObject is null)
                {
                    throw new InvalidObjectException(Strings.GetString("STR_RC_WV_OBJECTDOESNOTEXIST", objectID));
                }
                

                //convert the liveupdate package to a response package
                LiveUpdateResponse returnLiveUpdate = new LiveUpdateResponse()
                {
                    UUID = liveUpdatePackage.UUID,
                    TimeStamp = liveUpdatePackage.TimeStamp,
                    ScreenID = liveUpdatePackage.ScreenID,
                    ClassID = liveUpdatePackage.ClassID,
                    ObjectID = liveUpdatePackage.ObjectID,
                    Targets = liveUpdatePackage.Targets,
                    Event = liveUpdatePackage.Event,
                    ModifiedValues = new Dictionary<string, string>()
                };

                //Checking security rights
                AccessRight userRights = ServiceProvider.GetRequiredService<IWorkViewUtility>().GetUsersObjectRights(session, wvClass, wvObject);
                // Both rights are needed. Without them the response still echoes the package
                // identifiers, but ModifiedValues stays empty and no header is set.
                if (userRights.IsFlagSet(AccessRight.Edit) && userRights.IsFlagSet(AccessRight.Read))
                {
                    // The address set decides both which incoming values are applied and which
                    // targets are returned.
                    HashSet<string> addresses = getSecureAttributeDataAddressList(session, screen, filterId);

                    //if we don't have a filter, filter out the modified values that the logged in user shouldn't care about
                    liveUpdatePackage.ModifiedValues = (from x in liveUpdatePackage.ModifiedValues
                                                        where addresses.Contains(x.Key)
                                                        select x).ToDictionary((x) => x.Key, (x) => x.Value);

                    //we need to modify the wvObject so that all of the modified attributes are set before we try and pull in calculated fields
                    getModifiedObjectToResolveCalculatedFields(session, wvClass, wvObject, liveUpdatePackage);

                    // Runs after the incoming values are on the object and before triggers fire,
                    // so the transient values are cleared against the updated object.
                    ITransientResolverFactory transientResolverFactory = ServiceProvider.GetRequiredService<ITransientResolverFactory>();
                    // No screen-level resolver context is passed, only the session and the class.
                    transientResolverFactory.CreateTransientResolver(session, wvClass, null).ClearAllTransientValues(wvObject, true);

                    // The trigger manager is built for this object and is used for a single
                    // trigger run below.
                    Meldanix.WorkView.Internal.IClassTriggerManager triggerManager =
                        new ClassTriggerManagerFactory(ServiceProvider.GetRequiredService<IProviderAccess>(), ServiceProvider.GetRequiredService<IDataObjectHelper>(),
                            ServiceProvider.GetRequiredService<ILegacyWorkView>(), ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.Facades.IObjectFacade>(), ServiceProvider.GetRequiredService<Internal.IEquationProcessorFactory>()).CreateClassTriggerManager(session, wvObject);

                    //Fire triggers from here, this handled saving it's own data, we don't need to handle it
                    if (wvObject.ActiveStatus == ObjectStatus.NewItem)
                    {
                        // A new, unsaved object always raises Create, whatever event the client
                        // sent.
                        triggerManager.ProcessClassTriggersForLocalChanges(ObjectEventType.Create);
                    }
                    else
                    {
                        // For an existing object, the client's event number is cast to
                        // ObjectEventType, so it must match one of that enum's values.
                        triggerManager.ProcessClassTriggersForLocalChanges((ObjectEventType)liveUpdatePackage.Event);
                    }

                    // Targets not in the visible address set are dropped silently rather than
                    // reported.
                    foreach (var requestedTarget in liveUpdatePackage.Targets.Where(x => addresses.Contains(x)))
                    {
                        var valueToGoBackToTheClient = wvObject.GetAttributeValue(requestedTarget);
                        if (valueToGoBackToTheClient != null)
                        {
                            // Stored attributes are always returned. Transient ones are returned
                            // only when flagged SQL-populated, so transient attributes without
                            // that flag are never sent back.
                            if (!valueToGoBackToTheClient.Attribute.IsTransient || valueToGoBackToTheClient.Attribute.Flags.IsFlagSet(AttributeFlags.SQLPopulated))
                            {
                                // A null or empty value is sent as an empty string, so the client
                                // always gets an entry for every returned target.
                                returnLiveUpdate.ModifiedValues
                                    .Add(requestedTarget, valueToGoBackToTheClient != null && StringUtils.IsNotNullOrEmpty(valueToGoBackToTheClient.Value) ? valueToGoBackToTheClient.Value.ToString() : string.Empty);
                            }
                        }
                    }

                    // The header is rebuilt only for screen-level updates; a positive filter id
                    // means the update came from an embedded filter, which has no header.
                    if (filterId < 1)
                    {
                        // The header/footer definition drives both the rendered header markup and
                        // its gradient stylesheet.
                        var headerFooter = getObjectHeaderForLiveUpdate(session, wvClass, wvObject);
                        string objectTitle = ObjectTitleService.GetObjectTitle(wvObject, screen);
                        // Only the inner text of the generated style element is sent to the
                        // client.
                        string gradientStyleSheet = HtmlScreenObjectHeader.GetGradientStyleSheet(headerFooter).InnerText;
                        returnLiveUpdate.Header = getObjectHeaderHTML(session, wvClass, screen, wvObject, headerFooter);
                        returnLiveUpdate.Style = gradientStyleSheet;
                        returnLiveUpdate.Title = objectTitle;
                        // The hash covers header markup plus stylesheet, so a change in either
                        // gives a different value the client can compare.
                        returnLiveUpdate.HeaderHash = calculateStringHash(returnLiveUpdate.Header + gradientStyleSheet);
                    }
                }

                return returnLiveUpdate;
            }

            /// <summary>
            /// Builds the set of data addresses a live update may touch. With a positive filterId
            /// it takes the view attributes of that filter, which must be a filter item on the
            /// screen. Otherwise it takes every attribute and document item on the screen.
            /// </summary>
            private static HashSet<string> getSecureAttributeDataAddressList(Meldanix.ISession session, IScreen screen, long filterId)
            {
                HashSet<string> retVal = new HashSet<string>();

                // Only this branch throws when nothing matches; the screen branch simply returns
                // whatever addresses exist.
                if (filterId > 0)
                {
                    bool foundFilter = false;
                    // Only filter view items on this screen are checked, so a filter id from
                    // another screen is not found.
                    foreach (var viewItem in ServiceProvider.GetRequiredService<IComponentManager>().GetViewItemsForScreen(session, screen.ID).Where(x => x.Type == ItemType.Filter).ToList())
                    {
                        IViewItemFilter wvFilter = (IViewItemFilter)viewItem;
                        if (wvFilter.FilterID == filterId)
                        {
                            // The filter definition is loaded again by id to read its view
                            // attributes, and the search stops at the first matching item.
                            foundFilter = true;
                            //this is our filter
                            //lets pull all the attribute addresses from the filter
                            foreach (var filterAttribute in ServiceProvider.GetRequiredService<IFilterProvider>().FromID(session, wvFilter.FilterID, false).ViewAttributes)
                            {
                                FilterViewAttribute fillteAttribute = (FilterViewAttribute)filterAttribute;
                                retVal.Add(fillteAttribute.DataAddress);
                            }
                            break;
                        }
                    }
                    if (!foundFilter)
                    {
                        // Thrown when no filter item on the screen has the requested id, which
                        // stops the whole live update.
                        throw new Exception("Filter not found.");
                    }
                }
                else
                {
                    //we need to find all the attribute controls so we can verify that the user should be able to see the values before sending them back
                    foreach (var viewItem in ServiceProvider.GetRequiredService<IComponentManager>().GetViewItemsForScreen(session, screen.ID).Where(x => x.Type == ItemType.Attribute || x.Type == ItemType.Document).ToList())
                    {
                        // Attribute and document items both add their address; only attributes get
                        // the extra first-segment entry below.
                        if (viewItem.Type == ItemType.Attribute)
                        {
                            var temp = ((IViewItemAttribute)viewItem).DataAddress;
                            retVal.Add(temp);

                            // Example: "12.34" adds both "12.34" and "12", so the first hop of a
                            // dotted address also counts as visible.
                            var indexDot = ((Internal.IDataAddress)viewItem).DataAddress.IndexOf('.');
                            if (indexDot != -1)
                            {
                                string firstPartOfDottedAddress = temp.Substring(0, indexDot);
                                retVal.Add(firstPartOfDottedAddress);
                            }
                        }
                        else if (viewItem.Type == ItemType.Document)
                        {
                            var colViewItem = (IViewItemDocument)viewItem;
                            retVal.Add(colViewItem.DataAddress);
                        }
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Renders the object header control to a string. A new control with its own settings
            /// is built on every call, and RenderTo hands back the rendered output through the ref
            /// argument, which is turned into text.
            /// </summary>
            private static string getObjectHeaderHTML(Meldanix.ISession session, IClass wvClass, IScreen screen, IObject wvObject, IObjectHeaderFooter header)
            {
                //We need to ensure the checkattachmentstatus webmethod that is disabled by default is enabled when writing out the object header control
                //We need a fresh instance every request otherwise the property that we set persists causing the indicenumbers to not return report links.

                HtmlScreenObjectHeader returnHeader = new HtmlScreenObjectHeader(header);

                // The settings give the control the session, class, screen and object, plus a
                // performance logging helper tied to the session.
                returnHeader.Settings = new HtmlScreenControlSettings()
                {
                    Session = session,
                    wvClass = wvClass,
                    Screen = screen,
                    wvObject = wvObject,
                    LoggingHelper = new SessionDiagnosticsHelper(session, SessionLoggingType.Performance)
                };

                object returnObject = null;
                returnHeader.RenderTo(ref returnObject);
                return returnObject.ToString();
            }

            /// <summary>
            /// Fetches the object's header/footer definition from the provider using only the
            /// session and the object.
            /// </summary>
            private static IObjectHeaderFooter getObjectHeaderForLiveUpdate(Meldanix.ISession session, IClass wvClass, IObject wvObject)
            {
                return ServiceProvider.GetRequiredService<IObjectHeaderFooterProvider>().GetHeaderForObject(session, wvObject);
            }

            /// <summary>
            /// Returns the SHA-256 of the UTF-8 bytes as lowercase hex: 32 bytes become 64
            /// characters, two per byte because of the "x2" format.
            /// </summary>
            private static string calculateStringHash(string content)
            {
                using (var hash = new SHA256Cng())
                {
                    byte[] hashed = hash.ComputeHash(Encoding.UTF8.GetBytes(content));
                    var sb = new StringBuilder();
                    foreach (var b in hashed)
                    {
                        sb.Append(b.ToString("x2"));
                    }
                    return sb.ToString();
                }
            }

            /// <summary>
            /// Writes each incoming live-update value onto the object, HTML-decoded first, so
            /// "&amp;amp;" arrives as "&amp;". A key with a dot is resolved as a dotted address to
            /// its last attribute; any other key is parsed as an attribute id of the class. The
            /// same object is returned after the changes.
            /// </summary>
            private static IObject getModifiedObjectToResolveCalculatedFields(Meldanix.ISession session, IClass wvClass, IObject wvObject, LiveUpdate liveUpdatePackage)
            {
                //iterate over the values sent to us in the liveupdate package
                foreach (var value in liveUpdatePackage.ModifiedValues)
                {
                    IAttribute attr = null;

                    //if this has a dotted address, get the very last attribute from the dotted address
                    if (value.Key.IndexOf('.') > -1)
                    {
                        // The object resolves the dotted address, so related-object paths end at
                        // an attribute of the related class.
                        attr = wvObject.AddressToLocalAttribute(value.Key);
                    }
                    else
                    {
                        //if this is not a dotted address, then the value.Key is the attribute ID
                        attr = wvClass.Attributes.Find(Convert.ToInt64(value.Key));
                    }

                    // An unknown key aborts the whole update with an exception rather than being
                    // skipped.
                    if (attr is null)
                    {
                        throw new Exception("Attribute not found.");
                    }

                    //see if we can find the attribute value
                    var attrValue = wvObject.AttributeValues.FirstOrDefault(x => x.Attribute.ID == attr.ID);
                    // Matching is by attribute id, so an existing value is changed in place and no
                    // copy is created.
                    if (attrValue != null)
                    {
                        //if we find the attributevalue, update it with the new value, this is magic, it will be reflected in the
                        //actual IObject object's AttributeValues collection, so we don't need to refresh the object
                        attrValue.Value = HttpUtility.HtmlDecode(value.Value);
                    }
                    else
                    {

                        // A value that is not loaded yet is created through the session and
                        // attached by replacing the instance's value list with a copy that
                        // includes it.
                        IAttributeValue newAttrValue = AttributeValue.CreateAttributeValue(session, attr, HttpUtility.HtmlDecode(value.Value), 0, null);
                        AttributeValueList newList = new AttributeValueList();
                        newList.AddRange(wvObject.AttributeValues);
                        newList.Add(newAttrValue);
                        wvObject.InstanceData.AttributeValues = newList;
                    }
                    //since we don't have this attribute loaded in the object already, create one, set it's value, and add to the collection
                }

                return wvObject;
            }

            #endregion Private
        }

        #endregion Attribute

        #region DatasetWildcardSearch

        /// <summary>
        /// Wildcard matcher for dataset values: pieces of the term between '*' characters must
        /// appear in order, ignoring case, anywhere in the value.
        /// </summary>
        internal class DatasetWildcardSearch
        {
            #region member variables

            /// <summary>
            /// Built once in the constructor and reused for every value that FindAll tests.
            /// </summary>
            private Regex DataSetWildcardRegex;

            #endregion member variables

            #region Constructors

            /// <summary>
            /// Example: "ac*me" splits into "ac" and "me", giving the pattern "ac.*me.*". Because
            /// the regex is not anchored, it matches "Bac-Home" as well as "acme". Empty pieces are
            /// removed, so leading, trailing or doubled '*' add nothing, and a term of only '*'
            /// gives an empty pattern that matches every value.
            /// </summary>
            public DatasetWildcardSearch(string searchTerm)
            {
                //First we need to take the users string, search term
                // Split it by the * character into a string array suitable to turn into a regex
                var temp = searchTerm.Split(
                          new char[] { '*' },
                          StringSplitOptions.RemoveEmptyEntries);

                var stringBuilder = new StringBuilder();
                foreach (var str in temp)
                {
                    // Each piece is regex-escaped, so "." or "(" in the term are matched
                    // literally.
                    stringBuilder.Append((Regex.Escape(str) + ".*"));
                }

                //Set the member variable regex to the "wildcard search" regex
                DataSetWildcardRegex = new Regex(stringBuilder.ToString(), RegexOptions.IgnoreCase);
            }

            #endregion Constructors

            #region Public Methods

            /// <summary>
            /// given a dataset value list, run the wildcard search regex
            /// </summary>
            /// <param name="list"></param>
            /// <returns></returns>
            public IEnumerable<IDataSetValue> FindAll(ICoreObjectList<IDataSetValue> list)
            {
                // Deferred query; the regex runs against DataValue only when the caller enumerates
                // the result.
                return list.Where(x => this.DataSetWildcardRegex.Match(x.DataValue).Success);
            }

            #endregion Public Methods
        }

        #endregion DatasetWildcardSearch

        #region CheckList

        /// <summary>
        /// Helpers for check-list view items: writing filter results as JSON and detecting
        /// same-class association filters.
        /// </summary>
        public class CheckList
        {
            #region Public Methods

            /// <summary>
            /// Overload without extra sorts; it passes null, so only the filter's own sorts apply.
            /// </summary>
            public static string WriteFilterResults(Meldanix.Core.Session session,
                IViewItem viewItemFilter,
                long filterId, long baseClassId, long baseObjectId,
                bool bindToParent, bool isSimpleFilterResults)
            {
                return CheckList.WriteFilterResults(session, viewItemFilter, filterId,
                    baseClassId, baseObjectId, bindToParent, isSimpleFilterResults, null);
            }

            /// <summary>
            /// Runs the filter for a check list, optionally bound to a parent object, and writes
            /// the rows as JSON. The non-simple form uses JsonQueryResultWriter with a 2000-row
            /// cap. The simple form uses JsonQueryResultWriter2 with the configured editable-filter
            /// row cap and no text truncation.
            /// </summary>
            public static string WriteFilterResults(Meldanix.Core.Session session,
                IViewItem viewItemFilter,
                long filterId, long baseClassId, long baseObjectId,
                bool bindToParent, bool isSimpleFilterResults, Dictionary<string, SortType> additionalSorts)
            {

                var wvFilter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(session, filterId, false);


                // The base class and object ids go into the query props whether or not
                // bindToParent is set.
                var fq = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(session, wvFilter, baseClassId, baseObjectId));

                if (bindToParent && baseClassId > 0 && baseObjectId > 0)
                {
                    // The related-object constraint is added only when both ids are positive.
                    fq.ConstrainToRelatedObject(baseClassId, baseObjectId);
                }

                // When the filter has no view attribute with ID 2, one is added with address "2",
                // heading "Name" and the flag set to true, so the results always carry that
                // column.
                if (wvFilter.ViewAttributes.Where(x => x.ID == 2).Count() == 0)
                {
                    fq.AddViewAttribute(Convert.ToString(2), "Name", true);
                }

                if (additionalSorts != null)
                {
                    // Extra sorts are added to the filter's existing sorts; nothing is removed
                    // first.
                    foreach (var sort in additionalSorts)
                    {
                        fq.AddSort(sort.Key, sort.Value);
                    }
                }

                //Run the filterquery engine to retrieve the results
                StringBuilder filterListResults = new StringBuilder();

                //There are two formats here
                // 1) simple filter results that write out ALL the results for an embedded viewitem filter...by default we only show 2000
                // 2) a paginated version that shows x items per page.
                // The overall concern is that returning 2000 results should be a relatively exception situation.
                //  So these formats are most likely to be the same after testing.
                if (!isSimpleFilterResults)
                {
                    // The result is cast to LegacyQueryResults before writing, and 2000 is passed
                    // both as the row count for Execute and as the writer limit.
                    LegacyQueryResults qResults = fq.Execute(2000, true) as LegacyQueryResults;
                    qResults.WriteTo(new JsonQueryResultWriter(session, filterListResults),
                        FilterExecutionContext.WebClient, 2000);
                }
                else
                {
                    // The configured row cap is converted to a long and used both for execution
                    // and for the writer.
                    IQueryResults qResults = fq.Execute(Convert.ToInt64(Meldanix.WorkView.Core.Configuration.UnityEditableFilterMaxRows), true);
                    // Long text values are written in full for the simple form.
                    qResults.TruncateTextFields = false;
                    (qResults as LegacyQueryResults).WriteTo(new JsonQueryResultWriter2(session, filterListResults),
                        FilterExecutionContext.WebClient, Convert.ToInt64(Meldanix.WorkView.Core.Configuration.UnityEditableFilterMaxRows));
                }

                return (filterListResults.ToString());
            }

            /// <summary>
            /// True when GetTheClassThatIsBeingSameClassAssociatedTo finds a class, that is,
            /// returns a positive id.
            /// </summary>
            public static bool TheFilterBeingExecutedIsConsideredASameClassAssociationFilter(Meldanix.Core.Session session,
                WorkView.Core.Class filtersClass, IV2ViewItem vi)
            {
                return CheckList.GetTheClassThatIsBeingSameClassAssociatedTo(session, filtersClass, vi) > 0;
            }

            /// <summary>
            /// Returns the related class id when the view item's filter has both a source and a
            /// linked dotted address, both valid for the filter's class, and both first attributes
            /// point to the same related class. In every other case it returns 0.
            /// </summary>
            public static long GetTheClassThatIsBeingSameClassAssociatedTo(Meldanix.Core.Session session, WorkView.Core.Class filtersClass, IV2ViewItem vi)
            {
                if (vi != null
                    && StringUtils.IsNotNullOrEmpty(vi.Filter.SourceDottedAddress)
                    && StringUtils.IsNotNullOrEmpty(vi.Filter.LinkedDottedAddress))
                {
                    var sourceDA = ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(session, filtersClass, vi.Filter.SourceDottedAddress);
                    var linkedDA = ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(session, filtersClass, vi.Filter.LinkedDottedAddress);
                    if (sourceDA.IsValid && linkedDA.IsValid
                        && sourceDA.GetFirstAttribute().RelatedClassID == linkedDA.GetFirstAttribute().RelatedClassID)
                    {
                        // Either address could be used here, since the condition above requires
                        // both first attributes to have the same related class.
                        return sourceDA.GetFirstAttribute().RelatedClassID;
                    }
                }

                return 0;
            }

            #endregion Public Methods
        }

        #endregion CheckList

        #region View

        /// <summary>
        /// View Helper class
        /// </summary>
        public class View
        {
            #region Public Methods

            /// <summary>
            /// Builds the HTML error page for an exception
            /// </summary>
            /// <param name="ex"></param>
            /// <returns></returns>
            public static string WriteWorkViewErrorPage(System.Exception ex)
            {
                // Builds a complete HTML error page for an exception: an embedded stylesheet, a
                // title, compatibility, author and charset meta tags, a body class, and the viewer
                // error control. It is written with no newlines or indentation, so the page comes
                // back as a single line.
                var htmlPage = new HTMLPage();

                // Error style sheet
                Assembly assb = System.Reflection.Assembly.GetExecutingAssembly();
                // Manifest resource names are the assembly name plus the dotted folder path, for
                // example "X.ApplicationServerViewWriter.Resources.Themes.style.css" for an
                // assembly named X.
                string styleSheetStreamPath = string.Format("{0}.{1}", assb.GetName(false).Name, "ApplicationServerViewWriter.Resources.Themes.style.css");
                using (StreamReader sr = new StreamReader(assb.GetManifestResourceStream(styleSheetStreamPath)))
                {
                    // The stylesheet is inlined into a style element, so the page needs no further
                    // request to be styled.
                    htmlPage.Header.Styles.Add(new HTMLStyle { InnerHTML = sr.ReadToEnd() });
                }

                htmlPage.Header.Title = new HTMLTitle { InnerHTML = "Error displaying object" };
                htmlPage.Header.Metatags.Add(new HTMLMeta
                {
                    HttpEquiv = HTMLEnumerations.MetaHttpEquiv.X_UA_Compatible,
                    Content = "IE=11"
                });

                htmlPage.Header.Metatags.Add(new HTMLMeta
                {
                    Name = HTMLEnumerations.MetaNames.Author,
                    Content = "Meldanix Software Inc."
                });

                htmlPage.Header.Metatags.Add(new HTMLMeta
                {
                    Charset = Encoding.UTF8
                });

                htmlPage.Body.Class.Add("dranerel_wv_body_error");
                // The error control receives the exception and renders its content into the body.
                htmlPage.Body.Children.Add(new HtmlViewerError(ex));

                var viewerHTML = string.Empty;
                using (var sw = new StringWriter())
                using (var hw = new System.Web.UI.HtmlTextWriter(sw, string.Empty))
                {
                    // An empty newline and zero indent keep the rendered markup compact.
                    hw.NewLine = string.Empty;
                    hw.Indent = 0;

                    htmlPage.Render(hw);
                    viewerHTML = sw.ToString();
                }

                return viewerHTML;
            }

            public static string WriteStaticWorkViewPage(Meldanix.Core.Session session, string page)
            {
                Assembly assb = System.Reflection.Assembly.GetExecutingAssembly();
                string streamPath = string.Format("{0}.{1}", assb.GetName(false).Name, string.Format("ApplicationServerViewWriter.Resources.Html.{0}.htm", page));
                using (StreamReader sr = new StreamReader(assb.GetManifestResourceStream(streamPath)))
                {
                    return sr.ReadToEnd().Replace("<@SessionID@>", session.ID);
                }
            }

            #endregion Public Methods
        }

        #endregion View

        #region Filters

        /// <summary>
        /// Embedded filter helpers: the cached batch result pipeline, sort and constraint handling,
        /// constraint parsing from JSON, XML and API models, batch request dispatch, and value
        /// formatting.
        /// </summary>
        public class Filters
        {
            #region Constructors

            #endregion Constructors

            #region Public Methods

            /// <summary>
            /// Asks the cache entry whether the given sorts or constraints differ from those stored
            /// with its results; true forces a new query.
            /// </summary>
            public static bool CheckSortsAndConstraints(FilterQueryResultsCache fqCache, Dictionary<string, SortType> additionalSorts, List<JSONFilterConstraint> constraints)
            {
                return fqCache.constraintsHaveChangedSinceLastCache(additionalSorts, constraints);
            }

            /// <summary>
            /// Apply the sort and constrains to the filterquery
            /// </summary>
            /// <param name="fq"></param>
            /// <param name="additionalSorts"></param>
            /// <param name="constraints"></param>
            public static void ApplySortsAndConstraints(IFilterQuery fq,
                Dictionary<string, SortType> additionalSorts,
                List<JSONFilterConstraint> constraints)
            {
                // A null dictionary keeps the query's current sorts. A non-null one, even an empty
                // one, removes them all first, so an empty dictionary leaves the query with no
                // sorts.
                if (additionalSorts != null)
                {
                    //Remove all current sorts
                    fq.RemoveAllSorts();
                    foreach (var sort in additionalSorts)
                    {
                        fq.AddSort(sort.Key, sort.Value);
                    }
                }
                // Constraints are added after the sorts and do not depend on whether sorts
                // changed.
                Filters.AddConstraintsToFilterQuery(fq, constraints);
            }

            /// <summary>
            /// Marks a filter query result set in the cache as stale
            /// </summary>
            /// <param name="filterGUID"></param>
            public static void MarkFilterQueryResultsStale(string filterGUID, Meldanix.Core.Session session)
            {
                // the logic in webmethods handles filterguids that don't exist in the cache
                FilterQueryResultsCache fqCacheResults = FilterQueryResultsCache.retrieveFromCache(session, filterGUID);
                // A missing entry is created, so the stale flag is still recorded and the next
                // read of that GUID reruns the query.
                if (fqCacheResults == null)
                {
                    fqCacheResults = new FilterQueryResultsCache(session, filterGUID);
                }
                fqCacheResults.filterIsStale = true;
                // The flag only takes effect once the entry is written back to the cache.
                fqCacheResults.writeToCache();
            }

            #endregion Public Methods

            #region Private Methods

            /// <summary>
            /// Check a dictionary of sorts to see if any exist where the sort column is a long text column. We cannot perform server side sorting on these columns if the query is using a return query
            /// </summary>
            /// <param name="session"></param>
            /// <param name="baseClassId"></param>
            /// <param name="baseObjectId"></param>
            /// <param name="sorts"></param>
            /// <returns></returns>
            private static bool checkForUnsupportedSQLSortColumns(Meldanix.Core.Session session, long baseClassId, long baseObjectId, Dictionary<string, SortType> sorts)
            {
                // Returns true when any sort column's last attribute is a long text attribute that
                // is not a stock attribute, meaning the sort has to happen in memory; null or
                // empty sorts give false.
                if(sorts is null || sorts.Count == 0)
                {
                    return false;
                }
                bool needsInMemSorting = false;
                var clss = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, baseClassId);
                foreach(var sort in sorts)
                {
                    // Each sort key is resolved as a dotted address on the base class to its last
                    // attribute.
                    IAttribute attr = ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(session, clss, sort.Key).GetLastAttribute(false);
                    if (!attr.IsStockAttribute && attr.IsLongTextAttribute)
                    {
                        needsInMemSorting = true;
                        // there can only be one sort on a filter
                        break;
                    }
                }

                return needsInMemSorting;

            }

            #region Public

            /// <summary>
            /// Creates a new batch fiitler request and write the result to a string
            /// </summary>
            /// <param name="session"></param>
            /// <returns></returns>
            public static string WriteFilterResults(Meldanix.Core.Session session,
                string filterGUID, //old parameter... we are now caching by filter id because we are refreshing sessions
                BatchFilterOperationTypes operationType,
                long filterId,
                long baseClassId, long baseObjectId,
                bool bindToParent, bool isInlineEdit,
                Dictionary<string, SortType> sorts,
                string jsonConstraints, string strSourceDottedAddress, string strLinkedDottedAddress,
                PaginationType pagination = 0, int itemsPerPage = 0,
                List<APIConstraintModel> baseConstraints = null,
                ICoreObjectList<IViewItemFilterColumn> editableColList = null)
            {

                // Main embedded filter pipeline. It loads or creates the cache entry for the
                // filter GUID and settles which sorts and constraints apply. It reruns the query
                // when the cache cannot be reused and stores the new results. It then moves the
                // page and writes one page as JSON, or, for AddExistingItems, returns every item
                // id.
                var resultsText = new StringBuilder();

                //the results can either be tied to the fqCahe object or independently reconstructed in this method
                IQueryResults queryResults;
                // The filter's ClassID is used below for constraint parsing and sort checks; the
                // baseClassId argument is not used for those.
                var wvFilter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(session, filterId, false);

                bool recomputeResults = false;
                var constraints = new List<JSONFilterConstraint>();

                //Added same class association parameters to this and TheFilterBeingExecutedIsConsideredASameClassAssociationFilter method. This
                //method is no longer using static dotted addresses to determine if this filter is a parent constrain filter or a sameclass association.
                bool isSameClassAssociation = WorkViewUtility.IsSameClassAssociation(session.DataSourceName, strSourceDottedAddress, strLinkedDottedAddress, filterId);


                // The cache entry is keyed by session and filter GUID, and every write below goes
                // back under the same key.
                FilterQueryResultsCache fqCacheResults = FilterQueryResultsCache.retrieveFromCache(session, filterGUID);
                if (fqCacheResults == null)
                {
                    fqCacheResults = new FilterQueryResultsCache(session, filterGUID);
                }
                // Zero keeps the page size already stored in the cache entry.
                if (itemsPerPage != 0)
                {
                    fqCacheResults.paginationDetails.itemsPerPage = itemsPerPage;
                }
                // With cached results, operations other than a sort reuse the cached sorts, while
                // a sort operation keeps the caller's sorts and checks whether they need in-memory
                // sorting.
                if (fqCacheResults.hasResults())
                {
                    //if we have results, we use the Filter instead of the jsonConsrtraints (because they are defuncted now)
                    if (operationType != BatchFilterOperationTypes.SortResults)
                    {
                        //this means just sort the same way the filter was sorted before
                        sorts = fqCacheResults.Sorts;
                    }
                    else
                    {
                        //see if we need to do an in memory sort
                        fqCacheResults.needInMemorySort = checkForUnsupportedSQLSortColumns(session, wvFilter.ClassID, baseObjectId, sorts);
                    }

                    //apply the constraints that were stored in the cache.....
                    if (operationType != BatchFilterOperationTypes.SearchFilter && operationType != BatchFilterOperationTypes.Refresh && operationType != BatchFilterOperationTypes.GetActiveView)
                    {
                        // Operations other than search, refresh and active view keep the cached
                        // constraints, so paging or adding items does not reapply client
                        // constraints.
                        constraints = fqCacheResults.Constraints;
                    }
                    else
                    {
                        //apply the constraints for the user. 
                        constraints = new List<JSONFilterConstraint>();
                        // Base constraints are added before the client's JSON constraints, and
                        // both are checked against the filter's class.
                        constraints.AddRange(ParseJSONConstraints(session, wvFilter.ClassID, baseConstraints));
                        constraints.AddRange(ParseJSONConstraints(session, wvFilter.ClassID, jsonConstraints));
                    }

                    // A bound filter whose cached results belong to another parent object is
                    // marked stale, so the code below reruns it.
                    if (bindToParent && (fqCacheResults.results.BaseClassId != baseClassId || fqCacheResults.results.BaseObjectId != baseObjectId))
                    {
                        fqCacheResults.filterIsStale = true;
                    }
                }
                else
                {
                    //see if we need to do an in memory sort because our columns are not supported in a return query
                    fqCacheResults.needInMemorySort = checkForUnsupportedSQLSortColumns(session, wvFilter.ClassID, baseObjectId, sorts);
                    //apply the constraints for the user. 
                    constraints = new List<JSONFilterConstraint>();
                    // First load: constraints come only from the request, base constraints first.
                    constraints.AddRange(ParseJSONConstraints(session, wvFilter.ClassID, baseConstraints));
                    constraints.AddRange(ParseJSONConstraints(session, wvFilter.ClassID, jsonConstraints));
                }
                //if we don't have cached results, need to execute the filter by running query stuff
                //if we have cached results, and the filter is stale, need to execute the filter by running querystuff
                //if we havce cached results, but we didn't interact with the filter, and we are doing an "Add Filter" operation, execute the filter the first time.....
                //if we have cached results, and we are using the same filter instance in a different tab..due to the magic, we will have already interacted with the filter, so we don't have to execute the filter the first time
                //I don't care how this is constructed, only way do it was to use the if statements.
                if (fqCacheResults.hasResults() == false || fqCacheResults.filterIsStale == true
                    || CheckSortsAndConstraints(fqCacheResults, sorts, constraints)
                    || operationType == BatchFilterOperationTypes.GetActiveView //There are actions that we want to re-run the filter query for when we just move between filters, sorting is just a hack for now
                    || (operationType == BatchFilterOperationTypes.AddExistingItems && fqCacheResults.hasInteractedWithFilter == false) //only execute the filter the first time we add existing items on a filter, other wise, leave it alone.
                    || (operationType == BatchFilterOperationTypes.Refresh || (operationType == BatchFilterOperationTypes.PageResults && !fqCacheResults.hasInteractedWithFilter))
                    )
                {

                    // Reached when any of these is true: no cached results, stale, changed sorts
                    // or constraints, GetActiveView, Refresh, the first AddExistingItems, or the
                    // first PageResults since the user last worked with the filter. Otherwise the
                    // cached results are reused.
                    recomputeResults = true;

                    //We need to execute the filter to compute new results
                    //Build a new filter query
                    
                    var fq = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(session, wvFilter, baseClassId, baseObjectId));
                    // class for source is null on a parent query being loaded
                    long sourceClassId = 0;
                    // A source address of "0" counts as no source; otherwise sourceClassId
                    // receives the id of the first attribute on the source dotted address.
                    if (StringUtils.IsNotNullOrEmpty(strSourceDottedAddress) && !strSourceDottedAddress.Equals("0"))
                    {
                        IClass clsSource = wvFilter.Class;
                        IAttribute attrSource = ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(session, clsSource, strSourceDottedAddress).GetFirstAttribute();
                        sourceClassId = attrSource.ID;
                    }


                    //Check if filter is constrained to related object
                    if (bindToParent && baseClassId > 0 && baseObjectId != 0)
                    {
                        // we want to use v2 logic where Attribute ID is the preferred way of using the providers
                        // otherwise we use Class AttributeName which is less secure and possibly ambigious  
                        var dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
                        // A same-class association passes 0 as the source attribute id; other
                        // bound filters pass the first source attribute's id.
                        fq.ConstrainToRelatedObject(baseClassId, baseObjectId, sourceAttributeId: (WorkViewUtility.IsSameClassAssociation(session.DataSourceName, strSourceDottedAddress, strLinkedDottedAddress, filterId) ? 0 : sourceClassId));
                    }

                    // The class overload in this class decides from the flags and the source
                    // address, not from the view item.
                    if (TheFilterBeingExecutedIsConsideredASameClassAssociationFilter(session, wvFilter.Class, bindToParent, isSameClassAssociation, strSourceDottedAddress))
                    {
                        fq.ForceQueryToRunAsSameClassAssociation(GetTheClassThatIsBeingSameClassAssociatedTo(session, wvFilter.Class, bindToParent, isSameClassAssociation, strSourceDottedAddress));
                    }

                    // When in-memory sorting is needed the query gets null sorts and keeps its own
                    // order; the writer applies the requested sort later.
                    Filters.ApplySortsAndConstraints(fq, ((fqCacheResults.needInMemorySort) ? null : sorts), constraints);
                    //We have to do a "select *" for now because there is no way to know which fields will be requested for display.
                    fqCacheResults.Sorts = sorts;
                    // The sorts and constraints saved here are what CheckSortsAndConstraints
                    // compares against on the next request.
                    fqCacheResults.Constraints = constraints;
                    //Mark that this operate was a user-initiated interaction with the filter, not merely loading out the filter when the user moved between filters
                    if (operationType != BatchFilterOperationTypes.GetActiveView)
                    {
                        // Only GetActiveView leaves the interaction flag as it was, so simply
                        // switching to a filter does not count as user interaction.
                        fqCacheResults.hasInteractedWithFilter = true;
                    }
                    // Runs the query with -1 as the row count, and the total is stored for paging.
                    queryResults = fq.Execute(-1, true);
                    long countOfItems = queryResults.Count;

                    fqCacheResults.paginationDetails.numberOfItems = countOfItems;

                    // Turning off text truncation is left to the utility, which decides from the
                    // filter, the inline edit flag and the editable columns.
                    if (ServiceProvider.GetRequiredService<IWorkViewUtility>().ShouldOverrideTruncate(session, filterId, isInlineEdit, editableColList))
                    {
                        queryResults.TruncateTextFields = false;
                    }

                    // The new results replace the cached ones and are written to the cache before
                    // paging, so a failure in output writing does not lose them.
                    fqCacheResults.results = queryResults;
                    fqCacheResults.writeToCache( );
                }
                else
                {
                    //we retrieved results from the cache, so we don't need to recompute them
                    queryResults = fqCacheResults.results;
                }

                // The page is moved on the cached pagination details, whether the results are new
                // or cached.
                if (!pagination.Equals(PaginationType.NONE))
                {
                    fqCacheResults.paginationDetails.changePage(pagination);
                }

                //After determing how to get results, write them ths same
                List<string> fullIDList = new List<string>();
                if (operationType == BatchFilterOperationTypes.AddExistingItems)
                {
                    // Writes the current page and returns the full list of item ids; the flag set
                    // to true selects the id-list mode.
                    fullIDList = (queryResults as LegacyQueryResults).WriteToNewViewerEmbeddedFilter(new JsonQueryResultWriter2(session, resultsText),
                    FilterExecutionContext.WebClient, fqCacheResults.paginationDetails.offsetIndex,
                    (long)fqCacheResults.paginationDetails.itemsPerPage, fqCacheResults.paginationDetails.numberOfItems,
                    true, null);

                    //save off the full list of itemids for this FQ to the cache
                    fqCacheResults.fullIDList = fullIDList;
                    fqCacheResults.writeToCache();

                    // The ids are joined into a JSON array, for example ids 5 and 9 give "[5,9]";
                    // no page text is returned for this operation.
                    return string.Format("[{0}]", string.Join(",", fullIDList));
                }

                // Only the first sort is handed to the writer; the filter allows one clickable
                // header sort, so that is the only one that exists.
                if (fqCacheResults.needInMemorySort)
                {
                    //since we cannot do server side out of band sorting on a long text column, we are doing it on the client side.
                    //in this situation, there can only be one sort in the collection (by definition of only a column header is clickable and not sortable), so
                    var sort = sorts.First();
                    (queryResults as LegacyQueryResults).WriteToNewViewerEmbeddedFilter(new JsonQueryResultWriter2(session, resultsText, editableColList),
                    FilterExecutionContext.WebClient, fqCacheResults.paginationDetails.offsetIndex,
                    (long)fqCacheResults.paginationDetails.itemsPerPage, fqCacheResults.paginationDetails.numberOfItems,
                    false, new Dictionary<string, SortType>() { { sort.Key, sort.Value } });
                }
                else
                {
                    (queryResults as LegacyQueryResults).WriteToNewViewerEmbeddedFilter(new JsonQueryResultWriter2(session, resultsText, editableColList),
                        FilterExecutionContext.WebClient, fqCacheResults.paginationDetails.offsetIndex,
                        (long)fqCacheResults.paginationDetails.itemsPerPage, fqCacheResults.paginationDetails.numberOfItems,
                        false, null);
                }

                // The writer has filled resultsText with the page JSON by this point.
                return (resultsText.ToString());
            }

            /// <summary>
            /// True when GetTheClassThatIsBeingSameClassAssociatedTo returns a positive class id
            /// for the same arguments.
            /// </summary>
            public static bool TheFilterBeingExecutedIsConsideredASameClassAssociationFilter(Meldanix.Core.Session session,
                IClass filtersClass, bool isConstrainToParent, bool isSameClassAssociation, string strSourceDottedAddress)
            {
                return Filters.GetTheClassThatIsBeingSameClassAssociatedTo(session, filtersClass,
                    isConstrainToParent, isSameClassAssociation, strSourceDottedAddress) > 0;
            }

            /// <summary>
            /// Returns the related class id of the source address's first attribute, but only when
            /// the filter is bound to a parent, is a same-class association, and has a source
            /// address that is not empty or "0". Otherwise it returns 0.
            /// </summary>
            public static long GetTheClassThatIsBeingSameClassAssociatedTo(Meldanix.Core.Session session,
                IClass filtersClass, bool isConstrainToParent, bool isSameClassAssociation, string strSourceDottedAddress)
            {
                if (isConstrainToParent && isSameClassAssociation
                    && StringUtils.IsNotNullOrEmpty(strSourceDottedAddress) && !strSourceDottedAddress.Equals("0"))
                {
                    return ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(session, filtersClass,
                        strSourceDottedAddress).GetFirstAttribute().RelatedClassID;
                }

                return 0;
            }

            /// <summary>
            /// Reads a JSON array of constraints and keeps only those that
            /// IsValidJSONFilterConstraint accepts for the class; null or empty input gives an
            /// empty list. Any failure is logged and thrown again.
            /// </summary>
            public static List<JSONFilterConstraint> ParseJSONConstraints(Meldanix.Core.Session session, long baseClassId, string filterConstraints)
            {
                var jsonConstraints = new List<JSONFilterConstraint>();

                if (StringUtils.IsNotNullOrEmpty(filterConstraints))
                {
                    try
                    {
                        JSONFilterConstraint[] constraints;
                        // The text is encoded as UTF-16 before deserialization; the JSON
                        // serializer reads UTF-16 input as well as UTF-8.
                        using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(filterConstraints)))
                        {
                            constraints = (JSONFilterConstraint[])new DataContractJsonSerializer(typeof(JSONFilterConstraint[])).ReadObject(ms);
                        }

                        // The class is loaded once and used to resolve every constraint's dotted
                        // address.
                        IClass wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session.DataSourceName, baseClassId);

                        foreach (JSONFilterConstraint x in constraints)
                        {
                            if (IsValidJSONFilterConstraint(session, wvClass, x))
                            {
                                jsonConstraints.Add(x);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged here before being thrown again, so callers still see the failure.
                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                        throw ex;
                    }
                }
                return jsonConstraints;
            }

            /// <summary>
            /// Use this when reading the API constraints from an embeddedfilter/batchfilterrequest/webmethodrequest, they will explicitly get JSON constraints
            /// </summary>
            /// <param name="session"></param>
            /// <param name="baseClassId"></param>
            /// <param name="apiConstraints"></param>
            /// <returns></returns>
            public static List<JSONFilterConstraint> ParseJSONConstraints(Meldanix.Core.Session session, long baseClassId, List<APIConstraintModel> apiConstraints)
            {
                // Same validation as the JSON overload, but each API model is first converted to a
                // JSONFilterConstraint; null or empty input gives an empty list.
                var jsonConstraints = new List<JSONFilterConstraint>();

                if (apiConstraints != null && apiConstraints.Count > 0)
                {
                    try
                    {
                        IClass wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session.DataSourceName, baseClassId);

                        foreach (APIConstraintModel x in apiConstraints)
                        {
                            var jsonConstraint = JSONFilterConstraint.FromAPIConstraint(x);
                            if (IsValidJSONFilterConstraint(session, wvClass, jsonConstraint))
                            {
                                jsonConstraints.Add(jsonConstraint);
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                        throw ex;
                    }
                }
                return jsonConstraints;
            }

            /// <summary>
            /// A constraint needs both an ID and a value. For a Date or DateTime attribute, "=",
            /// "NULL" and "NOT NULL" pass without parsing. Any other operator needs a parseable
            /// date, and on SQL Server the date must not fall before 1753-01-01. Non-date
            /// attributes always pass.
            /// </summary>
            private static bool IsValidJSONFilterConstraint(Meldanix.Core.Session session, IClass wvClass, JSONFilterConstraint node)
            {
                bool retVal = false;
                //Validate datetime constraint. SQL Server does not understand dates outside of 1/1/1753 and greater as a valid value for a search. Therefore, we need to return no results.
                if (StringUtils.IsNotNullOrEmpty(node.ID) && StringUtils.IsNotNullOrEmpty(node.constraintValue))
                {
                    // The constraint ID is a dotted address resolved to its last attribute, whose
                    // type selects the date rules.
                    IAttribute attr = ServiceProvider.GetRequiredService<IDottedAddressProvider>().CreateDottedAddress(session, wvClass, node.ID).GetLastAttribute(false);
                    if (attr.Type == AttributeType.Date ||
                   attr.Type == AttributeType.DateTime)
                    {
                        if (node.filterOperator.Equals("=") || node.filterOperator.Equals("NULL") || node.filterOperator.Equals("NOT NULL"))
                        {
                            retVal = true;
                        }
                        else
                        {
                            DateTime dateTimeString;
                            // An unparseable date leaves retVal false, so for example ">" with
                            // "tomorrow" is dropped.
                            if (DateTime.TryParse(node.constraintValue, out dateTimeString))
                            {
                                // Example: ">" with "1/1/1700" is rejected on SQL Server but kept
                                // on other database providers.
                                if (Meldanix.Data.Database.OnBaseDatabase.GetDatabaseProvider(session.DataSourceName) == Meldanix.Data.DatabaseProvider.SQLServer && dateTimeString < new DateTime(1753, 1, 1))
                                {
                                    retVal = false;
                                }
                                else
                                {
                                    retVal = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        retVal = true;
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Turns JSON constraints into query constraint props and adds them in one call;
            /// constraints with an empty ID or value are skipped. An empty or null list adds
            /// nothing.
            /// </summary>
            public static void AddConstraintsToFilterQuery(IFilterQuery fq, List<JSONFilterConstraint> filterConstraints)
            {

                if (EnumerableUtils.HasItems(filterConstraints))
                {
                    List<IFilterQueryConstraintProps> queryProps = new List<IFilterQueryConstraintProps>();
                    foreach (var node in filterConstraints)
                    {
                        //Only apply constraints that are not empty..
                        if (StringUtils.IsNotNullOrEmpty(node.ID) && StringUtils.IsNotNullOrEmpty(node.constraintValue))
                        {
                            // An "=" operator wraps the value in '*', so "=" with "abc" is sent as
                            // "*abc*" and acts as a contains match. Other operators pass the value
                            // unchanged.
                            queryProps.Add(new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(
                                    node.ID,
                                    Meldanix.Common.Core.WorkView.WorkViewUtilities.StringOperatorToWvOperator(
                                        node.filterOperator),
                                    node.filterOperator.Equals("=") ?
                                    "*" + node.constraintValue + "*" : node.constraintValue,
                                     Meldanix.Common.Core.WorkView.WorkViewUtilities.StringConnectorToWvConnector(node.connector),
                                      Meldanix.Common.Core.WorkView.WorkViewUtilities.StringGroupingToWvGrouping(node.grouping)));
                        }
                    }

                    // Called once with every prop, even when all constraints were skipped and the
                    // list is empty.
                    fq.AddConstraints(queryProps);
                }
            }

            /// <summary>
            /// Reads constraints from XML shaped as Keywords/QueryKeyword elements with ID,
            /// OPERATOR, CONNECTOR and GROUPING attributes and the value as inner text. The values
            /// are passed without the '*' wrapping used for JSON "=".
            /// </summary>
            public static void AddXMLConstraintsToFilterQuery(IFilterQuery fq, IClass wvClass, string filterConstraints)
            {
                if (StringUtils.IsNotNullOrEmpty(filterConstraints))
                {
                    try
                    {
                        // The resolver is set to null before a hardened load, so external
                        // references in the XML are not resolved.
                        XmlDocument doc = new XmlDocument() { XmlResolver = null };

                        SecureXmlDocument.SecureLoadXml(doc, filterConstraints);

                        List<IFilterQueryConstraintProps> queryProps = new List<IFilterQueryConstraintProps>();
                        foreach (XmlNode qNode in doc.SelectNodes("Keywords/QueryKeyword"))
                        {

                            queryProps.Add(new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(
                                    qNode.Attributes.GetNamedItem("ID").Value,
                                    Meldanix.Common.Core.WorkView.WorkViewUtilities.StringOperatorToWvOperator( qNode.Attributes.GetNamedItem("OPERATOR").Value),
                                    qNode.InnerText,
                                    Meldanix.Common.Core.WorkView.WorkViewUtilities.StringConnectorToWvConnector(qNode.Attributes.GetNamedItem("CONNECTOR").Value),
                                    Meldanix.Common.Core.WorkView.WorkViewUtilities.StringGroupingToWvGrouping(qNode.Attributes.GetNamedItem("GROUPING").Value)));
                        }
                        // Every keyword is added in one call after all nodes are parsed, so a
                        // parse failure adds none of them.
                        fq.AddConstraints(queryProps);
                    }
                    catch (XmlException xEx)
                    {
                        // XML parse errors are wrapped with the class name; other failures are
                        // logged and thrown again.
                        throw new Exception(
                             String.Format("Unable to parse Client Side API Constraints for Filter Query on class {0}",
                             wvClass.Name), xEx);
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                        throw ex;
                    }
                }
            }

            #endregion Public

            #region Api Constraints helpers

            /// <summary>
            /// Parses constraint XML into API models; null or empty input gives an empty list, and
            /// encoded input is URL-decoded before it is loaded.
            /// </summary>
            internal static List<APIConstraintModel> GetAPIConstraints(string constraintXml, bool xmlIsEncoded)
            {
                if (String.IsNullOrEmpty(constraintXml))
                {
                    return new List<APIConstraintModel>();
                }

                if (xmlIsEncoded)
                {
                    constraintXml = UrlUtility.UrlDecode(constraintXml);
                }
                
                var constraints = new List<APIConstraintModel>();
                XmlDocument doc = new XmlDocument() { XmlResolver = null };
                SecureXmlDocument.SecureLoadXml(doc, constraintXml);

                // Each QueryKeyword node is turned into an APIConstraintModel by the serializer,
                // in document order.
                foreach (XmlNode qNode in doc.SelectNodes("Keywords/QueryKeyword"))
                {
                    
                    constraints.Add(
                        APIConstraintModelSerializer.FromXML(qNode));
                    
                }

                return constraints;
            }

            #endregion Api Constraints helpers
            #endregion Private Methods
            /// <summary>
            /// Checks access to the request's filter, then runs each operation in order and appends
            /// its text to a JSON array. Once one operation returns false, the rest are cancelled
            /// but still contribute their ResultsText. Example: three operations with the second
            /// failing give "[r1,r2,r3]", where r3 is the cancelled operation's text.
            /// </summary>
            public static void ProcessBatchFilterRequest(Meldanix.Core.Session session, string strRequest, string jsonConstraints, StringBuilder response)
            {
                // The JSON constraints go into the request so its operations can apply them.
                var request = new BatchFilterRequest(session, strRequest, jsonConstraints); // Without jsonConstraints passed in filter constraints would not always be honored
                // Access is checked before anything is written to the response.
                ServiceProvider.GetRequiredService<ISecurityResolverFactory>().CreateSecurityResolver(session.DataSourceName).ValidateAccessToFilter(session.User, request.FilterId);

                bool aborted = false;
                // Results are wrapped in an array
                response.Append('[');

                foreach (var operation in request.Operations)
                {
                    if (!aborted)
                    {
                        if (!operation.ExecuteWithContext(request))
                        {
                            aborted = true;
                        }
                    }
                    else
                    {
                        operation.Cancel();
                    }

                    response.Append(operation.ResultsText);
                    // A comma follows every operation except the last, so the array is valid
                    // however many operations run.
                    if (operation != request.Operations.Last())
                    {
                        // This lets me encapsulate the results in an array reference
                        // since we can't guarantee length unless we execute
                        response.Append(',');
                    }
                }

                response.Append(']');
            }

            /// <summary>
            /// Formats a raw value for a view item by attribute type. Null gives an empty string.
            /// LargeInt and Relation become a long. Date becomes a short date and DateTime the
            /// default date-time text, both in the current culture. Boolean becomes "1" or "0".
            /// Other types are returned unchanged.
            /// </summary>
            internal static object updateViewItemValue(object value, int datatype)
            {
                if (value == null)
                {
                    return string.Empty;
                }
                switch (datatype)
                {
                    case (int)AttributeType.LargeInt:
                    case (int)AttributeType.Relation:
                        // If it is an ID, just return the id.
                        if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                        {
                            // Parsed with the invariant culture, so "42" becomes the long 42.
                            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // DBNull.Value.ToString() is an empty string, so an empty id comes
                            // back as "".
                            return System.DBNull.Value.ToString();
                        }
                    case (int)AttributeType.Date:
                        //Display Date in short date;
                        if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                        {
                            // Converted with the current culture, which also decides the short
                            // date format used below.
                            var dateTime = Convert.ToDateTime(value);
                            if (value != null)
                            {
                                return dateTime.ToShortDateString();
                            }
                        }
                        return System.DBNull.Value.ToString();
                    case (int)AttributeType.DateTime:
                        //Display DateTime in short date and time
                        if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                        {
                            var dateTime = Convert.ToDateTime(value);
                            if (value != null)
                            {
                                return dateTime.ToString();
                            }
                        }
                        return System.DBNull.Value.ToString();
                    case (int)AttributeType.Boolean:
                        if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                        {
                            // Only "1" or the localized "true" string count as true, so "yes" or
                            // "True" in another language become "0".
                            if (value.ToString() == "1" || value.ToString() == Strings.GetString("STR_RC_TRUE"))
                            {
                                return Convert.ToString(1, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                return Convert.ToString(0, CultureInfo.InvariantCulture);
                            }

                        }
                        // An empty Boolean value is reported as "0" rather than blank.
                        return Convert.ToString(0, CultureInfo.InvariantCulture);
                    default:
                        return value;
                }
            }
        }

        #endregion Filters

        #region Folders

        /// <summary>
        /// Writes folder contents for an object through the folder result writer.
        /// </summary>
        public class Folders
        {
            #region Public Methods

            /// <summary>
            /// Maps the numeric folder type to the enum; any value other than MDD or Dynamic is
            /// treated as Static.
            /// </summary>
            public static string WriteFolderResults(Meldanix.ISession session,
                long folderId, long classId, long objectId, long folderType)
            {
                FolderType apiType = FolderType.Static;
                if (folderType == (long)FolderType.Static)
                {
                    apiType = FolderType.Static;
                }
                else if (folderType == (long)FolderType.MDD)
                {
                    apiType = FolderType.MDD;
                }
                else if (folderType == (long)FolderType.Dynamic)
                {
                    apiType = FolderType.Dynamic;
                }

                return WriteFolderResults(session, folderId, classId, objectId, apiType);
            }

            /// <summary>
            /// The writer is given the builder when it is constructed, and the method returns
            /// whatever text the builder holds afterwards; the writer object is not used again.
            /// </summary>
            public static string WriteFolderResults(Meldanix.ISession session,
                long folderId, long classId, long objectId, FolderType folderType)
            {
                var resultsText = new StringBuilder();
                var writer = new JsonFolderResultWriter(session, folderId, classId, objectId, folderType, resultsText);
                return (resultsText.ToString());
            }

            #endregion Public Methods
        }

        #endregion Folders

        #region Screen

        public class Screen
        {
            #region Constructors

            #endregion Constructors

            #region Public Methods

            public string GetTranslatedStringsScriptForLocale(CultureInfo culture)
            {
                string cultureString = culture.ThreeLetterISOLanguageName;

                string matchingTranslations;
                _translatedStringsDictionary.TryGetValue(cultureString, out matchingTranslations);

                return string.Empty;
            }

            #endregion Public Methods

            #region Private Methods

            #endregion Private Methods

            #region Private Members

            private static List<string> _stringsToTranslate = new List<string>();
            private static Dictionary<string, string> _translatedStringsDictionary = new Dictionary<string, string>();

            #endregion Private Members
        }

        #endregion Screen
    }
}
