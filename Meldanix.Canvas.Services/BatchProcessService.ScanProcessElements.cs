/*
 * Converts between batch-processing objects and generic Element/ElementList trees, in both
 * directions. Submitted form XML is matched against a form template to build keyword elements
 * (getKeywordsFromXmlData, getFieldElement, GetValueFormat), and
 * getKeywordRecordListFromElementList with getKeywordFromElement turns such elements back into
 * keyword records. GetAdditionalKeywordElementList lists stored keywords that a new element list
 * does not cover. Scan process steps are written to elements and parsed back under matching
 * property names, while documents and scan formats are flattened into elements for output. The
 * methods share no fields, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

using Meldanix.Batch;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Forms;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.LOBBroker;
using static System.Net.WebRequestMethods;
using File = System.IO.File; // Needed to ensure File was not taken as type Meldanix.Core.File
using Microsoft.Extensions.Logging;
using Meldanix.Integrations.LOBBroker.Schemas;
using FenteLor;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.ServiceModel;
using Meldanix.Types;
using Newtonsoft.Json.Linq;
using Meldanix.Core.MedicalRecords;
using System.IO;
using System.Net;
using Meldanix.Integrations.LOBBroker.Common;
using System.Net.Http;

namespace Meldanix.Canvas.Services
{
    internal partial class BatchProcessService : ServiceClassBase
    {
        #region GetKeywords From XML
        /// <summary>
        /// Create an element list of keywords.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="templateId">The template id.</param>
        /// <param name="revNum">The rev num.</param>
        /// <returns></returns>
        private static ElementList getKeywordsFromXmlData(Session session, string xmlData, long templateId, long revNum)
        {
            // The template decides which fields and repeaters are visited; values are then looked
            // up in the XML for each of them, so XML content with no matching template field never
            // reaches the output.
            UnityForm form = ((IUnityFormRepository)new FormTemplateRepository(session)).GetFormTemplateByID(templateId, revNum, true, true);
            XmlFormInput formInput = new XmlFormInput(xmlData);
            // This list mixes two shapes: plain field elements carrying ID and Value, and
            // keywordRecord elements carrying GroupID, RowID, an optional ID and a nested keywords
            // list. getKeywordRecordListFromElementList tells them apart by whether GroupID is
            // present.
            ElementList keywordElementList = new ElementList("keywords");
            long repeaterRecordID;
            List<RepeaterItem> repeaterItems;

            foreach (FormField field in form.Fields)
            {
                // Only fields whose FieldSource is 1 are emitted, and FieldSourceParameter becomes
                // the element's ID. Convert.ToInt64 throws if that parameter is not numeric.
                if (field.FieldSource == 1)
                {
                    FieldValue fieldValue;
                    // The result of TryGetValue is not checked. getFieldElement writes an empty
                    // Value for a null or empty value, so every source-1 field in the template
                    // still produces an element.
                    formInput.TryGetValue(field, out fieldValue);
                    keywordElementList.AddFast((Meldanix.Public.IElement)getFieldElement(session, field, Convert.ToInt64(field.FieldSourceParameter), fieldValue));
                }
            }

            foreach (RepeaterFormField repeaterField in form.Repeaters)
            {
                // A repeater is emitted only when it is a source-1 repeater and the XML holds
                // values for it.
                if (repeaterField.FieldSource == 1 && formInput.TryGetRepeaterValues(repeaterField, out repeaterRecordID, out repeaterItems))
                {
                    ElementList repeaterElementList = new ElementList("keywords");
                    if (repeaterItems != null)
                    {
                        foreach (RepeaterItem item in repeaterItems)
                        {
                            // Each repeater row becomes its own keywordRecord. A repeater with
                            // three rows adds three elements that share one GroupID and have
                            // different RowIDs.
                            Element repeaterElement = new Element("keywordRecord");
                            repeaterElement.SetProperty("Name", repeaterField.ID);
                            repeaterElement.SetProperty("GroupID", Convert.ToInt64(repeaterField.FieldSourceParameter));
                            repeaterElement.SetProperty("RowID", Convert.ToInt64(item.ID));
                            // ID is set only when RecordNum is non-empty and converts to a
                            // positive number. For "" or "0" the ID is left out, and the record
                            // built later keeps the ID it was created with. A non-numeric
                            // RecordNum throws a FormatException here.
                            if (StringUtils.IsNotNullOrEmpty(item.RecordNum) && Convert.ToInt64(item.RecordNum) > 0)
                            {
                                repeaterElement.SetProperty("ID", item.RecordNum);
                            }
                            ElementList repeaterRowElementList = new ElementList("keywords");
                            // A deleted row still adds its keywordRecord element, with GroupID,
                            // RowID and any ID, but its keywords list stays empty.
                            if (!item.Deleted)
                            {
                                foreach (RepeaterFieldValue value in item.Values)
                                {
                                    // Row values whose Field is not a FormField are skipped, and
                                    // each child field supplies its own FieldSourceParameter as
                                    // the keyword ID.
                                    FormField childField = value.Field as FormField;
                                    if (childField != null)
                                    {
                                        Element fieldElement = getFieldElement(session, childField, Convert.ToInt64(childField.FieldSourceParameter), value.Value);
                                        repeaterRowElementList.AddFast((Meldanix.Public.IElement)fieldElement);
                                    }
                                }
                            }
                            // The nested list is stored under "keywords", the property that
                            // getKeywordRecordListFromElementList iterates for records that have a
                            // GroupID.
                            repeaterElement.SetProperty("keywords", repeaterRowElementList);
                            keywordElementList.AddFast((Meldanix.Public.IElement)repeaterElement);
                        }
                    }
                }
            }
            return keywordElementList;
        }

        /// <summary>
        /// Initializes an Element based on a given FormField
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="field">The form field.</param>
        /// <param name="id">The id.</param>
        /// <param name="fieldValue">The field value.</param>
        /// <returns></returns>
        public static Element getFieldElement(Session session, FormFieldBase field, long id, FieldValue fieldValue)
        {
            // Determine the right format for the keyword type
            ValueFormat format = GetValueFormat(field, session.DataSourceName);
            // ID comes from the id argument, which the callers take from FieldSourceParameter, and
            // not from the field's own ID.
            Element keyword = new Element("FieldElement");
            keyword["ID"] = id;
            // A null FieldValue, a null inner value, or a value whose ToString is empty all lead
            // to an empty string, so the element always has a Value property.
            if (fieldValue != null && fieldValue.Value != null && !string.IsNullOrEmpty(fieldValue.Value.ToString()))
            {
                // The value is written as a normalized string in the format chosen above. That
                // format controls masking and how dates and date-times are written.
                keyword["Value"] = fieldValue.GetNormalizedString(format);
            }
            else
            {
                keyword["Value"] = string.Empty;
            }
            return keyword;
        }

        /// <summary>
        /// Gets the value format appropriate for the given field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="dataSource">The data source</param>
        /// <returns></returns>
        public static ValueFormat GetValueFormat(FormFieldBase field, string dataSource)
        {
            // Defaults: unmasked, dates without a time part, and date-times with milliseconds.
            // Only Masked can change below.
            ValueFormat valueFormat = new ValueFormat()
            {
                Masked = false,
                NormalizedDateFormat = Meldanix.Common.DateTimeFormat.NoTime,
                NormalizedDateTimeFormat = Meldanix.Common.DateTimeFormat.FullDateMillisec,
            };

            FormField formField = field as FormField;
            // Masking needs all four conditions: the field is a FormField, it is source 1, it has
            // a non-empty Mask, and its keyword type has StoreMask set. For example, a masked
            // field whose keyword type has StoreMask false is still normalized unmasked.
            if (formField != null && formField.FieldSource == 1 && !string.IsNullOrEmpty(formField.Mask))
            {
                long fieldSourceParameter = Convert.ToInt64(formField.FieldSourceParameter);
                // The keyword type list for the session's data source is searched by the same
                // numeric parameter that serves as the keyword ID. If nothing matches, the field
                // stays unmasked.
                KeywordType keywordType = KeywordType.GetKeywordTypes(dataSource).Find(fieldSourceParameter);
                if (keywordType != null && keywordType.StoreMask)
                {
                    valueFormat.Masked = true;
                }
            }
            return valueFormat;
        }
        #endregion
        #region Additional Keywords

        /// <summary>
        /// An element list of keywords in the docType that were not supplied with the document
        /// </summary>
        /// <param name="docType">The doc type.</param>
        /// <param name="originalKeywordRecords">The original keyword records.</param>
        /// <param name="newKeywordRecords">The new keyword records.</param>
        /// <returns></returns>
        private static ElementList GetAdditionalKeywordElementList(DocumentType docType, KeywordRecordList originalKeywordRecords, ElementList newKeywordRecords)
        {
            // The result holds only the original keywords and records that the document type
            // supports and that the new element list does not already cover.
            ElementList additionalKeywordElementList = new ElementList("extra");
            foreach (KeywordRecord originalKeywordRecord in originalKeywordRecords)
            {
                // Auto and Row storage records are compared one keyword at a time by keyword type
                // ID. All other storage types are compared as whole records by record type ID.
                if (originalKeywordRecord.Type == Keywords.KeywordStorageType.Auto || originalKeywordRecord.Type == Keywords.KeywordStorageType.Row)
                {
                    foreach (Keyword originalKeyword in originalKeywordRecord.Keywords)
                    {
                        // Original keywords whose type is not on the document type are dropped and
                        // never returned.
                        if (docType.KeywordTypes.Find(originalKeyword.KeywordType.ID) != null)
                        {
                            Element keywordElement = null;
                            // This is a linear search over the new elements, so the cost grows
                            // with original keywords times new elements. Elements without an ID
                            // property, such as keywordRecord elements, never match.
                            foreach (Element element in newKeywordRecords)
                            {
                                if (element.ContainsProperty("ID"))
                                {
                                    if (originalKeyword.KeywordType.ID.Equals(Convert.ToInt64(element.GetProperty("ID"))))
                                    {
                                        keywordElement = element;
                                        break;
                                    }
                                }
                            }
                            // The keyword is added only when no new element has its keyword type
                            // ID. For example, if the original has types 10 and 20 and the new
                            // list has ID 10, only type 20 is returned.
                            if (keywordElement == null)
                            {
                                keywordElement = new Element("keyword");
                                keywordElement["ID"] = originalKeyword.KeywordType.ID;
                                keywordElement["Value"] = originalKeyword.GetNormalizedString();

                                additionalKeywordElementList.AddFast(keywordElement);
                            }
                        }
                    }
                }
                else
                {
                    // Record types that the document type does not list are skipped.
                    if (docType.KeywordRecordTypes.Find(originalKeywordRecord.KeywordRecordTypeID) != null)
                    {
                        Element keywordRecordElement = null;
                        // The first new element whose GroupID equals the record type ID counts as
                        // a match. So if the new list has any row of a group, none of the original
                        // rows of that group are added, even when the original holds several.
                        foreach (Element element in newKeywordRecords)
                        {
                            if (element.ContainsProperty("GroupID"))
                            {
                                if (Convert.ToInt64(element.GetProperty("GroupID")).Equals(originalKeywordRecord.KeywordRecordTypeID))
                                {
                                    keywordRecordElement = element;
                                    break;
                                }
                            }
                        }
                        if (keywordRecordElement == null)
                        {
                            // The copied record carries only GroupID and its keywords, with no ID
                            // or RowID, and it includes every keyword of the original record.
                            Element element = new Element("keywordRecord");
                            element["GroupID"] = originalKeywordRecord.KeywordRecordTypeID;
                            ElementList keywordList = new ElementList("keywords");
                            foreach (Keyword originalKeyword in originalKeywordRecord.Keywords)
                            {
                                Element keywordElement = new Element("keyword");
                                keywordElement["ID"] = originalKeyword.KeywordType.ID;
                                keywordElement["Value"] = originalKeyword.GetNormalizedString();
                                keywordList.AddFast(keywordElement);
                            }
                            element["keywords"] = keywordList;

                            additionalKeywordElementList.AddFast(element);
                        }
                    }
                }
            }
            return additionalKeywordElementList;
        }
        #endregion
        #region Scan Process

        /// <summary>
        /// Convert ScanQueueProcess to an ElementList
        /// </summary>
        /// <returns>ElementList</returns>
        private ElementList CreateScanProcessElementList(ScanProcess scanQueueProcess)
        {
            // A null scan process returns an empty list rather than null, so callers can serialize
            // the result without checking.
            ElementList returnList = new ElementList("ScanProcessList");

            if (scanQueueProcess != null)
            {
                foreach (StatusStep process in scanQueueProcess)
                {
                    Element returnProcessElement = CreateScanProcessElement(process);
                    returnList.AddFast(returnProcessElement);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Convert ProcessQueue to ScanProcessElement
        /// </summary>
        /// <param name="processQueue">ProcessQueue</param>
        /// <returns>Element</returns>
        private Element CreateScanProcessElement(StatusStep processQueue)
        {
            // Only the step's status and batch count are written here, under the key "Status".
            // CreateProcessQueueFromElement reads "StatusID", so it parses back the elements from
            // the custom variant below.
            Element processElement = new Element("ScanProcess");
            processElement["Status"] = processQueue.StatusID;
            processElement["BatchCount"] = processQueue.BatchCount;

            return processElement;
        }

        /// <summary>
        /// Convert ScanQueueProcess to an ElementList
        /// </summary>
        /// <param name="process">ScanProcess</param>
        /// <param name="sqID">sqID</param>
        /// <returns>ElementList</returns>
        private ElementList CreateCustomScanProcessElementList(ScanProcess process, long sqID = 0)
        {
            // sqID defaults to 0 and is written unchanged onto every step's element.
            ElementList returnList = new ElementList("ScanProcessList");

            if (process != null)
            {
                foreach (StatusStep step in process)
                {
                    Element returnProcessElement = CreateCustomScanProcessElement(step, sqID);
                    returnList.AddFast(returnProcessElement);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Convert ProcessQueue to Element
        /// </summary>
        /// <param name="processQueue">ProcessQueue</param>
        /// <param name="sqID">sqID</param>
        /// <returns>Element</returns>
        private Element CreateCustomScanProcessElement(StatusStep processQueue, long sqID)
        {
            // These keys match the ones CreateProcessQueueFromElement reads, except ScanQueueNum,
            // which the parser ignores.
            Element processElement = new Element("ScanProcess");
            processElement["StatusID"] = processQueue.StatusID;
            processElement["BatchCount"] = processQueue.BatchCount;
            processElement["ScanQueueNum"] = sqID;
            processElement["CategoryID"] = processQueue.StatusCategoryID;
            processElement["Default"] = processQueue.DefaultPosition;
            processElement["Ordinal"] = processQueue.OrdinalPosition;
            processElement["UniqueID"] = processQueue.UniqueID.ToString();
            // Booleans are stored as text through ToString, which gives "True" or "False". The
            // parser reads them back with Boolean.Parse.
            processElement["Visible"] = processQueue.Visible.ToString();
            processElement["Included"] = processQueue.Included.ToString();
            processElement["Primary"] = processQueue.Primary.ToString();
            processElement["ProcessFlags"] = processQueue.BatchProcessFlags.ToString();
            processElement["RawSettings"] = processQueue.RawSettings.ToString();
            processElement["SubProcessName"] = processQueue.SubProcessName;
            processElement["ScanProcessItem"] = processQueue.ScanProcessItem.ToString();
            processElement["DefaultStatus"] = processQueue.DefaultStatus.ToString();

            // Links are written only when Linked is set. The parser sets Linked whenever a "links"
            // property exists, so a linked step with no links round-trips as linked with an empty
            // list.
            if (processQueue.Linked)
            {
                ElementList linkList = new ElementList("LinkList");

                foreach (StatusStepLink link in processQueue.Links)
                {
                    Element linkElement = CreateStatusLink(link);
                    linkList.AddFast(linkElement);
                }

                processElement["links"] = linkList;
            }

            return processElement;
        }

        /// <summary>
        /// Create a StatusStepLink element for a given StatusStepLink to export as JSON
        /// </summary>
        /// <param name="link">StatusStepLink link</param>
        /// <returns>Element link</returns>
        private Element CreateStatusLink(StatusStepLink link)
        {
            // DirectLink is stored as a boolean value rather than text. The parser reads it with
            // ToString and Boolean.Parse, which gives the same result.
            return new Element("ProcessLink")
            {
                ["StatusID"] = link.StatusID,
                ["UniqueID"] = link.UniqueID.ToString(),
                ["Primary"] = link.Primary.ToString(),
                ["DirectLink"] = link.IsDirectLink
            };
        }

        /// <summary>
        /// Takes in an elementList retrieved from a Process Retrieval action to build the corresponding scanProcess object.
        /// Note, this will not generate a full scan process model, just original StatusStep processes
        /// </summary>
        /// <param name="processElementList">ElementList of Processes</param>
        /// <returns>ScanProcess model</returns>
        private ScanProcess CreateScanProcessFromElementList(ElementList processElementList)
        {
            // Steps are added in the order of the element list, so step order is kept through the
            // round trip.
            ScanProcess scanProcessObject = new ScanProcess();

            foreach (Element p in processElementList)
            {
                scanProcessObject.Add(CreateProcessQueueFromElement(p));
            }

            return scanProcessObject;
        }

        /// <summary>
        /// Create a StatusStepObject from an Element
        /// </summary>
        /// <param name="queueElement">Element</param>
        /// <returns>StatusStep</returns>
        private StatusStep CreateProcessQueueFromElement(Element queueElement)
        {
            // When a property is missing, a default is used: numbers become 0, UniqueID becomes
            // Guid.Empty, SubProcessName becomes empty, Visible and Included become true, and
            // Primary and DefaultStatus become false. A property that is present but malformed
            // throws from Convert, Guid.Parse or Boolean.Parse.
            StatusStep statusStep = new StatusStep()
            {
                StatusID = queueElement.ContainsProperty("StatusID") ? Convert.ToInt64(queueElement["StatusID"].ToString()) : 0,
                BatchCount = queueElement.ContainsProperty("BatchCount") ? Convert.ToInt64(queueElement["BatchCount"].ToString()) : 0,
                StatusCategoryID = queueElement.ContainsProperty("CategoryID") ? Convert.ToInt64(queueElement["CategoryID"].ToString()) : 0,
                OrdinalPosition = queueElement.ContainsProperty("Ordinal") ? Convert.ToInt32(queueElement["Ordinal"].ToString()) : 0,
                DefaultPosition = queueElement.ContainsProperty("Default") ? Convert.ToInt64(queueElement["Default"].ToString()) : 0,
                UniqueID = queueElement.ContainsProperty("UniqueID") ? Guid.Parse(queueElement["UniqueID"].ToString()) : Guid.Empty,
                Primary = queueElement.ContainsProperty("Primary") ? Boolean.Parse(queueElement["Primary"].ToString()) : false,
                Visible = queueElement.ContainsProperty("Visible") ? Boolean.Parse(queueElement["Visible"].ToString()) : true,
                Included = queueElement.ContainsProperty("Included") ? Boolean.Parse(queueElement["Included"].ToString()) : true,
                BatchProcessFlags = queueElement.ContainsProperty("ProcessFlags") ? Convert.ToInt64(queueElement["ProcessFlags"].ToString()) : 0,
                RawSettings = queueElement.ContainsProperty("RawSettings") ? Convert.ToInt64(queueElement["RawSettings"].ToString()) : 0,
                ScanProcessItem = queueElement.ContainsProperty("ScanProcessItem") ? Convert.ToInt32(queueElement["ScanProcessItem"].ToString()) : 0,
                SubProcessName = queueElement.ContainsProperty("SubProcessName") ? queueElement["SubProcessName"].ToString() : string.Empty,
                DefaultStatus = queueElement.ContainsProperty("DefaultStatus") ? Boolean.Parse(queueElement["DefaultStatus"].ToString()) : false

            };

            if (queueElement.ContainsProperty("links"))
            {
                statusStep.Linked = true;
                // If "links" is not an ElementList, the as-cast yields null, and
                // CreateProcessLinkList then returns an empty list.
                statusStep.Links = CreateProcessLinkList(queueElement["links"] as ElementList);
            }

            return statusStep;
        }

        /// <summary>
        /// Takes an ElementList of links and creates an equivalent List<StatusStepLink>
        /// </summary>
        /// <param name="linkElementList">ElementList of links</param>
        /// <returns>List of StatusStepLink links</returns>
        private List<StatusStepLink> CreateProcessLinkList(ElementList linkElementList)
        {
            List<StatusStepLink> linkList = new List<StatusStepLink>();

            if (linkElementList != null)
            {
                foreach (Element e in linkElementList)
                {
                    // StatusID and UniqueID are read without a ContainsProperty check, so each
                    // link element must carry them. Primary and DirectLink default to false when
                    // absent.
                    StatusStepLink link = new StatusStepLink()
                    {
                        StatusID = Convert.ToInt64(e["StatusID"].ToString()),
                        UniqueID = Guid.Parse(e["UniqueID"].ToString()),
                        Primary = e.ContainsProperty("Primary") ? Boolean.Parse(e["Primary"].ToString()) : false,
                        IsDirectLink = e.ContainsProperty("DirectLink") ? Boolean.Parse(e["DirectLink"].ToString()) : false
                    };

                    linkList.Add(link);
                }
            }

            return linkList;
        }
        #endregion

        #region Keywords

        /// <summary>
        /// Get a KeywordRecordList based onthe DocType ad an element list
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="docType">The doc type.</param>
        /// <param name="keywords">The keywords.</param>
        /// <returns></returns>
        public static KeywordRecordList getKeywordRecordListFromElementList(Session session, DocumentType docType, ElementList keywords)
        {
            // records is the output, in creation order. standaloneKeywords collects keywords that
            // belong to no Auto group. autoKeywords maps each Auto group to its single record, so
            // separate keyword elements of the same group merge into one record.
            KeywordRecordList records = new KeywordRecordList();
            KeywordList standaloneKeywords = new KeywordList();
            Dictionary<KeywordRecordType, KeywordRecord> autoKeywords = new Dictionary<KeywordRecordType, KeywordRecord>();

            foreach (Element kwdRecord in keywords)
            {
                // An element with GroupID is a whole record, such as a repeater row or an
                // additional record. An element without GroupID is a single keyword.
                if (kwdRecord.Properties.Contains("GroupID"))
                {                
                    // Groups that the document type does not have are skipped, along with their
                    // keywords.
                    KeywordRecordType group = docType.KeywordRecordTypes.Find(Convert.ToInt64(kwdRecord["GroupID"]));
                    if (group != null)
                    {
                        KeywordRecord record = group.CreateKeywordRecord(session);
                        // Any ID from 0 upward replaces the new record's ID. A missing ID or -1
                        // leaves the record with the ID that CreateKeywordRecord gave it.
                        if (kwdRecord.Properties.Contains("ID") && Convert.ToInt64(kwdRecord["ID"]) > -1)
                        {
                            record.ID = Convert.ToInt64(kwdRecord["ID"]);
                        }

                        // The nested "keywords" property must be an ElementList. If it is missing
                        // or of another type, the as-cast gives null and the foreach throws.
                        foreach (Element keyword in kwdRecord["keywords"] as ElementList)
                        {
                            record.SetKeyword(getKeywordFromElement(session, keyword));
                        }

                        records.Add(record);
                    }
                }
                else    // Has Standalone Keyword
                {
                    Keyword keyword = getKeywordFromElement(session, kwdRecord);

                    if (keyword != null)
                    {
                        KeywordRecordType group = null;
                        // Keywords whose type belongs to an Auto record type are gathered by
                        // group. For example, types 5 and 6 of Auto group A end up in one record,
                        // which also holds empty keywords for A's other types.
                        if (docType.GetKeywordRecordTypeForKeywordType(keyword.KeywordType.ID, out group) && group.Type == Keywords.KeywordStorageType.Auto)
                        {
                            KeywordRecord record;
                            if (!autoKeywords.TryGetValue(group, out record))
                            {
                                // The record is added to the output as soon as it is created, so
                                // its position in the output follows the first keyword of its
                                // group.
                                record = group.CreateKeywordRecord(session);
                                autoKeywords.Add(group, record);
                                records.Add(record);

                                // make sure that the record contains other empty keywords as well
                                foreach (KeywordType type in group.KeywordTypes)
                                {
                                    record.SetKeyword(type.CreateKeyword(session));
                                }
                            }

                            // The supplied keyword is set after the empty placeholders for the
                            // group's types.
                            record.SetKeyword(keyword);
                        }
                        else
                        {
                            standaloneKeywords.Add(getKeywordFromElement(session, kwdRecord));
                        }
                    }
                }
            }
            // The standalone record is created only when at least one such keyword exists, and it
            // is always appended after every other record.
            if (standaloneKeywords.Count > 0)
            {
                KeywordRecord record = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session, standaloneKeywords);
                records.Add(record);
            }
            return records;
        }

        /// <summary>
        /// Gets the keyword from a keyword element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="kwdElem">The keyword element.</param>
        /// <returns></returns>
        private static Keyword getKeywordFromElement(Session session, Element kwdElem)
        {
            long id = Convert.ToInt64(kwdElem["ID"]);
            string value = Convert.ToString(kwdElem["Value"]);
            // The keyword type is looked up by ID in the session's data source. The value is
            // applied through SetNormalizedString, the counterpart of the GetNormalizedString
            // calls used when the elements were built.
            KeywordType kt = KeywordType.FromID(session.DataSourceName, id);
            Keyword keyword = KeywordType.CreateKeyword(session, kt);
            keyword.SetNormalizedString(value);
            // Only SpecificCurrency keywords read a CurrencyFormat property. The elements built by
            // getFieldElement and GetAdditionalKeywordElementList do not set one, and the result
            // of TrySetCurrencyFormat is not checked.
            if (keyword.DataType == Keywords.KeywordDataType.SpecificCurrency)
            {
                long currencyFormatId = Convert.ToInt64(kwdElem["CurrencyFormat"]);
                keyword.TrySetCurrencyFormat(session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId));
            }

            return keyword;
        }

        #endregion

        #region Documents

        /// <summary>
        /// Gets the document with pertinent information.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns></returns>
        public static Element GetDocumentAsElement(Document document)
        {
            // A null document yields an empty "doc" element rather than null.
            Element docData = new Element("doc");
            if (document != null)
            {
                docData.Properties.Add("inum", document.ID);
                docData.Properties.Add("itnum", document.DocumentTypeID);
                // The status enum is stored as its numeric value.
                docData.Properties.Add("status", (long)document.Status);
                docData.Properties.Add("iname", document.NameLocalized);
                docData.Properties.Add("rev", document.MaximumRevisionID);
                // The document date is sent as epoch time through BelviZaEmptyTime.
                docData.Properties.Add("idate", BelviZaEmptyTime.ToEpochTime(document.DocumentDate));

                // OverrideDocumentTypePrivilegeChecks returns a disposable scope covering the two
                // listed privileges. The rendition reads below happen inside it, and disposal at
                // the end of the using block ends it.
                ISecurityOverride securityOverride = document.Session.Security;
                List<DocumentPrivilege> privileges = new List<DocumentPrivilege>();
                privileges.Add(DocumentPrivilege.LowResReadRendition);
                privileges.Add(DocumentPrivilege.RedlineRead);
                using (securityOverride.OverrideDocumentTypePrivilegeChecks(privileges))
                {
                    docData.Properties.Add("pcnt", document.DefaultRenditionOfLatestRevision.Pages.Count);
                    docData.Properties.Add("filetype", document.DefaultRenditionOfLatestRevision.FileTypeID);
                    // Only pages flagged NeedsRescan are counted. For example, a 10-page rendition
                    // with 2 flagged pages gives pcnt 10 and pcntrescan 2.
                    long countRescan = document.DefaultRenditionOfLatestRevision.Pages.Count(p => p.NeedsRescan == true);
                    docData.Properties.Add("pcntrescan", countRescan);
                }
            }
            return docData;
        }
        #endregion

        #region Scan Format
        /// <summary>
        /// Creates the scan format element.
        /// </summary>
        /// <param name="sf">The sf.</param>
        /// <returns></returns>
        private static Element createScanFormatElement(ScanFormat sf)
        {
            // Each scan format setting is copied to a property of the same name, except
            // NativeTransferMode, which is written as NativeMode. A null sf throws on the first
            // property read.
            Element sfe = new Element("sf");
            sfe.SetProperty("ID", sf.ID);
            sfe.SetProperty("Name", sf.Name);
            sfe.SetProperty("AutoRotate", sf.AutoRotate);
            sfe.SetProperty("BitsPerPixel", sf.BitsPerPixel);
            sfe.SetProperty("ColorGreyBlackWhite", sf.ColorGreyBlackWhite);
            sfe.SetProperty("Contents", sf.Contents);
            sfe.SetProperty("DiskSource", sf.DiskSource);
            sfe.SetProperty("DotsPerInch", sf.DotsPerInch);
            sfe.SetProperty("Duplex", sf.Duplex);
            sfe.SetProperty("FileFormat", sf.FileFormat);
            sfe.SetProperty("ManualFeed", sf.ManualFeed);
            sfe.SetProperty("MultipleDocuments", sf.MultipleDocuments);
            sfe.SetProperty("OneDocument", sf.OneDocument);
            sfe.SetProperty("Thumbnails", sf.Thumbnails);
            sfe.SetProperty("RGBToBGR", sf.RGBToBGR);
            sfe.SetProperty("RequireLosslessCompression", sf.RequireLosslessCompression);
            sfe.SetProperty("HardwareCompressionDisabled", sf.HardwareCompressionDisabled);
            sfe.SetProperty("AdjustDuplex", sf.AdjustDuplex);
            sfe.SetProperty("Advanced", sf.Advanced);
            sfe.SetProperty("BreakEveryFile", sf.BreakEveryFile);
            sfe.SetProperty("ForceTwainUI", sf.ForceTwainUI);
            sfe.SetProperty("INIMigrated", sf.INIMigrated);
            sfe.SetProperty("PagesPerDocument", sf.PagesPerDocument);
            sfe.SetProperty("RegisterID", sf.RegisterID);
            sfe.SetProperty("ScanHeight", sf.ScanHeight);
            sfe.SetProperty("ScanSource", sf.ScanSource);
            sfe.SetProperty("AcquisitionType", sf.AcquisitionType);
            sfe.SetProperty("ScanWidth", sf.ScanWidth);
            sfe.SetProperty("XFEMethod", sf.XFEMethod);
            sfe.SetProperty("NativeMode", sf.NativeTransferMode);
            sfe.SetProperty("ForcedGlobalScanFormat", sf.ForcedGlobalScanFormat);
            sfe.SetProperty("IsScanFromDiskFormat", sf.IsScanFromDiskFormat);
            sfe.SetProperty("UseLowTwainMode", sf.UseLowTwainMode);
            sfe.SetProperty("OBBLOBID", sf.OBBLOBID);
            sfe.SetProperty("IsFavorite", sf.IsFavorite);

            return sfe;
        }
        #endregion
    }
}
