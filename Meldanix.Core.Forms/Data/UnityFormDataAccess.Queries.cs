/*
 * Declares the SQL statements that the form data access class runs against the form, revision,
 * instance, field, security, action, attachment, translation, workflow and settings tables. Each
 * statement is a static field built once, when the class is first used, with the fluent Select,
 * Update and Delete builders. Each Value marks one parameter and each In.Values marks a list; they
 * appear in the order written in the Where chain, with any Set values first. Many selects find a
 * form's latest revision by joining ufformrev on FORMREVNUM equal to ufform.MAXREVNUM. Many also
 * keep only forms whose FORMSTATUS is 0 or NULL. The modifier queries change form flags and
 * status, attachment flags and order, instance revision numbers, and settings.
 */
using Meldanix.Common.Forms;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.Forms.Data
{
    /// <summary>
    /// Temporary access to the database
    /// </summary>
    public partial class UnityFormDataAccess : DataAccessBase, IUnityFormDataAccess
    {
        #region queries

        /// <summary>
        /// Query for retrieving all revisions of a specific template
        /// </summary>
        private static readonly IQuery GetRevisionsOfSpecificTemplateQuery = Select
            .Columns(Schema.ufformrev.Columns.UFFORMNUM, Schema.ufformrev.Columns.FORMREVNUM,
                     Schema.ufformrev.Columns.REVISIONTYPE, Schema.useraccount.Columns.USERNAME,
                     Schema.ufformrev.Columns.LASTMODIFIEDDATE, Schema.ufformrev.Columns.UFCOMMENT)
            .From<ufformrev>()
                .LeftOuterJoin<useraccount>()
                    .On(ufformrev.Columns.LASTMODIFIEDUSER)
                        .Equals(useraccount.Columns.USERNUM)
            .Where.Column(ufformrev.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query for retrieving all available forms ignoring the data source and form types
        /// </summary>
        private static readonly IQuery GetLatestRevisionOfAvailableFormsQuery = Select
            .Columns(ufform.Columns.All, ufformrev.Columns.All)
            .From<ufform>()
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
                        .And(ufformrev.Columns.FORMREVNUM).Equals(ufform.Columns.MAXREVNUM)
            .Where
                .BeginScope
                    .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                    .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                .EndScope
                    .And.Column(ufform.Columns.UFFORMTYPE).In.Values
            .EndQuery;

        /// <summary>
        /// Query for retrieving a single revision of a Template
        /// </summary>
        private static readonly IQuery GetSpecificRevisionQuery = Select
            .Columns(ufformrev.Columns.All)
            .From<ufformrev>()
            .Where
                .BeginScope
                    .Column(ufformrev.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufformrev.Columns.FORMREVNUM).Equals.Value
                .EndScope
            .EndQuery;

        /// <summary>
        /// Query for updating the comment for a specific revision of a Template
        /// </summary>
        private static readonly IModifierQuery UpdateSpecificRevisionCommentQuery = Meldanix.Data.Update<ufformrev>
            .Set
                .Column(Schema.ufformrev.Columns.UFCOMMENT).Equals.Value
            .Where
                .BeginScope
                    .Column(ufformrev.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufformrev.Columns.FORMREVNUM).Equals.Value
                .EndScope
            .EndQuery;

        /// <summary>
        /// Query for retrieving all available forms based on data source type
        /// </summary>
        private static readonly IQuery GetLatestRevisionOfAvailableFormsWithDataSourceTypeQuery = Select
            .Columns(ufform.Columns.All, ufformrev.Columns.All)
            .From<ufform>()
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
                        .And(ufformrev.Columns.FORMREVNUM).Equals(ufform.Columns.MAXREVNUM)
            .Where
                .BeginScope
                    .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                    .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                .EndScope
                    .And.Column(ufform.Columns.DSTYPE).In.Values
            .EndQuery;

        /// <summary>
        /// Query to get the latest revision of forms based on specific data source type and form type
        /// </summary>
        private static readonly IQuery GetLatestRevisionOfFormsWithDataSourceTypeAndFormTypeQuery = Select
            .Columns(ufform.Columns.All, ufformrev.Columns.All)
            .From<ufform>()
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
                        .And(ufformrev.Columns.FORMREVNUM).Equals(ufform.Columns.MAXREVNUM)
            .Where
                .BeginScope
                    .Column(ufform.Columns.FORMSTATUS).In.Values
                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                .EndScope
                    .And.Column(ufform.Columns.DSTYPE).In.Values
                        .And.Column(ufform.Columns.UFFORMTYPE).In.Values
            .EndQuery;

        /// <summary>
        /// Returns each form with its latest revision (the ufformrev row whose FORMREVNUM equals
        /// MAXREVNUM) where status is 0 or NULL, ITEMTYPENUM equals one value and DSTYPE is in a
        /// list. The placeholders are the item type, then the data source type list. The BeginScope
        /// around the status test matters because SQL gives AND precedence over OR. Without the
        /// parentheses, a row with status 0 would match whatever its item type and data source
        /// type.
        /// </summary>
        private static readonly IQuery GetLatestRevisionOfAvailableFormsWithDataSourceTypeAndItemTypeQuery = Select
            .Columns(ufform.Columns.All, ufformrev.Columns.All)
            .From<ufform>()
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
                        .And(ufformrev.Columns.FORMREVNUM).Equals(ufform.Columns.MAXREVNUM)
            .Where
                .BeginScope
                    .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                    .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                .EndScope
                    .And.Column(ufform.Columns.ITEMTYPENUM).Equals.Value
                        .And.Column(ufform.Columns.DSTYPE).In.Values
            .EndQuery;

        /// <summary>
        /// Same selection as the item-type query above, but UFFORMTYPE must also be in a second
        /// list. The placeholders are the item type, then the data source type list, then the form
        /// type list. A form is returned only when all three match and its status is 0 or NULL. A
        /// form whose MAXREVNUM has no matching ufformrev row is dropped by the inner join.
        /// </summary>
        private static readonly IQuery GetLatestRevisionOfAvailableFormsWithDataSourceTypeAndItemTypeAndFormTypeQuery = Select
            .Columns(ufform.Columns.All, ufformrev.Columns.All)
            .From<ufform>()
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
                        .And(ufformrev.Columns.FORMREVNUM).Equals(ufform.Columns.MAXREVNUM)
            .Where
                .BeginScope
                    .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                    .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                .EndScope
                    .And.Column(ufform.Columns.ITEMTYPENUM).Equals.Value
                        .And.Column(ufform.Columns.DSTYPE).In.Values
                            .And.Column(ufform.Columns.UFFORMTYPE).In.Values
            .EndQuery;

        /// <summary>
        /// Query to get all the forms that have either NULL or 0 as their form status and don't have latest revisions
        /// </summary>
        private static readonly IQuery GetAvailableUnPublishedFormsWithDataSourceTypeQuery = Select
            .From<ufform>()
            .Where
                .BeginScope
                    .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                    .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                .EndScope
                    .And.Column(ufform.Columns.MAXREVNUM).Equals.ConstantValue(0L)
                        .And.Column(ufform.Columns.DSTYPE).In.Values
            .EndQuery;

        /// <summary>
        /// Reads only ufform rows whose MAXREVNUM is 0. The latest-revision queries join on
        /// FORMREVNUM equal to MAXREVNUM, so they would return these forms only if a revision
        /// numbered 0 existed. Unlike its data-source-only sibling, this query matches status
        /// against a list of values, while NULL status is still always accepted. The placeholders
        /// are the status list, the data source type list and the form type list.
        /// </summary>
        private static readonly IQuery GetAvailableUnPublishedFormsWithDataSourceTypeAndFormTypeQuery = Select
            .From<ufform>()
            .Where
                .BeginScope
                    .Column(ufform.Columns.FORMSTATUS).In.Values
                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                .EndScope
                    .And.Column(ufform.Columns.MAXREVNUM).Equals.ConstantValue(0L)
                        .And.Column(ufform.Columns.DSTYPE).In.Values
                            .And.Column(ufform.Columns.UFFORMTYPE).In.Values
            .EndQuery;

        /// <summary>
        /// Returns only the ITEMTYPENUM of one form. There is no status filter, so forms of any
        /// status are found. The result is empty when the form number does not exist.
        /// </summary>
        private static readonly IQuery GetItemTypeIDForFormTemplateQuery = Select
            .Columns(ufform.Columns.ITEMTYPENUM)
            .From<ufform>()
            .Where.Column(ufform.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns ITEMTYPENUM and DSTYPE together for one form number, so a caller that needs both
        /// makes one round trip. As with the item-type-only query, status is not checked.
        /// </summary>
        private static readonly IQuery GetItemTypeIDAndDataSourceTypeForFormTemplateQuery = Select
            .Columns(ufform.Columns.ITEMTYPENUM, ufform.Columns.DSTYPE)
            .From<ufform>()
            .Where.Column(ufform.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query to get latest information of a single template
        /// </summary>
        private static readonly IQuery GetLatestRevisionOfFormQuery = Select
            .Columns(ufform.Columns.All, ufformrev.Columns.All)
            .From<ufform>()
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
                        .And(ufformrev.Columns.FORMREVNUM).Equals(ufform.Columns.MAXREVNUM)
            .Where
                .Column(ufform.Columns.UFFORMNUM).Equals.Value
                    .And
                    .BeginScope
                        .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                    .EndScope
            .EndQuery;

        /// <summary>
        /// Joins ufform to ufformrev on the form number alone, not on MAXREVNUM, so any revision
        /// can be fetched, not only the latest. The placeholders are the form number, then the
        /// revision number. No status filter applies. The column list puts the revision columns
        /// before the form columns, the reverse of the latest-revision queries.
        /// </summary>
        private static readonly IQuery GetFormByFormIDandFormRevQuery = Select
            .Columns(ufformrev.Columns.All, ufform.Columns.All)
            .From<ufform>()
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
            .Where
                .Column(ufform.Columns.UFFORMNUM).Equals.Value
                    .And
                .Column(ufformrev.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query to get summary information of the currently active version of a template
        /// </summary>
        private static readonly IQuery GetActiveFormByFormIDQuery = Select
            .From<ufform>()
            .Where
                .Column(ufform.Columns.UFFORMNUM).Equals.Value
                    .And
                    .BeginScope
                        .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                    .EndScope
            .EndQuery;

        /// <summary>
        /// Query to get summary information of a template
        /// </summary>
        private static readonly IQuery GetFormByFormIDQuery = Select
            .From<ufform>()
            .Where.Column(ufform.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Maps several form numbers to their DSTYPE in one call. Forms whose status is neither 0
        /// nor NULL are left out. The result can therefore have fewer rows than the list of numbers
        /// passed in, and a missing number means either an unknown form or a filtered status.
        /// </summary>
        private static readonly IQuery GetDataSourceTypesByFormIDsQuery = Select
            .Columns(ufform.Columns.UFFORMNUM, ufform.Columns.DSTYPE)
            .From<ufform>()
            .Where
                .Column(ufform.Columns.UFFORMNUM).In.Values
                    .And
                    .BeginScope
                        .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                    .EndScope
            .EndQuery;

        /// <summary>
        /// Maps a list of form numbers to UFFORMTYPE without any FORMSTATUS condition. It can
        /// therefore return rows for forms that the status-filtered queries above would skip.
        /// </summary>
        private static readonly IQuery GetFormTypeByFormIDsIgnoreStatusQuery = Select
            .Columns(ufform.Columns.UFFORMNUM, ufform.Columns.UFFORMTYPE)
            .From<ufform>()
            .Where
                .Column(ufform.Columns.UFFORMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Returns the form number, form type and data source type of a single form, regardless of
        /// status. The result is one row, or none when the number is unknown.
        /// </summary>
        private static readonly IQuery GetFormTypeAndDataSourceTypeByFormIDQuery = Select
            .Columns(ufform.Columns.UFFORMNUM, ufform.Columns.UFFORMTYPE, ufform.Columns.DSTYPE)
            .From<ufform>()
            .Where
                .Column(ufform.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query to get all keywords with their corresponding external data set filter, associated with the document type
        /// </summary>
        private static readonly IQuery GetKeywordsUsingExternalDatasetFilterQuery = Select
            .Columns(keyworddataset.Columns.KEYTYPENUM, keyworddataset.Columns.FLAGS)
            .From<keyworddataset>()
                .InnerJoin<itemtypexkeyword>()
                    .On(itemtypexkeyword.Columns.KEYTYPENUM)
                    .Equals(keyworddataset.Columns.KEYTYPENUM)
            .Where.Column(itemtypexkeyword.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads every ufdataset row, with no filter or ordering, so the row order is whatever the
        /// database returns.
        /// </summary>
        private static readonly IQuery GetUserDefinedDatasetsQuery = Select
            .From<ufdataset>()
            .EndQuery;

        /// <summary>
        /// Returns the values of one dataset sorted ascending by SEQNUM. Callers therefore get the
        /// values in their stored sequence, not in insertion or key order.
        /// </summary>
        private static readonly IQuery GetValuesInDatasetByIDQuery = Select
            .From<ufdatasetvalues>()
            .Where
                .Column(ufdatasetvalues.Columns.UFDATASETNUM).Equals.Value
            .OrderAscendingBy.Column(ufdatasetvalues.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns all datasets associated with a form.
        /// </summary>
        private static readonly IQuery GetValuesInAllDatasetsForFormQuery = Select
            .From<ufdatasetvalues>()
                .InnerJoin<uffield>()
                    .On(uffield.Columns.UFDATASETNUM).Equals(ufdatasetvalues.Columns.UFDATASETNUM)
            .Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
                     .And.Column(uffield.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns every ufsecurity row of one form revision, for all user groups. The placeholders
        /// are the form number, then the revision number.
        /// </summary>
        private static readonly IQuery GetAllFieldsSecurityRightByFormIDandFormRevQuery = Select
            .From<ufsecurity>()
            .Where.Column(ufsecurity.Columns.UFFORMNUM).Equals.Value
                .And.Column(ufsecurity.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Limits a revision's security rows to the groups the given user belongs to, through
        /// userxusergroup. The placeholders are the user number, the form number and the revision
        /// number. A user in several groups that each have a row for the same field gets one row
        /// per group, so the same field can appear more than once.
        /// </summary>
        private static readonly IQuery GetAllFieldsSecurityByFormAndUserQuery = Select
            .From<ufsecurity>()
                .InnerJoin<userxusergroup>()
                    .On(userxusergroup.Columns.USERGROUPNUM)
                        .Equals(ufsecurity.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
            .And.Column(ufsecurity.Columns.UFFORMNUM).Equals.Value
            .And.Column(ufsecurity.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns all ufaction rows of one form revision, with the form number first and then the
        /// revision number. No ordering is applied.
        /// </summary>
        private static readonly IQuery GetAllFormActionsQuery = Select
            .From<ufaction>()
            .Where.Column(ufaction.Columns.UFFORMNUM).Equals.Value
                .And.Column(ufaction.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Pairs each field visual of a form revision with its security rows. The join matches
        /// form, revision and visual key, so security from another revision cannot attach. Because
        /// it is a left outer join, a visual with no security row still appears once, with
        /// USERGROUPNUM and FLAGS null. A visual secured for three groups appears three times. The
        /// placeholders are the SECURED value, the form number and the revision number.
        /// </summary>
        private static readonly IQuery GetVisualAndSecurityQuery = Select
            .Columns(uffieldvisual.Columns.UFFIELDVISUALKEY, ufsecurity.Columns.USERGROUPNUM, ufsecurity.Columns.FLAGS)
            .From<uffieldvisual>()
                .LeftOuterJoin<ufsecurity>()
                    .On(uffieldvisual.Columns.UFFORMNUM).Equals(ufsecurity.Columns.UFFORMNUM)
                        .And(uffieldvisual.Columns.FORMREVNUM).Equals(ufsecurity.Columns.FORMREVNUM)
                        .And(uffieldvisual.Columns.UFFIELDVISUALKEY).Equals(ufsecurity.Columns.UFFIELDVISUALKEY)
            .Where.Column(uffieldvisual.Columns.SECURED).Equals.Value
            .And.Column(uffieldvisual.Columns.UFFORMNUM).Equals.Value
            .And.Column(uffieldvisual.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Lists the form numbers a user can reach through group membership, keeping only forms
        /// with status 0 or NULL. A form linked to no group in ufformxusergroup never appears.
        /// There is no Distinct, so a user in two groups linked to the same form gets that form
        /// number twice.
        /// </summary>
        private static readonly IQuery GetListofFormsUserhasAccessToQuery = Select
            .Columns(ufform.Columns.UFFORMNUM)
            .From<userxusergroup>()
                .InnerJoin<ufformxusergroup>()
                    .On(ufformxusergroup.Columns.USERGROUPNUM).Equals(userxusergroup.Columns.USERGROUPNUM)
                .InnerJoin<ufform>()
                    .On(ufform.Columns.UFFORMNUM).Equals(ufformxusergroup.Columns.UFFORMNUM)
            .Where
                .Column(userxusergroup.Columns.USERNUM).Equals.Value
                    .And
                    .BeginScope
                        .Column(ufform.Columns.FORMSTATUS).Equals.ConstantValue(0L)
                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                    .EndScope
            .EndQuery;

        /// <summary>
        /// Returns every uffieldvisual row of one form revision, keyed by form number then revision
        /// number.
        /// </summary>
        private static readonly IQuery GetFieldVisualsByFormQuery = Select
            .From<uffieldvisual>()
            .Where
                .Column(uffieldvisual.Columns.UFFORMNUM).Equals.Value
                    .And.Column(uffieldvisual.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds form instances by document item number (ITEMNUM), with no join to the template
        /// tables.
        /// </summary>
        private static readonly IQuery GetFormInstanceByDocumentIDQuery = Select
            .From<ufforminstance>()
            .Where
                .Column(ufforminstance.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds form instances by the owning object, using three placeholders in order: object
        /// number, instance type and item type. All three must match.
        /// </summary>
        private static readonly IQuery GetFormInstanceByEntityIDQuery = Select
            .From<ufforminstance>()
            .Where
                .Column(ufforminstance.Columns.UFOBJECTNUM).Equals.Value
                    .And.Column(ufforminstance.Columns.UFINSTANCETYPE).Equals.Value
                    .And.Column(ufforminstance.Columns.UFITEMTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns an instance together with its form header and the exact revision the instance
        /// was saved against. The revision join uses the instance's FORMREVNUM rather than
        /// MAXREVNUM, so an instance on revision 2 of a form now at revision 5 gets revision 2.
        /// Instances whose form or revision row is missing are dropped by the inner joins.
        /// </summary>
        private static readonly IQuery GetFormInstanceAndTemplateHeaderByDocumentIDQuery = Select
            .Columns(ufformrev.Columns.All, ufform.Columns.All, ufforminstance.Columns.All)
            .From<ufforminstance>()
                .InnerJoin<ufform>()
                    .On(ufform.Columns.UFFORMNUM).Equals(ufforminstance.Columns.UFFORMNUM)
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
                .And(ufformrev.Columns.FORMREVNUM).Equals(ufforminstance.Columns.FORMREVNUM)
            .Where
                .Column(ufforminstance.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Same three-table read as the document-keyed version, but keyed by object number,
        /// instance type and item type in that order. It likewise returns the revision the instance
        /// uses, not the latest one.
        /// </summary>
        private static readonly IQuery GetFormInstanceAndTemplateHeaderByEntityIDQuery = Select
            .Columns(ufformrev.Columns.All, ufform.Columns.All, ufforminstance.Columns.All)
            .From<ufforminstance>()
                .InnerJoin<ufform>()
                    .On(ufform.Columns.UFFORMNUM).Equals(ufforminstance.Columns.UFFORMNUM)
                .InnerJoin<ufformrev>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
                    .And(ufformrev.Columns.FORMREVNUM).Equals(ufforminstance.Columns.FORMREVNUM)
            .Where
                .Column(ufforminstance.Columns.UFOBJECTNUM).Equals.Value
                    .And.Column(ufforminstance.Columns.UFINSTANCETYPE).Equals.Value
                    .And.Column(ufforminstance.Columns.UFITEMTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns each field of a form revision with its expressions. The left outer join keeps
        /// fields that have no expression, with null expression columns. A field with two
        /// expressions appears twice, with its field columns repeated, so callers must group by
        /// UFFIELDKEY. The join matches form, revision and field key so expressions stay with their
        /// own revision.
        /// </summary>
        private static readonly IQuery GetAllFormFieldsQuery = Select
            .Columns(uffieldexp.Columns.UFFIELDKEY, uffieldexp.Columns.UFFIELDEXPRESSION, uffieldexp.Columns.SEQNUM,
                     uffield.Columns.All)
            .From<uffield>()
                .LeftOuterJoin<uffieldexp>()
                    .On(uffield.Columns.UFFORMNUM).Equals(uffieldexp.Columns.UFFORMNUM)
                    .And(uffield.Columns.FORMREVNUM).Equals(uffieldexp.Columns.FORMREVNUM)
                    .And(uffield.Columns.UFFIELDKEY).Equals(uffieldexp.Columns.UFFIELDKEY)
            .Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
                .And.Column(uffield.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the fields of a form revision whose FIELDSOURCE differs from a caller-supplied
        /// value. The placeholders are the form number, the revision number and the FIELDSOURCE
        /// value to exclude.
        /// </summary>
        private static readonly IQuery GetApplicationEnblerFormFieldsQuery = Select
            .From<uffield>()
            .Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
            .And.Column(uffield.Columns.FORMREVNUM).Equals.Value
            .And.Column(uffield.Columns.FIELDSOURCE).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// Fetches one field, identified by form number, revision number and field key in that
        /// order. At most one row is expected per key within a revision.
        /// </summary>
        private static readonly IQuery GetFormFieldQuery = Select
            .From<uffield>()
            .Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
            .And.Column(uffield.Columns.FORMREVNUM).Equals.Value
            .And.Column(uffield.Columns.UFFIELDKEY).Equals.Value
            .EndQuery;

        /// <summary>
        /// Looks a field key up across every revision of a form, since FORMREVNUM is not
        /// constrained. A key present in revisions 1 and 3 returns two rows.
        /// </summary>
        private static readonly IQuery GetFormFieldByKeyQuery = Select
            .From<uffield>()
            .Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
            .And.Column(uffield.Columns.UFFIELDKEY).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the user groups linked to a form, with all ufformxusergroup and usergroup
        /// columns, because no column list is given.
        /// </summary>
        private static readonly IQuery GetUserGroupsForFormQuery = Select
            .From<ufformxusergroup>()
                .InnerJoin<usergroup>()
                    .On(ufformxusergroup.Columns.USERGROUPNUM).Equals(usergroup.Columns.USERGROUPNUM)
            .Where.Column(ufformxusergroup.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the signature fields in a form revision ordered by sequence number.
        /// </summary>
        private static readonly IQuery GetSignedFieldsByRevisionQuery = Select
                .Columns(ufsigfields.Columns.SIGDEFNUM, ufsigfields.Columns.UFFIELDKEY, ufsigfields.Columns.SEQNUM)
                .From<ufsigfields>()
                .Where.Column(ufsigfields.Columns.UFFORMNUM).Equals.Value
                    .And.Column(ufsigfields.Columns.FORMREVNUM).Equals.Value
                .OrderAscendingBy.Column(ufsigfields.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// Returns the signature definitions referenced by fields of a form revision. Fields
        /// without a matching SIGDEFNUM drop out of the inner join. A definition used by two fields
        /// comes back twice, once per referencing field.
        /// </summary>
        private static readonly IQuery GetSignatureDefinitionQuery = Select
            .From<signaturedefinition>()
                .InnerJoin<uffield>()
                    .On(signaturedefinition.Columns.SIGDEFNUM).Equals(uffield.Columns.SIGDEFNUM)
            .Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
                  .And.Column(uffield.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query to get a signature definition object by its id
        /// </summary>
        private static readonly IQuery GetSignatureDefinitionByIdQuery = Select
            .From<signaturedefinition>()
            .Where.Column(signaturedefinition.Columns.SIGDEFNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns a list of custom actions for a revision of a form.
        /// </summary>
        private static readonly IQuery GetCustomActionsQuery = Select
            .From<ufcustomaction>()
            .Where.Column(ufcustomaction.Columns.UFFORMNUM).Equals.Value
                .And.Column(ufcustomaction.Columns.FORMREVNUM).Equals.Value
            .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns a list of actions for a revision of a form.
        /// </summary>
        private static readonly IQuery GetActionsQuery = Select
            .From<ufuseraction>()
                .InnerJoin<ufcustomaction>()
                .On(ufcustomaction.Columns.UFCUSTOMACTIONNUM).Equals(ufuseraction.Columns.UFCUSTOMACTIONNUM)
            .Where.Column(ufcustomaction.Columns.UFFORMNUM).Equals.Value
                .And.Column(ufcustomaction.Columns.FORMREVNUM).Equals.Value
            .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
            .OrderAscendingBy.Column(ufuseraction.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns a list of action options configured for a revision of a form.
        /// </summary>
        private static readonly IQuery GetActionOptionsQuery = Select
            .From<ufuseractionoption>()
                .InnerJoin<ufuseraction>()
                .On(ufuseraction.Columns.UFUSERACTIONNUM).Equals(ufuseractionoption.Columns.UFUSERACTIONNUM)
                .InnerJoin<ufcustomaction>()
                .On(ufcustomaction.Columns.UFCUSTOMACTIONNUM).Equals(ufuseraction.Columns.UFCUSTOMACTIONNUM)
            .Where.Column(ufcustomaction.Columns.UFFORMNUM).Equals.Value
                .And.Column(ufcustomaction.Columns.FORMREVNUM).Equals.Value
            .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
            .OrderAscendingBy.Column(ufuseraction.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns the user conditions of all custom actions in a form revision. They are sorted
        /// first by the custom action's SEQNUM, then by the condition's SEQNUM, so each action's
        /// conditions arrive together and in order.
        /// </summary>
        private static readonly IQuery GetConditionsQuery = Select
            .From<ufusercondition>()
                .InnerJoin<ufcustomaction>()
                .On(ufcustomaction.Columns.UFCUSTOMACTIONNUM).Equals(ufusercondition.Columns.UFCUSTOMACTIONNUM)
            .Where.Column(ufcustomaction.Columns.UFFORMNUM).Equals.Value
                .And.Column(ufcustomaction.Columns.FORMREVNUM).Equals.Value
            .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
            .OrderAscendingBy.Column(ufusercondition.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Reaches condition options through their condition and custom action, so that options can
        /// be filtered by form revision, which only ufcustomaction carries. Sorting uses the
        /// action's sequence and then the condition's sequence. Options belonging to the same
        /// condition have no defined order among themselves.
        /// </summary>
        private static readonly IQuery GetConditionOptionsQuery = Select
            .From<ufuserconditionoption>()
                .InnerJoin<ufusercondition>()
                .On(ufusercondition.Columns.UFUSERCONDNUM).Equals(ufuserconditionoption.Columns.UFUSERCONDNUM)
                .InnerJoin<ufcustomaction>()
                .On(ufcustomaction.Columns.UFCUSTOMACTIONNUM).Equals(ufusercondition.Columns.UFCUSTOMACTIONNUM)
            .Where
                .Column(ufcustomaction.Columns.UFFORMNUM).Equals.Value
                    .And.Column(ufcustomaction.Columns.FORMREVNUM).Equals.Value
            .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
            .OrderAscendingBy.Column(ufusercondition.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Returns the scripted operations whose handler category declares the fixed interface
        /// name, sorted by operation name. It takes no parameters, and both joins are inner, so an
        /// operation needs a category and a handler row to be listed.
        /// </summary>
        private static IQuery GetUnityFormUnityScriptsQuery = Select
            .From<unityscriptedoper>()
            .InnerJoin<unityhandlercat>()
                .On(unityscriptedoper.Columns.UNITYHANDCATNUM).Equals(unityhandlercat.Columns.UNITYHANDCATNUM)
            .InnerJoin<unityhandler>()
                .On(unityscriptedoper.Columns.UNITYHANDLERNUM).Equals(unityhandler.Columns.UNITYHANDLERNUM)
            .Where
                .Column(unityhandlercat.Columns.INTERFACENAME)
                    .Equals.ConstantValue("Meldanix.Unity.UnityForm.IUnityFormCustomActionEventScript")
            .OrderAscendingBy.Column(unityscriptedoper.Columns.UNITYOPERNAME)
            .EndQuery;

        /// <summary>
        /// Returns the attachment document type configuration (ufattachxdoctype rows) of one form
        /// revision. The placeholders are the form number, then the revision number.
        /// </summary>
        private static readonly IQuery GetConfiguredAttachedDocumentsByFormQuery = Select
            .From<ufattachxdoctype>()
                .Where.Column(ufattachxdoctype.Columns.UFFORMNUM).Equals.Value
                    .And.Column(ufattachxdoctype.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns a list of keyword to form field mappings for a form revision.
        /// </summary>
        private static readonly IQuery GetAttachmentKeywordMappingByFormQuery = Select
            .From<ufattachmapping>()
                .Where.Column(ufattachmapping.Columns.UFFORMNUM).Equals.Value
                    .And.Column(ufattachmapping.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns a list of active attached documents for a form instance sorted by sequence number.
        /// </summary>
        private static readonly IQuery GetActiveAttachmentsByInstance = Select
            .Columns(ufattachxdoctype.Columns.UFFIELDKEY, ufformxattach.Columns.All)
            .From<ufformxattach>()
                .InnerJoin<ufattachxdoctype>()
                .On(ufattachxdoctype.Columns.UFATTACHDTNUM).Equals(ufformxattach.Columns.UFATTACHDOCTYPENUM)
            .Where
                .BeginScope
                    .Column(ufformxattach.Columns.FLAGS).FlagNotSet.ConstantValue(AttachedDocumentFlags.Inactive)
                        .Or.Column(ufformxattach.Columns.FLAGS).Is.Null
                .EndScope
                    .And.Column(ufformxattach.Columns.ITEMNUM).Equals.Value
                        .And.Column(ufformxattach.Columns.UFINSTANCETYPE).Equals.Value
            .OrderAscendingBy.Column(ufformxattach.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Gets attachments that have no flags value set
        /// </summary>
        private static readonly IQuery GetRowsWithNullFlagsufformxattach = Select
            .Columns(ufformxattach.Columns.ITEMNUM, ufformxattach.Columns.UFATTACHDOCTYPENUM,
                     ufformxattach.Columns.UFATTACHMENTITEMNUM)
            .From<ufformxattach>()
            .Where
                .Column(ufformxattach.Columns.FLAGS).Is.Null
                    .And.Column(ufformxattach.Columns.UFATTACHMENTITEMNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Sets FLAGS to exactly the Inactive value, replacing whatever bits were there.
        /// UpdateAttachmentToInactive sets only the bit and keeps the others. A row is chosen by
        /// item number, attachment document type and attachment item number, in that order.
        /// </summary>
        private static readonly IModifierQuery SetAttachmentToInactive = Meldanix.Data.Update<ufformxattach>
            .Set
                .Column(ufformxattach.Columns.FLAGS).Equals.ConstantValue(AttachedDocumentFlags.Inactive)
            .Where
                .Column(ufformxattach.Columns.ITEMNUM).Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHDOCTYPENUM).Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHMENTITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Marks an attachment inactive with SetFlag, which adds the Inactive bit and keeps any
        /// other flag bits. SetAttachmentToInactive instead assigns the value outright. It uses the
        /// same three-part key, in the same order.
        /// </summary>
        private static readonly IModifierQuery UpdateAttachmentToInactive = Meldanix.Data.Update<ufformxattach>
            .Set
                .Column(ufformxattach.Columns.FLAGS).SetFlag.ConstantValue(AttachedDocumentFlags.Inactive)
            .Where
                .Column(ufformxattach.Columns.ITEMNUM).Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHDOCTYPENUM).Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHMENTITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Moves an attachment to a new position. The first placeholder is the new SEQNUM, because
        /// Set values precede the Where values. It is followed by the item number, attachment
        /// document type and attachment item number. GetActiveAttachmentsByInstance sorts by this
        /// column.
        /// </summary>
        private static readonly IModifierQuery UpdateAttachmentSequence = Meldanix.Data.Update<ufformxattach>
            .Set.Column(ufformxattach.Columns.SEQNUM).Equals.Value
            .Where
                .Column(ufformxattach.Columns.ITEMNUM).Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHDOCTYPENUM).Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHMENTITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query for updating the flags for a template flags
        /// </summary>
        private static readonly IModifierQuery<ufform> UpdateFlagsForFormQuery = Meldanix.Data.Update<ufform>
            .Set
                .Column(ufform.Columns.FLAGS).Equals.Value
            .Where
                .Column(ufform.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query for updating translation settings for a form
        /// </summary>
        private static readonly IModifierQuery<ufform> UpdateTranslationSettingsForFormQuery = Meldanix.Data.Update<ufform>
            .Set
                .Column(ufform.Columns.FLAGS).Equals.Value
                .Column(ufform.Columns.PRIMARYLCID).Equals.Value
                .Column(ufform.Columns.LOCALENAME).Equals.Value
            .Where
                .Column(ufform.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query for getting a translation table for a form and language
        /// </summary>
        private static readonly IQuery GetTranslationTableByFormAndLanguageQuery =
            Select
                .Columns(ufstring.Columns.All, ufstringref.Columns.All)
                .From<ufstring>()
                    .InnerJoin<ufstringref>()
                        .On(ufstring.Columns.UFSTRINGNUM).Equals(ufstringref.Columns.UFSTRINGNUM)
                .Where
                    .Column(ufstringref.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufstring.Columns.EXPORTLCID).Equals.Value
                .OrderAscendingBy.Column(ufstring.Columns.UFSTRINGNUM)
                .EndQuery;

        /// <summary>
        /// Query for getting a translation table for a form revision and language
        /// </summary>
        private static readonly IQuery GetTranslationTableByFormRevisionAndLanguageQuery =
            Select
                .Columns(ufstring.Columns.All, ufstringref.Columns.All)
                .From<ufstring>()
                    .InnerJoin<ufstringref>()
                        .On(ufstring.Columns.UFSTRINGNUM).Equals(ufstringref.Columns.UFSTRINGNUM)
                .Where
                    .Column(ufstringref.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufstringref.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufstring.Columns.EXPORTLCID).Equals.Value
                .OrderAscendingBy.Column(ufstring.Columns.UFSTRINGNUM)
                .EndQuery;

        /// <summary>
        /// Query used to get the translated values for a form and revision set
        /// </summary>
        private static readonly IQuery GetTranslationTableByFormRevisionSetAndLanguageQuery =
            Select
                .Columns(ufstring.Columns.All, ufstringref.Columns.All)
                .From<ufstring>()
                    .InnerJoin<ufstringref>()
                    .On(ufstring.Columns.UFSTRINGNUM).Equals(ufstringref.Columns.UFSTRINGNUM)
                .Where
                    .Column(ufstringref.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufstringref.Columns.FORMREVNUM).LessThanEquals.Value
                        .And.Column(ufstring.Columns.EXPORTLCID).Equals.Value
                .OrderAscendingBy.Column(ufstring.Columns.UFSTRINGNUM)
                .EndQuery;

        /// <summary>
        /// Query to delete a ufstring row by id
        /// </summary>
        private static readonly IModifierQuery<ufstring> DeleteStringByIdQuery =
            Meldanix.Data.Delete<ufstring>.Where.Column(ufstring.Columns.UFSTRINGNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Query used to get all the revisions available for a form and language
        /// </summary>
        private static readonly IQuery GetRevisionsForFormAndLanguageQuery = Select
            .Columns(uflocale.Columns.FORMREVNUM)
            .From<uflocale>()
            .Where.Column(uflocale.Columns.UFFORMNUM).Equals.Value
                .And.Column(uflocale.Columns.LCID).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query used to get the locales of a form revision for a set of languages
        /// </summary>
        private static readonly IQuery GetTranslationsForForm = Select
            .From<uflocale>()
            .Where.Column(uflocale.Columns.LCID).In.Values
                .And.Column(uflocale.Columns.UFFORMNUM).Equals.Value
                .And.Column(uflocale.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query used to get the translated values of the revision set for a specific locale.
        /// </summary>
        private static readonly IQuery GetTranslatedStringsForLocale =
            Select
                .Columns(ufstring.Columns.All, ufstringref.Columns.All)
                .From<ufstring>()
                    .InnerJoin<ufstringref>()
                        .On(ufstringref.Columns.UFSTRINGNUM).Equals(ufstring.Columns.UFSTRINGNUM)
                .Where
                    .Column(ufstring.Columns.EXPORTLCID).In.Values
                    .And.Column(ufstringref.Columns.UFFORMNUM).Equals.Value
                    .And.Column(ufstringref.Columns.FORMREVNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Query used to get the translated values of the revision set for a specific locale.
        /// </summary>
        private static readonly IQuery GetTranslatedAttachmentStringsForLocale =
            Select
                .Columns(ufstring.Columns.All, ufstringref.Columns.All)
                .From<ufstring>()
                    .InnerJoin<ufstringref>()
                        .On(ufstringref.Columns.UFSTRINGNUM).Equals(ufstring.Columns.UFSTRINGNUM)
                .Where
                    .Column(ufstring.Columns.EXPORTLCID).In.Values
                        .And.Column(ufstringref.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufstringref.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufstringref.Columns.UFSTRINGTYPE).Equals.Value
                .EndQuery;

        /// <summary>
        /// Query used to get all the locales available for a form revision
        /// </summary>
        private static readonly IQuery GetTranslationsForFormAndRevision = Select
            .From<uflocale>()
            .Where.Column(uflocale.Columns.UFFORMNUM).Equals.Value
                .And.Column(uflocale.Columns.FORMREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query for getting the translation table of a form revision ordered by locale
        /// </summary>
        private static readonly IQuery GetTranslationTableByFormIDAndRevisionQuery =
            Select
                .Columns(ufstring.Columns.All, ufstringref.Columns.All)
                .From<ufstring>()
                    .InnerJoin<ufstringref>()
                        .On(ufstring.Columns.UFSTRINGNUM).Equals(ufstringref.Columns.UFSTRINGNUM)
                .Where
                    .Column(ufstringref.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufstringref.Columns.FORMREVNUM).Equals.Value
                .OrderAscendingBy.Column(ufstring.Columns.EXPORTLCID)
                .EndQuery;

        /// <summary>
        /// Query for setting the status of a form
        /// </summary>
        private static readonly IModifierQuery<ufform> SetFormStatus = Meldanix.Data.Update<ufform>
            .Set
                .Column(ufform.Columns.FORMSTATUS).Equals.Value
            .Where
                .Column(ufform.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the FIELDAPPID of every field application import type linked to a form number.
        /// </summary>
        private static readonly IQuery GetFieldApplicationsForFormIDQuery = Select
            .Columns(fappimporttypes.Columns.FIELDAPPID)
            .From<fappimporttypes>()
            .Where.Column(fappimporttypes.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes every fappimporttypes row of a form number, so all field application links of
        /// that form are removed at once. Zero rows are affected when the form has none.
        /// </summary>
        private static readonly IModifierQuery<fappimporttypes> DeleteFormFromFieldApplicationsQuery =
            Meldanix.Data.Delete<fappimporttypes>.Where.Column(fappimporttypes.Columns.UFFORMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Fetches a single ufaction row by its own key, UFACTIONNUM, independent of form or
        /// revision.
        /// </summary>
        private static readonly IQuery GetUfActionForIdQuery = Select
            .From<ufaction>()
            .Where.Column(ufaction.Columns.UFACTIONNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the fields of a form revision whose FIELDSOURCE is exactly the constant 1, fixed
        /// in the query rather than passed in. GetApplicationEnblerFormFieldsQuery instead excludes
        /// a caller-supplied source value.
        /// </summary>
        private static readonly IQuery GetKeywordFormFieldsQuery = Select
            .From<uffield>()
            .Where.Column(uffield.Columns.UFFORMNUM).Equals.Value
            .And.Column(uffield.Columns.FORMREVNUM).Equals.Value
            .And.Column(uffield.Columns.FIELDSOURCE).Equals.ConstantValue(1L)
            .EndQuery;

        /// <summary>
        /// Returns FILETYPENUM for each itemdatapage row of one item revision. A document with
        /// several pages can yield several rows. The placeholders are the item number, then the
        /// document revision number.
        /// </summary>
        private static readonly IQuery GetFileTypeNumQuery = Select
            .Columns(itemdatapage.Columns.FILETYPENUM)
            .From<itemdatapage>()
            .Where.Column(itemdatapage.Columns.ITEMNUM).Equals.Value
                .And.Column(itemdatapage.Columns.DOCREVNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the revision number, last modified date and user name for selected revisions of
        /// one form. Because useraccount is inner joined, a revision whose LASTMODIFIEDUSER has no
        /// account row is missing from the result. GetRevisionsOfSpecificTemplateQuery uses a left
        /// join and would keep it.
        /// </summary>
        private static readonly IQuery GetCreatedAndModifiedInformationQuery = Select
            .Columns(ufformrev.Columns.FORMREVNUM, ufformrev.Columns.LASTMODIFIEDDATE, useraccount.Columns.USERNAME)
            .From<ufformrev>()
                .InnerJoin<useraccount>()
                    .On(useraccount.Columns.USERNUM).Equals(ufformrev.Columns.LASTMODIFIEDUSER)
            .Where
                .BeginScope
                    .Column(ufformrev.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufformrev.Columns.FORMREVNUM).In.Values
                .EndScope
            .EndQuery;

        /// <summary>
        /// Returns only the group names linked to a form. An empty result means no ufformxusergroup
        /// row references the form.
        /// </summary>
        private static readonly IQuery GetRestrictedUserGroupsNameQuery = Select
            .Columns(usergroup.Columns.USERGROUPNAME)
            .From<ufformxusergroup>()
                .InnerJoin<usergroup>()
                    .On(usergroup.Columns.USERGROUPNUM).Equals(ufformxusergroup.Columns.USERGROUPNUM)
            .Where.Column(ufformxusergroup.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads itemlc rows for one item number and one STATUS value, in that order.
        /// </summary>
        private static readonly IQuery _getLegacyWorkItemsQuery = Select
            .From<itemlc>()
            .Where.Column(itemlc.Columns.ITEMNUM).Equals.Value
                .And.Column(itemlc.Columns.STATUS).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads workitemlc rows by content number and workflow content type, without any class
        /// filter.
        /// </summary>
        private static readonly IQuery _getGenericWorkItemsByUniqueContentNumQuery = Select
            .From<workitemlc>()
            .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Narrows the work item lookup by CONTENTCLASSNUM. The placeholders are the content
        /// number, the class number and the content type.
        /// </summary>
        private static readonly IQuery _getGenericWorkItemsByContentNumAndClassQuery = Select
            .From<workitemlc>()
            .Where.Column(workitemlc.Columns.CONTENTNUM).Equals.Value
                .And.Column(workitemlc.Columns.CONTENTCLASSNUM).Equals.Value
                .And.Column(workitemlc.Columns.WFCONTENTTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Query to get the revisions of a form that have instances, with their instance counts
        /// </summary>
        private static readonly IQuery GetFIUSourceRevisionListQuery = Select
            .Columns(ufformrev.Columns.FORMREVNUM, ufformrev.Columns.LASTMODIFIEDDATE, ufformrev.Columns.UFCOMMENT,
                     useraccount.Columns.USERNAME, ufforminstance.Columns.ITEMNUM.SQLCountOf())
            .From<ufformrev>()
                .InnerJoin<ufforminstance>()
                    .On(ufformrev.Columns.FORMREVNUM).Equals(ufforminstance.Columns.FORMREVNUM)
                        .And(ufformrev.Columns.UFFORMNUM).Equals(ufforminstance.Columns.UFFORMNUM)
                .LeftOuterJoin<useraccount>()
                    .On(ufformrev.Columns.LASTMODIFIEDUSER).Equals(useraccount.Columns.USERNUM)
            .Where.Column(ufformrev.Columns.UFFORMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Lists a form's revisions other than one given revision, with modifier names. A revision
        /// whose REVISIONTYPE is not 1 is always kept. One with REVISIONTYPE 1 is kept only if the
        /// form's FLAGS has bit 16 set and the revision is above MAXREVNUM. Example with MAXREVNUM
        /// 3, excluding revision 2: revision 1 of type 0 is kept, and revision 4 of type 1 is kept
        /// only with bit 16 set. Revision 3 of type 1 is dropped because 3 is not above 3.
        /// </summary>
        private static readonly IQuery GetFIUSpecificRevisionListQuery = Select
            .Columns(ufformrev.Columns.FORMREVNUM, ufformrev.Columns.LASTMODIFIEDDATE, ufformrev.Columns.UFCOMMENT,
                     useraccount.Columns.USERNAME)
            .From<ufformrev>()
                .LeftOuterJoin<useraccount>()
                    .On(ufformrev.Columns.LASTMODIFIEDUSER).Equals(useraccount.Columns.USERNUM)
                .InnerJoin<ufform>()
                    .On(ufformrev.Columns.UFFORMNUM).Equals(ufform.Columns.UFFORMNUM)
            .Where
                .BeginScope
                    .Column(ufformrev.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufformrev.Columns.FORMREVNUM).NotEquals.Value
                        .And
                        .BeginScope
                            .Column(ufformrev.Columns.REVISIONTYPE).NotEquals.ConstantValue(1L)
                            .Or
                            .BeginScope
                                .Column(ufformrev.Columns.REVISIONTYPE).Equals.ConstantValue(1L)
                                    .And.Column(ufform.Columns.FLAGS).HasFlagSet.ConstantValue(16L)
                                    .And.Column(ufform.Columns.MAXREVNUM).LessThan.Column(ufformrev.Columns.FORMREVNUM)
                            .EndScope
                        .EndScope
                .EndScope
            .EndQuery;

        /// <summary>
        /// Selects each instance's PREVFORMREVNUM together with a count of that column, for
        /// instances of one form revision. The placeholders are the form number, then the revision
        /// number.
        /// </summary>
        private static readonly IQuery GetFIUPreviousRevisionListQuery = Select
            .Columns(ufforminstance.Columns.PREVFORMREVNUM, ufforminstance.Columns.PREVFORMREVNUM.SQLCountOf())
            .From<ufforminstance>()
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                .EndScope
            .EndQuery;

        /// <summary>
        /// Same as the previous-revision list, but for ORIGFORMREVNUM, for instances of one form
        /// revision.
        /// </summary>
        private static readonly IQuery GetFIUOriginalRevisionListQuery = Select
            .Columns(ufforminstance.Columns.ORIGFORMREVNUM, ufforminstance.Columns.ORIGFORMREVNUM.SQLCountOf())
            .From<ufforminstance>()
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                .EndScope
            .EndQuery;

        /// <summary>
        /// Replaces NULL PREVFORMREVNUM with 0 on the instances of one form revision and leaves
        /// rows that already hold a value untouched. Afterwards those rows hold 0. The NotEquals 0
        /// tests in the revision ID queries exclude them exactly as their NULL checks did.
        /// </summary>
        private static readonly IModifierQuery<ufforminstance> SetNullPreviousRevisionToZero = Meldanix.Data.Update<ufforminstance>
            .Set
                .Column(ufforminstance.Columns.PREVFORMREVNUM).Equals.ConstantValue(0)
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.PREVFORMREVNUM).Is.Null
                .EndScope
            .EndQuery;

        /// <summary>
        /// Does the same NULL-to-0 conversion for ORIGFORMREVNUM on the instances of one form
        /// revision. Non-NULL values, including existing zeros, are not changed.
        /// </summary>
        private static readonly IModifierQuery<ufforminstance> SetNullOriginalRevisionToZero = Meldanix.Data.Update<ufforminstance>
            .Set
                .Column(ufforminstance.Columns.ORIGFORMREVNUM).Equals.ConstantValue(0)
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.ORIGFORMREVNUM).Is.Null
                .EndScope
            .EndQuery;

        /// <summary>
        /// Returns the distinct original revision numbers of a revision's instances, skipping
        /// values equal to the current revision, 0 and NULL. Example: instances on revision 5 with
        /// origins 5, 3, 3, 0 and NULL give just 3.
        /// </summary>
        private static IQuery GetRevisionIDsForFIUOriginalRevisionQuery = Select
            .Distinct.Columns(ufforminstance.Columns.ORIGFORMREVNUM)
            .From<ufforminstance>()
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).NotEquals.Column(ufforminstance.Columns.ORIGFORMREVNUM)
                        .And.Column(ufforminstance.Columns.ORIGFORMREVNUM).NotEquals.ConstantValue(0)
                        .And.Column(ufforminstance.Columns.ORIGFORMREVNUM).IsNot.Null
                .EndScope
            .EndQuery;

        /// <summary>
        /// Returns the distinct previous revision numbers of a revision's instances, skipping
        /// values equal to the current revision or equal to 0. It also skips rows whose
        /// ORIGFORMREVNUM is NULL. Example: instances on revision 5 with previous values 4, 4, 5
        /// and 0 and non-null origins give just 4.
        /// </summary>
        private static IQuery GetRevisionIDsForFIUPreviousRevisionQuery = Select
            .Distinct.Columns(ufforminstance.Columns.PREVFORMREVNUM)
            .From<ufforminstance>()
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).NotEquals.Column(ufforminstance.Columns.PREVFORMREVNUM)
                        .And.Column(ufforminstance.Columns.PREVFORMREVNUM).NotEquals.ConstantValue(0)
                        .And.Column(ufforminstance.Columns.ORIGFORMREVNUM).IsNot.Null
                .EndScope
            .EndQuery;

        /// <summary>
        /// Returns the item number and original revision of every instance on one revision. The
        /// placeholders here are the revision number first and then the form number, the reverse of
        /// most queries in this class.
        /// </summary>
        private static readonly IQuery GetInstanceIDsForSpecificRevisionUpdateQuery = Select
            .Columns(ufforminstance.Columns.ITEMNUM, ufforminstance.Columns.ORIGFORMREVNUM)
            .From<ufforminstance>()
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                .EndScope
            .EndQuery;

        /// <summary>
        /// Finds instances of a form revision whose original revision is set, non-zero and
        /// different from a given value. The placeholders are the original revision to exclude, the
        /// current revision and the form number. Each row gives the item number and its
        /// ORIGFORMREVNUM.
        /// </summary>
        private static readonly IQuery GetInstanceIDsForOriginalRevisionUpdateQuery = Select
            .Columns(ufforminstance.Columns.ITEMNUM, ufforminstance.Columns.ORIGFORMREVNUM)
            .From<ufforminstance>()
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.ORIGFORMREVNUM).NotEquals.ConstantValue(0)
                        .And.Column(ufforminstance.Columns.ORIGFORMREVNUM).IsNot.Null
                        .And.Column(ufforminstance.Columns.ORIGFORMREVNUM).NotEquals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                .EndScope
            .EndQuery;

        /// <summary>
        /// Finds instances of a form revision whose previous revision is set, non-zero and
        /// different from a given value. It returns the item number and both the previous and
        /// original revisions. The placeholders are the previous revision to exclude, the current
        /// revision and the form number.
        /// </summary>
        private static readonly IQuery GetInstanceIDsForPreviousRevisionUpdateQuery = Select
            .Columns(ufforminstance.Columns.ITEMNUM, ufforminstance.Columns.PREVFORMREVNUM, ufforminstance.Columns.ORIGFORMREVNUM)
            .From<ufforminstance>()
            .Where
                .BeginScope
                    .Column(ufforminstance.Columns.PREVFORMREVNUM).NotEquals.ConstantValue(0)
                        .And.Column(ufforminstance.Columns.PREVFORMREVNUM).IsNot.Null
                        .And.Column(ufforminstance.Columns.PREVFORMREVNUM).NotEquals.Value
                        .And.Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                        .And.Column(ufforminstance.Columns.UFFORMNUM).Equals.Value
                .EndScope
            .EndQuery;

        /// <summary>
        /// Moves one instance, chosen by ITEMNUM, to a new revision. The first two placeholders are
        /// the new FORMREVNUM and ORIGFORMREVNUM, and the third is the item number. Under standard
        /// SQL update semantics, the right-hand FORMREVNUM is read before the update, so
        /// PREVFORMREVNUM receives the old revision. Example: an instance on revision 3 updated
        /// with values 5 and 2 ends with FORMREVNUM 5, ORIGFORMREVNUM 2 and PREVFORMREVNUM 3.
        /// </summary>
        private static readonly IModifierQuery UpdateFormInstanceRevisionIDs = Meldanix.Data.Update<ufforminstance>
            .Set
                .Column(ufforminstance.Columns.FORMREVNUM).Equals.Value
                .Column(ufforminstance.Columns.ORIGFORMREVNUM).Equals.Value
                .Column(ufforminstance.Columns.PREVFORMREVNUM).Equals.Column(ufforminstance.Columns.FORMREVNUM)
            .Where
                .Column(ufforminstance.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads every ufsettings row, unfiltered.
        /// </summary>
        private static readonly IQuery GetAllGlobalSettingsQuery = Select
            .From<ufsettings>()
            .EndQuery;

        /// <summary>
        /// Reads the ufsettings rows whose UFSETTINGID is in the supplied list. IDs with no row are
        /// simply absent from the result.
        /// </summary>
        private static readonly IQuery SelectSpecificGlobalSettingsQuery = Select
            .From<ufsettings>()
            .Where.Column(ufsettings.Columns.UFSETTINGID).In.Values
            .EndQuery;

        /// <summary>
        /// Writes one setting value. The placeholders are the new UFSETTINGVALUE first and then the
        /// UFSETTINGID. Being an UPDATE, it affects no rows and creates nothing when the ID does
        /// not exist.
        /// </summary>
        private static readonly IModifierQuery UpdateSettingsQuery = Meldanix.Data.Update<ufsettings>
            .Set
                .Column(ufsettings.Columns.UFSETTINGVALUE).Equals.Value
            .Where
                .Column(ufsettings.Columns.UFSETTINGID).Equals.Value
            .EndQuery;

        #endregion
    }
}
