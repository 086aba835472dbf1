/*
 * Helpers for Unity Forms workflow tasks. CreateInheritedKeywordRecordList builds the keyword
 * records for a new form in a fixed order: keywords inherited from the source document, then
 * explicitly configured keywords, then optional unique record IDs, then clearing of auto-increment
 * keys. The class also wraps the session's user as IUser, converts property values to strings with
 * a trace message on failure, and unwraps the first element of an array.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Healthcare;
using Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm;
using Meldanix.Common.Core.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Core;
using Meldanix.Common.Forms;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Diagnostics;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms.Services;
using Meldanix.Common;

namespace Meldanix.Core.Workflow.Tasks.UnityForms
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm.Configuration;

    static class Utility
    {
        /// <summary>
        /// Configured keywords go into the same list as inherited ones, and ID assignment and
        /// clearing run after both, so they cover both kinds alike. A work item that is not a
        /// Document starts from an empty list.
        /// </summary>
        public static Meldanix.Common.Core.Keywords.KeywordRecordList CreateInheritedKeywordRecordList(Session session, DocumentType targetDocumentType, Meldanix.Workflow.IWorkItem workitem, Configuration configuration, IPropertyBag propertyBag, IKeywordRecordCopyCreationStrategy copyStrategy, bool assignUniqueRecordIDs = false)
        {
            KeywordRecordList keywordRecords = new KeywordRecordList();

            // Pre-existing document kewords
            if (workitem is Document)
            {
                keywordRecords = InheritedDocumentKeywords(session, targetDocumentType, (Document)workitem, configuration, copyStrategy);
            }

            // New keywords
            addCreateNewFormKeywords(session, targetDocumentType, configuration, propertyBag, keywordRecords);

            // Create new group ids.
            if (assignUniqueRecordIDs)
            {
                UnityFormUtility.AssignUniqueRecordIDs(keywordRecords);
            }

            // Clear auto-increment and system keywords coming from document
            UnityFormUtility.ClearAutoIncrementKeys(keywordRecords);

            return keywordRecords;
        }

        private static void addCreateNewFormKeywords(Session session, DocumentType targetDocumentType, Configuration configuration, IPropertyBag propertyBag, KeywordRecordList kwRecordList)
        {
            // Add explicitly configured keywords
            foreach (var createFormKW in configuration.CreateFormWithKeywords)
            {
                // Entries whose keyword type DatabaseID is 0 are skipped without error.
                if (createFormKW.KeywordTypeID.DatabaseID != 0)
                {
                    string kwValue = null;
                    switch (createFormKW.ValueSource)
                    {
                        case KeywordValueSource.Value:
                            // A null literal value becomes an empty string, so the keyword is
                            // still created.
                            kwValue = createFormKW.KeywordValue ?? String.Empty;
                            break;
                        case KeywordValueSource.PropertyBag:
                            // Here KeywordValue is a property name. If the lookup leaves kwValue
                            // null, the entry is skipped below rather than failing.
                            propertyBag.TryGetValue(createFormKW.KeywordValue, out kwValue);
                            break;
                        default:
                            // Any value source other than Value or PropertyBag throws.
                            throw new ArgumentException(String.Format("Unknow keyword value source: {0}", createFormKW.ValueSource));
                    }

                    if (kwValue != null)
                    {
                        var kw = Meldanix.Workflow.Core.ActionKeywordUtility.CreateKeyword(session, createFormKW.KeywordTypeID.DatabaseID, kwValue);
                        if (kw == null)
                        {
                            // The message shows the configured KeywordValue, which for
                            // property-bag sources is the property name, not the looked-up value.
                            throw new InvalidOperationException(String.Format("Failed to create explicitly configured Keyword of type {0} with value '{1}'.",
                                createFormKW.KeywordTypeID.DatabaseID, createFormKW.KeywordValue));
                        }
                        Meldanix.Workflow.Core.ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, targetDocumentType, kwRecordList, kw, false);
                    }
                }
            }
        }

        /// <summary>
        /// Keywords are copied into a new document of the target type, and that document's
        /// resulting records become the returned list. This places the copies into records shaped
        /// for the target type.
        /// </summary>
        static KeywordRecordList InheritedDocumentKeywords(Session session, DocumentType targetDocumentType, Document workitem, Configuration configuration, IKeywordRecordCopyCreationStrategy copyStrategy)
        {
            KeywordRecordList keywordRecords = new KeywordRecordList();

            if (configuration.InheritKeywordsAction != InheritKeywordsAction.Nothing) //If we want to copy keywords from the current doc
            {
                if (configuration.InheritKeywordsAction == InheritKeywordsAction.AllKeywords) //Copy all keywords from the current document
                {
                    Document newDoc = targetDocumentType.CreateDocument(session);
                    Meldanix.Workflow.Core.ActionKeywordUtility.CopyAllKeywordsToOtherDocument(session, workitem, newDoc, CopyKeywordsOptions.None, copyStrategy);
                    keywordRecords.AddRange(newDoc.KeywordRecords);
                }
                else if (configuration.InheritKeywordsAction == InheritKeywordsAction.ChosenKeywords) //Copy selected keywords from the current document.
                {
                    Document newDoc = targetDocumentType.CreateDocument(session);
                    // Only the keyword types listed in SelectKeywordTypesForInheriting are copied.
                    KeywordTypeList kwTypes = ActionKeywordUtility.GetKeywordTypesForIDs(session.DataSourceName, configuration.SelectKeywordTypesForInheriting);
                    Meldanix.Workflow.Core.ActionKeywordUtility.CopyKeywordsToOtherDocument(session, workitem, newDoc, kwTypes, CopyKeywordsOptions.None, copyStrategy);
                    keywordRecords.AddRange(newDoc.KeywordRecords);
                }
            }
            // The document handle keyword is added whatever the inherit action is, including
            // Nothing. Failing to create it throws.
            if (configuration.FillDocumentHandleKeyword)
            {
                var docHandleKw = Meldanix.Workflow.Core.ActionKeywordUtility.CreateDocumentHandleKeyword(session, targetDocumentType, workitem.ID);
                if (docHandleKw != null)
                {
                    Meldanix.Workflow.Core.ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, targetDocumentType, keywordRecords, docHandleKw, false);
                }
                else
                {
                    throw new InvalidOperationException("Failed to create Document Handle keyword.");
                }
            }
            return keywordRecords;
        }

        /// <summary>
        /// Wraps the session's current user behind IUser.
        /// </summary>
        public static IUser GetIUser(Session session)
        {
            return new User(session);
        }

        /// <summary>
        /// Every member reads through to _session.User at call time rather than caching. The
        /// ShowCombinedWFView setter writes back to that same user.
        /// </summary>
        internal class User : IUser
        {
            private Session _session;
            public User(Session session)
            {
                _session = session;
            }

            #region IUser Members

            public bool IsLocked
            {
                get { return _session.User.IsDisabled; }
            }

            public IEnumerable<IUserGroup> UserGroups
            {
                get { return _session.User.GetUserGroups(); }
            }

            #endregion

            #region ICoreObjectIndexedByName Members

            public string Name
            {
                get { return _session.User.Name; }
            }

            #endregion

            #region IUser Members


            public string RealName
            {
                get { return _session.User.RealName; }
            }

            public string PhoneNumber
            {
                get { return _session.User.PhoneNumber; }
            }

            public string DisplayName
            {
                get { return _session.User.DisplayName; }
            }

            public string EmailAddress
            {
                get { return _session.User.EmailAddress; }
            }

            public DateTime LastLoginTime
            {
                get { return _session.User.LastLoginTime; }
            }

            public bool IsServiceAccount
            {
                get { return _session.User.IsServiceAccount; }
            }

            public long InstitutionID
            {
                get { return _session.User.InstitutionID; }
            }

            public bool IsManagerOrAdministrator
            {
                get { return _session.User.IsManagerOrAdministrator; }
            }

            public bool IsWorkflowConfigurationAdministrator
            {
                get { return _session.User.IsWorkflowConfigurationAdministrator; }
            }

            public bool ShowCombinedWFView
            {
                get
                {
                    return _session.User.ShowCombinedWFView;
                }
                set
                {
                    _session.User.ShowCombinedWFView = value;
                }
            }

            public IUserGroup PrimaryUserGroup
            {
                get { return _session.User.PrimaryUserGroup; }
            }

            public bool VerifyPasswordEquivalent(string passwordEquivalent)
            {
                return _session.User.VerifyPasswordEquivalent( passwordEquivalent );
            }

            #endregion

            #region ICoreObjectIndexedById Members

            public long ID
            {
                get { return _session.User.ID; }
            }

            #endregion

        }

        /// <summary>
        /// Any conversion exception is caught and traced with the property name, returning false
        /// with a null result. A null value converts to a null string via Convert.ChangeType and
        /// counts as success.
        /// </summary>
        public static bool TryConvertPropertyValueToString(string propertyName, object value, Session session, out string result)
        {
            result = null;

            bool success = false;
            try
            {
                result = (string)Convert.ChangeType(value, typeof(string));
                success = true;
            }
            catch (Exception ex)
            {
                WorkflowTrace.GetWorkflowTrace(session).Write( "Failed to convert property {0} to string." , propertyName );
            }

            return success;
        }

        /// <summary>
        /// Determines whether the given object is an array.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsArray(object value)
        {
            bool result = false;
            if (value != null)
            {
                result = value.GetType().IsArray;
            }

            return result;
        }

        /// <summary>
        /// Gets the first item in the array, if the object is an array, otherwise returns the given object.
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        internal static object GetFirstValueFromArray(object array)
        {
            // Example: an array {"a","b"} gives "a", an empty array gives null, and a non-array
            // "x" or null is returned unchanged.
            object result = array;
            if (IsArray(array))
            {
                Array arr = (Array)array;
                result = (arr.Length > 0) ? arr.GetValue(0) : null;
            }

            return result;
        }
    }
}
