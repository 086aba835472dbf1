using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Meldanix.Common;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Core;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.DocumentComposition.DocCompConfigLogItem;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Core.Forms;
using Meldanix.Core.License;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.ReportServices;
using Meldanix.Core.Workflow;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Public.Generic;
using Meldanix.Rendering.Convertors;
using Meldanix.Services;
using FenteLor;
using Meldanix.Types;
using static Meldanix.Unity.Document;
using Meldanix.Keywords;
using Meldanix.Public;
using Meldanix.WorkView.Providers;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.WorkView;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Template = Meldanix.DocumentComposition.Shared.Data.Template;
using Meldanix.DocumentComposition.Modules;
using ILicenseManager = Meldanix.Core.License.ILicenseManager;
using ActionType = Meldanix.Common.Core.DocumentComposition.ActionType;
using Factory = Meldanix.Core.PlatterManagement.Factory;

namespace Meldanix.DocumentComposition.Core.Modules
{
    // ---------------------------------------------------------------------
    // ---------------------------------------------------------------------
    // public class
    // ---------------------------------------------------------------------
    // ---------------------------------------------------------------------
    public sealed class ConfigModule : BaseModule, IConfigModule
    {
        /// <summary>
        /// The module's session as the core session, whose user, cache and services this module
        /// reads.
        /// </summary>
        private new Session Session => (Session)base.Session;

        // ---------------------------------------------------------------------
        // Static Regex objects, to search document content for tags
        // ---------------------------------------------------------------------
        static Regex _tag = new Regex("(<input .*?name.*?>)|(<textarea .*?name.*?>)|(<select .*?name.*?>)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        static Regex _name = new Regex("name[\\s]*?=[\\s]*?((\"[^\"]*\")|('[^']*')|(.*?))\\w*", RegexOptions.IgnoreCase);

        static Regex _type = new Regex("type[\\s]*?=[\\s]*?((\"[^\"]*\")|('[^']*')|(.*?))\\w*", RegexOptions.IgnoreCase);

        static Regex _simpleAttr = new Regex("(\"[^\"]*\")|('[^']*')");

        static Regex _complexAttr = new Regex("(=|\\s+)\\w+");

        static Regex _complexAttr2 = new Regex("\\w+");

        private const string TEMPLATE_DOCUMENT_NULL_MESSAGE = "Template document does not exist.";
        private const string DUPLICATE_EFORM_WARNING_MESSAGE = "A duplicate E-Form {0} exists in the database. Please remove the duplicate E-Form to resolve this issue.";
        private const long DESCRIPTION_KEYWORDTYPE_ID = 1L;
        private const long EFORM_DOCUMENTTYPE_ID = 66L;
        private const long SYS_DOCUMENTTEMPLATE_DOCUMENTTYPE_ID = 77L;

        // ---------------------------------------------------------------------
        // public class
        // ---------------------------------------------------------------------
        public class ElementNameComparer : IComparer
        {
            public int Compare(object e1, object e2)
            {
                // Both arguments must be Element instances that carry a "name" value. Otherwise
                // the cast result or the lookup is null and this throws.
                String s1 = (e1 as Element)["name"].ToString();
                String s2 = (e2 as Element)["name"].ToString();
                return String.Compare(s1, s2, StringComparison.InvariantCulture);
            }
        }

        private CachedUserGroupInfoProvider _userGroupInfoProvider;
        private long _keyBlock;
        
        /// <summary>
        /// ConfigModule constructor
        /// </summary>
        /// <param name="session">MeldanixDC session</param>
        /// <param name="licenseManager">LicenseManager object</param>
        internal ConfigModule(ISession session, ILicenseManager licenseManager)
            : base(session, licenseManager)
        {
        }

        internal ConfigModule(ISession session, ILicenseManager licenseManager, TemplateType templateType)
            : base(session, licenseManager, templateType)
        {
        }

        internal ConfigModule(ISession session, ILicenseManager licenseManager, DatabaseContext databaseContext)
            : base(session, licenseManager, databaseContext)
        {
        }

        public ConfigModule(ISession session)
            : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName))
        {
        }

        public ConfigModule(ISession session, TemplateType templateType)
            : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName), templateType)
        {
        }

        #region Merge Fields And Clauses

        /// <summary>
        /// Returns IEnumberable of IUserGroupInfo for the current session
        /// </summary>
        public IEnumerable<IUserGroupInfo> UserGroupInfo
        {
            get
            {
                // The provider is fetched once and kept for the life of this module.
                if (_userGroupInfoProvider == null)
                {
                    _userGroupInfoProvider = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(Session.DataSourceName);
                }
                return _userGroupInfoProvider.AllUserGroups;
            }
        }

        public bool IsSuperUser
        {
            get
            {
                return Session.User.IsServiceAccount ||
                       Session.User.IsManagerOrAdministrator ||
                       Session.User.Settings.InstitutionalSuperUser; 
            }
        }

        #endregion Merge Fields And Clauses

        #region EForms and Unity Forms
        /// <summary>
        /// Opens the HTML form, if exists, and returns list of all form fields
        /// which are separated by '\' and which would be inserted as CML field 
        /// names in destination document template.
        /// </summary>
        /// <param name="documentID">Document ID</param>
        /// <returns>String delimited string of form fields</returns>
        public string GetFieldsFromEForm(long documentID)
        {
            SortedSet<string> fields = new SortedSet<string>();
            if (documentID > 0)
            {
                #region get document HTML from file storage

                Document formDoc = ItemCacher.GetDocument(Session, documentID);
                IRetrieval retrieval = Factory.GetRetrieval(Session);
                // Download and view checks are lifted only for the read of the first page of the
                // latest revision.
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.Download, DocumentPrivilege.View }))
                {
                    Stream strm;
                    try
                    {
                        strm = retrieval.GetStream(formDoc.DefaultRenditionOfLatestRevision.Pages[0]);
                    }
                    catch (Meldanix.PlatterManagement.PlatterManagementException)
                    {
                        Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "Document Composition was unable to retrieve the HTML form: {LocalizedName}", formDoc.DecoratedNameLocalized);
                        // A storage failure returns an empty list. A read failure further down is
                        // logged and also yields no fields.
                        return String.Empty;
                    }

                    using (strm)
                    using (StreamReader sr = new StreamReader(strm))
                    {
                        string html = String.Empty;

                        try
                        {
                            html = sr.ReadToEnd();
                        }
                        catch (Exception e)
                        {
                            Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", e);
                        }

                        // Only input, textarea and select tags that contain "name" are considered.
                        // The match is non-greedy and case-insensitive, and the Singleline option
                        // lets a tag span lines.
                        if (!String.IsNullOrEmpty(html) && _tag.IsMatch(html))
                        {
                            foreach (Match m in _tag.Matches(html))
                            {
                                string tag = m.Value;
                                string type = _type.Match(tag).Value;

                                // Submit and reset controls never become merge fields. Because the
                                // type match is a substring test, a type value that merely
                                // contains those words is skipped too.
                                if (!type.Contains("submit", StringComparison.OrdinalIgnoreCase) &&
                                    !type.Contains("reset", StringComparison.OrdinalIgnoreCase))
                                {
                                    Match name = _name.Match(tag);
                                    if (name != null)
                                    {
                                        string collectionName = String.Empty;

                                        string complexName = name.Value;
                                        Match subNamePart;

                                        // A quoted name keeps the text inside the quotes; the
                                        // first and last chars are the quote marks. An unquoted
                                        // name takes the first word after "=" or whitespace.
                                        // Example: name="cust_id" gives cust_id.
                                        if (_simpleAttr.IsMatch(complexName))
                                        {
                                            subNamePart = _simpleAttr.Match(complexName);
                                            if (subNamePart == null)
                                                continue;
                                            collectionName = subNamePart.Value;
                                            collectionName = collectionName.Substring(1, collectionName.Length - 2);
                                        }
                                        else
                                        {
                                            subNamePart = _complexAttr.Match(complexName);
                                            if (subNamePart == null)
                                                continue;
                                            string nameAttr = subNamePart.Value;
                                            subNamePart = _complexAttr2.Match(nameAttr);
                                            if (subNamePart == null)
                                                continue;
                                            collectionName = subNamePart.Value;
                                        }

                                        if (!String.IsNullOrEmpty(collectionName))
                                        {
                                            // The sorted set drops duplicate names and orders them
                                            // ordinally, so each field appears once in a stable
                                            // order.
                                            fields.Add(collectionName);
                                        }
                                    }
                                } // end-if not type submit 
                            } // end-foreach tag in tags
                        }
                    }
                }

                #endregion get document HTML from file storage
            } // end-if documentID > 0

            StringBuilder sb = new StringBuilder();
            bool first = true;
            // Names are joined with a single backslash and no trailing separator. Example: a, b, c
            // gives a\b\c. No document, or no matching tags, gives an empty string.
            foreach (string fieldName in fields)
            {
                if (!first)
                    sb.Append("\\");

                sb.Append(fieldName);
                first = false;
            }
         
            return sb.ToString();
        }

        /// <summary>
        /// Get form fields from the unityform template for the getUnityFormTemplateFields action
        /// </summary>
        /// <param name="ufID"></param>
        /// <returns></returns>
        public ElementList GetUnityFormFields(long ufID)
        {
            ElementList elems = new ElementList("uff");
            FormTemplateRepository iUnityFormRepository = new FormTemplateRepository(Session);

            if (ufID > 0)
            {
                UnityForm form = iUnityFormRepository.GetFormTemplateByID(ufID);
                elems.AddRange(getFieldsFromUnityForm(form, iUnityFormRepository, Session));
            }

            return elems;
        }

        private IEnumerable<Element> getFieldsFromUnityForm(UnityForm form, FormTemplateRepository repository, ISession session)
        {
            if (form != null)
            {
                Common.Forms.Security.Template template = form.Template;
                // A null secured template yields no fields at all, not an error.
                SecuredTemplate securedTemplate = template.GenerateTemplate(form, repository, session.GetIUser(), null);

                if (securedTemplate != null)
                {
                    // calculated fields first
                    foreach (CalculatedFormField calcField in form.CalculatedFields)
                    {
                        if (securedTemplate.VisibleFields.ContainsFieldWithID(calcField.ID))
                        {
                            Element elem = new Element("uff");
                            elem["name"] = calcField.ID;
                            yield return elem;
                        }
                    }

                    // then just normal fields
                    foreach (FormField field in form.Fields)
                    {
                        if (securedTemplate.VisibleFields.ContainsFieldWithID(field.ID))
                        {
                            Element elem = new Element("uff");
                            elem["name"] = field.ID;
                            yield return elem;
                        }
                    }
                }
            }
        }
        #endregion EForms and Unity Forms


        #region Access Mappings

        public ColumnMappingList GetColumnMappings(Template template)
        {
            return ConfigDataAccess.GetColumnMappings(template);
        }

        #endregion Access Mappings


        #region Fragments

        public FragmentList GetFragments(long TemplateID)
        {
            return ConfigDataAccess.GetFragments(TemplateID);
        }

        #endregion Fragments

        /// <summary>
        /// Retrieves the the rpt value for a rpt column he provides the stored procedure and the rpt schema and retrives the column info of that stored procedure for native
        /// </summary>
        /// <param name="templateID"></param>
        /// <returns></returns>
        public RptProviderColumnList GetRptColumnMappings(long templateID)
        {
            return ConfigDataAccess.GetRptColumnMappings(templateID);
        }

        /// <summary>
        /// Retrieves the the rpt value for a rpt column from the clause value, the stored procedure and the rpt schema and retrives the column info of that stored procedure for native
        /// </summary>
        /// <param name="templateFieldID"></param>
        /// <returns></returns>
        public RptProviderColumnList GetRptColumnMappings(long templateFieldID, DataProviderColumnMode columnMode)
        {
            return ConfigDataAccess.GetRptColumnMappings(templateFieldID, columnMode);
        }

        public void SaveTemplateField(TemplateField tf)
        {
            ConfigDataAccess.SaveTemplateField(tf);
        }

        public bool SaveFragments(Template template, ElementList fragments)
        {
            FragmentList newFragments = FragmentList.FromElementList(fragments);
            FragmentList oldFragments = GetFragments(template.ID);
            long maxfragmentid = template.MaxFragmentID;
            bool dirty = false;

            foreach (Fragment newFrag in newFragments)
            {
                // Fragments are matched by ID. A matched fragment is removed from oldFragments so
                // that, after the loop, only fragments absent from the input remain to be deleted.
                Fragment oldFrag = oldFragments.Find(newFrag.ID);
                if (oldFrag == null)
                {
                    //
                    // If there is no match in the existing list, then this is a new fragment
                    //
                    newFrag.TemplateID = template.ID;
                    ConfigDataAccess.Save<dcfragment>(newFrag._dcfragment);
                    // MaxFragmentID only ever grows here. Deleting the highest fragment does not
                    // lower it, so IDs are not reused.
                    if (newFrag.ID > maxfragmentid)
                        maxfragmentid = newFrag.ID;

                    dirty = true;
                }
                else
                {
                    //
                    // We found a match in the existing list
                    //
                    oldFragments.Remove(oldFrag);

                    // Only a name change triggers an update. The comparison is ordinal and
                    // case-sensitive, so "Intro" to "intro" counts as a rename.
                    if (String.Compare(newFrag.Name, oldFrag.Name) != 0)
                    {
                        //
                        // The fragment was renamed
                        //
                        dirty = true;
                        ConfigDataAccess.Update<dcfragment>(newFrag._dcfragment);
                    }
                }
            }

            //
            // Anything left on the oldFragments list does not match any item on the new list,
            // so it should be deleted from the database
            //
            dirty = dirty || oldFragments.Count > 0;
            if (oldFragments.Count > 0)
                ConfigDataAccess.DeleteFragments(oldFragments);

            //
            // If the max fragment id was raised by a new fragment, then save it now
            //
            if (maxfragmentid > template.MaxFragmentID)
            {
                template.MaxFragmentID = maxfragmentid;
                SaveTemplate(template);
            }

            return dirty;
        }

        #region Clauses

        /// <summary>
        /// Gets an element list of all the clauses for a given template
        /// </summary>
        /// <param name="templateID">ID of the template</param>
        /// <returns>An ElementList of the clauses for the given template</returns>
        public FieldClauseList GetFieldClausesForTemplate(long templateID)
        {
            return ConfigDataAccess.GetFieldClausesForTemplate(templateID);
        }

        /// <summary>
        /// Saves all clauses on all fields for a given template, creating or update ing as necessary
        /// </summary>
        /// <param name="clauseList">ElementList of clause information</param>
        /// <param name="advClauseRootList">ElementList representing the root conditions of all advanced clauses</param>
        /// <param name="oldClauses">Previously saved clauses</param>
        /// <returns>True if any changes were saved, false otherwise</returns>
        public bool SaveAllClauses(ElementList clauseList, ElementList advClauseRootList, FieldClauseList oldClauses)
        {
            bool dirty = saveAllClauses(clauseList, oldClauses);
            // The advanced save runs after the plain save and before the delete. Both passes
            // remove matched clauses from oldClauses, so what remains at the delete step matches
            // nothing submitted.
            dirty = saveAllAdvancedClauses(advClauseRootList, oldClauses) || dirty;

            //
            // Any clauses left in the original list do not match any of the saved clauses
            // delete those clauses from the database
            //
            if (oldClauses.Count > 0)
                ConfigDataAccess.DeleteFieldClauses(oldClauses);

            // A non-empty leftover list means rows were deleted, which also counts as a change.
            return dirty || oldClauses.Count > 0;
        }

        private bool saveAllClauses(ElementList clauseList, FieldClauseList oldClauses)
        {
            bool dirty = false;

            //
            // Save the non-advanced clauses
            //
            FieldClauseList newClauses = FieldClauseList.FromElementList(clauseList);
            foreach (FieldClause newClause in newClauses)
            {
                //  
                // Delphi apps stored a space at the end of SC clauses; although this is probably a mistake, changing it may break something
                // So we convert the inputs between .Net and Delphi.  But now that we have also changed where we 'find' modified SCs, we have 
                // to allow .Net to save the original way or we get duplicate SCs.
                //
                if (newClause.Valfieldnum > 0 && newClause.Valtemplatenum > 0 && !IsUserAttachedToTemplate(GetTemplate(newClause.Valtemplatenum)))
                {
                    throw new InvalidOperationException("Unable to access fragments due to insufficient privileges");
                }
                // A trailing space is replaced by a closing double quote and the clause is flagged
                // as quoted. Example: "Dear " is stored as Dear" with QuotedString = true. Both
                // plain and advanced saves must apply the same conversion, or the comparison below
                // would see every such clause as changed.
                if (newClause.ActionType == ActionType.StaticClauseText &&
                    newClause.StaticClauseText.Length > 0 &&
                    newClause.StaticClauseText[newClause.StaticClauseText.Length - 1] == ' ')
                {
                    newClause.StaticClauseText = newClause.StaticClauseText.Substring(0, newClause.StaticClauseText.Length - 1) + "\"";
                    newClause.QuotedString = true;
                }

                //
                // Look for the clause in the original clause list
                //
                FieldClause oldClause = oldClauses.FindByFieldClauseNum(newClause.FieldClauseID);
                if (oldClause == null)
                {
                    //
                    // We did not find, so this is a new cluase
                    //
                    dirty = true;
                    ConfigDataAccess.SaveFieldClause(newClause);
                }
                else
                {
                    //
                    // Remove that clause from the original clause list
                    //
                    oldClauses.Remove(oldClause);

                    //
                    // See if it has been updated
                    //
                    if (newClause.Valfieldnum != oldClause.Valfieldnum ||
                        newClause.Valtemplatenum != oldClause.Valtemplatenum ||
                        String.Compare(newClause.StaticClauseText, oldClause.StaticClauseText, StringComparison.InvariantCulture) != 0 ||
                        newClause.ConditionType != oldClause.ConditionType ||
                        newClause.ActionType != oldClause.ActionType ||
                        newClause.KeywordMappingID != oldClause.KeywordMappingID ||
                        newClause.MatchDestinationStyle != oldClause.MatchDestinationStyle ||
                        newClause.QuotedString != oldClause.QuotedString ||
                        String.Compare(newClause.ConditionText, oldClause.ConditionText, StringComparison.InvariantCulture) != 0)
                    {
                        //
                        // Yes, so see if anything changed
                        //
                        dirty = true;
                        ConfigDataAccess.Update<dcfieldclause>(newClause._dcfieldclause);
                    }
                }
            }

            return dirty;
        }

        private bool saveAllAdvancedClauses(ElementList advClauseRootList, FieldClauseList oldClauses)
        {
            bool dirty = false;

            try
            {
                foreach (Element advClauseRoot in advClauseRootList)
                {
                    bool isUpdated = Convert.ToBoolean(advClauseRoot["updated"]);
                    bool isDirty = Convert.ToBoolean(advClauseRoot["dirty"]);
                    bool isNewField = Convert.ToInt64(advClauseRoot["FieldClauseId"]) <= 0;
                    dirty = dirty || isUpdated || isDirty || isNewField;
                    long fieldId = Convert.ToInt64(advClauseRoot["FieldId"]);
                    // _keyBlock is shared instance state used by the recursive walk. It is cleared
                    // per root so a root that needs no new keys cannot inherit another root's
                    // block.
                    _keyBlock = 0;  //  Clear out the keyblock
                    if (isNewField || isDirty)
                    {
                        // The count must match the number of nodes that
                        // seekAdvancedConditionChangesRecursively will number, one per node.
                        // Otherwise _keyBlock would run past the reserved block.
                        long advClauseCount = countAdvancedConditionKeys(advClauseRoot);
                        if (advClauseCount > 0)
                        {
                            _keyBlock = ConfigDataAccess.GenerateKeysForAdvancedConditions(advClauseCount);
                        }
                        FieldClauseList newAdvClauses = new FieldClauseList();
                        seekAdvancedConditionChangesRecursively(advClauseRoot, newAdvClauses);

                        // The true argument marks the whole list as inserts. The false argument in
                        // the updated branch marks it as updates.
                        ConfigDataAccess.SaveAdvancedFieldClauseChanges(newAdvClauses, true);
                    }
                    else if (isUpdated)
                    {
                        FieldClauseList updatedAdvClauses = new FieldClauseList();
                        seekAdvancedConditionChangesRecursively(advClauseRoot, updatedAdvClauses, oldClauses);

                        ConfigDataAccess.SaveAdvancedFieldClauseChanges(updatedAdvClauses, false);

                        // update the orignal list to only have non-advanced clauses
                        oldClauses.RemoveAllForPlaceholder(fieldId);
                    }
                    else
                    {
                        // update the orignal list to only have non-advanced clauses
                        oldClauses.RemoveAllForPlaceholder(fieldId);
                    }
                }
            }
            finally
            {
                _keyBlock = 0; // clear out the key block reference
            }

            return dirty;
        }

        /// <summary>
        /// Count how many rows are needed for requested children condition clauses
        /// </summary>
        /// <param name="advancedCondition"></param>
        /// <returns>Count of children clauses needed</returns>
        private long countAdvancedConditionKeys(Element advancedCondition)
        {
            if (advancedCondition != null)
            {
                Element onTrueModel = advancedCondition["OnTrueModel"] as Element;
                Element onFalseModel = advancedCondition["OnFalseModel"] as Element;

                // Advanced clauses need a new clause for at least the root, and possibly two more for the
                // required True/False models (or children clauses in both cases) at various depths.
                // At least one of these will be present, but may contain nested advanced clauses with their
                // own requirements for key blocks.
                return countAdvancedConditionKeys(onTrueModel) +
                      countAdvancedConditionKeys(onFalseModel) +
                      1;
            }

            return 0;
        }

        private FieldClause seekAdvancedConditionChangesRecursively(Element conditionElement, FieldClauseList toUpdateOrInsertList, FieldClauseList oldClauseList = null)
        {
            if (conditionElement == null)
            {
                return null;
            }

            FieldClause fc = FieldClause.FromElement(conditionElement);
            if (fc == null)
            {
                return null;
            }
            // A missing old list marks a brand-new tree: every node gets a fresh key from
            // _keyBlock. When an old list is given, nodes keep their IDs and are queued only if
            // they differ from the stored row.
            bool isNewFieldClause = oldClauseList == null;

            Element onTrueModel = conditionElement["OnTrueModel"] as Element;
            Element onFalseModel = conditionElement["OnFalseModel"] as Element;

            FieldClause trueFC = null;
            FieldClause falseFC = null;
            //
            // Delphi apps stored a space at the end of SC clauses; although this is probably a mistake, changing it may break something
            // So we convert the inputs between .Net and Delphi.  But now that we have also changed where we 'find' modified SCs, we have 
            // to allow .Net to save the original way or we get duplicate SCs.
            //
            if (fc.ActionType == ActionType.StaticClauseText &&
                fc.StaticClauseText.Length > 0 &&
                fc.StaticClauseText[fc.StaticClauseText.Length - 1] == ' ')
            {
                fc.StaticClauseText = fc.StaticClauseText.Substring(0, fc.StaticClauseText.Length - 1) + "\"";
                fc.QuotedString = true;
            }

            // recurse to children and set the parent the proper values
            if (onTrueModel != null)
            {
                trueFC = seekAdvancedConditionChangesRecursively(onTrueModel, toUpdateOrInsertList, oldClauseList);
            }

            if (onFalseModel != null)
            {
                falseFC = seekAdvancedConditionChangesRecursively(onFalseModel, toUpdateOrInsertList, oldClauseList);
            }

            // if it's a new field, set the true and false fields clause ids
            if (isNewFieldClause && trueFC != null && falseFC != null)
            {
                fc.TrueFieldClauseID = trueFC.FieldClauseID;
                fc.FalseFieldClauseID = falseFC.FieldClauseID;
            }

            if (isNewFieldClause)
            {
                // Keys are taken from the block in post-order: both children are numbered before
                // their parent. The parent can therefore copy the children's final IDs just above.
                // Example: with a block starting at 500, a root with two leaf children gives
                // true=500, false=501 and root=502.
                fc.FieldClauseID = _keyBlock++;
                toUpdateOrInsertList.Add(fc);
            }
            else if (isAdvancedConditionModified(fc, oldClauseList))
            {
                toUpdateOrInsertList.Add(fc);
            }

            return fc;
        }

        private bool isAdvancedConditionModified(FieldClause fc, FieldClauseList oldClauses)
        {
            bool retVal = false;

            // This is the same cross-template access check as in saveAllClauses, applied to each
            // advanced node while changes are sought.
            if (fc.Valfieldnum > 0 && fc.Valtemplatenum > 0 && !IsUserAttachedToTemplate(GetTemplate(fc.Valtemplatenum)))
            {
                throw new InvalidOperationException("Unable to access fragments due to insufficient privileges");
            }

            // Nodes are matched by their own key. A node with no stored row returns false and is
            // not queued for update.
            FieldClause oldCondition = oldClauses.FindByKey(fc.FieldClauseID);
            if (oldCondition != null)
            {
                retVal = fc.Valfieldnum != oldCondition.Valfieldnum ||
                    fc.Valtemplatenum != oldCondition.Valtemplatenum ||
                    String.Compare(fc.StaticClauseText, oldCondition.StaticClauseText, StringComparison.InvariantCulture) != 0 ||
                    fc.ConditionType != oldCondition.ConditionType ||
                    fc.ActionType != oldCondition.ActionType ||
                    fc.KeywordMappingID != oldCondition.KeywordMappingID ||
                    fc.MatchDestinationStyle != oldCondition.MatchDestinationStyle ||
                    fc.QuotedString != oldCondition.QuotedString ||
                    fc.FieldSourceID != oldCondition.FieldSourceID || 
                    String.Compare(fc.ConditionText, oldCondition.ConditionText, StringComparison.InvariantCulture) != 0;
            }
            return retVal;
        }

        #endregion Clauses

        #region Categories


        /// <summary>
        /// A delphi routine.  This method creates a new, empty Category.
        /// </summary>
        /// <param name="name">The name of the new Category</param>
        /// <param name="newCategory">The created category if it was successful, or null if it was not.</param>
        /// <returns>True if successful, false if not (because a category with the same name already exists).</returns>
        public bool TryCreateCategory(string name, out Category newCategory)
        {
            newCategory = null;
            // An existing name, or a blank or whitespace-only name, returns false with newCategory
            // left null. The existence check runs first, so a blank name that already exists
            // returns false without a warning.
            if (!ConfigDataAccess.CategoryExists(name))
            {
                if (string.IsNullOrWhiteSpace(name))
                {
                    Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "Template Group name cannot be empty.");
                    return false;
                }
                else
                {
                    newCategory = new Category
                    {
                        Name = name
                    };
                    ConfigDataAccess.Insert(newCategory._dccategory);
                }
            }

            return newCategory != null;
        }

        /// <summary>
        /// This is a delphi routine.  This returns a single category, or null if it doesn't exist.
        /// </summary>
        /// <param name="categoryID">The categoryID to be selected</param>
        /// <returns>The category with the given ID, or null if the category doesn't exist.</returns>
        public Category GetCategory(long categoryID)
        {
            return ConfigDataAccess.GetCategory(categoryID);
        }

        /// <summary>
        /// This is a delphi routine that gets the category that contains the given template
        /// </summary>
        /// <param name="templateID">The id of the template</param>
        /// <returns>The category with the given ID, or null if it doesn't exist</returns>
        public Category GetCategoryForTemplate(long templateID)
        {
            return ConfigDataAccess.GetCategoryForTemplate(templateID);
        }

        /// <summary>
        /// This is a delphi routine.  This gets all of the categories.
        /// </summary>
        /// <returns>A list of categories.</returns>
        public CategoryList GetCategories()
        {
            CategoryList categories = ConfigDataAccess.GetCategories(Session.User);
            // Duplicate names are only logged; the list is returned with all of them.
            foreach(var group in (from c in categories
                                  group c by c.Name into g
                                  where g.Count() > 1
                                  select g))
            {
                Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "A duplicate Template Group Name {TemplateGroupName} exists in the database. Please rename or delete the offending Template Group.", group.Key);
            }

            return categories;
        }

        /// <summary>
        /// Saves a category to the database.  The category's name can be changed.
        /// </summary>
        /// <param name="category">The category to be saved.</param>
        /// <returns>True if no exceptions have been thrown.</returns>
        public bool SaveCategory(Category category)
        {
            return ConfigDataAccess.Save<dccategory>(category._dccategory);
        }

        /// <summary>
        /// A delphi routine.  This method deletes a category.
        /// </summary>
        /// <param name="categoryID">The category to be deleted.</param>
        /// <returns>False if the delete was successful, true if a template is locked.</returns>
        public bool DeleteCategory(long categoryID)
        {
            TemplateList templatesToBeDeleted = GetTemplatesForCategory(categoryID, TemplateType.Any);
            var templateDocuments = new List<Document>();
            // All() stops at the first template that cannot be locked. Locks already taken are
            // kept in templateDocuments and released in the finally block either way. A template
            // with no document throws before anything is disabled.
            var deleteCategory = false;
            try
            {
                deleteCategory = templatesToBeDeleted.All(template =>
                {
                    var templateDocument = getDocumentOverrideSecurity(template.DocID);
                    if (templateDocument == null)
                    {
                        throw new InvalidOperationException(TEMPLATE_DOCUMENT_NULL_MESSAGE);
                    }

                    DocumentLockStatus lockStatus;
                    if (templateDocument.TryLock(LockTypes.DeleteLock, out lockStatus))
                    {
                        templateDocuments.Add(templateDocument);
                        return true;
                    }

                    Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "Template ({TemplateId}) locked by a user. Cannot delete Template or Template Group.", template.ID);
                    return false;
                });

                if (deleteCategory)
                {
                    foreach (Template template in templatesToBeDeleted)
                    {
                        // Templates are disabled rather than removed, and only after every
                        // template in the group was locked.
                        template.TemplateDisabled = true;
                        SaveTemplate(template);
                    }
                    ConfigDataAccess.DeleteCategory(categoryID);
                }
            }
            finally
            {
                // All() is used only to walk the list; a failed unlock returns false and stops the
                // walk early.
                templateDocuments.All(document => document.TryUnlock(LockTypes.DeleteLock));
            }
            // The return value is inverted: true means a lock blocked the delete. MoveTemplate and
            // DeleteTemplate follow the same convention.
            return !deleteCategory;
        }

        /// <summary>
        /// Gets a list of template names and IDs for the current user.
        /// </summary>
        /// <param name="categoryID">The category that the templates are a part of.</param>
        /// <param name="type">The type of template.</param>
        /// <returns>A dictionary of template name and ID.</returns>
        public Dictionary<long, string> GetTemplatesForCurrentUser(long categoryID, TemplateType type)
        {
            Dictionary<long, string> templates = new Dictionary<long, string>();
            foreach (var template in GetTemplatesForCategoryForCurrentUser(categoryID, type))
            {
                templates.Add(template.ID, template.Name);
            }

            return templates;
        }

        /// <summary>
        /// Gets the destination Document Type ID for a given template.
        /// </summary>
        /// <param name="templateID">The ID of the template of which to get the Document Type ID.</param>
        /// <returns>The destination Document Type ID.</returns>
        public long GetDocTypeIDForTemplate(long templateID)
        {
            Template template = GetTemplate(templateID);
            return template.DestDocumentTypeID;
        }

        #endregion Categories

        #region Category Security

        /// <summary>
        /// This is a delphi routine.  This gets all of the rights for a category.
        /// Specifically it returns a list of CategoryRights, for each UserGroup that has rights to the given category.
        /// Once again, only groups that have rights are returned.
        /// </summary>
        /// <param name="category">The category that this method shold return various rights.</param>
        /// <returns>A CategoryRightsList</returns>
        public CategoryRightsList GetAllRightsForCategory(Category category)
        {
            CategoryUserGroupList userGroupList = ConfigDataAccess.GetCategoryUserGroups(category.ID);
            IEnumerable<IUserGroupInfo> allUserGroups = GetAllUserGroups(Session.DataSourceName);
            CategoryRightsList list = new CategoryRightsList();

            foreach (CategoryUserGroup group in userGroupList)
            {
                UserGroupInfo userGroupInfo = (UserGroupInfo)allUserGroups.FirstOrDefault(ug => ug.ID == group.UserGroupID);
                CategoryRights categoryRights = new CategoryRights(category, group, userGroupInfo);
                list.Add(categoryRights);
            }
            
            return list;
        }

        public IEnumerable<IUserGroupInfo> GetAllUserGroups(string dataSourceName)
        {
            return CachedUserGroupInfoProvider.GetCachedUserInfoGroups(dataSourceName).AllUserGroups;
        }

        /// <summary>
        /// This is a delphi routine, this returns a CategoryUserGroup, which represents a usergroup and specific rights to a category.
        /// </summary>
        /// <param name="c">The category that these privileges will apply to.</param>
        /// <param name="usergroupID">The usergroup that these rights will apply to</param>
        /// <param name="canModify">True if the usergroup can modify a category, false otherwise</param>
        /// <returns>A CategoryUserGroup representing the specific user rights.</returns>
        public CategoryUserGroup CreateCategoryUserGroup(Category c, long usergroupID, bool canModify, bool canCreateTemplate)
        {
            CategoryUserGroup group = new CategoryUserGroup();
            group.UserGroupID = usergroupID;
            group.CategoryID = c.ID;
            CategoryRights.Apply(group, canModify, canCreateTemplate);
            return group;
        }

        /// <summary>
        /// This is a delphi routine that takes the CategoryUserGroups given and saves them to the database.
        /// The category is given so that the CategoryUserGroup for any category can be deleted.
        /// </summary>
        /// <param name="c">The category that will have it's rights modified.</param>
        /// <param name="usergroups">List of CategoryUserGroups that saves the status of the new rights.</param>
        public void SaveSecurity(Category c, CategoryUserGroupList usergroups)
        {
            // Rights are replaced, not merged: every existing row for the group is deleted before
            // the given list is saved. The list's own CategoryID values decide where the new rows
            // land.
            ConfigDataAccess.DeleteCategoryUserGroups(c.ID);
            ConfigDataAccess.SaveCategoryUserGroups(usergroups);
        }

        #endregion Category Security

        #region TemplateFieldMasks
        /// <summary>
        /// Gets a TemplateFieldMask object with the given ID.
        /// </summary>
        /// <param name="maskId">The ID of the mask to obtain.</param>
        /// <returns>A TemplateFieldMask object with the given ID.</returns>
        public TemplateFieldMask GetFieldMask(long maskId)
        {
            return ConfigDataAccess.GetFieldMask(maskId);
        }

        public TemplateFieldMask SaveTemplateFieldMask(TemplateFieldMask mask)
        {
            // A positive ID updates the row and audits a change. Otherwise the mask is inserted
            // and audited as created.
            if(mask.ID > 0)
            {
                ConfigDataAccess.Update<dcfieldmask>(mask._dcfieldmask);
                WriteFieldMaskLog<CustomMaskChanged>(mask);
            }
            else
            {
                ConfigDataAccess.Insert<dcfieldmask>(mask._dcfieldmask);
                WriteFieldMaskLog<CustomMaskCreated>(mask);
            }
            return mask;
        }

        public void DeleteFieldMask(long fieldMaskID)
        {
            ConfigDataAccess.DeleteFieldMask(fieldMaskID);
        }

        public void SaveTemplateFieldFormat(TemplateFieldFormat tff)
        {
            ConfigDataAccess.SaveTemplateFieldFormat(tff);
        }

        public TemplateFieldMaskList GetMasks()
        {
            return ConfigDataAccess.GetFieldMasks();
        }
        
        #endregion TemplateFieldMasks

        #region Templates

        public Template GetTemplate(long templateID)
        {
            return Utility.GetTemplate(Session, templateID, true);
        }

        public Template GetTemplate(string templateName)
        {
            Template template = ConfigDataAccess.GetTemplate(templateName);
            if (template != null)
            {
                addDocTypeName(template);
            }
            else
            {
                // An unknown name throws instead of returning null, unlike the lookup by ID.
                throw new ArgumentException(Strings.GetString("STR_RC_DC_TEMPLATENOTFOUND", templateName));
            }
            return template;
        }

        public TemplateList GetTemplates(TemplateType tt)
        {
            TemplateList templates = ConfigDataAccess.GetTemplates(Session.User.ID, (int)tt);

            foreach (var group in (from t in templates
                                   group t by t.Name into g
                                   where g.Count() > 1
                                   select g))
            {
                writeDuplicateTemplateWarning(group.Key);
            }

            return templates;
        }

        public IEnumerable<Template> GetTemplates(TemplateRightsFlags rights, TemplateType tt)
        {
            TemplateList templates = GetTemplates(tt);
            // A template passes when it holds at least one of the requested right bits, not all of
            // them.
            return ConsolidateTemplateListOnHighestPrivileges(templates).Where(template => (template.Privileges & (long)rights) > 0);
        }

        /// <summary>
        /// Copies a template, with its security, data, repeaters, fields, clauses and fragments, under a new name.
        /// </summary>
        /// <param name="oldTemplate">The template to be copied.</param>
        /// <param name="newName">The name of the new template.</param>
        /// <returns>The new template.</returns>
        public Template CopyAndSaveTemplate(Template oldTemplate, string newName)
        {
            // The name check runs before anything is created, so a name clash throws with no
            // partial copy left behind.
            if (ConfigDataAccess.GetTemplate(newName) != null)
            {
                throw new ArgumentException("The provided Template name is already in use.");
            }

            Category category = ConfigDataAccess.GetCategoryForTemplate(oldTemplate.ID);
            // The new template is first saved with an empty name so that it has an ID. Clone then
            // copies the old settings and the real name is set after. The name only reaches the
            // database at SaveTemplate below.
            Template newTemplate = createTemplate(String.Empty, oldTemplate.Type, category.ID);
            oldTemplate.Clone(newTemplate);
            newTemplate.Name = newName;

            //
            // Copy the rights of the old template
            //
            TemplateUserGroupList userGroups = new TemplateUserGroupList();
            foreach (TemplateRights rights in GetAllRightsForTemplate(oldTemplate))
            {
                userGroups.Add(createTemplateUserGroup(newTemplate, rights.UserGroup, rights));
            }
            // Security is copied before the document data so the new template already has its
            // rights when its document is stored.
            SaveTemplateSecurity(newTemplate.ID, userGroups);

            // If storing the data fails, SetTemplateData returns 0 and the copy is saved with no
            // document.
            newTemplate.DocID = SetTemplateData(GetTemplateData(oldTemplate), newTemplate.DocID, newTemplate.Name);
            SaveTemplate(newTemplate);

            // Clauses are read before any fields are copied, so their field IDs still refer to the
            // old template and are remapped further down.
            FieldClauseList clauses = new FieldClauseList();
            foreach (FieldClause clause in ConfigDataAccess.GetFieldClausesForTemplateInAscendingOrder(oldTemplate.ID))
            {
                clauses.Add(clause.Clone());
            }

            //
            // Copy the repeaters and remember the new ID of each one
            //
            Dictionary<long, long> repeaterIdMap = new Dictionary<long, long>();
            foreach (Repeater repeater in ConfigDataAccess.GetRepeaters(oldTemplate.ID))
            {
                long oldRepeaterId = repeater.ID;
                Repeater newRepeater = repeater.Clone(newTemplate);
                // ID 0 with IsNew set makes the save insert a new row rather than overwrite the
                // source repeater. Each old repeater ID is mapped to its new ID.
                newRepeater.ID = 0;
                newRepeater._dcrepeater.IsNew = true;
                saveRepeater(newRepeater);
                repeaterIdMap.Add(oldRepeaterId, newRepeater.ID);
            }

            //
            // Copy the fields and remember the new ID of each one
            //
            Dictionary<long, long> fieldIdMap = new Dictionary<long, long>();
            Dictionary<long, long> clauseIdMap = new Dictionary<long, long>();
            TemplateFieldList newFields = new TemplateFieldList(newTemplate);
            foreach (TemplateField field in GetTemplateFields(oldTemplate))
            {
                ColumnMappingList columnMappings = null;
                // A table placeholder's mappings and columns are read from the old field before it
                // is cloned. They are re-pointed at the new field ID only after it is saved.
                if (field.IsTable)
                {
                    columnMappings = ConfigDataAccess.GetColumnMappings(field);
                    ColumnMappingList columns = ConfigDataAccess.GetColumns(field);
                    if (columns != null && columns.HasItems())
                    {
                        columnMappings.AddRange(columns);
                    }
                }

                TemplateField newField = field.Clone(newTemplate);
                long oldFieldId = field.ID;
                newField.ID = 0;
                newField._dctemplatefields.IsNew = true;
                newField.TemplateID = newTemplate.ID;

                long newRepeaterId;
                // A repeater link that is not in the map, such as 0 for none, becomes 0 on the
                // copy.
                newField.RepeaterID = repeaterIdMap.TryGetValue(field.RepeaterID, out newRepeaterId) ? newRepeaterId : 0;
                newField.RepeaterScopeID = repeaterIdMap.TryGetValue(field.RepeaterScopeID, out newRepeaterId) ? newRepeaterId : 0;
                SaveTemplateField(newField);

                if (columnMappings != null && columnMappings.HasItems())
                {
                    ColumnMappingList newMappings = new ColumnMappingList(columnMappings);
                    foreach (ColumnMapping mapping in newMappings)
                    {
                        mapping.PlaceholderID = newField.ID;
                    }
                    SaveColumnMappings(newField, newMappings, true);
                }

                newFields.Add(newField);
                fieldIdMap.Add(oldFieldId, newField.ID);
            }

            //
            // Point the copied clauses at the new fields and give them new keys
            //
            try
            {
                // One contiguous key block is reserved for every copied clause, and _keyBlock is
                // then handed out one key per clause. It is reset in the finally block so a later
                // save never reuses a stale block.
                _keyBlock = ConfigDataAccess.GenerateKeysForAdvancedConditions(clauses.Count);
                foreach (FieldClause clause in clauses)
                {
                    long newId;
                    if (fieldIdMap.TryGetValue(clause.Dctemplatefldnum, out newId))
                        clause.Dctemplatefldnum = newId;
                    if (fieldIdMap.TryGetValue(clause.Valfieldnum, out newId))
                        clause.Valfieldnum = newId;
                    // Only self-references are redirected. Clauses that read from other templates
                    // keep pointing at those templates.
                    if (clause.Valtemplatenum == oldTemplate.ID)
                        clause.Valtemplatenum = newTemplate.ID;
                    if (fieldIdMap.TryGetValue(clause.FieldSourceID, out newId))
                        clause.FieldSourceID = newId;

                    // The true and false links are remapped only for advanced-condition
                    // placeholders. They can only be remapped when the target clause was
                    // renumbered earlier in this loop, which is why the clauses are read in
                    // ascending order. A link to a clause that comes later keeps its old ID.
                    if (newFields.FindByID(clause.Dctemplatefldnum).PlaceholderType == PlaceholderType.AdvancedCondition)
                    {
                        if (clauseIdMap.TryGetValue(clause.TrueFieldClauseID, out newId))
                            clause.TrueFieldClauseID = newId;
                        if (clauseIdMap.TryGetValue(clause.FalseFieldClauseID, out newId))
                            clause.FalseFieldClauseID = newId;
                    }

                    long oldClauseId = clause.FieldClauseID;
                    // The new key replaces the old one only after the links above are remapped,
                    // and the old-to-new pair is recorded so that later clauses pointing at this
                    // one can be redirected.
                    clause.FieldClauseID = _keyBlock++;
                    clauseIdMap.Add(oldClauseId, clause.FieldClauseID);
                }
                ConfigDataAccess.SaveAdvancedFieldClauseChanges(clauses, true);
            }
            finally
            {
                _keyBlock = 0; // clear out the key block reference
            }

            foreach (Fragment fragment in GetFragments(oldTemplate.ID))
            {
                Fragment newFragment = fragment.Clone();
                // Fragments keep their IDs when copied, only the owning template changes. The
                // copied MaxFragmentID therefore still covers them.
                newFragment._dcfragment.IsNew = true;
                newFragment.TemplateID = newTemplate.ID;
                newFragment.TemplateName = newTemplate.Name;
                ConfigDataAccess.Save<dcfragment>(newFragment._dcfragment);
            }

            return newTemplate;
        }

        #endregion Templates

        #region Clauses
        /// <summary>
        /// Gets a list of clauses given a template field ID.
        /// </summary>
        /// <param name="templateFieldId">The ID of the template field.</param>
        /// <returns>A list of clauses.</returns>
        public FieldClauseList GetClauses(long templateFieldId)
        {
            return ConfigDataAccess.GetFieldClauses(templateFieldId);
        }

        public ElementList GetAdvancedClauseInfo(ConfigModule configModule, long templateFieldID)
        {
            AdvancedFieldClauseList fieldAdvancedClauses = configModule.GetAdvancedClauses(templateFieldID);

            return fieldAdvancedClauses.SerializeFromList();
        }

        #endregion Clauses

        #region Clauses

        /// <summary>
        /// Gets a list of advanced clauses given a template field ID.
        /// </summary>
        /// <param name="templateFieldId">The ID of the template field.</param>
        /// <returns>A list of clauses.</returns>
        public AdvancedFieldClauseList GetAdvancedClauses(long templateFieldId)
        {
            AdvancedFieldClauseList retClauses = ConfigDataAccess.GetFieldAdvancedClauses(templateFieldId);

            return retClauses;
        }
        private Element ElementFromFlatList(FieldClause fc, Dictionary<long, FieldClause> fcDict)
        {
            Element retVal = new Element("Clause");

            if (fc != null)
            {
                Element eTrue = null;
                Element eFalse = null;

                if (fc.TrueFieldClauseID > 0)
                {
                    FieldClause ictmp = null;
                    if (fcDict.TryGetValue(fc.TrueFieldClauseID, out ictmp))
                    {
                        eTrue = ElementFromFlatList(ictmp, fcDict);
                    }
                }

                if (fc.FalseFieldClauseID > 0)
                {
                    FieldClause icftmp = null;
                    if (fcDict.TryGetValue(fc.FalseFieldClauseID, out icftmp))
                    {
                        eFalse = ElementFromFlatList(icftmp, fcDict);
                    }
                }

                retVal = FieldClause.ToElement(fc);
                if (eTrue != null && eFalse != null)
                {
                    retVal.Properties.Add("ontruemodel", eTrue);
                    retVal.Properties.Add("onfalsemodel", eFalse);
                }
            }

            return retVal;
        }

        public ElementList GetAdvancedClausesForTemplate(long templateId)
        {
            ElementList retVal = new ElementList("advClauses");

            AdvancedFieldClauseList orderedList = ConfigDataAccess.GetFieldAdvancedClausesForTemplate(templateId);

            if (orderedList != null)
            {
                retVal = orderedList.SerializeFromList();
            }

            return retVal;
        }
        #endregion Clauses

        #region WorkView

        /// <summary>
        /// Serializes the class and attribute information from the list of applications and 
        /// return as an ElementList of its serialized form.
        /// </summary>
        /// <returns>An ElementList. e.g. [[applications, filters], [applications, attributes]]</returns>
        public ElementList GetWorkviewClassAttributes()
        {
            ElementList elements = new ElementList();
            // Without a license an empty list is returned instead of an error.
            if (LicenseManager.IsProductLicensed(ServerProductCode.WorkView))
            {
                elements = createWorkviewApplicationPropertyBags(getWorkviewAttributes: true);
            }
            return elements;
        }

        /// <summary>
        /// Serializes the unity form template information from the list and return a string pairs of key and value. At 
        /// this time, only get the first page templates for base forms. Please see the returned list an example.
        /// e.g. [[Name, HomeMortgage], [Id, 10004], [Name, ConsumerLoan], [Id, 10020]]
        /// </summary>
        /// <returns>An ElementList</returns>
        public ElementList GetUnityForms()
        {
            var retList = new ElementList("unityformsList");
            if (LicenseManager.IsProductLicensed(ProductType.UnityForms))
            {
                // Client call with Session, and then call FormTemplateRepository APIs to get unity form.
                IList<UnityForm> templateForms = new FormTemplateRepository(Session).GetAllFormTemplatesForFormType(FormType.BaseForm);
                if (templateForms.Count > 0)
                {
                    // Only base forms that can create documents are listed. Forms are grouped by
                    // ID; when an ID repeats, the first entry is kept and a warning is logged.
                    foreach (var group in templateForms.Where(f => DataSourceTypeTraits.CanCreateDocuments(f.DataSourceType, FormType.BaseForm)).GroupBy(f => f.ID))
                    {
                        if (group.Count() > 1)
                        {
                            writeDuplicateWarning("Unity Form ID", group.Key.ToString());
                        }
                        UnityForm formTemplate = group.ElementAt(0);
                        var uffValue = new Element("uform");
                        uffValue["Name"] = formTemplate.TitleLocalized;
                        uffValue["Id"] = formTemplate.ID;

                        retList.Add(uffValue); // Add to return list
                    }
                }
                // Sort by the name of the form
                retList.Sort(new ElementNameComparer());
            }
            return retList;
        }

        /// <summary>
        /// Serializes the class and filter information from the list of applications and 
        /// return as an ElementList of its serialized form.
        /// </summary>
        /// <returns>An ElementList representation. e.g. [[applications, filters], [applications, attributes]]</returns>
        public ElementList GetWorkviewFilters()
        {
            var elements = new ElementList();
            if (LicenseManager.IsProductLicensed(ServerProductCode.WorkView))
            {
                elements = createWorkviewApplicationPropertyBags(getWorkviewFilters: true);
            }
            return elements;
        }

        public FragmentList GetAllFragments()
        {
            return ConfigDataAccess.GetAllFragments(Session.User.ID);
        }
        #endregion WorkView

        #region Keyword and Keygroups

        public Dictionary<string, long> GetKeywordTypeInfo()
        {
            Dictionary<string, long> retDict;

            // The dictionary is built once per session and cached, so later changes to keyword
            // types are not seen in this session.
            if (!Session.Cache.TryGetItem(CacheKey.KeywordTypesByName, out retDict))
            {
                retDict = new Dictionary<string, long>();

                foreach (KeywordType type in KeywordType.GetKeywordTypes(Session.DataSourceName))
                {
                    // Types are cached per session by localized name. When an ID or a name
                    // repeats, the first type wins and only a warning is logged.
                    if (retDict.ContainsValue(type.ID))
                    {
                        writeDuplicateWarning("Keyword Type ID", type.ID.ToString());
                    }
                    else if (retDict.ContainsKey(type.NameLocalized))
                    {
                        writeDuplicateWarning("Keyword Type", type.NameLocalized);
                    }
                    else
                    {
                        retDict.Add(type.NameLocalized, type.ID);
                    }
                }

                Session.Cache.AddItem(CacheKey.KeywordTypesByName, retDict);
            }
            return retDict;
        }
        
        public ElementList GetDocTypeKeywords(long docTypeID)
        {
            KeywordTypeList list = DocumentType.FromID(Session.DataSourceName, docTypeID).KeywordTypes;

            return GetKeywordRecordKeywords(list);
        }

        public ElementList GetDocTypeKeygroups(long docTypeID)
        {
            KeywordRecordTypeList keyrecords = DocumentType.FromID(Session.DataSourceName, docTypeID).KeywordRecordTypes;

            return GetKeywordRecordTypes(keyrecords);
        }

        public ElementList GetKeywordRecordKeywords(ICoreObjectList<IKeywordType> keywordRecord)
        {
            ElementList kwelems = new ElementList("keyType");

            foreach (KeywordType krt in keywordRecord)
            {
                Element e = new Element("keyType");
                e.Properties.Add("name", krt.NameLocalized);
                e.Properties.Add("id", krt.ID);
                kwelems.Add(e);
            }

            return kwelems;
        }

        public ElementList GetKeywordRecordTypes(ICoreObjectList<IKeywordRecordType> keywordRecordTypes)
        {
            ElementList elems = new ElementList("keyGroup");

            if (keywordRecordTypes.Count > 0)
            {
                foreach (KeywordRecordType recordType in keywordRecordTypes)
                {
                    Element retVal = new Element("keyGroup");
                    retVal.Properties["id"] = recordType.ID;
                    retVal.Properties["name"] = recordType.NameLocalized;
                    retVal.Properties["type"] = Convert.ToInt64(recordType.Type);
                    retVal.Properties["keyTypes"] = GetKeywordRecordKeywords(recordType.KeywordTypes);

                    elems.Add(retVal);
                }
            }

            return elems;
        }

        #endregion Keyword and Keygroups

        /// <summary>
        /// Gets the names and IDs of the HTML E-Forms in the database.
        /// </summary>
        public Dictionary<string, long> GetEformInfo()
        {
            Dictionary<string, long> retDict = new Dictionary<string, long>();

            DocumentQuery documentQuery = new DocumentQuery(Session);
            documentQuery.AddDocumentType(EFORM_DOCUMENTTYPE_ID);
            documentQuery.AddFileType(FileTypes.DownloadHtml);
            using (DocumentResults foundDocuments = documentQuery.Execute())
            {
                foreach (Document doc in foundDocuments)
                {
                    // Each document ID is listed once. A repeated name is given a " (ID)" suffix
                    // so both entries stay reachable. Example: "Intake" with ID 42 becomes "Intake
                    // (42)".
                    if (retDict.ContainsValue(doc.ID))
                    {
                        Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", string.Format(DUPLICATE_EFORM_WARNING_MESSAGE, doc.ID));
                        continue;
                    }
                    else if (retDict.ContainsKey(doc.NameLocalized))
                    {
                        Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition",
                            string.Format(DUPLICATE_EFORM_WARNING_MESSAGE, doc.ID));
                        retDict.Add(string.Format("{0} ({1})", doc.NameLocalized, doc.ID), doc.ID);
                        continue;
                    }

                    retDict.Add(doc.NameLocalized, doc.ID);
                }
            }
            return retDict;
        }

        #region Templates and Template Sorting

        public TemplateList GetTemplatesForCategory(long categoryId, TemplateType templateType)
        {
            TemplateList templates = ConfigDataAccess.GetTemplatesForCategory(categoryId, templateType);

            foreach (var group in (from t in templates
                                   group t by t.Name into g
                                   where g.Count() > 1
                                   select g))
            {
                writeDuplicateTemplateWarning(group.Key);
            }

            return templates;
        }

        public TemplateList GetTemplatesForCategoryId(long categoryId, TemplateType templateType)
        {
            TemplateList templates = ConfigDataAccess.GetTemplatesForCategoryId(categoryId, templateType);
            
            foreach (var group in (from t in templates
                                   group t by t.Name into g
                                   where g.Count() > 1
                                   select g))
            {
                writeDuplicateTemplateWarning(group.Key);
            }

            return templates;
        }

        public TemplateList GetConfigTemplatesForCategory(long categoryID)
        {
            TemplateList templates = ConfigDataAccess.GetConfigTemplatesForCategory(categoryID);

            foreach (var group in (from t in templates
                                   group t by t.Name into g
                                   where g.Count() > 1
                                   select g))
            {
                writeDuplicateTemplateWarning(group.Key);
            }

            return templates;
        }

         /// <summary>
        /// It gets the current users rights for the templates with the given category id and template type.
        /// </summary>
        /// <param name="categoryId">The category id the template resides within.</param>
        /// <param name="templateType">The type of template.</param>
        /// <returns>If the current user has rights to any template then the templateInfo's privilege integer will reflect the current users privileges.</returns>
        public TemplateInfoList GetTemplatesForCategoryForCurrentUser(long categoryId, TemplateType templateType)
        {
            TemplateList templateList = ConfigDataAccess.GetTemplatesForCategory(categoryId, templateType);
            TemplateRightsList templateRightsList = GetTemplateRights(templateList);

            foreach (var group in (from t in templateList
                                   group t by t.Name into g
                                   where g.Count() > 1
                                   select g))
            {
                writeDuplicateTemplateWarning(group.Key);
            }

            TemplateInfoList templateInfoList = new TemplateInfoList();

            foreach (TemplateRights tr in templateRightsList)
            {
                templateInfoList.Add(tr.Template.ToTemplateInfo());
            }

            return templateInfoList;
        }

        public TemplateInfo GetTemplateForCurrentUser(long templateID)
        {
            Template template = GetTemplate(templateID);
            return GetRightsForTemplate(template);
        }


        public TemplateInfo GetTemplateForCurrentUser(String templateName)
        {
            Template template = GetTemplate(templateName);
            return GetRightsForTemplate(template);
        }

        #endregion Templates and Template Sorting

        #region Copy and Move

        /// <summary>
        /// Moves a template from it's old category to a new one.
        /// </summary>
        /// <param name="template">The template to be moved.</param>
        /// <param name="newCategoryID">The new category to which the template should be moved.</param>
        /// <returns>False if successful, true if the template is locked.</returns>
        public bool MoveTemplate(Template template, long newCategoryID)
        {
            var document = getDocumentOverrideSecurity(template.DocID);
            if (document == null)
            {
                throw new InvalidOperationException(TEMPLATE_DOCUMENT_NULL_MESSAGE);
            }

            DocumentLockStatus lockStatus;
            // The delete lock keeps the template document from being changed by another user while
            // its group link is rewritten. When the lock cannot be taken, nothing is moved and
            // true is returned.
            if (document.TryLock(LockTypes.DeleteLock, out lockStatus))
            {
                try
                {
                    Category newCategory = ConfigDataAccess.GetCategory(newCategoryID);
                    Category oldCategory = ConfigDataAccess.GetCategoryForTemplate(template.ID);

                    if (oldCategory.ID != newCategory.ID)
                    {
                        // The old group link is removed before the new one is saved, so the
                        // template is never linked to two groups at once by this code.
                        CategoryTemplate oldCategoryTemplate = DataAccess.GetCategoryOfTemplate(template.ID);
                        ConfigDataAccess.Remove(oldCategoryTemplate._dccategorytmpl);

                        CategoryTemplate ct = new CategoryTemplate();
                        ct.CategoryID = newCategory.ID;
                        ct.TemplateID = template.ID;
                        ConfigDataAccess.Save(ct._dccategorytmpl);
                    }
                }
                finally
                {
                    document.TryUnlock(LockTypes.DeleteLock);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes a template.
        /// </summary>
        /// <param name="template">The template to be deleted.</param>
        /// <returns>False if successful, true if the template is locked.</returns>
        public bool DeleteTemplate(Template template)
        {
            var document = getDocumentOverrideSecurity(template.DocID);
            if (document == null)
            {
                throw new InvalidOperationException(TEMPLATE_DOCUMENT_NULL_MESSAGE);
            }

            DocumentLockStatus lockStatus;
            if (document.TryLock(LockTypes.DeleteLock, out lockStatus))
            {
                try
                {
                    // Deleting a template only sets TemplateDisabled. The row, fields and document
                    // stay in place.
                    template.TemplateDisabled = true;
                    SaveTemplate(template);
                }
                finally
                {
                    document.TryUnlock(LockTypes.DeleteLock);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// This is a delphi routine that finds all of the references to a given template
        /// </summary>
        /// <param name="templateID">The templateID for which all references should be found</param>
        /// <returns>A string of names and id's of templates that reference the given template.</returns>
        public string GetReferenceForTemplate(long templateID)
        {
            TemplateList list = ConfigDataAccess.GetAllReferencesforTemplate(templateID);
            StringBuilder buffer = new StringBuilder();

            if (list != null)
            {
                foreach (Template template in list)
                {
                    buffer.AppendFormat("{0} ({1})", template.Name, template.ID).AppendLine();
                }
            }

            return buffer.ToString();
        }
        #endregion Copy and Move

        #region Template Security

        /// <summary>
        /// This is a delphi method related to rights.  It finds each template and returns it with the proper rights.
        /// </summary>
        /// <remarks>
        /// It's very important to note that if a user has no rights to a template that the template will not show up in this list.  <br />
        /// The callers to this method must be aware of this in order to get a full list of templates.
        /// </remarks>
        /// <param name="templates">list of templates with which to determine privileges</param>
        /// <returns>A TemplateRightsList containing various rights to each given template for the current user.</returns>
        public TemplateRightsList GetTemplateRights(TemplateList templates)
        {
            //
            // If this user is a member of the administrators usergroup, then they have all rights to all templates
            //
            if (Session.User.GetUserGroups().Find(1) != null)
            {
                TemplateRightsList fullRights = new TemplateRightsList();
                UserGroupInfo info = (UserGroupInfo)UserGroupInfo.FirstOrDefault(ug => ug.ID == 1);
                foreach (Template t in templates)
                {
                    TemplateUserGroup group = new TemplateUserGroup();
                    group.TemplateID = t.ID;
                    group.UserGroupID = 1;
                    TemplateRights.Apply(group, true, true, true, true);
                    TemplateRights rights = new TemplateRights(t, group, info);
                    fullRights.Add(rights);
                }
                return fullRights;
            }

            //
            // Get all of the user groups for the current user
            //
            TemplateUserGroupList listAll = ConfigDataAccess.GetTemplateUserGroupsForUser(Session.User);

            //
            // Build a hash table of template ids, and rights.  The context of this hash table creation is to find out if the
            // the user has rights to a template, but the rights were acheived via multiple category rights
            //
            Hashtable hash = new Hashtable();
            foreach (TemplateUserGroup group in listAll)
            {
                TemplateUserGroup existingGroup = hash[group.TemplateID] as TemplateUserGroup;
                if (existingGroup == null)
                {
                    // Each later membership row for the same template takes the union of the
                    // privilege bits seen so far, so the stored entry ends up with every right the
                    // user holds through any of their groups. Example: bits 0x1 from one group and
                    // 0x4 from another become 0x5.
                    hash[group.TemplateID] = group;
                }
                else
                {
                    // Same union of privileges as in the loop above, keyed by template ID.
                    group.Privileges |= existingGroup.Privileges;
                    hash[group.TemplateID] = group;
                }
            }

            var userGroupInfo = UserGroupInfo;
            var groups = hash.Values;
            TemplateRightsList list = new TemplateRightsList();
            foreach (TemplateUserGroup group in groups)
            {
                // Membership rows for templates not in the given list are skipped, so a template
                // with no rights row never appears in the result.
                Template template = templates.Find(group.TemplateID);
                if (template != null)
                {
                    UserGroupInfo info = (UserGroupInfo)userGroupInfo.FirstOrDefault(ug => ug.ID == group.UserGroupID);
                    list.Add(new TemplateRights(template, group, info));
                }
            }
            return list;
        }

        public TemplateList ConsolidateTemplateListOnHighestPrivileges(TemplateList templates)
        {
            Hashtable hash = new Hashtable();
            foreach (Template t in templates)
            {
                Template existingTemplate = hash[t.ID] as Template;
                if (existingTemplate == null)
                {
                    hash[t.ID] = t;
                }
                else
                {
                    // Duplicate rows for one template, one per rights row, are merged into a
                    // single template whose privileges are the union of all of them.
                    t.Privileges |= existingTemplate.Privileges;
                    hash[t.ID] = t;
                }
            }

            return new TemplateList(hash.Values.Cast<Template>());
        }

        /// <summary>
        /// This is a delphi routine that gets all of the rights for a collection of categories.  The method only returns rights
        /// for categories that have rights.
        /// </summary>
        /// <param name="categories">A list of categories with which to determine the current user's privilege.</param>
        /// <returns>A CategoryRightsList of rights for each category given for the current user.</returns>
        public CategoryRightsList GetCategoryRights(CategoryList categories)
        {
            //
            // Administrators rights are exception cases that return full rights on every category.
            //
            if (Session.User.GetUserGroups().Find(1) != null)
            {
                CategoryRightsList fullRights = new CategoryRightsList();
                CategoryList catIDs = ConfigDataAccess.GetCategories();
                UserGroupInfo info = (UserGroupInfo)UserGroupInfo.FirstOrDefault(ug => ug.ID == 1);
                foreach (Category c in catIDs)
                {
                    CategoryUserGroup group = new CategoryUserGroup();
                    group.CategoryID = c.ID;
                    group.UserGroupID = 1;
                    CategoryRights.Apply(group, true, true);
                    CategoryRights rights = new CategoryRights(c, group, info);
                    fullRights.Add(rights);
                }
                return fullRights;
            }

            //
            // Get all of the user groups for the current user
            //
            CategoryUserGroupList list = ConfigDataAccess.GetCategoryUserGroupsForUser(Session.User.ID);

            //
            // Build a hash table of category ids, and rights.  The context of this hash table creation is to find out if the
            // the user has rights to a category, but the rights were acheived via multiple category rights
            //
            Hashtable hash = new Hashtable();
            foreach (CategoryUserGroup group in list)
            {
                CategoryUserGroup existingGroup = hash[group.CategoryID] as CategoryUserGroup;
                if (existingGroup == null)
                {
                    hash[group.CategoryID] = group;
                }
                else if (group.Privileges > existingGroup.Privileges)
                {
                    hash[group.CategoryID] = group;
                }
            }

            //
            // Create a category rights object for each category that the user has rights to.
            //
            CategoryRightsList finalList = new CategoryRightsList();
                    
            foreach (CategoryUserGroup group in hash.Values)
            {
                Category category = categories.Find(group.CategoryID);
                if (category != null)
                {
                    UserGroupInfo info = (UserGroupInfo)UserGroupInfo.FirstOrDefault(ug => ug.ID == group.UserGroupID);
                    // Rows whose user group is not in the cached group list are dropped.
                    if (info != null)
                    {
                        finalList.Add(new CategoryRights(category, group, info));
                    }
                }
            }

            return finalList;
        }

        #endregion Template Security

        #region Template CRUD
        public long SetTemplateData(byte[] data, long docID, String templateName)
        {
            // Template data is always stored with this file type;
            // storeNewDocumentOrDocumentRevision also labels the page data as docx.
            long fileTypeID = 12;

            try
            {
                docID = storeTemplateData(data, fileTypeID, docID, templateName);
            }
            catch (Exception e)
            {
                ApplicationException ae = new ApplicationException("There was a problem storing the template data.", e);
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ae);
                return 0;
            }
            return docID;
        }

        public byte[] GetTemplateData(Template t)
        {
            Document doc = null;
            return GetTemplateData(t, out doc);
        }

        public byte[] GetTemplateData(Template t, out Document coreDocument)
        {
            coreDocument = null;
            // No template or no document gives null.
            if (t == null || t.DocID == 0)
            {
                return null;
            }

            // Query and download checks are lifted, so template data can be read regardless of the
            // user's document type rights.
            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                coreDocument = Document.FromID(Session, t.DocID);
                IRetrieval r = Factory.GetRetrieval(Session);
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> {DocumentPrivilege.Download, DocumentPrivilege.View}))
                using (Stream mpsStream = r.GetStream(coreDocument.DefaultRenditionOfLatestRevision.Pages[0]))
                {
                    return mpsStream.CopyStreamToByteArray();
                }
            }
        }

        /// <summary>
        /// For each usergroup that the current user is a member of, create a new TemplateUserGroup with default
        /// rights.  The TemplateUserGroup that represents something about the current user is saved to disk.
        /// </summary>
        /// <param name="templateName">Name of the new template</param>
        /// <param name="type">The type of the new template...</param>
        /// <param name="categoryID">The category of the new template.</param>
        /// <returns>A new template</returns>
        public Template CreateTemplate(String templateName, TemplateType type, long categoryID)
        {
            Template template = new Template();
            template.Name = templateName;
            template.Type = type;
            template.ID = 0;
            // A template made through this entry starts with MaxFragmentID 100. createTemplate,
            // which is used for copies, leaves it at its default and relies on Clone.
            template.MaxFragmentID = 100;

            // The template is saved first so that its generated ID is available to the group link
            // and rights rows below.
            ConfigDataAccess.Save(template._dctemplate);
            TemplateUserGroupList groups = new TemplateUserGroupList();
            // Every group of the creating user receives default privileges on the new template.
            foreach (UserGroup ug in Session.User.GetUserGroups())
            {
                TemplateUserGroup tug = new TemplateUserGroup();
                tug.UserGroupID = ug.ID;
                tug.TemplateID = template.ID;
                tug.Privileges = TemplateRights.DefaultPrivileges;
                groups.Add(tug);
            }

            CategoryTemplate ct = new CategoryTemplate();
            ct.CategoryID = categoryID;
            ct.TemplateID = template.ID;
            ConfigDataAccess.Save(ct._dccategorytmpl);

            ConfigDataAccess.SaveTemplateUserGroups(groups);

            return template;
        }

        /// <summary>
        /// Saves a template given a template object.
        /// </summary>
        /// <param name="t">The template object to be saved.</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool SaveTemplate(Template t)
        {
            return ConfigDataAccess.Save(t._dctemplate);
        }
        #endregion Template CRUD

        public OdbcInputList GetOdbcInputs()
        {
            return ConfigDataAccess.GetOdbcInputList();
        }

        public ElementList GetOdbcInputs(long templateID)
        {
            return ConfigDataAccess.GetOdbcInputsForTemplate(templateID).ToElementList();
        }

        public OdbcInput GetOdbcInput(long id)
        {
            return ConfigDataAccess.GetOdbcInput(id);
        }

        public OdbcInputList GetOdbcInputsForTemplate(long templateId)
        {
            return ConfigDataAccess.GetOdbcInputsForTemplate(templateId);
        }

        public UserInputList GetUserInputs(long templateID)
        {
            return ConfigDataAccess.GetUserInputsForTemplate(templateID);
        }

        #region Repeaters

        public Dictionary<long, long> SaveRepeaters(Template template, RepeaterInfoList repeaterList)
        {
            RepeaterList listToDelete = getRepeaterList(template.ID);
            Dictionary<long, long> mappingList = new Dictionary<long, long>();

            if (repeaterList != null)
            {
                foreach (RepeaterInfo repeaterInfo in repeaterList)
                {
                    long oldId = repeaterInfo.ID;
                    // An ID of 0 or less marks a new repeater. Its client-side ID is mapped to the
                    // saved ID so callers can re-point fields at it.
                    if (repeaterInfo.ID <= 0)
                    {
                        Repeater newRepeater = saveNewRepeater(template, repeaterInfo);
                        mappingList.Add(oldId, newRepeater.ID);
                    }
                    else
                    {
                        Repeater updatedRepeater = updateRepeater(repeaterInfo);
                        if (updatedRepeater != null)
                        {
                            // Existing repeaters stay only if their update succeeded. A repeater
                            // whose ID no longer exists is left in the delete list.
                            listToDelete.Remove(repeaterInfo.ID);
                        }
                    }
                }
            }

            //
            // The list to delete now only contains items that should be deleted...
            //
            deleteRepeaters(listToDelete);

            return mappingList;
        }

        public RepeaterInfoList GetRepeaterInfos(long templateID)
        {
            RepeaterInfoList repeaterInfos = new RepeaterInfoList();

            var repeaters = getRepeaterList(templateID);
            foreach (Repeater repeater in repeaters)
            {
                repeaterInfos.Add(repeater.ToRepeaterInfo());
            }

            return repeaterInfos;
        }


        private RepeaterList getRepeaterList(long templateID)
        {
            return ConfigDataAccess.GetRepeaters(templateID);

        }

        private Repeater saveNewRepeater(Template template, RepeaterInfo repeaterInfo)
        {
            //
            // Save a new repeater to the dB
            //
            Repeater repeater = Repeater.FromRepeaterInfo(repeaterInfo, null);
            repeater.TemplateID = template.ID;
            repeater.ID = 0;
            repeater._dcrepeater.IsNew = true;

            saveRepeater(repeater);
            return repeater;
        }

        private Repeater saveRepeater(Repeater repeater, RepeaterInfo repeaterInfo)
        {
            //
            // Save an existing repeater to the dB
            //
            if (repeater != null && repeaterInfo != null)
            {
                // The repeater is overwritten in place from the info, then saved.
                Repeater.FromRepeaterInfo(repeaterInfo, repeater);

                saveRepeater(repeater);
                return repeater;
            }

            return null;
        }

        private Repeater updateRepeater(RepeaterInfo repeaterInfo)
        {
            Repeater repeater = null;
            if (repeaterInfo != null)
            {
                repeater = getRepeater(repeaterInfo.ID);
                repeater = saveRepeater(repeater, repeaterInfo);
            }
            return repeater;
        }

        private Repeater getRepeater(long repeaterID)
        {
            return ConfigDataAccess.GetRepeater(repeaterID);
        }

        private void saveRepeater(Repeater repeater)
        {
            ConfigDataAccess.Save(repeater._dcrepeater);
        }

        private void deleteRepeater(long repeaterID)
        {
            ConfigDataAccess.DeleteRepeater(repeaterID);
        }

        private void deleteRepeaters(RepeaterList listToDelete)
        {
            ConfigDataAccess.DeleteRepeaters(listToDelete);
        }

        #endregion Repeaters

        #region Preview Fields - creating a mail merge doc
        /// <summary>
        /// This is a delphi routine that given a list of DocumentObjectReports, this method will marry the cml tags
        /// with data from the particular report in the list.  In the case that the list only has one item, then no marrying occurs,
        /// and the document is not fully prepared (the cml tags do not change to match data).  This method effectively 'merges' 
        /// the document with several documents.
        /// </summary>
        /// <returns>A byte array of the prepared document.</returns>
        public byte[] CreateReportDocument(IList<DocumentObjectReport> docObjectList)
        {
            byte[] tmpbuf = new Module(Session).CreateReportDocument(docObjectList);
            // A null result becomes an empty array, so callers never get null.
            if (tmpbuf == null)
                return new byte[0];
            return tmpbuf;
        }
        #endregion Preview Fields

        public PlaceholderLocation GetLocationOfPlaceholder(long templateID, TemplateField tField, ISession session)
        {
            using (Module module = new Module(session))
            {
                return module.GetLocationOfPlaceholder(templateID, tField);
            }
        }

        #region Fields

        public TemplateFieldList GetTemplateFields(Template template)
        {
            // A null template yields null, not an empty list.
            if (template == null)
                return null;

            return ConfigDataAccess.GetTemplateFields(template);
        }

        public TemplateField GetTemplateField(Template template, long id)
        {
            TemplateField tf = ConfigDataAccess.GetTemplateField(id);
            // The caller's template object is attached so the field does not reload it.
            tf.Template = template;

            return tf;
        }

        public void SaveTemplateFieldList(TemplateFieldList tfl)
        {
            ConfigDataAccess.SaveTemplateFieldList(tfl);
        }

        public TemplateField GetTemplateField(long id)
        {
            return ConfigDataAccess.GetTemplateField(id);
        }
        public void DeleteField(long fieldID)
        {
            ConfigDataAccess.DeleteTemplateField(fieldID);
        }

        #endregion Fields

        #region Rights

        /// <summary>
        /// This is a delphi routine, that returns all of the rights to a template.  TemplateUserGroup is the similar to privledge
        /// for each account responsible for the template
        /// </summary>
        /// <param name="template">The template in question.</param>
        /// <returns>A TemplateRightsList containing all rights for each user group associated with the given template.</returns>
        public TemplateRightsList GetAllRightsForTemplate(Template template)
        {
            TemplateUserGroupList list = ConfigDataAccess.GetTemplateUserGroups(template.ID);
            TemplateRightsList retList = new TemplateRightsList();

            foreach (TemplateUserGroup group in list)
            {
                UserGroupInfo info = (UserGroupInfo)UserGroupInfo.FirstOrDefault(ug => ug.ID == group.UserGroupID);
                TemplateRights _rights = new TemplateRights(template, group, info);
                retList.Add(_rights);
            }

            return retList;
        }

        public TemplateInfo GetRightsForTemplate(Template template)
        {
            TemplateInfo returnTemplateInfo = null;
            TemplateRightsList rightsList = GetAllRightsForTemplate(template);

            UserGroupList userGroupList = Session.User.GetUserGroups();

            bool hasAccess = false;

            // Service accounts, managers, administrators and institutional super users get the
            // template info without any rights rows being read.
            if (IsSuperUser)
            {
                return template.ToTemplateInfo();
            }

            if (rightsList != null && rightsList.Count > 0)
            {
                returnTemplateInfo = template.ToTemplateInfo();
                foreach (TemplateRights tr in rightsList)
                {
                    // Rights rows whose user group could not be resolved are skipped.
                    if (tr.UserGroup != null && userGroupList.Find(tr.UserGroup.ID) != null)
                    {
                        hasAccess = true;
                        // CanEditPreview is granted when any of the user's groups grants it.
                        returnTemplateInfo.CanEditPreview |= tr.CanEditPreview;
                        returnTemplateInfo.IsPrintingDisabled &= tr.DisablePrinting;
                    }
                }
            }

            if (!hasAccess)
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "Current user has insufficient privileges for template {TemplateName}", template.Name);

            // A user who is not in any group with a rights row gets null. The failure is logged
            // rather than thrown.
            return hasAccess ? returnTemplateInfo : null;
        }

        public bool DoesUserHaveTemplateRights(Template template)
        {
            TemplateRightsList rightsList = GetAllRightsForTemplate(template);

            UserGroupList userGroupList = Session.User.GetUserGroups();

            if (Session.User.IsServiceAccount)
            {
                return true;
            }

            // Only service accounts skip the group check here; managers and institutional super
            // users do not.
            return userGroupList.Any(ug => rightsList.Any(tr => ug.ID == tr.UserGroup.ID && tr.CanCreateFormLetter));
        }

        public bool DoesUserHaveDocCompPrivilege()
        {
            UserGroupList userGroupList = Session.User.GetUserGroups();

            if (Session.User.IsServiceAccount)
            {
                return true;
            }

            return userGroupList.Any(ug => UserGroup.AccessPermissions(ug, ClientPrivilege.DocumentCompositionAccess));
        }

        public bool CanUserModifyTemplate(Template template)
        {
            TemplateRightsList rightsList = GetAllRightsForTemplate(template);
            return Session.User.GetUserGroups().Any(ug => rightsList.Any(tr => ug.ID == tr.UserGroup.ID && tr.CanModify));
        }

        public bool IsUserAttachedToTemplate(Template template)
        {
            TemplateRightsList rightsList = GetAllRightsForTemplate(template);
            // Any rights row at all counts, whatever its privilege bits.
            return Session.User.GetUserGroups().Any(ug => rightsList.Any(tr => ug.ID == tr.UserGroup.ID));
        }

        public bool CanUserEditPreview(Template template)
        {
            TemplateRightsList rightsList = GetAllRightsForTemplate(template);
            return Session.User.GetUserGroups().Any(ug => rightsList.Any(tr => ug.ID == tr.UserGroup.ID && tr.CanEditPreview));
        }

        public bool CanUserAddToCategoryGroup(long categoryID)
        {
            CategoryRightsList rightsList = GetAllRightsForCategory(GetCategory(categoryID));
            foreach (UserGroup userGroup in Session.User.GetUserGroups())
            {
                foreach (CategoryRights catRights in rightsList)
                {
                    if (userGroup.ID == catRights.UserGroup.ID && catRights.CanCreateTemplate)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CanUserModifyCategoryGroupSettings(long categoryID)
        {
            CategoryRightsList rightsList = GetAllRightsForCategory(GetCategory(categoryID));
            foreach (UserGroup userGroup in Session.User.GetUserGroups())
            {
                foreach (CategoryRights catRights in rightsList)
                {
                    if (userGroup.ID == catRights.UserGroup.ID && catRights.CanModify)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion Rights

        public void CheckLicense(TemplateType type)
        {
            Utility.CheckLicense(Session, type);
        }

        #region ODBC
        public void SaveOdbcInputs(ElementList odbcElements)
        {
            OdbcInputList inputs = OdbcInputList.FromElementList(odbcElements, Session.DataSourceName);

            ChangeEvent changeEvent = new ChangeEvent(Session.User, "ODBC Inputs added and/or updated",
                                                       DataSource.GetDataSourceTime(Session.DataSourceName),
                                                       ChangeEventSource.UserInterface);

            foreach (OdbcInput input in inputs)
            {
                // An ID of 0 inserts a new input. Other IDs are saved only if the row still
                // exists, so an input deleted elsewhere is not recreated.
                if (input.ID == 0)
                {
                    ConfigDataAccess.Save(input._dcodbcinput);
                    writeOdbcLog<OdbcInputCreated>(input.ID);

                    IChangeEventItem item = new ChangeEventItem(ChangeType.Insert, input.Name,
                                                                dcodbcinput.TableName, input.ID, Meldanix.Common.Core.ChangeControl.MigrationItemType.DocumentCompositionOdbcInput1062);
                    changeEvent.QueueChangeForTracking(item);
                }
                else
                {
                    if (ConfigDataAccess.GetOdbcInput(input.ID) != null)
                    {
                        ConfigDataAccess.SaveOdbcInput(input);
                        writeOdbcLog<OdbcInputChanged>(input.ID);

                        IChangeEventItem item = new ChangeEventItem(ChangeType.Update, input.Name,
                                                                dcodbcinput.TableName, input.ID, Meldanix.Common.Core.ChangeControl.MigrationItemType.DocumentCompositionOdbcInput1062);

                        changeEvent.QueueChangeForTracking(item);
                    }
                }
            }

            // All change items are persisted together after the loop, as one change event.
            ChangeRecorder.Create(new DatabaseContext(Session.DataSourceName)).PersistChanges(changeEvent);
        }

        #endregion ODBC

        #region Test XML data
        /// <summary>
        /// Retrieves the Xml test data of the template.
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public Stream GetXmlTestDataForTemplate(Template template)
        {
            try
            {
                // Test data is returned only for templates set to XML test data with a stored
                // blob. Any other template throws ApplicationException, which is not caught here.
                // A database error is logged and yields null.
                if (template.TestingSourceType == TestingSourceType.TestXmlData && template.TestingXmlID > 0)
                {
                    return ConfigDataAccess.ReadXmlBlobData(template.TestingXmlID);
                }
                else
                {
                    throw new ApplicationException(string.Format("Xml test data for template {0} was not found.", template.ID));
                }
            }
            catch (DbException e)
            {
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "Unable to retrieve XML test data for Document Composition preview.");
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", e);
            }
            return null;
        }

        public void DeleteXmlTestDataForTemplate(Template template)
        {
            if (template.TestingSourceType == TestingSourceType.TestXmlData && template.TestingXmlID > 0)
            {
                ConfigDataAccess.DeleteXmlBlobData(template.TestingXmlID);

                // The blob reference is cleared and the testing source reset before saving, so the
                // template no longer points at deleted data.
                template.TestingXmlID = 0;
                template.TestingSourceType = TestingSourceType.None;

                SaveTemplate(template);
            }
        }

        /// <summary>
        /// Saves the Xml test data for the given template.
        /// </summary>
        /// <param name="template">The template to which the xml data should be attached.</param>
        /// <param name="xmlStream">The stream of the xml data to be attached.</param>
        public void SaveXmlTestDataForTemplate(Template template, Stream xmlStream)
        {
            // An empty stream stores nothing. The template is only rewritten when the blob ID
            // changed, which switches its testing source to XML data.
            if (xmlStream.Length > 0)
            {
                long xmlId = ConfigDataAccess.SaveXmlBlobData(xmlStream, template.TestingXmlID);

                if (xmlId != template.TestingXmlID)
                {
                    template.TestingSourceID = 0;
                    template.TestingXmlID = xmlId;
                    template.TestingSourceType = TestingSourceType.TestXmlData;

                    SaveTemplate(template);
                }
            }
        }

        #endregion Test XML data


        #region Security

        public void SaveTemplateSecurity(long templateId, TemplateUserGroupList usergroups)
        {
            // The same replace-all rule applies to template rights; an empty list leaves the
            // template with no rights rows.
            ConfigDataAccess.DeleteTemplateUserGroups(templateId);
            ConfigDataAccess.SaveTemplateUserGroups(usergroups);
        }

        #endregion Security

        #region internal utilities

        private void addDocTypeName(Template template)
        {
            // The name is set only when the destination document type exists.
            DocumentType docType = DocumentType.GetDocumentTypes(Session.DataSourceName).Find(template.DestDocumentTypeID);
            if (docType != null)
            {
                template.DestinationDocumentTypeName = docType.NameLocalized;
            }
        }

        private long storeTemplateData(byte[] data, long fileTypeID, long docID, string templateName)
        {
            long newTemplateDocId = 0;

            // Null data stores nothing and returns 0. SetTemplateData also returns 0 on any
            // storage failure, so callers cannot tell the two cases apart.
            if (data != null)
            {
                Document importedDocument = null;
                Common.Core.Keywords.Keyword keyword = createDescriptionKeyword(templateName);

                DocumentStorageProperties docStorageProperties = new DocumentStorageProperties();

                docStorageProperties.SystemProperties.FileType = FileType.FromID(Session.DataSourceName, fileTypeID);
                DocumentStorageProperties.DSPKeywordProperties dspKeywordProperties = docStorageProperties.KeywordProperties;
                KeywordList keywordList = new KeywordList();
                keywordList.Add(keyword);
                dspKeywordProperties.Keywords = keywordList;

                // A missing or non-revisable document gets a new document. A revisable one gets a
                // new revision, and the cached copy is evicted so the next read sees the new
                // revision.
                if (!isDocumentRevisable(docID, out importedDocument))
                {
                    docStorageProperties.SystemProperties.DocumentDate = DateTime.Now;
                    docStorageProperties.DocumentProperties.DocumentType = DocumentType.FromID(Session.DataSourceName, SYS_DOCUMENTTEMPLATE_DOCUMENTTYPE_ID);
                    newTemplateDocId = storeNewDocumentOrDocumentRevision(data, DocumentPrivilege.Import, docStorageProperties);
                }
                else
                {
                    docStorageProperties.DocumentProperties.Document = importedDocument;
                    newTemplateDocId = storeNewDocumentOrDocumentRevision(data, DocumentPrivilege.Revise, docStorageProperties);
                    ItemCacher.RemoveDocument(Session, newTemplateDocId);
                }
            }

            return newTemplateDocId;
        }

        private Document getDocumentOverrideSecurity(long docID)
        {
            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                return Document.FromID(Session, docID);
            }
        }


        private bool isDocumentRevisable(long docID, out Document doc)
        {
            bool bRevisable = false;
            doc = null;
            if (docID > 0)
            {
                doc = getDocumentOverrideSecurity(docID);
                if (doc != null)
                {
                    // Failing to release the delete lock is treated as the template being held by
                    // another user, and storing stops before any revision.
                    if (!doc.TryUnlock(LockTypes.DeleteLock))
                    {
                        throw new InvalidOperationException(Strings.GetString("STR_RC_DC_TEMPLATELOCKEDBYANOTHERUSER"));
                    }
                    DocumentProperties docProps = DocumentProperties.GetDocumentProperties(Session, doc, DocumentProperties.QueryFlags.RevisionRenditionInfo);
                    bRevisable = docProps.RevisionRenditionInfo.Revisionable;
                }
            }

            return bRevisable;
        }

        private Common.Core.Keywords.Keyword createDescriptionKeyword(String templateName)
        {
            KeywordType ktype = KeywordType.FromID(Session.DataSourceName, DESCRIPTION_KEYWORDTYPE_ID);
            Common.Core.Keywords.Keyword keyword = KeywordType.CreateKeyword(Session, ktype);
            StringInfo strInfo = new StringInfo(templateName);
            // The name is cut by text elements, not chars, so a surrogate pair or combining
            // sequence is never split. Example: a maximum of 5 turns a 7-element name into its
            // first 5 elements.
            if (strInfo.LengthInTextElements > ktype.MaximumLength)
            {
                templateName = strInfo.SubstringByTextElements(0, (int) ktype.MaximumLength);
            }

            keyword.SetValue(templateName);
            return keyword;
        }

        private long storeNewDocumentOrDocumentRevision(byte[] data, DocumentPrivilege privilege, DocumentStorageProperties props)
        {
            long retVal = 0;

            StorageProvider sp = new StorageProvider(Session);
            // The page data is always labelled docx, whatever the bytes contain.
            using (PageData page = PageData.CreatePageDataOnBytes(data, "docx"))
            {
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(privilege))
                {
                    // Only Import and Revise are handled. Any other privilege stores nothing and
                    // returns 0.
                    switch (privilege)
                    {
                        case DocumentPrivilege.Import:
                            Document doc = sp.StoreNewDocument(page, props);
                            if (doc != null)
                                retVal = doc.ID;
                            break;
                        case DocumentPrivilege.Revise:
                            Revision rev = sp.StoreRevision(page, props);
                            if (rev != null)
                            {
                                Document d = rev.Document;
                                if (d != null)
                                    retVal = d.ID;
                            }
                            break;
                    }
                }
            }
            return retVal;
        }

        private Template createTemplate(String templateName, TemplateType type, long categoryID)
        {
            Template template = new Template();
            template.Name = templateName;
            template.Type = type;
            ConfigDataAccess.Save(template._dctemplate);

            TemplateUserGroupList groups = new TemplateUserGroupList();
            foreach (UserGroup ug in Session.User.GetUserGroups())
            {
                TemplateUserGroup tug = new TemplateUserGroup();
                tug.UserGroupID = ug.ID;
                tug.TemplateID = template.ID;
                tug.Privileges = TemplateRights.DefaultPrivileges;
                groups.Add(tug);
            }

            CategoryTemplate ct = new CategoryTemplate();
            ct.CategoryID = categoryID;
            ct.TemplateID = template.ID;
            ConfigDataAccess.Save(ct._dccategorytmpl);

            ConfigDataAccess.SaveTemplateUserGroups(groups);

            return template;
        }

        private TemplateUserGroup createTemplateUserGroup(Template template, IUserGroupInfo g, TemplateRights rights)
        {
            TemplateUserGroup tug = new TemplateUserGroup();
            // The group ID is read through the indexed-by-ID interface of the group info.
            tug.UserGroupID = ((ICoreObjectIndexedById)g).ID;
            tug.TemplateID = template.ID;
            tug.Privileges = rights.Privileges;
            return tug;
        }

        private ElementList createWorkviewApplicationPropertyBags(bool getWorkviewAttributes = false, bool getWorkviewFilters = false)
        {
            ElementList retList = new ElementList("Application");
            foreach (Meldanix.WorkView.IApplication application in Common.Core.ServiceProvider.GetRequiredService<IApplicationProvider>().GetApplications(Session))
            {
                PropertyBag appBag = new PropertyBag();
                appBag["name"] = application.NameLocalized;

                ElementList classProperties = createWorkviewClassPropertyBags(application, getWorkviewAttributes, getWorkviewFilters);
                if (classProperties.Count > 0)
                {
                    appBag["classes"] = classProperties;
                    var appItem = new Element("Application", appBag);
                    retList.Add(appItem);
                }
            }
            return retList;
        }

        private ElementList createWorkviewClassPropertyBags(Meldanix.WorkView.IApplication application, bool getWorkviewAttributes = false, bool getWorkviewFilters = false)
        {
            ElementList retList = new ElementList("Class");
            foreach (Meldanix.WorkView.IClass c in application.Classes)
            {
                PropertyBag classBag = new PropertyBag();
                classBag["name"] = c.DisplayNameLocalized;
                classBag["id"] = c.ID;
                // A class is listed only if it has attributes, or filters when attributes are not
                // requested. An application is listed only if at least one of its classes is.
                if (getWorkviewAttributes)
                {
                    ElementList attributeProperties = createWorkviewAttributePropertyBags(c);
                    if (attributeProperties.Count > 0)
                    {
                        classBag["attributes"] = attributeProperties;
                        Element classItem = new Element("Class", classBag);
                        retList.Add(classItem);
                    }
                }
                else
                {
                    ElementList filterProperties = createWorkviewFiltersPropertyBags(c);
                    if (filterProperties.Count > 0)
                    {
                        classBag["filters"] = filterProperties;
                        Element classItem = new Element("Class", classBag);
                        retList.Add(classItem);
                    }
                }
            }
            return retList;
        }
        
        private ElementList createWorkviewAttributePropertyBags(Meldanix.WorkView.IClass workviewClass)
        {
            ElementList retList = new ElementList("Attribute");
            foreach (Meldanix.WorkView.IAttribute attribute in workviewClass.Attributes)
            {
                PropertyBag attributeBag = new PropertyBag();
                attributeBag["name"] = attribute.DisplayNameLocalized;
                attributeBag["id"] = attribute.ID;
                attributeBag["relatedClassId"] = attribute.RelatedClassID;
                attributeBag["isTransient"] = attribute.IsTransient;

                Element attrItem = new Element("Attribute", attributeBag);
                retList.Add(attrItem);
            }

            // Object ID and class ID are appended as stock attributes after the class's own
            // attributes, with localization keys as names. These entries use "ID" rather than
            // "id".
            PropertyBag idAttributeBag = new PropertyBag
            {
                ["name"] = "STR_RC_WVC_OBJ_ID",
                ["ID"] = StockAttributeID.ObjectId.ConvertToInt32(),
                ["relatedClassId"] = 0
            };
            retList.Add(new Element("Attribute", idAttributeBag));


            PropertyBag classIdAttributeBag = new PropertyBag
            {
                ["name"] = "STR_RC_CLASSID",
                ["ID"] = StockAttributeID.ClassId.ConvertToInt32(),
                ["relatedClassId"] = 0
            };
            retList.Add(new Element("Attribute", classIdAttributeBag));

            return retList;
        }

        private ElementList createWorkviewFiltersPropertyBags(Meldanix.WorkView.IClass workviewClass)
        {
            ElementList retList = new ElementList("Filters");
            foreach (Meldanix.WorkView.IFilter filter in workviewClass.GetFilters(Session))
            {
                PropertyBag filterBag = new PropertyBag();
                filterBag["id"] = filter.ID;
                filterBag["name"] = filter.NameLocalized;

                Element fileterItem = new Element("Filter", filterBag);
                retList.Add(fileterItem);
            }
            return retList;
        }       

        private void writeDuplicateWarning(string type, string value)
        {
            Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "A duplicate {Type} {Value} exists in the database. Please contact your system administrator."
                , type, value);
        }

        private void writeDuplicateTemplateWarning(string templateName)
        {
            Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "A duplicate Template Name {TemplateName} exists in the database. Please rename or delete the offending Template."
                , templateName);
        }

        /// <summary>
        /// Writes an OdbcInput log.
        /// </summary>
        /// <typeparam name="T">A DocCompOdbcInputLogItemBase representing the log associated with the action taken.</typeparam>
        /// <param name="OdbcInputId">The id of the odbc input relative to the log.</param>
        private void writeOdbcLog<T>(long OdbcInputId) where T : DocCompOdbcInputLogItemBase, new()
        {
            var odbcLogItem = AuditEntry.NewEntry<T>(Session);
            odbcLogItem.OdbcInputId = OdbcInputId;
            odbcLogItem.Save();
        }

        /// <summary>
        /// Writes a custom mask log.
        /// </summary>
        /// <typeparam name="T">A DocCompCustomMaskLogItemBase representing the log associated with the action taken.</typeparam>
        /// <param name="mask">The mask relative to the log.</param>
        public void WriteFieldMaskLog<T>(TemplateFieldMask mask) where T : DocCompCustomMaskLogItemBase, new()
        {
            var maskLogItem = AuditEntry.NewEntry<T>(Session);
            maskLogItem.CustomMaskId = mask.ID;
            maskLogItem.CustomMaskName = mask.Name;
            maskLogItem.Save();
        }

        public void DeleteOdbcInput(long OdbcInputID)
        {
            OdbcInput input = ConfigDataAccess.GetOdbcInput(OdbcInputID);
            // The input is read before deletion so its name can still be recorded in the change
            // event.
            ConfigDataAccess.DeleteOdbcInput(OdbcInputID);
            writeOdbcLog<OdbcInputDeleted>(OdbcInputID);

            ChangeEvent changeEvent = new ChangeEvent(Session.User, "ODBC Input deleted",
                                                       DataSource.GetDataSourceTime(Session.DataSourceName),
                                                       ChangeEventSource.UserInterface);
            IChangeEventItem item = new ChangeEventItem(ChangeType.Delete, input.Name, dcodbcinput.TableName, OdbcInputID, Meldanix.Common.Core.ChangeControl.MigrationItemType.DocumentCompositionOdbcInput1062);
            changeEvent.QueueChangeForTracking(item);

            ChangeRecorder.Create(new DatabaseContext(Session.DataSourceName)).PersistChanges(changeEvent);
        }

        public void SaveColumnMappings(TemplateField field, ColumnMappingList columnMappings, bool deleteExisting = true)
        {
            ConfigDataAccess.SaveColumnMappings(field.ID, columnMappings, deleteExisting);
        }

        public void SaveRptColumnMappings(long fieldID, RptProviderColumnList columnMappings, bool deleteExisting = true)
        {
            ConfigDataAccess.SaveRptColumnMappings(fieldID, columnMappings, deleteExisting);
        }
        #endregion internal utilities
    }
}
