/*
 * Maps the document-composition configuration tables (categories, templates, fragments, repeaters,
 * field clauses, template fields with their formats and column mappings, ODBC and user inputs,
 * user-group grants and template XML blobs) to and from domain objects through one
 * DatabaseContext. Each lookup is a static query built once with the fluent Select, Delete and
 * Update builders. Each query is run with positional arguments that fill its Value placeholders in
 * the order they appear. Readers wrap each row's data object in a domain type and collect the
 * results into list types. Writers choose between insert, full update and delete-then-insert from
 * the object's IsNew and IsDirty flags. Only template-field deletion and advanced field clause
 * saving open a transaction, and blob storage goes through BlobAccess by data source name rather
 * than through the context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.DocumentComposition.Data;

namespace Meldanix.DocumentComposition.Core.Data
{
    /// <summary>
    /// This class serves as the connection with the database.
    /// </summary>
    public class ConfigDataAccess : IConfigDataAccess
    {
        /// <summary>
        /// Shared by every method. All queries, inserts, updates, deletes and transactions run
        /// through this one context, and its DataSourceName is what key generation, ODBC inputs and
        /// blob access are given.
        /// </summary>
        private readonly DatabaseContext _context;

        /// <summary>
        /// Lets code in the same assembly supply an existing context. Both public constructors
        /// chain here after building a new context of their own.
        /// </summary>
        internal ConfigDataAccess(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds a new context for the session's data source; only the data source name is taken
        /// from the session, and the session itself is not kept.
        /// </summary>
        public ConfigDataAccess(ISession session)
            : this(new DatabaseContext(session.DataSourceName))
        {
        }

        /// <summary>
        /// Same as the session overload, but takes the data source name directly.
        /// </summary>
        public ConfigDataAccess(string dataSourceName)
            : this(new DatabaseContext(dataSourceName))
        {
        }

        #region Generic Operations
        /// <summary>
        /// Picks the write from the object's own tracking flags. A new object is inserted, an
        /// existing object with changed columns is updated, and an unchanged existing object is
        /// left alone and reported as false. An update counts as success only when at least one row
        /// was affected.
        /// </summary>
        public bool Save<T>(T dataObject)
            where T : DataObject
        {
            // IsNew is tested before IsDirty, so a new object that has also been edited is still
            // inserted rather than updated.
            if (dataObject.IsNew)
            {
                return _context.Insert(dataObject, false);
            }

            if (dataObject.IsDirty)
            {
                dataObject.IsNew = false;
                return _context.Update(dataObject) > 0;
            }

            return false;
        }

        /// <summary>
        /// Inserts without looking at any flags. The second argument is false, the same value every
        /// insert in this class passes.
        /// </summary>
        public bool Insert<T>(T dataObject)
            where T : DataObject
        {
            return _context.Insert(dataObject, false);
        }

        /// <summary>
        /// Forces a full-row update whatever the tracking flags say. Clearing IsNew and marking
        /// every column dirty makes the context write all columns rather than only changed ones.
        /// Returns true when at least one row was affected.
        /// </summary>
        public bool Update<T>(T dataObject)
            where T : DataObject
        {
            dataObject.IsNew = false;
            dataObject.SetAllColumnsAsDirty();
            return _context.Update(dataObject) > 0;
        }

        /// <summary>
        /// Deletes the row matching the data object. False means no row was removed, for example
        /// when it was already gone.
        /// </summary>
        public bool Remove<T>(T dataObject)
            where T : DataObject
        {
            return _context.Delete(dataObject) > 0;
        }
        #endregion
        #region Category Operations
        /// <summary>
        /// Takes one value, the category number.
        /// </summary>
        private static readonly IQuery _getTemplateGroupByIdQuery
            = Select.From<dccategory>()
                .Where.Column(dccategory.Columns.DCCATEGORYNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns the category with this number, or null when no row matches. Only the first row
        /// is read.
        /// </summary>
        public Category GetCategory(long categoryId)
        {
            var category
                = _context.Execute(_getTemplateGroupByIdQuery, categoryId)
                    .Select(ado => ado.GetDataObject<dccategory>())
                    .FirstOrDefault();

            if (category != null)
            {
                return new Category(category);
            }

            return null;
        }

        /// <summary>
        /// Takes one value, the category name, which must match exactly under the database's own
        /// comparison rules.
        /// </summary>
        private static readonly IQuery _doesTemplateGroupExistQuery =
            Select.From<dccategory>()
                .Where.Column(dccategory.Columns.DCCATEGORYNAME).Equals.Value
                .EndQuery;

        /// <summary>
        /// True as soon as at least one category row carries this name.
        /// </summary>
        public bool CategoryExists(string categoryName)
        {
            return _context.Execute(_doesTemplateGroupExistQuery, categoryName)
                .Select(ado => ado.GetDataObject<dccategory>())
                .Any();
        }

        /// <summary>
        /// Walks from category, through the category-to-user-group grant rows, to the user's group
        /// memberships, keeping rows for the given user number. No DISTINCT is applied, so a
        /// category granted to two of the user's groups comes back once per group.
        /// </summary>
        private static readonly IQuery _getAllTemplateGroupsForUserQuery =
            Select.From<dccategory>()
                .InnerJoin<usergdccategory>()
                    .On.Column(dccategory.Columns.DCCATEGORYNUM).Equals.Column(usergdccategory.Columns.DCCATEGORYNUM)
                .InnerJoin<userxusergroup>()
                    .On.Column(usergdccategory.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Service accounts get every category through the unfiltered query. Every other user gets
        /// only the categories granted to a group they belong to.
        /// </summary>
        public CategoryList GetCategories(IUser user)
        {      
            CategoryList categoryList = new CategoryList();
            // Service accounts should be able to view all templates regardless of access rights
            if(!user.IsServiceAccount)
            {
                foreach (var ado in _context.Execute(_getAllTemplateGroupsForUserQuery, user.ID))
                {
                    // The category is rebuilt from the dccategory part of the joined row; the
                    // grant and membership columns are not used.
                    Category category = new Category(ado.GetDataObject<dccategory>());
                    categoryList.Add(category);
                }
            }
            else
                foreach (var ado in _context.Execute(_getAllTemplateGroupsQuery))
                {
                    categoryList.Add(new Category(ado.GetDataObject<dccategory>()));
                }

            return categoryList;
        }

        /// <summary>
        /// Has no filter and no ordering. Both GetCategories overloads use it.
        /// </summary>
        public static readonly IQuery _getAllTemplateGroupsQuery =
            Select
                .From<dccategory>()
                .EndQuery;

        /// <summary>
        /// Returns every category without any user check, in the database's row order.
        /// </summary>
        public CategoryList GetCategories()
        {
            CategoryList categoryList = new CategoryList();
            foreach (var ado in _context.Execute(_getAllTemplateGroupsQuery))
            {
                categoryList.Add(new Category(ado.GetDataObject<dccategory>()));
            }

            return categoryList;
        }

        /// <summary>
        /// Takes one value, the category number. It removes only the dccategory row; rows in other
        /// tables that refer to that number are not touched by this query.
        /// </summary>
        private static readonly IModifierQuery _deleteTemplateGroupQuery =
            Delete<dccategory>.Where
                .Column(dccategory.Columns.DCCATEGORYNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Runs the delete without reporting how many rows it removed, so an unknown number passes
        /// silently.
        /// </summary>
        public void DeleteCategory(long categoryId)
        {
            _context.Execute(_deleteTemplateGroupQuery, categoryId);
        }

        /// <summary>
        /// Joins categories to their template links and keeps the link rows for the given template
        /// number.
        /// </summary>
        private static readonly IQuery _getTemplateGroupForTemplateQuery =
            Select.From<dccategory>()
                .InnerJoin<dccategorytmpl>()
                    .On.Column(dccategory.Columns.DCCATEGORYNUM).Equals.Column(dccategorytmpl.Columns.DCCATEGORYNUM)
                .Where.Column(dccategorytmpl.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns the category of the first row, or null when the template has no category link.
        /// If a template is linked to several categories, which one comes back depends on the order
        /// the database returns the rows in.
        /// </summary>
        public Category GetCategoryForTemplate(long templateId)
        {
            foreach (var ado in _context.Execute(_getTemplateGroupForTemplateQuery, templateId))
            {
                return new Category(ado.GetDataObject<dccategory>());
            }

            return null;
        }
        #endregion

        #region Template Operations
        /// <summary>
        /// Matches by template number only. Unlike the name-based queries, it does not test
        /// TEMPLATEDISABLED, so disabled templates are returned as well.
        /// </summary>
        private static readonly IQuery _getTemplateByIdQuery =
            Select.From<dctemplate>()
                .Where.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns null when no template has this number. Otherwise it wraps the first row.
        /// </summary>
        public Template GetTemplate(long templateId)
        {
            var template = _context.Execute(_getTemplateByIdQuery, templateId)
                .Select(ado => ado.GetDataObject<dctemplate>())
                .FirstOrDefault();
            if (template != null)
            {
                return new Template(template);
            }

            return null;
        }

        /// <summary>
        /// Takes two values, the category name and then the template name, and keeps only templates
        /// whose disabled flag is 0.
        /// </summary>
        private static readonly IQuery _getTemplateIdQuery =
            Select.From<dctemplate>()
                .InnerJoin<dccategorytmpl>()
                    .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dccategorytmpl.Columns.DCTEMPLATENUM)
                .InnerJoin<dccategory>()
                    .On.Column(dccategorytmpl.Columns.DCCATEGORYNUM).Equals.Column(dccategory.Columns.DCCATEGORYNUM)
                .Where.Column(dccategory.Columns.DCCATEGORYNAME).Equals.Value
                .And.Column(dctemplate.Columns.DCTEMPLATENAME).Equals.Value
                .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// Returns the template number, or -1 when no enabled template of that name is linked to a
        /// category of that name. For example, with a matching row numbered 42, ("Letters",
        /// "Welcome") returns 42, and a misspelt category returns -1.
        /// </summary>
        public long GetTemplateID(string categoryName, string templateName)
        {
            // The argument order must match the query: the category name fills the first
            // placeholder and the template name the second.
            var template = _context.Execute(_getTemplateIdQuery, categoryName, templateName)
                .Select(ado => ado.GetDataObject<dctemplate>())
                .FirstOrDefault();
            if (template != null)
            {
                return template.dctemplatenum;
            }

            return -1;
        }

        /// <summary>
        /// Matches enabled templates by exact name across all categories.
        /// </summary>
        private static readonly IQuery _getTemplateByNameQuery =
            Select.From<dctemplate>()
                .Where.Column(dctemplate.Columns.DCTEMPLATENAME).Equals.Value
                .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// Get the template by the template name. Assumes the name is unique, throws an error if it is not and
        /// two templates are returned.
        /// </summary>
        /// <param name="templateName">Name of the template</param>
        public Template GetTemplate(string templateName)
        {
            // Templates is a deferred projection, so the Any, Count and FirstOrDefault calls below
            // each enumerate it again.
            var Templates = _context.Execute(_getTemplateByNameQuery, templateName).Select(ado => ado.GetDataObject<dctemplate>());
            // No row gives null and exactly one gives that template. Two or more throw
            // ArgumentException naming the template, for instance when two enabled templates
            // called "Invoice" exist.
            if (Templates.Any() == false)
            {
                return null;
            }
            else if (Templates.Count() == 1)
            {
                return new Template(Templates.FirstOrDefault());
            }
            else
            {
                throw new ArgumentException("Two or more templates are matching the template name provided: " + templateName);
            }
        }

        /// <summary>
        /// Selects every column of the four tables, so each row yields a template, its category and
        /// the group grant that let the user see it. Takes the user number and then the template
        /// type, and keeps only enabled templates. A template granted to several of the user's
        /// groups, or linked to several categories, yields one row for each combination.
        /// </summary>
        private static readonly IQuery _getAllTemplatesForUser =
            Select.Columns(dctemplate.Columns.All,
                            dccategorytmpl.Columns.All,
                            dccategory.Columns.All,
                            usergdctemplate.Columns.All)
                .From<dctemplate>()
                    .InnerJoin<dccategorytmpl>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dccategorytmpl.Columns.DCTEMPLATENUM)
                    .InnerJoin<dccategory>()
                        .On.Column(dccategorytmpl.Columns.DCCATEGORYNUM).Equals.Column(dccategory.Columns.DCCATEGORYNUM)
                    .InnerJoin<usergdctemplate>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(usergdctemplate.Columns.DCTEMPLATENUM)
                    .InnerJoin<userxusergroup>()
                        .On.Column(usergdctemplate.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                    .And.Column(dctemplate.Columns.TEMPLATETYPE).Equals.Value
                    .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// There is no service-account branch here. Access always goes through the user's group
        /// memberships.
        /// </summary>
        public TemplateList GetTemplates(long userId, long templateType)
        {         
            TemplateList templateList = new TemplateList();
            foreach (var ado in _context.Execute(_getAllTemplatesForUser, userId, templateType))
            {
                dctemplate templateObj = ado.GetDataObject<dctemplate>();
                dccategory categoryObj = ado.GetDataObject<dccategory>();
                usergdctemplate usergdctemplateObj = ado.GetDataObject<usergdctemplate>();
                // Each Template is built from three parts of the same joined row: the template,
                // the grant row that matched, and its category.
                Template template = new Template(templateObj, usergdctemplateObj, categoryObj);
                templateList.Add(template);
            }

            return templateList;
        }

        /// <summary>
        /// Takes the category number and then the template type, and keeps only enabled templates.
        /// Alongside the template columns, only the category number comes from the link table.
        /// </summary>
        private static readonly IQuery _getTemplatesForTemplateGroupQuery =
            Select.Columns(dctemplate.Columns.All, dccategorytmpl.Columns.DCCATEGORYNUM)
                .From<dctemplate>()
                    .InnerJoin<dccategorytmpl>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dccategorytmpl.Columns.DCTEMPLATENUM)
                .Where.Column(dccategorytmpl.Columns.DCCATEGORYNUM).Equals.Value
                    .And.Column(dctemplate.Columns.TEMPLATETYPE).Equals.Value
                    .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// Takes only the category number. The template type and the disabled test are constants
        /// written into the query, so no type is supplied when it runs. Only the four identity and
        /// name columns are selected.
        /// </summary>
        private static readonly IQuery _getCategoriesTemplateListQuery =
            Select.Columns(
                    dctemplate.Columns.DCTEMPLATENUM,
                    dctemplate.Columns.DCTEMPLATENAME,
                    dccategory.Columns.DCCATEGORYNUM,
                    dccategory.Columns.DCCATEGORYNAME)
                .From<dctemplate>()
                    .InnerJoin<dccategorytmpl>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dccategorytmpl.Columns.DCTEMPLATENUM)
                    .InnerJoin<dccategory>()
                        .On.Column(dccategorytmpl.Columns.DCCATEGORYNUM).Equals.Column(dccategory.Columns.DCCATEGORYNUM)
                .Where.Column(dccategorytmpl.Columns.DCCATEGORYNUM).Equals.Value
                    .And.Column(dctemplate.Columns.TEMPLATETYPE).Equals.ConstantValue(3)
                    .And.Column(dctemplate.Columns.TEMPLATEDISABLED).LessThan.ConstantValue(1)
                .EndQuery;

        /// <summary>
        /// A category number of zero or below means no category filter, and the call falls through
        /// to GetAllTemplates for the same type. For example, (0, type) lists every enabled
        /// template of that type, while (7, type) lists only those linked to category 7.
        /// </summary>
        public TemplateList GetTemplatesForCategory(long categoryId, TemplateType templateType)
        {
            if (categoryId <= 0)
            {
                return GetAllTemplates(templateType);
            }

            TemplateList templateList = new TemplateList();
            foreach (var ado in _context.Execute(_getTemplatesForTemplateGroupQuery,
                categoryId,
                templateType.ConvertToInt32()))
            {
                dctemplate templateObj = ado.GetDataObject<dctemplate>();
                dccategorytmpl categoryTemplateObj = ado.GetDataObject<dccategorytmpl>();
                Template template = new Template(templateObj);
                // CategoryID is taken from the link row, because the template row itself carries
                // no category.
                template.CategoryID = categoryTemplateObj.dccategorynum;
                templateList.Add(template);
            }

            return templateList;
        }

        /// <summary>
        /// Uses the same fallback for numbers zero or below. On the category path it builds light
        /// Template objects holding only ID, Name, CategoryID and CategoryName, because those are
        /// the only columns the query selects.
        /// </summary>
        public TemplateList GetTemplatesForCategoryId(long categoryId, TemplateType templateType)
        {
            if (categoryId <= 0)
            {
                return GetAllTemplates(templateType);
            }

            TemplateList templateList = new TemplateList();
            foreach (var ado in _context.Execute(_getCategoriesTemplateListQuery, categoryId))
            {
                // The parameterless constructor is used because there is no full dctemplate row to
                // wrap. Every other property keeps its default.
                Template template = new Template();
                dctemplate templateObj = ado.GetDataObject<dctemplate>();
                dccategory categoryObj = ado.GetDataObject<dccategory>();
                template.ID = templateObj.dctemplatenum;
                template.Name = templateObj.dctemplatename;
                template.CategoryID = categoryObj.dccategorynum;
                template.CategoryName = categoryObj.dccategoryname;
                templateList.Add(template);
            }

            return templateList;
        }

        /// <summary>
        /// Returns every enabled template of one type together with its category number. A template
        /// linked to two categories comes back twice, once per link.
        /// </summary>
        private static readonly IQuery _getAllTemplatesForTemplateType =
            Select.Columns(dctemplate.Columns.All, dccategorytmpl.Columns.DCCATEGORYNUM)
                .From<dctemplate>()
                    .InnerJoin<dccategorytmpl>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dccategorytmpl.Columns.DCTEMPLATENUM)
                .Where.Column(dctemplate.Columns.TEMPLATETYPE).Equals.Value
                    .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// Lists enabled templates of the given type across all categories. It is also the fallback
        /// target when the category-based lookups get a non-positive number.
        /// </summary>
        public TemplateList GetAllTemplates(TemplateType templateType)
        {
            TemplateList templateList = new TemplateList();
            foreach (var ado in _context.Execute(_getAllTemplatesForTemplateType, templateType.ConvertToInt32()))
            {
                dctemplate templateObj = ado.GetDataObject<dctemplate>();
                dccategorytmpl categoryTemplateObj = ado.GetDataObject<dccategorytmpl>();
                Template template = new Template(templateObj);
                template.CategoryID = categoryTemplateObj.dccategorynum;
                templateList.Add(template);
            }

            return templateList;
        }

        /// <summary>
        /// Fixes the type to WordOpenXml when the query is built, so it takes no values when it
        /// runs.
        /// </summary>
        private static readonly IQuery _getAllOpenXmlTemplatesQuery =
            Select.Columns(dctemplate.Columns.All, dccategorytmpl.Columns.DCCATEGORYNUM)
                .From<dctemplate>()
                    .InnerJoin<dccategorytmpl>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dccategorytmpl.Columns.DCTEMPLATENUM)
                .Where.Column(dctemplate.Columns.TEMPLATETYPE).Equals.ConstantValue(TemplateType.WordOpenXml.ConvertToInt32())
                    .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// Lists enabled WordOpenXml templates in every category, each with the category number
        /// from its link row.
        /// </summary>
        public TemplateList GetAllConfigTemplates()
        {
            TemplateList templateList = new TemplateList();
            foreach (var ado in _context.Execute(_getAllOpenXmlTemplatesQuery))
            {
                dctemplate templateObj = ado.GetDataObject<dctemplate>();
                dccategorytmpl categoryTemplateObj = ado.GetDataObject<dccategorytmpl>();
                Template template = new Template(templateObj);
                template.CategoryID = categoryTemplateObj.dccategorynum;
                templateList.Add(template);
            }

            return templateList;
        }

        /// <summary>
        /// Same as the query above with one more condition, the category number, which is its only
        /// value.
        /// </summary>
        private static readonly IQuery _getAllOpenXmlTemplatesForTemplateGroupQuery =
            Select.Columns(dctemplate.Columns.All, dccategorytmpl.Columns.DCCATEGORYNUM)
                .From<dctemplate>()
                    .InnerJoin<dccategorytmpl>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dccategorytmpl.Columns.DCTEMPLATENUM)
                .Where.Column(dctemplate.Columns.TEMPLATETYPE).Equals.ConstantValue(TemplateType.WordOpenXml.ConvertToInt32())
                .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                .And.Column(dccategorytmpl.Columns.DCCATEGORYNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// A category number of zero or below returns every config template instead of filtering.
        /// </summary>
        public TemplateList GetConfigTemplatesForCategory(long categoryId)
        {
            if (categoryId <= 0)
            {
                return GetAllConfigTemplates();
            }

            TemplateList templateList = new TemplateList();
            foreach (var ado in _context.Execute(_getAllOpenXmlTemplatesForTemplateGroupQuery, categoryId))
            {
                dctemplate templateObj = ado.GetDataObject<dctemplate>();
                dccategorytmpl categoryTemplateObj = ado.GetDataObject<dccategorytmpl>();
                Template template = new Template(templateObj);
                template.CategoryID = categoryTemplateObj.dccategorynum;
                templateList.Add(template);
            }

            return templateList;
        }

        /// <summary>
        /// Takes the template number and returns every fragment row of that template.
        /// </summary>
        private static readonly IQuery _getFragmentsForTemplateQuery =
            Select.From<dcfragment>()
                .Where.Column(dcfragment.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Takes the template number. It removes every fragment of that template in one statement.
        /// </summary>
        private static readonly IModifierQuery _deleteAllFragmentsForTemplateQuery =
            Delete<dcfragment>.Where
                .Column(dcfragment.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// A Template can have many Template Fragments.	
        /// </summary>
        /// <param name="templateId">the ID of the template to get the fragments for</param>
        public FragmentList GetFragments(long templateId)
        {
            // Each row becomes a Fragment wrapping its dcfragment object. A template without
            // fragments gives an empty list, never null.
            FragmentList fragmentList = new FragmentList();
            foreach (var ado in _context.Execute(_getFragmentsForTemplateQuery, templateId))
            {
                fragmentList.Add(new Fragment(ado.GetDataObject<dcfragment>()));
            }

            return fragmentList;
        }


        /// <summary>
        /// Deletes ALL fragments for template
        /// </summary>
        public void DeleteFragments(long templateId)
        {
            // The number of rows removed is not reported, so a template with no fragments passes
            // silently.
            _context.Execute(_deleteAllFragmentsForTemplateQuery, templateId);
        }

        /// <summary>
        /// Deletes the Specified list of fragments
        /// </summary>
        public void DeleteFragments(FragmentList fragments)
        {
            // An empty list does nothing. Otherwise each fragment's own data object is deleted in
            // turn. No transaction is opened here, so a failure part-way leaves the earlier
            // deletions in place.
            if (fragments.Count > 0)
            {
                foreach (Fragment fragment in fragments)
                {
                    _context.Delete(fragment._dcfragment);
                }
            }
        }

        /// <summary>
        /// Starts from fragments and right-joins templates, so a template with no fragments still
        /// produces a row with empty fragment columns. It then keeps only enabled WordOpenXml
        /// templates granted to a group the user belongs to, and DISTINCT collapses the duplicates
        /// that several matching grants would cause.
        /// </summary>
        private static readonly IQuery _getAllFragmentsQuery =
            Select.Distinct.Columns(
                    dctemplate.Columns.DCTEMPLATENUM,
                    dctemplate.Columns.DCTEMPLATENAME,
                    dcfragment.Columns.FRAGMENTID,
                    dcfragment.Columns.FRAGMENTNAME)
                .From<dcfragment>()
                    .RightOuterJoin<dctemplate>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dcfragment.Columns.DCTEMPLATENUM)
                    .InnerJoin<usergdctemplate>()
                        .On.Column(usergdctemplate.Columns.DCTEMPLATENUM).Equals.Column(dctemplate.Columns.DCTEMPLATENUM)
                    .InnerJoin<userxusergroup>()
                        .On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergdctemplate.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                    .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                    .And.Column(dctemplate.Columns.TEMPLATETYPE).Equals.ConstantValue(TemplateType.WordOpenXml)
                .EndQuery;

        /// <summary>
        /// Builds flat Fragment records that carry both the fragment's identity and its owning
        /// template's number and name, taken from the same joined row.
        /// </summary>
        public FragmentList GetAllFragments(long userId)
        {
            FragmentList fragments = new FragmentList();
            var results = _context.Execute(_getAllFragmentsQuery, userId);
            // The Any check only skips the loop. An empty result still returns an empty list.
            if (results.Any())
            {
                foreach (var ado in results)
                {
                    dcfragment foundFragment = ado.GetDataObject<dcfragment>();
                    dctemplate foundDocument = ado.GetDataObject<dctemplate>();
                    fragments.Add(new Fragment()
                    {
                        ID = foundFragment.fragmentid,
                        Name = foundFragment.fragmentname,
                        TemplateID = foundDocument.dctemplatenum,
                        TemplateName = foundDocument.dctemplatename
                    });
                }
            }

            return fragments;
        }

        /// <summary>
        /// Finds enabled templates that refer to a given template, either as the value template of
        /// one of their field clauses or as the fragment template of one of their fields. The left
        /// outer join keeps fields that have no clauses, so the fragment-template test still
        /// reaches them. DISTINCT lists each referring template once.
        /// </summary>
        private static readonly IQuery _getAllReferencesForTemplateQuery =
            Select.Distinct.Columns(
                    dctemplate.Columns.DCTEMPLATENAME,
                    dctemplate.Columns.DCTEMPLATENUM)
                .From<dctemplate>()
                    .InnerJoin<dctemplatefields>()
                        .On.Column(dctemplate.Columns.DCTEMPLATENUM).Equals.Column(dctemplatefields.Columns.DCTEMPLATENUM)
                    .LeftOuterJoin<dcfieldclause>()
                        .On.Column(dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                .Where
                    .BeginScope
                        .Column(dcfieldclause.Columns.VALTEMPLATENUM).Equals.Value
                        .Or.Column(dctemplatefields.Columns.FRAGTEMPLATENUM).Equals.Value
                    .EndScope
                .And.Column(dctemplate.Columns.TEMPLATEDISABLED).Equals.ConstantValue(0)
                .EndQuery;

        public TemplateList GetAllReferencesforTemplate(long templateId)
        {
            TemplateList templateRefs = new TemplateList();
            // The template number is passed twice because the query has two Value placeholders,
            // one on each side of the OR.
            var results = _context.Execute(_getAllReferencesForTemplateQuery, templateId, templateId);
            foreach (var ado in results)
            {
                Template foundTemplate = new Template(ado.GetDataObject<dctemplate>());
                templateRefs.Add(foundTemplate);
            }
            return templateRefs;
        }
        #endregion

        #region Repeater Operations
        /// <summary>
        /// Each repeater goes through Save. New repeaters are inserted, changed ones are updated
        /// and unchanged ones are skipped; the success results are discarded.
        /// </summary>
        public void SaveRepeaters(RepeaterList repeaterlist)
        {
            foreach (Repeater repeater in repeaterlist)
            {
                Save(repeater._dcrepeater);
            }
        }

        /// <summary>
        /// Takes one value, the repeater number.
        /// </summary>
        private static readonly IModifierQuery _deleteRepeatingPlaceholderQuery =
            Delete<dcrepeater>.Where
                .Column(dcrepeater.Columns.DCREPEATERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes a single repeater by number without reporting whether a row existed.
        /// </summary>
        public void DeleteRepeater(long repeaterId)
        {
            _context.Execute(_deleteRepeatingPlaceholderQuery, repeaterId);
        }

        /// <summary>
        /// Takes the template number and returns every repeater row that belongs to that template.
        /// </summary>
        private static readonly IQuery _getAllRepeatingPlaceholdersForTemplateQuery =
            Select.From<dcrepeater>()
                .Where.Column(dcrepeater.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// A Template can have many repeating placeholders.	
        /// </summary>
        /// <param name="templateId">the ID of the template to get the repeater for</param>
        public RepeaterList GetRepeaters(long templateId)
        {
            RepeaterList repeaterList = new RepeaterList();
            foreach (var ado in _context.Execute(_getAllRepeatingPlaceholdersForTemplateQuery, templateId))
            {
                repeaterList.Add(new Repeater(ado.GetDataObject<dcrepeater>()));
            }

            return repeaterList;
        }

        /// <summary>
        /// Takes one value, the repeater number.
        /// </summary>
        private static readonly IQuery _getRepeatingPlaceholderByIdQuery =
            Select.From<dcrepeater>()
                .Where.Column(dcrepeater.Columns.DCREPEATERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns null when no repeater has this number. Otherwise it wraps the first row.
        /// </summary>
        public Repeater GetRepeater(long repeaterId)
        {
            var repeater
                = _context.Execute(_getRepeatingPlaceholderByIdQuery, repeaterId)
                    .Select(ado => ado.GetDataObject<dcrepeater>())
                    .FirstOrDefault();

            if (repeater != null)
            {
                return new Repeater(repeater);
            }

            return null;
        }

        /// <summary>
        /// Deletes the Specified list of repeaters
        /// </summary>
        public void DeleteRepeaters(RepeaterList repeaters)
        {
            // An empty list does nothing. Otherwise each repeater's data object is deleted
            // separately, with no transaction opened here.
            if (repeaters.Count > 0)
            {
                foreach (Repeater repeater in repeaters)
                {
                    _context.Delete(repeater._dcrepeater);
                }
            }
        }
        #endregion

        #region FieldClause Operations
        /// <summary>
        /// Each clause goes through SaveFieldClause, so stored clauses are replaced one at a time
        /// and no shared transaction covers the list.
        /// </summary>
        public void SaveFieldClauses(FieldClauseList fieldClauses)
        {
            foreach (FieldClause fieldClause in fieldClauses)
            {
                SaveFieldClause(fieldClause);
            }
        }

        /// <summary>
        /// Replaces rather than updates. A stored clause is deleted through its data object and
        /// then inserted again with its current values, while a new clause is only inserted.
        /// </summary>
        public void SaveFieldClause(FieldClause fieldClause)
        {
            if (!fieldClause._dcfieldclause.IsNew)
            {
                _context.Delete(fieldClause._dcfieldclause);
            }
            _context.Insert(fieldClause._dcfieldclause, false);
        }

        /// <summary>
        /// Writes every clause in the list inside one transaction. All of them are inserted when
        /// insert is true and all fully updated otherwise, so a single call cannot mix the two.
        /// Commit is reached only after the loop finishes; an exception skips it and the
        /// transaction is disposed without it.
        /// </summary>
        public void SaveAdvancedFieldClauseChanges(FieldClauseList toUpdateOrInsertList, bool insert)
        {
            using (DatabaseTransaction transaction = _context.BeginTransaction())
            {
                foreach (FieldClause clause in toUpdateOrInsertList)
                {
                    if (insert)
                    {
                        _context.Insert(clause._dcfieldclause, false);
                    }
                    else
                    {
                        // Clearing IsNew and marking every column dirty forces a full-row update,
                        // as in Update.
                        clause._dcfieldclause.IsNew = false;
                        clause._dcfieldclause.SetAllColumnsAsDirty();
                        _context.Update(clause._dcfieldclause);
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Asks the legacy key generator for count keys of the advanced-field-clause kind on this
        /// context's data source, and returns whatever the generator returns. The count is narrowed
        /// to int for the call.
        /// </summary>
        public long GenerateKeysForAdvancedConditions(long count)
        {
            return KeyGenerator.GenerateLegacyKey(_context.DataSourceName, LegacyKeys.AdvancedFieldClause, (int) count);
        }

        /// <summary>
        /// Returns the clauses of every field in a template. Although it is written as a left outer
        /// join, the WHERE test on the field's template number drops clauses with no matching field
        /// row, so the result equals an inner join's.
        /// </summary>
        private static readonly IQuery _getFieldClauseForTemplateQuery =
            Select.From<dcfieldclause>()
                .LeftOuterJoin<dctemplatefields>()
                    .On.Column(dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                .Where.Column(dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        public FieldClauseList GetFieldClausesForTemplate(long templateId)
        {
            FieldClauseList fieldClauseList = new FieldClauseList();
            foreach (var ado in _context.Execute(_getFieldClauseForTemplateQuery, templateId))
            {
                FieldClause fieldClause = new FieldClause(ado.GetDataObject<dcfieldclause>());
                fieldClauseList.Add(fieldClause);
            }

            return fieldClauseList;
        }

        /// <summary>
        /// Same set of clauses as the query above, but joined inner and ordered by clause number.
        /// For example, clauses numbered 101, 99 and 105 come back as 99, 101, 105.
        /// </summary>
        private static readonly IQuery _getFieldClausesForTemplateInAscendingOrderQuery =
            Select.From<dcfieldclause>()
                .InnerJoin<dctemplatefields>()
                    .On.Column(dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                .Where.Column(dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                .OrderAscendingBy.Column(dcfieldclause.Columns.DCFIELDCLAUSENUM)
                .EndQuery;

        public FieldClauseList GetFieldClausesForTemplateInAscendingOrder(long templateId)
        {
            FieldClauseList fieldClauseList = new FieldClauseList();
            foreach (var ado in _context.Execute(_getFieldClausesForTemplateInAscendingOrderQuery, templateId))
            {
                FieldClause fieldClause = new FieldClause(ado.GetDataObject<dcfieldclause>());
                fieldClauseList.Add(fieldClause);
            }

            return fieldClauseList;
        }

        /// <summary>
        /// Takes one field number and returns its clauses in no stated order.
        /// </summary>
        private static readonly IQuery _getFieldClausesByTemplateFieldIdQuery =
            Select.From<dcfieldclause>()
                .Where.Column(dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        public FieldClauseList GetFieldClauses(long fieldId)
        {
            FieldClauseList fieldClauseList = new FieldClauseList();
            foreach (var ado in _context.Execute(_getFieldClausesByTemplateFieldIdQuery, fieldId))
            {
                fieldClauseList.Add(new FieldClause(ado.GetDataObject<dcfieldclause>()));
            }

            return fieldClauseList;

        }

        /// <summary>
        /// Same filter as the query above, but ordered by clause number from highest to lowest.
        /// </summary>
        private static readonly IQuery _getAdvancedFieldClausesInDescendingOrderQuery =
            Select.From<dcfieldclause>()
                .Where.Column(dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Value
            .OrderDescendingBy.Column(dcfieldclause.Columns.DCFIELDCLAUSENUM)
            .EndQuery;

        /// <summary>
        /// Returns the same clauses as GetFieldClauses, highest number first, collected into an
        /// AdvancedFieldClauseList instead.
        /// </summary>
        public AdvancedFieldClauseList GetFieldAdvancedClauses(long fieldId)
        {
            AdvancedFieldClauseList advancedFieldClauseList = new AdvancedFieldClauseList();
            foreach (var ado in _context.Execute(_getAdvancedFieldClausesInDescendingOrderQuery, fieldId))
            {
                advancedFieldClauseList.Add(new FieldClause(ado.GetDataObject<dcfieldclause>()));
            }

            return advancedFieldClauseList;
        }

        /// <summary>
        /// Has the same shape and values as the template-level clause query. Only the list type it
        /// fills differs.
        /// </summary>
        private static readonly IQuery _getAdvancedFieldClausesForTemplateQuery =
            Select.From<dcfieldclause>()
                .LeftOuterJoin<dctemplatefields>()
                    .On.Column(dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                .Where.Column(dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        public AdvancedFieldClauseList GetFieldAdvancedClausesForTemplate(long templateId)
        {
            AdvancedFieldClauseList advancedFieldClauseList = new AdvancedFieldClauseList();
            foreach (var ado in _context.Execute(_getAdvancedFieldClausesForTemplateQuery, templateId))
            {
                FieldClause fieldClause = new FieldClause(ado.GetDataObject<dcfieldclause>());
                advancedFieldClauseList.Add(fieldClause);
            }

            return advancedFieldClauseList;
        }

        /// <summary>
        /// Takes the template field number. It removes every clause belonging to that field.
        /// </summary>
        private static readonly IModifierQuery _deleteFieldClausesQuery =
            Delete<dcfieldclause>.Where
                .Column(dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes all clauses of one field in a single statement.
        /// </summary>
        public void DeleteFieldClauses(long templateFieldId)
        {
            _context.Execute(_deleteFieldClausesQuery, templateFieldId);
        }

        public void DeleteFieldClauses(FieldClauseList fieldClauses)
        {
            // An empty list does nothing. Otherwise each clause is deleted by its own data object,
            // with no transaction opened here.
            if (fieldClauses.Count > 0)
            {
                foreach (FieldClause fieldClause in fieldClauses)
                {
                    _context.Delete(fieldClause._dcfieldclause);
                }
            }
        }
        #endregion

        #region Template Fields
        /// <summary>
        /// Takes one value, the field mask number.
        /// </summary>
        private static readonly IModifierQuery _deleteFieldMaskQuery =
            Delete<dcfieldmask>.Where
                .Column(dcfieldmask.Columns.DCFIELDMASKNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes one field mask by number without reporting whether a row existed.
        /// </summary>
        public void DeleteFieldMask(long fieldMaskId)
        {
            _context.Execute(_deleteFieldMaskQuery, fieldMaskId);
        }

        private static readonly IQuery _getFieldMaskByIdQuery =
            Select.From<dcfieldmask>()
                .Where.Column(dcfieldmask.Columns.DCFIELDMASKNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns null when no mask has this number. Otherwise it wraps the first row.
        /// </summary>
        public TemplateFieldMask GetFieldMask(long fieldMaskId)
        {
            var fieldMask
                = _context.Execute(_getFieldMaskByIdQuery, fieldMaskId)
                    .Select(ado => ado.GetDataObject<dcfieldmask>())
                    .FirstOrDefault();

            if (fieldMask != null)
            {
                return new TemplateFieldMask(fieldMask);
            }

            return null;
        }

        /// <summary>
        /// Has no filter. It returns every stored field mask.
        /// </summary>
        private static readonly IQuery _getAllFieldMasks =
            Select.From<dcfieldmask>()
                .EndQuery;

        public TemplateFieldMaskList GetFieldMasks()
        {
            TemplateFieldMaskList templateFieldMaskList = new TemplateFieldMaskList();
            foreach (var ado in _context.Execute(_getAllFieldMasks))
            {
                templateFieldMaskList.Add(new TemplateFieldMask(ado.GetDataObject<dcfieldmask>()));
            }

            return templateFieldMaskList;
        }

        /// <summary>
        /// Left-joins template fields to their format rows. The format's field and template numbers
        /// get aliases, because both tables have columns with those names. The join condition and
        /// the WHERE both test the template number, so the query takes it twice. Fields without a
        /// format row still come back, ordered by field number.
        /// </summary>
        private static readonly IQuery _getAllTemplateFieldsQuery =
            Select.Columns(
                    dctemplatefields.Columns.All,
                    DatabaseColumn.Create(dcfieldformat.Columns.DCTEMPLATEFLDNUM, "TFFTEMPLATEFIELDID"),
                    DatabaseColumn.Create(dcfieldformat.Columns.DCTEMPLATENUM, "tffTemplateId"),
                    dcfieldformat.Columns.DESTCURRFMTNUM,
                    dcfieldformat.Columns.DESTDATEFORMAT,
                    dcfieldformat.Columns.DESTMASK,
                    dcfieldformat.Columns.FORMATTYPE,
                    dcfieldformat.Columns.SRCCURRFMTNUM,
                    dcfieldformat.Columns.SRCDATEFORMAT,
                    dcfieldformat.Columns.SRCMASK,
                    dcfieldformat.Columns.FIELDFORMATFLAGS,
                    dcfieldformat.Columns.BARCODEOUTPUTTYPE,
                    dcfieldformat.Columns.FLAGS,
                    dcfieldformat.Columns.BARCODEWIDTH,
                    dcfieldformat.Columns.BARCODEHEIGHT)
                .From<dctemplatefields>()
                .LeftOuterJoin<dcfieldformat>().On.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                        .Equals.Column(dcfieldformat.Columns.DCTEMPLATEFLDNUM)
                        .And.Column(dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                .Where.Column(dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                .OrderAscendingBy.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                .EndQuery;

        /// <summary>
        /// A null template is rejected before any query runs, because its ID drives both
        /// placeholders. Both the list and each field keep a reference back to the template passed
        /// in.
        /// </summary>
        public TemplateFieldList GetTemplateFields(Template template)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template", "Template cannot be null.");
            }

            TemplateFieldList fieldList = new TemplateFieldList { Template = template };
            // Passes template.ID twice: the first fills the join condition and the second fills
            // the WHERE.
            foreach (var ado in _context.Execute(_getAllTemplateFieldsQuery, template.ID, template.ID))
            {
                dctemplatefields templateField = ado.GetDataObject<dctemplatefields>();
                // The format object comes from the left-joined columns of the same row. It is
                // passed with the field even when the field has no stored format.
                dcfieldformat templateFieldFormat = ado.GetDataObject<dcfieldformat>();
                TemplateField field = new TemplateField(templateField, templateFieldFormat) { Template = template };
                fieldList.Add(field);
            };

            return fieldList;
        }

        /// <summary>
        /// Delegates to saveField. The field and its format are written without a transaction.
        /// </summary>
        public void SaveTemplateField(TemplateField field)
        {
            saveField(field);
        }

        /// <summary>
        /// Each field is saved separately through saveField, so a failure part-way leaves the
        /// earlier fields written.
        /// </summary>
        public void SaveTemplateFieldList(TemplateFieldList list)
        {
            foreach (TemplateField field in list)
            {
                saveField(field);
            }
        }

        /// <summary>
        /// Removes the format row of one field. SaveTemplateFieldFormat and DeleteTemplateField
        /// also use it.
        /// </summary>
        private static readonly IModifierQuery _deleteFieldFormatQuery =
            Delete<dcfieldformat>.Where
                .Column(dcfieldformat.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes every column mapping of one field. Used when a field is deleted and when its
        /// mappings are replaced.
        /// </summary>
        private static readonly IModifierQuery _deleteColumnMappingQuery =
            Delete<dccolumnmapping>.Where
                .Column(dccolumnmapping.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes every clause of one field, as part of deleting that field.
        /// </summary>
        private static readonly IModifierQuery _deleteFieldClauseQuery =
            Delete<dcfieldclause>.Where
                .Column(dcfieldclause.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes every reporting dashboards column mapping of one field. Also used when those
        /// mappings are replaced.
        /// </summary>
        private static readonly IModifierQuery _deleteReportingDashboardsColumnMappingsQuery =
            Delete<dcrptproviderxcols>.Where
                .Column(dcrptproviderxcols.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes the template field row itself. DeleteTemplateField runs it only after the
        /// dependent rows are gone.
        /// </summary>
        private static readonly IModifierQuery _deleteTemplateFieldQuery =
            Delete<dctemplatefields>.Where
                .Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Deletes a field together with its dependents inside one transaction. Its format, column
        /// mappings, clauses and reporting dashboards mappings go first, and the field row goes
        /// last. Commit runs only after all five statements succeed.
        /// </summary>
        public void DeleteTemplateField(long fieldId)
        {
            using (DatabaseTransaction transaction = _context.BeginTransaction())
            {
                _context.Execute(_deleteFieldFormatQuery, fieldId);
                _context.Execute(_deleteColumnMappingQuery, fieldId);
                _context.Execute(_deleteFieldClauseQuery, fieldId);
                _context.Execute(_deleteReportingDashboardsColumnMappingsQuery, fieldId);
                _context.Execute(_deleteTemplateFieldQuery, fieldId);
                transaction.Commit();
            }
        }


        /// <summary>
        /// Writes a field and then its format. A field with ID 0 first gets a new legacy key, so
        /// both the field row and its format share that number. The field is inserted when new and
        /// fully updated otherwise. Whether the format is inserted or updated is then decided by
        /// looking the format up in the database.
        /// </summary>
        private void saveField(TemplateField templateField)
        {
            // An ID of 0 means the field has no key yet. Assigning it before the insert makes the
            // new row carry the generated number.
            if (templateField.ID == 0)
            {
                templateField.ID = KeyGenerator.GenerateLegacyKey(_context.DataSourceName, LegacyKeys.TemplateField);
            }

            if (templateField._dctemplatefields.IsNew)
            {
                _context.Insert(templateField._dctemplatefields, false);
            }
            else
            {
                templateField._dctemplatefields.IsNew = false;
                templateField._dctemplatefields.SetAllColumnsAsDirty();
                _context.Update(templateField._dctemplatefields);
            }

            if (templateField.TemplateFieldFormat != null)
            {
                // Checks by field number whether a format row already exists. The format object's
                // own IsNew flag does not decide this.
                var fieldFormat = _context.Execute(_getTemplateFieldFormatQuery, templateField.ID)
                    .Select(ado => ado.GetDataObject<dcfieldformat>())
                    .FirstOrDefault();
                if (fieldFormat == null)
                {
                    // Copies the field and template numbers onto a new format, so the inserted row
                    // points at this field. The format's ID is the field number, which is also the
                    // key _deleteFieldFormatQuery matches on.
                    templateField.TemplateFieldFormat.ID = templateField.ID;
                    templateField.TemplateFieldFormat.TemplateID = templateField.TemplateID;
                    _context.Insert(templateField.TemplateFieldFormat._dcfieldformat, false);
                }
                else
                {
                    // A stored format is overwritten in full with the object's current values.
                    templateField.TemplateFieldFormat._dcfieldformat.IsNew = false;
                    templateField.TemplateFieldFormat._dcfieldformat.SetAllColumnsAsDirty();
                    _context.Update(templateField.TemplateFieldFormat._dcfieldformat);
                }
            }
        }

        /// <summary>
        /// Takes the field number. saveField uses it to tell whether a format row already exists.
        /// </summary>
        private static readonly IQuery _getTemplateFieldFormatQuery =
            Select.From<dcfieldformat>()
                .Where.Column(dcfieldformat.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Uses the same column list as the all-fields query, but keys it on a single field number.
        /// The number appears in both the join condition and the WHERE, so it is passed twice.
        /// </summary>
        private static readonly IQuery _getTemplateFieldByIdQuery =
            Select.Columns(
                    dctemplatefields.Columns.All,
                    DatabaseColumn.Create(dcfieldformat.Columns.DCTEMPLATEFLDNUM, "TFFTEMPLATEFIELDID"),
                    DatabaseColumn.Create(dcfieldformat.Columns.DCTEMPLATENUM, "tffTemplateId"),
                    dcfieldformat.Columns.DESTCURRFMTNUM,
                    dcfieldformat.Columns.DESTDATEFORMAT,
                    dcfieldformat.Columns.DESTMASK,
                    dcfieldformat.Columns.FORMATTYPE,
                    dcfieldformat.Columns.SRCCURRFMTNUM,
                    dcfieldformat.Columns.SRCDATEFORMAT,
                    dcfieldformat.Columns.SRCMASK,
                    dcfieldformat.Columns.FIELDFORMATFLAGS,
                    dcfieldformat.Columns.BARCODEOUTPUTTYPE,
                    dcfieldformat.Columns.BARCODEWIDTH,
                    dcfieldformat.Columns.BARCODEHEIGHT,
                    dcfieldformat.Columns.FLAGS)
                .From<dctemplatefields>()
                    .LeftOuterJoin<dcfieldformat>().On.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                            .Equals.Column(dcfieldformat.Columns.DCTEMPLATEFLDNUM)
                            .And.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                                .Equals.Value
                .Where.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns null when no field has this number. Otherwise it pairs the field with its
        /// left-joined format from the same row.
        /// </summary>
        public TemplateField GetTemplateField(long id)
        {
            var field
                = _context.Execute(_getTemplateFieldByIdQuery, id, id)
                    .Select(ado => new { Field = ado.GetDataObject<dctemplatefields>(), Format = ado.GetDataObject<dcfieldformat>() })
                    .FirstOrDefault();

            if (field != null)
            {
                return new TemplateField(field.Field, field.Format);
            }

            return null;
        }

        /// <summary>
        /// Works as a replace. A stored format is deleted by its ID, the field number, and then
        /// inserted again, while a new format is only inserted. No transaction joins the two steps.
        /// </summary>
        public void SaveTemplateFieldFormat(TemplateFieldFormat templateFieldFormat)
        {
            if (!templateFieldFormat._dcfieldformat.IsNew)
            {
                _context.Execute(_deleteFieldFormatQuery, templateFieldFormat.ID);
            }
            _context.Insert(templateFieldFormat._dcfieldformat, false);
        }


        /// <summary>
        /// Returns a template's column mappings whose key type number is above 0. GetColumns reads
        /// the other side of that split.
        /// </summary>
        private static readonly IQuery _getColumnMappingsForTemplateQuery =
            Select.From<dccolumnmapping>()
                .InnerJoin<dctemplatefields>()
                    .On.Column(dccolumnmapping.Columns.DCTEMPLATEFLDNUM).Equals.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                .Where.Column(dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                .And.Column(dccolumnmapping.Columns.KEYTYPENUM).GreaterThan.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// Does nothing for a field number of zero or below. When deleteExisting is true, the
        /// field's stored mappings are removed first so the list replaces them; when it is false,
        /// the list is added to them. For example, field 12 with two mappings and the default
        /// deletes the old rows for 12 and inserts two rows with PlaceholderID 12.
        /// </summary>
        public void SaveColumnMappings(long templateFieldNum, ColumnMappingList mappings, bool deleteExisting = true)
        {
            if (templateFieldNum > 0)
            {
                if (deleteExisting)
                {
                    _context.Execute(_deleteColumnMappingQuery, templateFieldNum);
                }
                // A null or empty list after the delete leaves the field with no mappings at all.
                if (mappings != null &&
                    mappings.Count > 0)
                {
                    foreach (var cm in mappings)
                    {
                        // Each mapping is stamped with the field number before its insert,
                        // whatever value it held before.
                        cm.PlaceholderID = templateFieldNum;
                        _context.Insert(cm._dccolumnmapping, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reads template.ID straight away, so a null template throws NullReferenceException.
        /// </summary>
        public ColumnMappingList GetColumnMappings(Template template)
        {
            ColumnMappingList ColumnMappingList = new ColumnMappingList();
            foreach (var ado in _context.Execute(_getColumnMappingsForTemplateQuery, template.ID))
            {
                ColumnMapping mapping = new ColumnMapping(ado.GetDataObject<dccolumnmapping>());
                ColumnMappingList.Add(mapping);
            }

            return ColumnMappingList;
        }

        /// <summary>
        /// Returns one field's mappings with a key type number above 0, ordered by sequence number.
        /// </summary>
        private static readonly IQuery _getMultiInstanceKeywordGroupColumnMappingsQuery =
            Select.From<dccolumnmapping>()
                .Where.Column(dccolumnmapping.Columns.DCTEMPLATEFLDNUM).Equals.Value
                    .And.Column(dccolumnmapping.Columns.KEYTYPENUM).GreaterThan.ConstantValue(0)
                .OrderAscendingBy.Column(dccolumnmapping.Columns.SEQUENCENUM)
                .EndQuery;

        public ColumnMappingList GetColumnMappings(TemplateField templateField)
        {
            ColumnMappingList ColumnMappingList = new ColumnMappingList();
            foreach (var ado in _context.Execute(_getMultiInstanceKeywordGroupColumnMappingsQuery, templateField.ID))
            {
                ColumnMappingList.Add(new ColumnMapping(ado.GetDataObject<dccolumnmapping>()));
            }

            return ColumnMappingList;
        }

        /// <summary>
        /// The complement of the query above for one field. It keeps only rows that have a column
        /// name and a key type number of 0 or below, ordered by sequence number.
        /// </summary>
        private static readonly IQuery _getColumnMappingsQuery =
            Select.From<dccolumnmapping>()
                .Where.Column(dccolumnmapping.Columns.DCTEMPLATEFLDNUM).Equals.Value
                    .And.Column(dccolumnmapping.Columns.COLUMNNAME).IsNot.Null
                    .And.Column(dccolumnmapping.Columns.KEYTYPENUM).LessThanEquals.ConstantValue(0)
                .OrderAscendingBy.Column(dccolumnmapping.Columns.SEQUENCENUM)
                .EndQuery;

        /// <summary>
        /// Reads templateField.ID, so a null field throws before any query runs.
        /// </summary>
        public ColumnMappingList GetColumns(TemplateField templateField)
        {
            ColumnMappingList ColumnMappingList = new ColumnMappingList();
            foreach (var ado in _context.Execute(_getColumnMappingsQuery, templateField.ID))
            {
                ColumnMappingList.Add(new ColumnMapping(ado.GetDataObject<dccolumnmapping>()));
            }

            return ColumnMappingList;
        }

        /// <summary>
        /// Follows the same pattern as SaveColumnMappings for reporting dashboards columns. It
        /// ignores non-positive field numbers, optionally clears the stored rows, then stamps and
        /// inserts each column.
        /// </summary>
        public void SaveRptColumnMappings(long templateFieldNum, RptProviderColumnList columns, bool deleteExisting = true)
        {
            if (templateFieldNum > 0)
            {
                if (deleteExisting)
                {
                    _context.Execute(_deleteReportingDashboardsColumnMappingsQuery, templateFieldNum);
                }

                if (columns != null &&
                    columns.Count > 0)
                {
                    foreach (var column in columns)
                    {
                        // Each column is tied to this field number before insert, whatever it held
                        // before.
                        column.TemplateFieldNum = templateFieldNum;
                        _context.Insert(column._dcrptproviderxcols, false);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the template number. It returns every reporting dashboards column mapping
        /// belonging to that template's fields.
        /// </summary>
        private static readonly IQuery _getReportingDashboardsColumnMappingsQuery =
            Select.From<dcrptproviderxcols>()
                .InnerJoin<dctemplatefields>()
                    .On.Column(dcrptproviderxcols.Columns.DCTEMPLATEFLDNUM).Equals.Column(dctemplatefields.Columns.DCTEMPLATEFLDNUM)
                .Where.Column(dctemplatefields.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        public RptProviderColumnList GetRptColumnMappings(long templateId)
        {
            RptProviderColumnList rptProviderCols = new RptProviderColumnList();
            foreach (var ado in _context.Execute(_getReportingDashboardsColumnMappingsQuery, templateId))
            {
                RptProviderColumn rptProviderCol = new RptProviderColumn(ado.GetDataObject<dcrptproviderxcols>());
                rptProviderCols.Add(rptProviderCol);
            }

            return rptProviderCols;
        }

        /// <summary>
        /// Takes the field number and the column mode. It orders by report column ID and then by
        /// sequence number, so the entries for each report column stay together in order.
        /// </summary>
        private static readonly IQuery _getReportingDashboardsColumnMappingsWithColumnModeRuntimeParameterQuery =
            Select.From<dcrptproviderxcols>()
                .Where.Column(dcrptproviderxcols.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .And.Column(dcrptproviderxcols.Columns.COLUMNMODE).Equals.Value
                .OrderAscendingBy.Column(dcrptproviderxcols.Columns.RPTCOLUMNID)
                .OrderAscendingBy.Column(dcrptproviderxcols.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// Same filter as the query above, but ordered only by sequence number.
        /// </summary>
        private static readonly IQuery _getReportingDashboardsColumnMappingsWithColumnModeQuery =
            Select.From<dcrptproviderxcols>()
                .Where.Column(dcrptproviderxcols.Columns.DCTEMPLATEFLDNUM).Equals.Value
                .And.Column(dcrptproviderxcols.Columns.COLUMNMODE).Equals.Value
                .OrderAscendingBy.Column(dcrptproviderxcols.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// The runtime column-name parameter mode uses the query ordered by report column first.
        /// Every other mode uses the one ordered by sequence only. The mode is passed as a long to
        /// match the COLUMNMODE column.
        /// </summary>
        public RptProviderColumnList GetRptColumnMappings(long templateFieldId, DataProviderColumnMode columnMode)
        {
            RptProviderColumnList rptProviderCols = new RptProviderColumnList();
            IEnumerable<AggregateDataObject> queryResults;
            if (columnMode == DataProviderColumnMode.RuntimeColumnNameParameter)
            {
                queryResults = _context.Execute(_getReportingDashboardsColumnMappingsWithColumnModeRuntimeParameterQuery, templateFieldId, (long)columnMode);
            }
            else
            {
                queryResults = _context.Execute(_getReportingDashboardsColumnMappingsWithColumnModeQuery, templateFieldId, (long)columnMode);
            }
            foreach (var ado in queryResults)
            {
                RptProviderColumn rptProviderCol = new RptProviderColumn(ado.GetDataObject<dcrptproviderxcols>());
                rptProviderCols.Add(rptProviderCol);
            }

            return rptProviderCols;
        }
            #endregion

        #region ODBC Data Input Operations
        /// <summary>
        /// Has no filter. It returns every ODBC input row.
        /// </summary>
        private static readonly IQuery _getAllOdbcInputsQuery =
            Select.From<dcodbcinput>()
                .EndQuery;

        public OdbcInputList GetOdbcInputList()
        {
            OdbcInputList odbcInputList = new OdbcInputList();
            foreach (var ado in _context.Execute(_getAllOdbcInputsQuery))
            {
                // Each OdbcInput is given this context's data source name along with its row.
                odbcInputList.Add(new OdbcInput(ado.GetDataObject<dcodbcinput>(), _context.DataSourceName));
            }

            return odbcInputList;
        }

        /// <summary>
        /// Takes the template number and returns every ODBC input that belongs to that template.
        /// </summary>
        private static readonly IQuery _getOdbcInputsForTemplateQuery =
            Select.From<dcodbcinput>()
                .Where.Column(dcodbcinput.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        public OdbcInputList GetOdbcInputsForTemplate(long templateId)
        {
            OdbcInputList odbcInputList = new OdbcInputList();
            foreach (var ado in _context.Execute(_getOdbcInputsForTemplateQuery, templateId))
            {
                odbcInputList.Add(new OdbcInput(ado.GetDataObject<dcodbcinput>(), _context.DataSourceName));
            }

            return odbcInputList;
        }

        private static readonly IQuery _getOdbcInputByIdQuery =
            Select.From<dcodbcinput>()
                .Where.Column(dcodbcinput.Columns.DCODBCINPUTNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns null when no input has this number. Otherwise it wraps the first row with the
        /// data source name.
        /// </summary>
        public OdbcInput GetOdbcInput(long id)
        {
            var odbcInput
                = _context.Execute(_getOdbcInputByIdQuery, id)
                    .Select(ado => ado.GetDataObject<dcodbcinput>())
                    .FirstOrDefault();

            if (odbcInput != null)
            {
                return new OdbcInput(odbcInput, _context.DataSourceName);
            }

            return null;
        }

        /// <summary>
        /// Its values fill in this order: name, SQL text, ODBC data source, user name, and finally
        /// the input number in the WHERE. Every column not listed here keeps its stored value.
        /// </summary>
        private static readonly IModifierQuery _updateOdbcInputQuery =
                Meldanix.Data.Update<dcodbcinput>.Set
                    .Column(dcodbcinput.Columns.DCODBCINPUTNAME).Equals.Value
                    .Column(dcodbcinput.Columns.DCSQLTEXT).Equals.Value
                    .Column(dcodbcinput.Columns.ODBCDATASOURCE).Equals.Value
                    .Column(dcodbcinput.Columns.ODBCUSERNAME).Equals.Value
                    .Where.Column(dcodbcinput.Columns.DCODBCINPUTNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// When the password has changed, the whole row is written from the data object. Otherwise
        /// only the four listed columns are updated by input number, and every other stored column
        /// is left as it is.
        /// </summary>
        public void SaveOdbcInput(OdbcInput odbcInput)
        {
            long numId = odbcInput.ID;

            if (odbcInput.IsPasswordChanged)
            {
                odbcInput._dcodbcinput.IsNew = false;
                odbcInput._dcodbcinput.SetAllColumnsAsDirty();
                _context.Update(odbcInput._dcodbcinput);
            }
            else
            {
                // The argument order must match the order of the Value placeholders in
                // _updateOdbcInputQuery.
                _context.Execute(
                    _updateOdbcInputQuery,
                    odbcInput.Name,
                    odbcInput.SqlText,
                    odbcInput.OdbcDataSource,
                    odbcInput.OdbcUserName,
                    numId);
            }
        }

        /// <summary>
        /// Takes one value, the ODBC input number.
        /// </summary>
        private static readonly IModifierQuery _deleteOdbcInputQuery =
            Delete<dcodbcinput>.Where
                .Column(dcodbcinput.Columns.DCODBCINPUTNUM).Equals.Value
                .EndQuery;

        public void DeleteOdbcInput(long id)
        {
            _context.Execute(_deleteOdbcInputQuery, id);
        }

        /// <summary>
        /// Takes the template number and returns every user input row that belongs to that
        /// template.
        /// </summary>
        private static readonly IQuery _getUserInputsForTemplateQuery =
            Select.From<dcuserinput>()
                .Where.Column(dcuserinput.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        public UserInputList GetUserInputsForTemplate(long templateId)
        {
            UserInputList userInputList = new UserInputList();
            foreach (var ado in _context.Execute(_getUserInputsForTemplateQuery, templateId))
            {
                userInputList.Add(new UserInput(ado.GetDataObject<dcuserinput>()));
            }

            return userInputList;
        }
        #endregion

        #region Template Group User Groups Operations
        /// <summary>
        /// Takes the template number and returns every group grant for that template.
        /// </summary>
        private static readonly IQuery _getTemplateUserGroupsQuery =
            Select.From<usergdctemplate>()
                .Where.Column(usergdctemplate.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        public TemplateUserGroupList GetTemplateUserGroups(long templateId)
        {
            TemplateUserGroupList templateUserGroupList = new TemplateUserGroupList();

            foreach (var ado in _context.Execute(_getTemplateUserGroupsQuery, templateId))
            {
                templateUserGroupList.Add(new TemplateUserGroup(ado.GetDataObject<usergdctemplate>()));
            }

            return templateUserGroupList;
        }

        /// <summary>
        /// Takes the user number. It returns the template grants of every group the user belongs
        /// to, with one row per matching membership.
        /// </summary>
        private static readonly IQuery _getTemplateUserGroupsForUserQuery =
            Select.From<usergdctemplate>()
                .InnerJoin<userxusergroup>()
                    .On.Column(usergdctemplate.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Service accounts get every template grant. Other users get only the grants of their own
        /// groups.
        /// </summary>
        public TemplateUserGroupList GetTemplateUserGroupsForUser(IUser user)
        {
            TemplateUserGroupList templateUserGroupList = new TemplateUserGroupList();

            if (!user.IsServiceAccount)
            {
                foreach (var ado in _context.Execute(_getTemplateUserGroupsForUserQuery, user.ID))
                {
                    TemplateUserGroup templateUserGroup = new TemplateUserGroup(ado.GetDataObject<usergdctemplate>());
                    templateUserGroupList.Add(templateUserGroup);
                }
            }
            else
            {
                foreach (var ado in _context.Execute(_getAllTemplateUserGroupsQuery))
                {
                    templateUserGroupList.Add(new TemplateUserGroup(ado.GetDataObject<usergdctemplate>()));
                }
            }

            return templateUserGroupList;
        }

        /// <summary>
        /// Has no filter. It is used only on the service-account path.
        /// </summary>
        private static readonly IQuery _getAllTemplateUserGroupsQuery =
            Select.From<usergdctemplate>()
                .EndQuery;

        /// <summary>
        /// Only inserts. Existing grants are neither checked nor removed, so replacing a template's
        /// grants means calling DeleteTemplateUserGroups first.
        /// </summary>
        public void SaveTemplateUserGroups(TemplateUserGroupList templateUserGroups)
        {
            foreach (TemplateUserGroup templateUserGroup in templateUserGroups)
            {
                _context.Insert(templateUserGroup._usergdctemplate, false);
            }
        }

        private static readonly IModifierQuery _deleteTemplateUserGroupsQuery =
            Delete<usergdctemplate>.Where
                .Column(usergdctemplate.Columns.DCTEMPLATENUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes every group grant of the template in one statement.
        /// </summary>
        public void DeleteTemplateUserGroups(long templateId)
        {
            _context.Execute(_deleteTemplateUserGroupsQuery, templateId);
        }
        #endregion

        #region Category User Groups Operations
        /// <summary>
        /// Takes the user number. It returns the category grants of every group the user belongs
        /// to.
        /// </summary>
        private static readonly IQuery _getTemplateGroupUserGroupsForUserQuery =
            Select.From<usergdccategory>()
                .InnerJoin<userxusergroup>()
                    .On.Column(usergdccategory.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
                .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Unlike the IUser-based lookups, this takes a plain user number and has no
        /// service-account branch.
        /// </summary>
        public CategoryUserGroupList GetCategoryUserGroupsForUser(long userId)
        {
            CategoryUserGroupList categoryUserGroupList = new CategoryUserGroupList();

            foreach (var ado in _context.Execute(_getTemplateGroupUserGroupsForUserQuery, userId))
            {
                CategoryUserGroup categoryUserGroup = new CategoryUserGroup(ado.GetDataObject<usergdccategory>());
                categoryUserGroupList.Add(categoryUserGroup);
            }

            return categoryUserGroupList;
        }

        /// <summary>
        /// Takes the category number and returns every group grant for that category.
        /// </summary>
        private static readonly IQuery _getTemplateGroupUserGroupsForTemplateGroupQuery =
            Select.From<usergdccategory>()
                .Where.Column(usergdccategory.Columns.DCCATEGORYNUM).Equals.Value
                .EndQuery;

        public CategoryUserGroupList GetCategoryUserGroups(long categoryId)
        {
            CategoryUserGroupList categoryUserGroupList = new CategoryUserGroupList();

            foreach (var ado in _context.Execute(_getTemplateGroupUserGroupsForTemplateGroupQuery, categoryId))
            {
                categoryUserGroupList.Add(new CategoryUserGroup(ado.GetDataObject<usergdccategory>()));
            }

            return categoryUserGroupList;
        }

        private static readonly IModifierQuery _deleteTemplateGroupUserGroupsQuery =
            Delete<usergdccategory>.Where
                .Column(usergdccategory.Columns.DCCATEGORYNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes every group grant of the category in one statement.
        /// </summary>
        public void DeleteCategoryUserGroups(long categoryId)
        {
            _context.Execute(_deleteTemplateGroupUserGroupsQuery, categoryId);
        }

        /// <summary>
        /// Only inserts, as with template grants. Call DeleteCategoryUserGroups first to replace a
        /// category's set.
        /// </summary>
        public void SaveCategoryUserGroups(CategoryUserGroupList categoryUserGroups)
        {
            foreach (CategoryUserGroup categoryUserGroup in categoryUserGroups)
            {
                _context.Insert(categoryUserGroup._usergdccategory, false);
            }
        }
        #endregion

        #region Template XML

        /// <summary>
        /// An ID of 0 means a new blob: the stream is inserted and the generated ID is returned.
        /// Any other ID overwrites that blob and returns the same ID. For example, (stream, 0)
        /// might return 55, and a later call with (stream, 55) updates it and returns 55.
        /// </summary>
        public long SaveXmlBlobData(Stream xmlStream, long xmlBlobID = 0)
        {
            long XmlBlobId = xmlBlobID;

            if (xmlBlobID == 0)
            {
                XmlBlobId = BlobAccess<dctemplateblob>.InsertBlob(_context.DataSourceName, xmlStream);
            }
            else
            {
                BlobAccess<dctemplateblob>.UpdateBlob(_context.DataSourceName, xmlStream, xmlBlobID);
            }

            return XmlBlobId;
        }

        /// <summary>
        /// Reads the blob through BlobAccess on this context's data source name, not through the
        /// context.
        /// </summary>
        public Stream ReadXmlBlobData(long xmlBlobID)
        {
            return BlobAccess<dctemplateblob>.ReadBlob(_context.DataSourceName, xmlBlobID);
        }

        /// <summary>
        /// Removes the blob by ID through BlobAccess, outside any transaction the context holds.
        /// </summary>
        public void DeleteXmlBlobData(long xmlBlobID)
        {
            BlobAccess<dctemplateblob>.DeleteBlob(_context.DataSourceName, xmlBlobID);
        }

        #endregion
    }
}
