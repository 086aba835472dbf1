/*
 * Wraps one DatabaseContext in a catalogue of prebuilt queries over form headers, revisions,
 * fields, security, attachments, translations, datasets, work items and settings, and exposes each
 * query through one method. The queries are built once as static fields when the class is first
 * used. Each query method passes an object array whose entries bind in order to the query's Value
 * and Values placeholders; ConstantValue parts are fixed in the query and take no entry. Reads
 * return raw AggregateDataObject rows, rows typed through GetDataObject, or a first row or null.
 * Writes return the long from Execute, the bool from Insert or BulkInsert, or an ExecuteCount
 * result.
 */
using FenteLor;
namespace Meldanix.Core.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Data;
    using Meldanix.Data.StaticQuery;
    using FenteLor;

    /// <summary>
    /// Implements IUnityFormContext as a pass-through layer. No method caches results or retries.
    /// Apart from ObtainDatabaseTransaction, no method begins a transaction. Each method runs one
    /// statement, insert, bulk insert or key call against the context passed to the constructor, so
    /// its behaviour comes entirely from the query it names and from argument order.
    /// </summary>
    public class UnityFormContext : IUnityFormContext
    {
        /// <summary>
        /// Compared through ConstantValue with ufform.MAXREVNUM in both unpublished-template
        /// queries, so those queries return only headers whose MAXREVNUM column equals 0. Because
        /// the value is fixed in the query, it takes no slot in the argument array those methods
        /// pass.
        /// </summary>
        const long MAXREVNUM = 0L;
        /// <summary>
        /// Written into ufformxattach.FLAGS by both attachment inactivation updates through
        /// ConstantValue, so callers never pass it. It equals attachDocumentFlagIsRemove, the value
        /// the active-attachments query tests with FlagNotSet. A change to one of the two values
        /// without the other would stop marked links from dropping out of that query.
        /// </summary>
        const long removed = 1L;

        /// <summary>
        /// Returns each available form of the given types with its current revision. The inner join
        /// keeps only the ufformrev row whose FORMREVNUM equals the header's MAXREVNUM, so each
        /// form yields at most one row, and a form whose MAXREVNUM matches no revision row is left
        /// out. The scoped OR also admits headers with a null FORMSTATUS, whatever status is
        /// passed. Arguments bind in order: the status value, then the InClauseList of UFFORMTYPE
        /// values.
        /// </summary>
        static readonly IQuery _getLatestRevisionOfAvailableFormsQuery = Select.Columns(ufform.Columns.All, ufformrev.Columns.All)
                                                                                .From<ufform>()
                                                                                .InnerJoin<ufformrev>()
                                                                                .On.Column(ufformrev.Columns.UFFORMNUM).Equals.Column(ufform.Columns.UFFORMNUM)
                                                                                .And.Column(ufformrev.Columns.FORMREVNUM).Equals.Column(ufform.Columns.MAXREVNUM)
                                                                                .Where.BeginScope
                                                                                .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                                                .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                                .EndScope
                                                                                .And.Column(ufform.Columns.UFFORMTYPE).In.Values
                                                                                .EndQuery;


        /// <summary>
        /// Returns the revision history of one template with the name of the user who last modified
        /// each revision. The left outer join keeps revisions whose LASTMODIFIEDUSER has no
        /// useraccount row and returns them with a null USERNAME. By contrast,
        /// _getCreatedAndModifiedInformationQuery uses an inner join and drops such revisions. The
        /// single argument is the UFFORMNUM value.
        /// </summary>
        static readonly IQuery _getRevisionsOfSpecificTemplateQuery = Select.Columns(
                                                                         ufformrev.Columns.UFFORMNUM,
                                                                         ufformrev.Columns.FORMREVNUM,
                                                                         ufformrev.Columns.REVISIONTYPE,
                                                                         useraccount.Columns.USERNAME,
                                                                         ufformrev.Columns.LASTMODIFIEDDATE,
                                                                         ufformrev.Columns.UFCOMMENT)
                                                                         .From<ufformrev>()
                                                                         .LeftOuterJoin<useraccount>()
                                                                         .On.Column(ufformrev.Columns.LASTMODIFIEDUSER)
                                                                         .Equals.Column(useraccount.Columns.USERNUM)
                                                                         .Where.Column(ufformrev.Columns.UFFORMNUM)
                                                                         .Equals.Value
                                                                         .EndQuery;

        /// <summary>
        /// Uses the same current-revision join and null-tolerant status test as
        /// _getLatestRevisionOfAvailableFormsQuery. Here the list filter is on DSTYPE instead of
        /// UFFORMTYPE. Arguments are the status value, then the InClauseList of data source types.
        /// </summary>
        static readonly IQuery _getLatestRevisionOfAvailableFormsWithDataSourceTypeQuery = Select.Columns(ufform.Columns.All, ufformrev.Columns.All)
                                                                        .From<ufform>()
                                                                        .InnerJoin<ufformrev>()
                                                                        .On.Column(ufformrev.Columns.UFFORMNUM)
                                                                        .Equals.Column(ufform.Columns.UFFORMNUM)
                                                                        .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                        .Equals.Column(ufform.Columns.MAXREVNUM)
                                                                        .Where.BeginScope
                                                                        .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                        .EndScope
                                                                        .And.Column(ufform.Columns.DSTYPE).In.Values
                                                                        .EndQuery;

        /// <summary>
        /// Tests status with In against a list, so a caller can ask for several statuses at once,
        /// and a null FORMSTATUS still passes. Three InClauseList arguments bind in order to
        /// FORMSTATUS, DSTYPE and UFFORMTYPE. For example, statuses {1,2}, sources {3} and types
        /// {4} return current revisions of forms whose status is 1, 2 or null, whose DSTYPE is 3
        /// and whose UFFORMTYPE is 4.
        /// </summary>
        static readonly IQuery _getLatestRevisionOfFormsWithDataSourceTypeAndFormTypeQuery = Select.Columns(ufform.Columns.All, ufformrev.Columns.All)
                                                                                                .From<ufform>()
                                                                                                .InnerJoin<ufformrev>()
                                                                                                .On.Column(ufformrev.Columns.UFFORMNUM)
                                                                                                .Equals.Column(ufform.Columns.UFFORMNUM)
                                                                                                .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                                                .Equals.Column(ufform.Columns.MAXREVNUM)
                                                                                                .Where.BeginScope
                                                                                                .Column(ufform.Columns.FORMSTATUS).In.Values
                                                                                                .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                                                .EndScope
                                                                                                .And.Column(ufform.Columns.DSTYPE).In.Values
                                                                                                .And.Column(ufform.Columns.UFFORMTYPE).In.Values
                                                                                                .EndQuery;

        /// <summary>
        /// Adds one ITEMTYPENUM equality to the data source type filter. The placeholders appear in
        /// the order status, item type, data source list, so the argument array must follow that
        /// order. A swap of status and item type would silently filter on the wrong columns.
        /// </summary>
        static readonly IQuery _getLatestRevisionOfAvailableFormsWithDataSourceTypeAndItemTypeQuery = Select.Columns(ufform.Columns.All, ufformrev.Columns.All)
                                                                                                        .From<ufform>()
                                                                                                        .InnerJoin<ufformrev>()
                                                                                                        .On.Column(ufformrev.Columns.UFFORMNUM)
                                                                                                        .Equals.Column(ufform.Columns.UFFORMNUM)
                                                                                                        .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                                                        .Equals.Column(ufform.Columns.MAXREVNUM)
                                                                                                        .Where.BeginScope
                                                                                                        .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                                                                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                                                        .EndScope
                                                                                                        .And.Column(ufform.Columns.ITEMTYPENUM).Equals.Value
                                                                                                        .And.Column(ufform.Columns.DSTYPE).In.Values
                                                                                                        .EndQuery;

        /// <summary>
        /// Combines the item type equality with both the DSTYPE and the UFFORMTYPE lists. Four
        /// arguments bind in the order status value, item type, data source list, form type list.
        /// GetLatestRevisionByFormStatustAndItemTypeAndDataSourceTypeAndFormType passes them in
        /// exactly that order.
        /// </summary>
        static readonly IQuery _getLatestRevisionOfAvailableFormsWithDataSourceTypeAndItemTypeAndFormTypeQuery = Select.Columns(ufform.Columns.All, ufformrev.Columns.All)
                                                                                                                .From<ufform>()
                                                                                                                .InnerJoin<ufformrev>()
                                                                                                                .On.Column(ufformrev.Columns.UFFORMNUM)
                                                                                                                .Equals.Column(ufform.Columns.UFFORMNUM)
                                                                                                                .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                                                                .Equals.Column(ufform.Columns.MAXREVNUM)
                                                                                                                .Where.BeginScope
                                                                                                                .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                                                                                .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                                                                .EndScope
                                                                                                                .And.Column(ufform.Columns.ITEMTYPENUM).Equals.Value
                                                                                                                .And.Column(ufform.Columns.DSTYPE).In.Values
                                                                                                                .And.Column(ufform.Columns.UFFORMTYPE).In.Values
                                                                                                                .EndQuery;

        /// <summary>
        /// Finds the forms a user can reach through group membership. userxusergroup links the user
        /// to groups, ufformxusergroup links those groups to forms, and ufform supplies the status
        /// test. Arguments are the user number, then the status. Only UFFORMNUM is selected and no
        /// DISTINCT is applied, so a user in two groups that are both linked to one form gets that
        /// form number twice.
        /// </summary>
        static readonly IQuery _getListofFormsUserhasAccessToQuery = Select.Columns(ufform.Columns.UFFORMNUM)
                                                                             .From<userxusergroup>()
                                                                             .InnerJoin<ufformxusergroup>()
                                                                             .On.Column(ufformxusergroup.Columns.USERGROUPNUM)
                                                                             .Equals.Column(userxusergroup.Columns.USERGROUPNUM)
                                                                             .InnerJoin<ufform>()
                                                                             .On.Column(ufform.Columns.UFFORMNUM)
                                                                             .Equals.Column(ufformxusergroup.Columns.UFFORMNUM)
                                                                             .Where.Column(userxusergroup.Columns.USERNUM)
                                                                             .Equals.Value
                                                                             .And.BeginScope
                                                                             .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                                             .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                             .EndScope
                                                                             .EndQuery;

        /// <summary>
        /// Returns the signature field rows of one form revision, limited to the definition number,
        /// field key and sequence. Because the rows are ordered by SEQNUM, callers receive signed
        /// fields in their configured sequence. Arguments are the form number, then the revision
        /// number.
        /// </summary>
        static readonly IQuery _getSignedFieldsByRevisionQuery = Select.Columns(
                                                                         ufsigfields.Columns.SIGDEFNUM,
                                                                         ufsigfields.Columns.UFFIELDKEY,
                                                                         ufsigfields.Columns.SEQNUM)
                                                                        .From<ufsigfields>()
                                                                        .Where.Column(ufsigfields.Columns.UFFORMNUM)
                                                                        .Equals.Value
                                                                        .And.Column(ufsigfields.Columns.FORMREVNUM)
                                                                        .Equals.Value
                                                                        .OrderAscendingBy.Column(ufsigfields.Columns.SEQNUM)
                                                                        .EndQuery;

        /// <summary>
        /// Returns signature definitions reached through the fields of one revision that reference
        /// them by SIGDEFNUM. A definition used by several fields of that revision comes back once
        /// per field. Definitions that no field of the revision uses are not returned. Arguments
        /// are the form number, then the revision number.
        /// </summary>
        static readonly IQuery _getSignatureDefinitionQuery = Select.From<signaturedefinition>()
                                                                    .InnerJoin<uffield>()
                                                                    .On.Column(signaturedefinition.Columns.SIGDEFNUM)
                                                                    .Equals.Column(uffield.Columns.SIGDEFNUM)
                                                                    .Where.Column(uffield.Columns.UFFORMNUM)
                                                                    .Equals.Value
                                                                    .And.Column(uffield.Columns.FORMREVNUM)
                                                                    .Equals.Value
                                                                    .EndQuery;

        /// <summary>
        /// Looks up one signature definition by SIGDEFNUM. GetSignatureDefinitionBySigDefNum keeps
        /// the first row, or null when nothing matches.
        /// </summary>
        static readonly IQuery _getSignatureDefinitionByIdQuery = Select.From<signaturedefinition>()
                                                                        .Where.Column(signaturedefinition.Columns.SIGDEFNUM)
                                                                        .Equals.Value
                                                                        .EndQuery;

        /// <summary>
        /// Returns every ufsecurity row of one form revision, for all user groups. Compare
        /// _getAllFieldsSecurityByFormAndUserQuery, which narrows the result to one user's groups.
        /// </summary>
        static readonly IQuery _getAllFieldsSecurityRightByFormIDandFormRevQuery = Select.From<ufsecurity>()
                                                                                        .Where.Column(ufsecurity.Columns.UFFORMNUM)
                                                                                        .Equals.Value
                                                                                        .And.Column(ufsecurity.Columns.FORMREVNUM).Equals.Value
                                                                                        .EndQuery;

        /// <summary>
        /// Returns the security rows of one revision, limited to the groups the user belongs to
        /// through userxusergroup. A field secured for two of the user's groups yields two rows.
        /// Arguments bind as user number, form number, revision number, so the user comes first
        /// even though that column is in the joined table.
        /// </summary>
        static readonly IQuery _getAllFieldsSecurityByFormAndUserQuery = Select.From<ufsecurity>()
                                                                               .InnerJoin<userxusergroup>()
                                                                               .On.Column(userxusergroup.Columns.USERGROUPNUM)
                                                                               .Equals.Column(ufsecurity.Columns.USERGROUPNUM)
                                                                               .Where.Column(userxusergroup.Columns.USERNUM)
                                                                               .Equals.Value
                                                                               .And.Column(ufsecurity.Columns.UFFORMNUM)
                                                                               .Equals.Value
                                                                               .And.Column(ufsecurity.Columns.FORMREVNUM)
                                                                               .Equals.Value
                                                                               .EndQuery;

        /// <summary>
        /// Returns the field visuals of a revision whose SECURED column equals the given value,
        /// each paired with its security rows. The left outer join matches on form, revision and
        /// visual key together. A secured visual with no security rows therefore appears once, with
        /// null USERGROUPNUM and FLAGS; one with three group rows appears three times. Arguments
        /// are the SECURED value, the form number and the revision number.
        /// </summary>
        static readonly IQuery _getVisualAndSecurityQuery = Select.Columns(
                                                                uffieldvisual.Columns.UFFIELDVISUALKEY,
                                                                ufsecurity.Columns.USERGROUPNUM,
                                                                ufsecurity.Columns.FLAGS)
                                                               .From<uffieldvisual>()
                                                               .LeftOuterJoin<ufsecurity>()
                                                               .On.Column(uffieldvisual.Columns.UFFORMNUM)
                                                               .Equals.Column(ufsecurity.Columns.UFFORMNUM)
                                                               .And.Column(uffieldvisual.Columns.FORMREVNUM)
                                                               .Equals.Column(ufsecurity.Columns.FORMREVNUM)
                                                               .And.Column(uffieldvisual.Columns.UFFIELDVISUALKEY)
                                                               .Equals.Column(ufsecurity.Columns.UFFIELDVISUALKEY)
                                                               .Where.Column(uffieldvisual.Columns.SECURED)
                                                               .Equals.Value
                                                               .And.Column(uffieldvisual.Columns.UFFORMNUM)
                                                               .Equals.Value
                                                               .And.Column(uffieldvisual.Columns.FORMREVNUM)
                                                               .Equals.Value
                                                               .EndQuery;

        /// <summary>
        /// Returns every field visual of one revision without regard to SECURED. Arguments are the
        /// form number, then the revision.
        /// </summary>
        static readonly IQuery _getFieldVisualsByFormQuery = Select.From<uffieldvisual>()
                                                                   .Where.Column(uffieldvisual.Columns.UFFORMNUM)
                                                                   .Equals.Value
                                                                   .And.Column(uffieldvisual.Columns.FORMREVNUM)
                                                                   .Equals.Value
                                                                   .EndQuery;

        /// <summary>
        /// Returns the attachment document type configuration of one revision. Arguments are the
        /// form number, then the revision.
        /// </summary>
        static readonly IQuery _getConfiguredAttachedDocumentsByFormQuery = Select.From<ufattachxdoctype>()
                                                                                  .Where.Column(ufattachxdoctype.Columns.UFFORMNUM)
                                                                                  .Equals.Value
                                                                                  .And.Column(ufattachxdoctype.Columns.FORMREVNUM)
                                                                                  .Equals.Value
                                                                                  .EndQuery;

        /// <summary>
        /// Returns the attachment keyword mapping rows of one revision. Arguments are the form
        /// number, then the revision.
        /// </summary>
        static readonly IQuery _getAttachmentKeywordMappingByFormQuery = Select.From<ufattachmapping>()
                                                                               .Where.Column(ufattachmapping.Columns.UFFORMNUM)
                                                                               .Equals.Value
                                                                               .And.Column(ufattachmapping.Columns.FORMREVNUM)
                                                                               .Equals.Value
                                                                               .EndQuery;


        /// <summary>
        /// Returns a header with one chosen revision. The join matches only on UFFORMNUM, and the
        /// revision number is applied in the WHERE clause, so the pair selects that single revision
        /// row. Unlike the current-revision queries, it ignores both MAXREVNUM and FORMSTATUS, so
        /// older revisions and forms of any status can be read.
        /// </summary>
        static readonly IQuery _getFormByFormIDandFormRevQuery = Select.Columns(ufformrev.Columns.All, ufform.Columns.All)
                                                                       .From<ufform>()
                                                                       .InnerJoin<ufformrev>()
                                                                       .On.Column(ufformrev.Columns.UFFORMNUM)
                                                                       .Equals.Column(ufform.Columns.UFFORMNUM)
                                                                       .Where.Column(ufform.Columns.UFFORMNUM)
                                                                       .Equals.Value
                                                                       .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                       .Equals.Value
                                                                       .EndQuery;

        /// <summary>
        /// Returns a header row by form number with no status filter. _getActiveFormByFormIDQuery
        /// is the same lookup with the status test added.
        /// </summary>
        static readonly IQuery _getFormByFormIDQuery = Select.From<ufform>()
                                                                       .Where.Column(ufform.Columns.UFFORMNUM)
                                                                       .Equals.Value
                                                                       .EndQuery;

        /// <summary>
        /// Returns a header by number only if its FORMSTATUS equals the given status or is null.
        /// For example, with status 2 a form whose status is 5 returns nothing, while a form with a
        /// null status is returned. Arguments are the form number, then the status.
        /// </summary>
        static readonly IQuery _getActiveFormByFormIDQuery = Select.From<ufform>()
                                                                      .Where.Column(ufform.Columns.UFFORMNUM)
                                                                      .Equals.Value
                                                                      .And.BeginScope
                                                                      .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                                      .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                      .EndScope
                                                                      .EndQuery;

        /// <summary>
        /// Returns the form number and DSTYPE for a list of forms, limited to the given status or a
        /// null status. The InClauseList comes before the status in the argument array because the
        /// In placeholder precedes the status placeholder. Both the single-row and the all-rows
        /// data source type methods use this query.
        /// </summary>
        static readonly IQuery _getDataSourceTypesByFormIDsQuery = Select.Columns(ufform.Columns.UFFORMNUM, ufform.Columns.DSTYPE)
                                                                         .From<ufform>()
                                                                         .Where.Column(ufform.Columns.UFFORMNUM)
                                                                         .In.Values
                                                                         .And.BeginScope
                                                                         .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                                         .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                         .EndScope
                                                                         .EndQuery;

        /// <summary>
        /// Returns the form number and UFFORMTYPE for a list of forms with no FORMSTATUS test, so
        /// forms of every status are included.
        /// </summary>
        static readonly IQuery _getFormTypeByFormIDsIgnoreStatusQuery = Select.Columns(ufform.Columns.UFFORMNUM, ufform.Columns.UFFORMTYPE)
                                                                            .From<ufform>()
                                                                            .Where.Column(ufform.Columns.UFFORMNUM)
                                                                            .In.Values
                                                                            .EndQuery;

        /// <summary>
        /// Returns the type and data source type of one form, with no status filter.
        /// </summary>
        static readonly IQuery _getFormTypeAndDataSourceTypeByFormIDQuery = Select.Columns(ufform.Columns.UFFORMNUM, ufform.Columns.UFFORMTYPE, ufform.Columns.DSTYPE)
                                                                                 .From<ufform>()
                                                                                 .Where.Column(ufform.Columns.UFFORMNUM)
                                                                                 .Equals.Value
                                                                                 .EndQuery;

        /// <summary>
        /// Selects only ITEMTYPENUM, so the ufform that GetItemTypeIdForFormTemplateByFormNum
        /// builds gets just that column from the row.
        /// </summary>
        static readonly IQuery _getItemTypeIDForFormTemplateQuery = Select.Columns(ufform.Columns.ITEMTYPENUM)
                                                                          .From<ufform>()
                                                                          .Where.Column(ufform.Columns.UFFORMNUM)
                                                                          .Equals.Value
                                                                          .EndQuery;

        /// <summary>
        /// Selects ITEMTYPENUM and DSTYPE together, so both values come from one read of the
        /// header.
        /// </summary>
        static readonly IQuery _getItemTypeIDAndDataSourceTypeForFormTemplateQuery = Select.Columns(
                                                                                              ufform.Columns.ITEMTYPENUM,
                                                                                              ufform.Columns.DSTYPE)
                                                                                          .From<ufform>()
                                                                                          .Where.Column(ufform.Columns.UFFORMNUM)
                                                                                          .Equals.Value
                                                                                          .EndQuery;


        /// <summary>
        /// Returns one form with its current revision. The MAXREVNUM join picks the current
        /// revision, and the status scope admits the given status or null. Arguments are the form
        /// number, then the status. No row comes back when the status differs or when the header's
        /// MAXREVNUM has no matching revision.
        /// </summary>
        static readonly IQuery _getLatestRevisionOfFormQuery = Select.Columns(ufform.Columns.All, ufformrev.Columns.All)
                                                                    .From<ufform>()
                                                                    .InnerJoin<ufformrev>()
                                                                    .On.Column(ufformrev.Columns.UFFORMNUM)
                                                                    .Equals.Column(ufform.Columns.UFFORMNUM)
                                                                    .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                    .Equals.Column(ufform.Columns.MAXREVNUM)
                                                                    .Where.Column(ufform.Columns.UFFORMNUM)
                                                                    .Equals.Value
                                                                    .And.BeginScope
                                                                    .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                                    .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                    .EndScope
                                                                    .EndQuery;

        /// <summary>
        /// Returns the fields of one revision with their expressions. The left outer join matches
        /// on form, revision and field key. A field without expressions returns once with null
        /// expression columns; a field with several uffieldexp rows returns once per expression. No
        /// ORDER BY is given, but the selected expression SEQNUM is available for ordering.
        /// </summary>
        static readonly IQuery _getAllFormFieldsQuery = Select.Columns(
                                                                  uffieldexp.Columns.UFFIELDKEY,
                                                                  uffieldexp.Columns.UFFIELDEXPRESSION,
                                                                  uffieldexp.Columns.SEQNUM,
                                                                  uffield.Columns.All)
                                                              .From<uffield>()
                                                              .LeftOuterJoin<uffieldexp>()
                                                              .On.Column(uffield.Columns.UFFORMNUM)
                                                              .Equals.Column(uffieldexp.Columns.UFFORMNUM)
                                                              .And.Column(uffield.Columns.FORMREVNUM)
                                                              .Equals.Column(uffieldexp.Columns.FORMREVNUM)
                                                              .And.Column(uffield.Columns.UFFIELDKEY)
                                                              .Equals.Column(uffieldexp.Columns.UFFIELDKEY)
                                                              .Where.Column(uffield.Columns.UFFORMNUM)
                                                              .Equals.Value
                                                              .And.Column(uffield.Columns.FORMREVNUM)
                                                              .Equals.Value
                                                              .EndQuery;

        /// <summary>
        /// Returns fields of one revision whose FIELDSOURCE is not equal to the third argument, so
        /// a given source value is excluded and all other sources are returned.
        /// _getKeywordFormFieldsQuery has the same arguments but uses Equals, so for the same value
        /// the two queries return complementary sets of fields.
        /// </summary>
        static readonly IQuery _getApplicationEnblerFormFieldsQuery = Select.From<uffield>()
                                                                            .Where.Column(uffield.Columns.UFFORMNUM)
                                                                            .Equals.Value
                                                                            .And.Column(uffield.Columns.FORMREVNUM)
                                                                            .Equals.Value
                                                                            .And.Column(uffield.Columns.FIELDSOURCE)
                                                                            .NotEquals.Value
                                                                            .EndQuery;

        /// <summary>
        /// Returns one field by form, revision and key. The key is a string and binds third.
        /// GetFormFieldByFormNumAndRevisionNumAndFieldKey keeps the first row or null.
        /// </summary>
        static readonly IQuery _getFormFieldQuery = Select.From<uffield>()
                                                          .Where.Column(uffield.Columns.UFFORMNUM)
                                                          .Equals.Value
                                                          .And.Column(uffield.Columns.FORMREVNUM)
                                                          .Equals.Value
                                                          .And.Column(uffield.Columns.UFFIELDKEY)
                                                          .Equals.Value
                                                          .EndQuery;

        /// <summary>
        /// Matches a field key across every revision of a form, because FORMREVNUM is not filtered.
        /// For example, a key present in revisions 1 and 2 yields two rows.
        /// </summary>
        static readonly IQuery _getFormFieldByKeyQuery = Select.From<uffield>()
                                                               .Where.Column(uffield.Columns.UFFORMNUM)
                                                               .Equals.Value
                                                               .And.Column(uffield.Columns.UFFIELDKEY)
                                                               .Equals.Value
                                                               .EndQuery;

        /// <summary>
        /// Returns every ufaction row of one revision. Arguments are the form number, then the
        /// revision.
        /// </summary>
        static readonly IQuery _getAllFormActionsQuery = Select.From<ufaction>()
                                                               .Where.Column(ufaction.Columns.UFFORMNUM)
                                                               .Equals.Value
                                                               .And.Column(ufaction.Columns.FORMREVNUM)
                                                               .Equals.Value
                                                               .EndQuery;

        /// <summary>
        /// Returns the dataset values of every dataset that a field of the revision references,
        /// joined on UFDATASETNUM. A dataset used by two fields of the same revision has its values
        /// returned twice. Unlike _getValuesInDatasetByIDQuery, no ORDER BY is applied.
        /// </summary>
        static readonly IQuery _getValuesInAllDatasetsForFormQuery = Select.From<ufdatasetvalues>()
                                                                           .InnerJoin<uffield>()
                                                                           .On.Column(uffield.Columns.UFDATASETNUM)
                                                                           .Equals.Column(ufdatasetvalues.Columns.UFDATASETNUM)
                                                                           .Where.Column(uffield.Columns.UFFORMNUM)
                                                               .Equals.Value
                .And.Column(uffield.Columns.FORMREVNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns the keyword type numbers and dataset flags of keywords assigned to an item type
        /// through itemtypexkeyword. Its one argument binds to ITEMTYPENUM.
        /// GetKeywordsUsingExternalDatasetFilter passes that argument under the name
        /// documentTypeID.
        /// </summary>
        static readonly IQuery _getKeywordsUsingExternalDatasetFilterQuery = Select.Columns(
                                                                                        keyworddataset.Columns.KEYTYPENUM,
                                                                                        keyworddataset.Columns.FLAGS)
                                                                                   .From<keyworddataset>()
                                                                                   .InnerJoin<itemtypexkeyword>()
                                                                                   .On.Column(itemtypexkeyword.Columns.KEYTYPENUM)
                                                                                   .Equals.Column(keyworddataset.Columns.KEYTYPENUM)
                                                                                   .Where.Column(itemtypexkeyword.Columns.ITEMTYPENUM)
                                                                                   .Equals.Value
                                                                                   .EndQuery;

        /// <summary>
        /// Returns itemlc rows for an item number with a given STATUS. Arguments are the item
        /// number, then the status.
        /// </summary>
        static readonly IQuery _getLegacyWorkItemsQuery = Select.From<itemlc>()
                                                                .Where.Column(itemlc.Columns.ITEMNUM)
                                                                .Equals.Value
                                                                .And.Column(itemlc.Columns.STATUS)
                                                                .Equals.Value
                                                                .EndQuery;

        /// <summary>
        /// Returns workitemlc rows by content number and WFCONTENTTYPE, with no class filter. The
        /// by-class variant inserts CONTENTCLASSNUM between those two, which moves the content type
        /// to the third argument.
        /// </summary>
        static readonly IQuery _getGenericWorkItemsByUniqueContentNumQuery = Select.From<workitemlc>()
                                                                                   .Where.Column(workitemlc.Columns.CONTENTNUM)
                                                                                   .Equals.Value
                                                                                   .And.Column(workitemlc.Columns.WFCONTENTTYPE)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Binds content number, content class number and content type in that order.
        /// GetGenericWorkItemsByContentNumAndClass passes its parameters to match.
        /// </summary>
        static readonly IQuery _getGenericWorkItemsByContentNumAndClassQuery = Select.From<workitemlc>()
                                                                                     .Where.Column(workitemlc.Columns.CONTENTNUM)
                                                                                     .Equals.Value
                                                                                     .And.Column(workitemlc.Columns.CONTENTCLASSNUM)
                                                                                     .Equals.Value
                                                                                     .And.Column(workitemlc.Columns.WFCONTENTTYPE)
                                                                                     .Equals.Value
                                                                                     .EndQuery;

        /// <summary>
        /// Looks up one instance link by all four identifying columns. They bind in the order item
        /// number, instance type, item type, object number. GetUfFormInstanceById keeps the first
        /// match or null.
        /// </summary>
        static readonly IQuery _getUfFormInstanceByIdQuery = Select.From<ufforminstance>()
                                                                   .Where.Column(ufforminstance.Columns.ITEMNUM)
                                                                   .Equals.Value
                                                                   .And.Column(ufforminstance.Columns.UFINSTANCETYPE)
                                                                   .Equals.Value
                                                                   .And.Column(ufforminstance.Columns.UFITEMTYPE)
                                                                   .Equals.Value
                                                                   .And.Column(ufforminstance.Columns.UFOBJECTNUM)
                                                                   .Equals.Value
                                                                   .EndQuery;

        /// <summary>
        /// Looks up an instance by ITEMNUM alone. If several instances share the item number,
        /// GetFormInstanceByDocumentID returns whichever row the database yields first, since no
        /// ORDER BY is given.
        /// </summary>
        static readonly IQuery _getFormInstanceByDocumentIDQuery = Select.From<ufforminstance>()
                                                                         .Where.Column(ufforminstance.Columns.ITEMNUM)
                                                                         .Equals.Value
                                                                         .EndQuery;

        /// <summary>
        /// Looks up an instance by object number, instance type and item type, which bind in that
        /// order.
        /// </summary>
        static readonly IQuery _getFormInstanceByEntityIDQuery = Select.From<ufforminstance>()
                                                                       .Where.Column(ufforminstance.Columns.UFOBJECTNUM)
                                                                       .Equals.Value
                                                                       .And.Column(ufforminstance.Columns.UFINSTANCETYPE)
                                                                       .Equals.Value
                                                                       .And.Column(ufforminstance.Columns.UFITEMTYPE)
                                                                       .Equals.Value
                                                                       .EndQuery;

        /// <summary>
        /// Returns an instance with its template header and the revision recorded on the instance.
        /// ufformrev is joined on both the form number and ufforminstance.FORMREVNUM, not on
        /// MAXREVNUM. The returned revision is therefore the instance's own, even when the header's
        /// MAXREVNUM names a later one.
        /// </summary>
        static readonly IQuery _getFormInstanceAndTemplateHeaderByDocumentIDQuery = Select.Columns(
                                                                                   ufformrev.Columns.All,
                                                                                   ufform.Columns.All,
                                                                                   ufforminstance.Columns.All)
                                                                                          .From<ufforminstance>()
                                                                                          .InnerJoin<ufform>()
                                                                                          .On.Column(ufform.Columns.UFFORMNUM)
                                                                                          .Equals.Column(ufforminstance.Columns.UFFORMNUM)
                                                                                          .InnerJoin<ufformrev>()
                                                                                          .On.Column(ufformrev.Columns.UFFORMNUM)
                                                                                          .Equals.Column(ufform.Columns.UFFORMNUM)
                                                                                          .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                                          .Equals.Column(ufforminstance.Columns.FORMREVNUM)
                                                                                          .Where.Column(ufforminstance.Columns.ITEMNUM)
                                                                                          .Equals.Value
                                                                                          .EndQuery;

        /// <summary>
        /// Entity-keyed counterpart of the document query, with the same two joins. Arguments bind
        /// to UFOBJECTNUM, UFINSTANCETYPE and UFITEMTYPE in that order.
        /// </summary>
        static readonly IQuery _getFormInstanceAndTemplateHeaderByEntityIDQuery = Select.Columns(
                                                                                    ufformrev.Columns.All,
                                                                                    ufform.Columns.All,
                                                                                    ufforminstance.Columns.All)
                                                                                        .From<ufforminstance>()
                                                                                        .InnerJoin<ufform>()
                                                                                        .On.Column(ufform.Columns.UFFORMNUM)
                                                                                        .Equals.Column(ufforminstance.Columns.UFFORMNUM)
                                                                                        .InnerJoin<ufformrev>()
                                                                                        .On.Column(ufformrev.Columns.UFFORMNUM)
                                                                                        .Equals.Column(ufform.Columns.UFFORMNUM)
                                                                                        .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                                        .Equals.Column(ufforminstance.Columns.FORMREVNUM)
                                                                                        .Where.Column(ufforminstance.Columns.UFOBJECTNUM)
                                                                                        .Equals.Value
                                                                                        .And.Column(ufforminstance.Columns.UFINSTANCETYPE)
                                                                                        .Equals.Value
                                                                                        .And.Column(ufforminstance.Columns.UFITEMTYPE)
                                                                                        .Equals.Value
                                                                                        .EndQuery;

        /// <summary>
        /// Returns every ufdataset row. The query has no filter and no placeholder, so
        /// GetAvailableCustomDatasets runs it without an argument array.
        /// </summary>
        static readonly IQuery _getUserDefinedDatasetsQuery = Select.From<ufdataset>()
                                                                    .EndQuery;

        /// <summary>
        /// Returns the values of one dataset ordered by SEQNUM, so the list keeps its configured
        /// order. The one argument is the dataset number.
        /// </summary>
        static readonly IQuery _getValuesInDatasetByIDQuery = Select.From<ufdatasetvalues>()
                                                                    .Where.Column(ufdatasetvalues.Columns.UFDATASETNUM)
                                                                    .Equals.Value
                                                                    .OrderAscendingBy.Column(ufdatasetvalues.Columns.SEQNUM)
                                                                    .EndQuery;
        /// <summary>
        /// Sets FORMSTATUS on one header. The Set placeholder precedes the WHERE placeholder, so
        /// UpdateFormStatus passes the new status first and the form number second.
        /// </summary>
        static readonly IModifierQuery _updateFormStatusQuery = Update<ufform>.Set.Column(ufform.Columns.FORMSTATUS)
                                                                               .Equals
                                                                                .Value
                .Where.Column(ufform.Columns.UFFORMNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Assigns the given value to the whole FLAGS column of one header. Arguments are the new
        /// flags first, then the form number.
        /// </summary>
        static readonly IModifierQuery _updateFlagsForFormQuery = Update<ufform>.Set.Column(ufform.Columns.FLAGS)
                                                                                .Equals.Value
                .Where.Column(ufform.Columns.UFFORMNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Looks up one ufaction by its UFACTIONNUM, independent of form and revision.
        /// </summary>
        static readonly IQuery _getUfActionForIdQuery = Select.From<ufaction>()
                                                              .Where.Column(ufaction.Columns.UFACTIONNUM)
                                                              .Equals.Value
                                                              .EndQuery;

        /// <summary>
        /// Returns fields of one revision whose FIELDSOURCE equals the third argument. This is the
        /// complement of _getApplicationEnblerFormFieldsQuery for the same value.
        /// </summary>
        static readonly IQuery _getKeywordFormFieldsQuery = Select.From<uffield>()
                                                                  .Where.Column(uffield.Columns.UFFORMNUM)
                                                                  .Equals.Value
                                                                  .And.Column(uffield.Columns.FORMREVNUM)
                                                                  .Equals.Value
                                                                  .And.Column(uffield.Columns.FIELDSOURCE)
                                                                  .Equals.Value
                                                                  .EndQuery;

        /// <summary>
        /// Returns only FILETYPENUM of the data page for an item number and document revision. The
        /// ITEMNUM value binds first, then DOCREVNUM.
        /// </summary>
        static readonly IQuery _getFileTypeNumQuery = Select.Columns(itemdatapage.Columns.FILETYPENUM)
                                                            .From<itemdatapage>()
                                                            .Where.Column(itemdatapage.Columns.ITEMNUM)
                                                            .Equals.Value
                                                            .And.Column(itemdatapage.Columns.DOCREVNUM)
                                                            .Equals.Value
                                                            .EndQuery;

        /// <summary>
        /// Computes the highest FORMREVNUM recorded for a form through an SQL MAX aggregate.
        /// GetMaxRevisionNumByFormNum reads the result through GetSqlMaxColumn and its Value.
        /// </summary>
        static readonly IQuery _getMaxRevisionNumQuery = Select.Columns(ufformrev.Columns.FORMREVNUM.SQLMaxOf())
                                                               .From<ufformrev>()
                                                               .Where.Column(ufformrev.Columns.UFFORMNUM)
                                                               .Equals.Value
                                                               .EndQuery;

        /// <summary>
        /// Returns the field application IDs linked to a form. Only FIELDAPPID is selected.
        /// </summary>
        static readonly IQuery _getFieldApplicationsForFormIDQuery = Select.Columns(fappimporttypes.Columns.FIELDAPPID)
                                                                         .From<fappimporttypes>()
                                                                         .Where.Column(fappimporttypes.Columns.UFFORMNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Deletes every fappimporttypes row of the form number. DeleteFieldApplicationsByFormNum
        /// returns the long that Execute reports.
        /// </summary>
        static readonly IModifierQuery _deleteFormFromFieldApplicationsQuery = Delete<fappimporttypes>.Where
                                                                             .Column(fappimporttypes.Columns.UFFORMNUM)
                .Equals
                .Value
                .EndQuery;

        /// <summary>
        /// Returns headers whose MAXREVNUM equals the MAXREVNUM constant, whose FORMSTATUS is in a
        /// list or null, and whose DSTYPE and UFFORMTYPE are in lists. ConstantValue takes no
        /// argument, so three InClauseList arguments bind to status, data source type and form
        /// type. There is no revision join, so only ufform columns come back.
        /// </summary>
        static readonly IQuery _getAvailableUnPublishedFormsWithDataSourceTypeAndFormTypeQuery = Select.From<ufform>()
                                                                                                        .Where.BeginScope
                                                                                                        .Column(ufform.Columns.FORMSTATUS).In.Values
                                                                                                        .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                                                                        .EndScope
                                                                                                        .And.Column(ufform.Columns.MAXREVNUM).Equals.ConstantValue(MAXREVNUM)
                                                                                                        .And.Column(ufform.Columns.DSTYPE)
                                                                                                        .In.Values
                                                                                                        .And.Column(ufform.Columns.UFFORMTYPE).In.Values
                                                                                                        .EndQuery;

        /// <summary>
        /// Single-status variant of the previous query. Arguments are the status value and the data
        /// source type list; the MAXREVNUM constant is again fixed in the query.
        /// </summary>
        static readonly IQuery _getAvailableUnPublishedFormsWithDataSourceTypeQuery = Select.From<ufform>()
                                                              .Where.BeginScope
                                                              .Column(ufform.Columns.FORMSTATUS).Equals.Value
                                                              .Or.Column(ufform.Columns.FORMSTATUS).Is.Null
                                                              .EndScope
                                                              .And.Column(ufform.Columns.MAXREVNUM).Equals.ConstantValue(MAXREVNUM)
                                                              .And.Column(ufform.Columns.DSTYPE)
                                                              .In.Values
                                                              .EndQuery;

        /// <summary>
        /// Returns the reverse lookup rows of a form revision. They are reached through the owning
        /// ufaction, because ufactionlookup is filtered by that action's form and revision. This is
        /// an instance field, so each UnityFormContext builds its own copy.
        /// </summary>
        IQuery _getFieldsForReverseLookupByFormNumAndRevisionQuery = Select.From<ufactionlookup>()
                                                                                            .InnerJoin<ufaction>()
                                                                                            .On.Column(ufaction.Columns.UFACTIONNUM)
                                                                                            .Equals.Column(ufactionlookup.Columns.UFACTIONNUM)
                                                                                            .Where.Column(ufaction.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufaction.Columns.FORMREVNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns form-to-group links joined to usergroup, so only links whose group row exists
        /// are returned.
        /// </summary>
        static readonly IQuery _getUserGroupForForm = Select.From<ufformxusergroup>()
                                                            .InnerJoin<usergroup>()
                                                            .On.Column(ufformxusergroup.Columns.USERGROUPNUM)
                                                            .Equals.Column(usergroup.Columns.USERGROUPNUM)
                                                            .Where.Column(ufformxusergroup.Columns.UFFORMNUM)
                                                            .Equals.Value
                                                            .EndQuery;

        /// <summary>
        /// Renames one dataset. Arguments are the new name first, then the dataset number.
        /// </summary>
        static readonly IModifierQuery _updateDatasetName = Update<ufdataset>.Set.Column(ufdataset.Columns.UFDATASETNAME)
                                                                .Equals.Value
                .Where.Column(ufdataset.Columns.UFDATASETNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns one revision row by form number and revision number. GetFormRevision passes
        /// maxSavedRevNum as the revision.
        /// </summary>
        static readonly IQuery _getAllFormRevisionQuery = Select.From<ufformrev>()
                                                                .Where.Column(ufformrev.Columns.UFFORMNUM)
                                                                .Equals.Value
                                                                .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                .Equals.Value
                                                                .EndQuery;

        /// <summary>
        /// Has the same MAX(FORMREVNUM) shape as _getMaxRevisionNumQuery. GetMaxRevisionNum reads
        /// it through GetSqlMax and Convert.ToInt64 instead of GetSqlMaxColumn.
        /// </summary>
        static readonly IQuery _selectMaxFormRevisionNum = Select.Columns(ufformrev.Columns.FORMREVNUM.SQLMaxOf())
                                                                 .From<ufformrev>()
                                                                 .Where.Column(ufformrev.Columns.UFFORMNUM)
                                                                 .Equals.Value
                                                                 .EndQuery;

        /// <summary>
        /// Deletes only the ufform header row. Revisions, fields and other rows keyed by the form
        /// number are not touched by this statement.
        /// </summary>
        static readonly IModifierQuery _deleteUnityFormQuery = Delete<ufform>.Where
                                                                 .Column(ufform.Columns.UFFORMNUM)
                .Equals
                .Value
                .EndQuery;

        /// <summary>
        /// Deletes all values of one dataset while keeping the ufdataset row itself.
        /// DeleteExistingDatasetValues runs it.
        /// </summary>
        static readonly IModifierQuery _deleteUnityFormDatasetValuesQuery = Delete<ufdatasetvalues>.Where
                                                                          .Column(ufdatasetvalues.Columns.UFDATASETNUM)
                .Equals
                .Value
                .EndQuery;

        /// <summary>
        /// Returns the strings of one form in one export language across all revisions, ordered by
        /// UFSTRINGNUM. A string referenced by several revisions comes back once per reference.
        /// </summary>
        static readonly IQuery _getTranslationTableByFormAndLanguageQuery = Select.Columns(ufstring.Columns.All, ufstringref.Columns.All)
                                                                                  .From<ufstring>()
                                                                                  .InnerJoin<ufstringref>()
                                                                                  .On.Column(ufstring.Columns.UFSTRINGNUM)
                                                                                  .Equals.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                                  .Where.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstring.Columns.EXPORTLCID)
                .Equals.Value
                .OrderAscendingBy.Column(ufstring.Columns.UFSTRINGNUM)
                                                                                  .EndQuery;

        /// <summary>
        /// Same as the form-and-language query but limited to one revision. Arguments are form,
        /// revision and language, in that order.
        /// </summary>
        static readonly IQuery _getTranslationTableByFormRevisionAndLanguageQuery = Select.Columns(ufstring.Columns.All, ufstringref.Columns.All)
                                                                                  .From<ufstring>()
                                                                                  .InnerJoin<ufstringref>()
                                                                                  .On.Column(ufstring.Columns.UFSTRINGNUM)
                                                                                  .Equals.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                                  .Where.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.FORMREVNUM)
                .Equals.Value
                .And.Column(ufstring.Columns.EXPORTLCID)
                .Equals.Value
                .OrderAscendingBy.Column(ufstring.Columns.UFSTRINGNUM)
                                                                                  .EndQuery;

        /// <summary>
        /// Builds a cumulative translation table. FORMREVNUM is tested with LessThanEquals, so a
        /// maxRevNum of 3 returns references from every revision numbered 3 or lower. Ordering by
        /// UFSTRINGNUM places repeated references to one string next to each other.
        /// </summary>
        static readonly IQuery _getTranslationTableByFormRevisionSetAndLanguageQuery = Select.Columns(ufstring.Columns.All, ufstringref.Columns.All)
                                                                                  .From<ufstring>()
                                                                                  .InnerJoin<ufstringref>()
                                                                                  .On.Column(ufstring.Columns.UFSTRINGNUM)
                                                                                  .Equals.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                                  .Where.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.FORMREVNUM)
                .LessThanEquals.Value
                .And.Column(ufstring.Columns.EXPORTLCID)
                .Equals.Value
                .OrderAscendingBy.Column(ufstring.Columns.UFSTRINGNUM)
                                                                                  .EndQuery;


        /// <summary>
        /// Returns the revisions of a form that have a uflocale row for one LCID. Only FORMREVNUM
        /// is selected.
        /// </summary>
        static readonly IQuery _getRevisionsForFormAndLanguageQuery = Select.Columns(uflocale.Columns.FORMREVNUM)
                                                                            .From<uflocale>()
                                                                            .Where.Column(uflocale.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(uflocale.Columns.LCID)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Deletes one ufstring by its number. This statement does not remove ufstringref rows that
        /// point to it.
        /// </summary>
        static readonly IModifierQuery _deleteStringByIdQuery = Delete<ufstring>.Where
                                                              .Column(ufstring.Columns.UFSTRINGNUM)
                .Equals
                .Value
                .EndQuery;

        /// <summary>
        /// Repoints string references from one string to another. The Set value is the new
        /// UFSTRINGNUM, and the WHERE clause matches the old number together with form, revision,
        /// string type and UFFIELDKEY. For example, with new 42 and original 17, references to
        /// string 17 on that field of that revision move to 42.
        /// </summary>
        static readonly IModifierQuery _updateStringRefsWithUfFieldKeyQuery = Update<ufstringref>.Set.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                                                 .Equals.Value
                                                                                                 .Where.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.FORMREVNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFSTRINGNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFSTRINGTYPE)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFFIELDKEY)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Performs the same repointing as the field-key update, but keyed by UFATTACHDTNUM instead
        /// of the field key.
        /// </summary>
        static readonly IModifierQuery _updateStringRefsWithUfAttachdNumQuery = Update<ufstringref>.Set.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                                                   .Equals.Value
                                                                                                   .Where.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.FORMREVNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFSTRINGNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFSTRINGTYPE)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFATTACHDTNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Performs the same repointing, keyed by UFUSERACTOPTNUM.
        /// </summary>
        static readonly IModifierQuery _updateStringRefsWithUfUserActOptNumQuery = Update<ufstringref>.Set.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                                                      .Equals.Value
                                                                                                      .Where.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.FORMREVNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFSTRINGNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFSTRINGTYPE)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFUSERACTOPTNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Replaces one setting's value. The value binds first, then UFSETTINGID.
        /// </summary>
        static readonly IModifierQuery _updateSettingsQuery = Update<ufsettings>.Set.Column(ufsettings.Columns.UFSETTINGVALUE)
                                                                                .Equals.Value
                                                                                .Where.Column(ufsettings.Columns.UFSETTINGID)
                                                                                .Equals.Value
                                                                                .EndQuery;

        /// <summary>
        /// Returns the settings whose UFSETTINGID is in the supplied InClauseList.
        /// </summary>
        static readonly IQuery _selectSpecificGlobalSettingsQuery = Select.From<ufsettings>()
                                                                          .Where.Column(ufsettings.Columns.UFSETTINGID)
                                                                          .In.Values
                                                                          .EndQuery;

        /// <summary>
        /// Has three Set clauses, for FLAGS, PRIMARYLCID and LOCALENAME, followed by the form
        /// number in the WHERE clause. UpdateTranslationSettings passes its four arguments in
        /// exactly that order. FLAGS is assigned the given value.
        /// </summary>
        static readonly IModifierQuery _updateTranslationSettingsForFormQuery = Update<ufform>.Set.Column(ufform.Columns.FLAGS)
                                                                                              .Equals.Value
                                                                                              .Column(ufform.Columns.PRIMARYLCID)
                                                                                              .Equals.Value
                                                                                              .Column(ufform.Columns.LOCALENAME)
                                                                                              .Equals.Value
                .Where.Column(ufform.Columns.UFFORMNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns the revision number, modification date and user name for a set of revisions of
        /// one form. The inner join drops revisions whose LASTMODIFIEDUSER has no useraccount row.
        /// Arguments are the form number, then the InClauseList of revision numbers.
        /// </summary>
        static readonly IQuery _getCreatedAndModifiedInformationQuery = Select.Columns(
                                                                                   ufformrev.Columns.FORMREVNUM,
                                                                                   ufformrev.Columns.LASTMODIFIEDDATE,
                                                                                   useraccount.Columns.USERNAME)
                                                                              .From<ufformrev>()
                                                                              .InnerJoin<useraccount>()
                                                                              .On.Column(useraccount.Columns.USERNUM)
                                                                              .Equals.Column(ufformrev.Columns.LASTMODIFIEDUSER)
                                                                              .Where.BeginScope
                                                                              .Column(ufformrev.Columns.UFFORMNUM).Equals.Value
                .And.Column(ufformrev.Columns.FORMREVNUM)
                .In.Values
                .EndScope
                .EndQuery;
        /// <summary>
        /// A plain filtered select of the instances of one form. GetFormInstanceCount hands it to
        /// ExecuteCount rather than Execute to obtain a number.
        /// </summary>
        static readonly IQuery _getFormInstanceCountQuery = Select.From<ufforminstance>().Where.Column(ufforminstance.Columns.UFFORMNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Filters integration definitions by form number. GetFormIntegrationsCount passes it to
        /// ExecuteCount.
        /// </summary>
        static readonly IQuery _getFormIntegrationsCountQuery = Select.From<ufintegrationdefinition>().Where.Column(ufintegrationdefinition.Columns.UFFORMNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Returns the names of the user groups linked to a form. Only USERGROUPNAME is selected.
        /// </summary>
        static readonly IQuery _getRestrictedUserGroupsNameQuery = Select.Columns(usergroup.Columns.USERGROUPNAME)
                                                                         .From<ufformxusergroup>()
                                                                         .InnerJoin<usergroup>()
                                                                         .On.Column(usergroup.Columns.USERGROUPNUM)
                                                                         .Equals.Column(ufformxusergroup.Columns.USERGROUPNUM)
                                                                         .Where.Column(ufformxusergroup.Columns.UFFORMNUM)
                                                                         .Equals.Value
                                                                         .EndQuery;

        /// <summary>
        /// Returns the locales of a form revision among a list of LCIDs. The In placeholder comes
        /// first, so the InClauseList is the first argument, followed by form and revision.
        /// </summary>
        static readonly IQuery _getTranslationsForForm = Select.From<uflocale>()
                                                               .Where.Column(uflocale.Columns.LCID)
                .In.Values
                .And.Column(uflocale.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(uflocale.Columns.FORMREVNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns translated strings for a list of export languages in one revision. The argument
        /// order is language list, form, revision. Unlike the translation table queries, no ORDER
        /// BY is applied.
        /// </summary>
        static readonly IQuery _getTranslatedStringsForLocale = Select.Columns(ufstring.Columns.All, ufstringref.Columns.All)
                                                                      .From<ufstring>()
                                                                      .InnerJoin<ufstringref>()
                                                                      .On.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                      .Equals.Column(ufstring.Columns.UFSTRINGNUM)
                                                                      .Where.Column(ufstring.Columns.EXPORTLCID)
                .In.Values
                .And.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.FORMREVNUM)
                .Equals.Value
                                                                      .EndQuery;

        /// <summary>
        /// Adds a UFSTRINGTYPE equality, bound fourth, to restrict the result to one string type.
        /// GetTranslatedAttachmentStringsForFormLocaleList passes its attachmentType in that
        /// position.
        /// </summary>
        static readonly IQuery _getTranslatedAttachmentStringsForLocale = Select.Columns(ufstring.Columns.All, ufstringref.Columns.All)
                                                                                .From<ufstring>()
                                                                                .InnerJoin<ufstringref>()
                                                                                .On.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                                .Equals.Column(ufstring.Columns.UFSTRINGNUM)
                                                                                .Where.Column(ufstring.Columns.EXPORTLCID)
                .In.Values
                .And.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.FORMREVNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.UFSTRINGTYPE)
                .Equals.Value
                                                                                .EndQuery;

        /// <summary>
        /// Returns every uflocale row of one form revision, for all languages.
        /// </summary>
        static readonly IQuery _getTranslationsForFormAndRevision = Select.From<uflocale>()
                                                                          .Where.Column(uflocale.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(uflocale.Columns.FORMREVNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns the whole translation table of a revision across languages. Rows are ordered by
        /// EXPORTLCID, so each language's strings are contiguous.
        /// </summary>
        static readonly IQuery _getTranslationTableByFormIDAndRevisionQuery = Select.Columns(ufstring.Columns.All, ufstringref.Columns.All)
                                                                                    .From<ufstring>()
                                                                                    .InnerJoin<ufstringref>()
                                                                                    .On.Column(ufstring.Columns.UFSTRINGNUM)
                                                                                    .Equals.Column(ufstringref.Columns.UFSTRINGNUM)
                                                                                    .Where.Column(ufstringref.Columns.UFFORMNUM)
                .Equals.Value
                .And.Column(ufstringref.Columns.FORMREVNUM)
                .Equals.Value
                .OrderAscendingBy.Column(ufstring.Columns.EXPORTLCID)
                                                                                    .EndQuery;

        /// <summary>
        /// Assigns the removed constant to FLAGS of one attachment link, identified by item,
        /// attachment document type and attachment item in that binding order. Because FLAGS is
        /// assigned, any other value it held is replaced.
        /// </summary>
        static readonly IModifierQuery _setAttachmentToInactive = Update<ufformxattach>.Set.Column(ufformxattach.Columns.FLAGS)
                                                                                       .Equals.ConstantValue(removed)
                .Where.Column(ufformxattach.Columns.ITEMNUM)
                .Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHDOCTYPENUM)
                .Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHMENTITEMNUM)
               .Equals.Value
               .EndQuery;

        /// <summary>
        /// Targets the same row as _setAttachmentToInactive. Here FLAGS is changed through the
        /// builder's SetFlag operation with the removed constant instead of an Equals assignment.
        /// The three WHERE arguments are identical.
        /// </summary>
        static readonly IModifierQuery _updateAttachmentToInactive = Update<ufformxattach>.Set.Column(ufformxattach.Columns.FLAGS)
                                                                       .SetFlag
                                                                       .ConstantValue(removed)
                                                                        .Where.Column(ufformxattach.Columns.ITEMNUM)
                .Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHDOCTYPENUM)
                .Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHMENTITEMNUM)
               .Equals.Value
               .EndQuery;

        /// <summary>
        /// Returns attachment links with a null FLAGS among the given attachment item numbers. Only
        /// the three key columns are selected. The single argument is an InClauseList built from
        /// the caller's IDs.
        /// </summary>
        static readonly IQuery _getRowsWithNullFlagsufformxattach = Select.Columns(
                                                               ufformxattach.Columns.ITEMNUM,
                                                               ufformxattach.Columns.UFATTACHDOCTYPENUM,
                                                               ufformxattach.Columns.UFATTACHMENTITEMNUM)
                                                                            .From<ufformxattach>()
                                                                            .Where.Column(ufformxattach.Columns.FLAGS)
                .Is.Null.
                And.Column(ufformxattach.Columns.UFATTACHMENTITEMNUM)
                .In
                .Values
                .EndQuery;

        /// <summary>
        /// Sets SEQNUM of one attachment link. The Set placeholder comes first, so
        /// UpdateAttachmentSequence moves the sequence number ahead of the three key values.
        /// </summary>
        static readonly IModifierQuery _updateAttachmentSequence = Update<ufformxattach>.Set.Column(ufformxattach.Columns.SEQNUM)
                                                                                        .Equals.Value
                                                                                        .Where.Column(ufformxattach.Columns.ITEMNUM)
                .Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHDOCTYPENUM)
                .Equals.Value
                .And.Column(ufformxattach.Columns.UFATTACHMENTITEMNUM)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// Returns the conditions of every custom action of a revision. They are sorted by the
        /// custom action's SEQNUM and then by the condition's, so conditions arrive grouped by
        /// action, in action order.
        /// </summary>
        static readonly IQuery _getConditionsQuery = Select.From<ufusercondition>()
                                                           .InnerJoin<ufcustomaction>()
                                                           .On.Column(ufcustomaction.Columns.UFCUSTOMACTIONNUM)
                                                           .Equals.Column(ufusercondition.Columns.UFCUSTOMACTIONNUM)
                                                           .Where.Column(ufcustomaction.Columns.UFFORMNUM)
                                                           .Equals.Value
                                                           .And.Column(ufcustomaction.Columns.FORMREVNUM)
                                                           .Equals.Value
                                                           .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
                                                           .OrderAscendingBy.Column(ufusercondition.Columns.SEQNUM)
                                                           .EndQuery;

        /// <summary>
        /// Returns the user actions of a revision, sorted by parent custom action sequence and then
        /// by user action sequence.
        /// </summary>
        static readonly IQuery _getActionsQuery = Select.From<ufuseraction>()
                                                           .InnerJoin<ufcustomaction>()
                                                           .On.Column(ufcustomaction.Columns.UFCUSTOMACTIONNUM)
                                                           .Equals.Column(ufuseraction.Columns.UFCUSTOMACTIONNUM)
                                                           .Where.Column(ufcustomaction.Columns.UFFORMNUM)
                                                           .Equals.Value
                                                           .And.Column(ufcustomaction.Columns.FORMREVNUM)
                                                           .Equals.Value
                                                           .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
                                                           .OrderAscendingBy.Column(ufuseraction.Columns.SEQNUM)
                                                           .EndQuery;

        /// <summary>
        /// Returns scripted operations whose handler category's INTERFACENAME equals the fixed
        /// custom action event script interface name. Each is joined to its handler, and results
        /// are sorted by operation name. The name is a constant, so the query takes no arguments.
        /// </summary>
        static IQuery _getUnityFormUnity = Select.From<unityscriptedoper>()
                                                    .InnerJoin<unityhandlercat>()
                                                    .On.Column(unityscriptedoper.Columns.UNITYHANDCATNUM)
                                                    .Equals.Column(unityhandlercat.Columns.UNITYHANDCATNUM)
                                                    .InnerJoin<unityhandler>()
                                                    .On.Column(unityscriptedoper.Columns.UNITYHANDLERNUM)
                                                    .Equals.Column(unityhandler.Columns.UNITYHANDLERNUM)
                                                    .Where.Column(unityhandlercat.Columns.INTERFACENAME)
                                                    .Equals
                                                    .ConstantValue("Meldanix.Unity.UnityForm.IUnityFormCustomActionEventScript")
                                                    .OrderAscendingBy.Column(unityscriptedoper.Columns.UNITYOPERNAME)
                                                    .EndQuery;

        /// <summary>
        /// Returns the options of every condition of a revision through the condition and custom
        /// action joins. They are sorted by action sequence and then condition sequence; options
        /// within one condition have no explicit order.
        /// </summary>
        static readonly IQuery _getConditionOptionsQuery = Select.From<ufuserconditionoption>()
                                                                 .InnerJoin<ufusercondition>()
                                                                 .On.Column(ufusercondition.Columns.UFUSERCONDNUM)
                                                                 .Equals.Column(ufuserconditionoption.Columns.UFUSERCONDNUM)
                                                                 .InnerJoin<ufcustomaction>()
                                                                 .On.Column(ufcustomaction.Columns.UFCUSTOMACTIONNUM)
                                                                 .Equals.Column(ufusercondition.Columns.UFCUSTOMACTIONNUM)
                                                                 .Where.Column(ufcustomaction.Columns.UFFORMNUM)
                                                                 .Equals.Value
                                                                 .And.Column(ufcustomaction.Columns.FORMREVNUM)
                                                                 .Equals.Value
                                                                 .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
                                                                 .OrderAscendingBy.Column(ufusercondition.Columns.SEQNUM)
                                                                 .EndQuery;

        /// <summary>
        /// Returns every ufsettings row, with no placeholder.
        /// </summary>
        static readonly IQuery _getAllGlobalSettingsQuery = Select.From<ufsettings>()
                                                                    .EndQuery;

        /// <summary>
        /// Returns one revision row by form and revision number, inside an explicit scope. Only
        /// ufformrev columns are selected.
        /// </summary>
        static readonly IQuery _getSpecificRevisionQuery = Select.Columns(ufformrev.Columns.All)
                                                                    .From<ufformrev>()
                                                                    .Where.BeginScope
                                                                    .Column(ufformrev.Columns.UFFORMNUM).Equals.Value
                                                                    .And.Column(ufformrev.Columns.FORMREVNUM)
                                                                    .Equals.Value
                                                                    .EndScope
                                                                    .EndQuery;

        /// <summary>
        /// Replaces UFCOMMENT of one revision. The comment binds first, then the form number and
        /// the revision.
        /// </summary>
        static readonly IModifierQuery _updateSpecificRevisionCommentQuery = Update<ufformrev>.Set.Column(ufformrev.Columns.UFCOMMENT)
                                                                                              .Equals.Value
                                                                                              .Where.BeginScope
                                                                                                .Column(ufformrev.Columns.UFFORMNUM).Equals.Value
                .And.Column(ufformrev.Columns.FORMREVNUM)
                .Equals.Value
                .EndScope
                .EndQuery;

        /// <summary>
        /// Value tested with FlagNotSet by _getActiveAttachmentsByInstance. It equals removed, so a
        /// link given FLAGS 1 by _setAttachmentToInactive fails that test. It is declared before
        /// that query and copied into it when the static fields initialize.
        /// </summary>
        static long attachDocumentFlagIsRemove = 1L;

        /// <summary>
        /// Returns the active attachment links of one instance with their configured field key. A
        /// link counts as active when its FLAGS lacks the remove flag or is null. The inner join
        /// drops links whose document type has no ufattachxdoctype row. Arguments are the item
        /// number, then the instance type; rows come in SEQNUM order.
        /// </summary>
        static readonly IQuery _getActiveAttachmentsByInstance = Select.Columns(
                                                                  ufattachxdoctype.Columns.UFFIELDKEY,
                                                                  ufformxattach.Columns.All)
                                                                 .From<ufformxattach>()
                                                                 .InnerJoin<ufattachxdoctype>()
                                                                 .On.Column(ufattachxdoctype.Columns.UFATTACHDTNUM)
                                                                 .Equals.Column(ufformxattach.Columns.UFATTACHDOCTYPENUM)
                                                                 .Where.BeginScope
                                                                 .Column(ufformxattach.Columns.FLAGS).FlagNotSet.ConstantValue(attachDocumentFlagIsRemove)
                .Or.Column(ufformxattach.Columns.FLAGS).Is.Null
                .EndScope
                .And.Column(ufformxattach.Columns.ITEMNUM)
                .Equals.Value
                .And.Column(ufformxattach.Columns.UFINSTANCETYPE)
                .Equals.Value
                .OrderAscendingBy.Column(ufformxattach.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// Returns the custom actions of a revision in SEQNUM order.
        /// </summary>
        static readonly IQuery _getCustomActionsQuery = Select.From<ufcustomaction>()
                                                              .Where.Column(ufcustomaction.Columns.UFFORMNUM)
                                                              .Equals.Value
                                                              .And.Column(ufcustomaction.Columns.FORMREVNUM)
                                                              .Equals.Value
                                                              .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
                                                              .EndQuery;

        /// <summary>
        /// Returns the user action options of a revision through the user action and custom action
        /// joins. They are ordered by custom action sequence and then by user action sequence.
        /// </summary>
        static readonly IQuery _getActionOptionsQuery = Select.From<ufuseractionoption>()
                                                              .InnerJoin<ufuseraction>()
                                                              .On.Column(ufuseraction.Columns.UFUSERACTIONNUM)
                                                              .Equals.Column(ufuseractionoption.Columns.UFUSERACTIONNUM)
                                                              .InnerJoin<ufcustomaction>()
                                                              .On.Column(ufcustomaction.Columns.UFCUSTOMACTIONNUM)
                                                              .Equals.Column(ufuseraction.Columns.UFCUSTOMACTIONNUM)
                                                              .Where.Column(ufcustomaction.Columns.UFFORMNUM)
                                                              .Equals.Value
                                                              .And.Column(ufcustomaction.Columns.FORMREVNUM)
                                                              .Equals.Value
                                                              .OrderAscendingBy.Column(ufcustomaction.Columns.SEQNUM)
                                                              .OrderAscendingBy.Column(ufuseraction.Columns.SEQNUM)
                                                              .EndQuery;
        #region IUnityFormContext Implementation

        /// <summary>
        /// Every method routes through this context. It is set in the constructor, and no method of
        /// this class replaces it.
        /// </summary>
        private DatabaseContext _context;
        /// <summary>
        /// Because the constructor is internal, code outside the assembly obtains instances through
        /// the Create factories.
        /// </summary>
        internal UnityFormContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds a new DatabaseContext from the data source name and delegates to the context
        /// overload. Each call therefore gets its own context.
        /// </summary>
        public static IUnityFormContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Wraps an existing context, so several UnityFormContext objects can share one
        /// DatabaseContext.
        /// </summary>
        public static IUnityFormContext Create(DatabaseContext context)
        {
            return new UnityFormContext(context);
        }

        /// <summary>
        /// The status binds to the FORMSTATUS placeholder and the list to UFFORMTYPE. Rows are
        /// returned unmapped so that both header and revision columns stay readable.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatusAndFormTypes(long formStatus, InClauseList ufFormTypes)
        {
            return _context.Execute(_getLatestRevisionOfAvailableFormsQuery, new object[] { formStatus, ufFormTypes });
        }

        /// <summary>
        /// Returns rows carrying the selected revision columns plus USERNAME, which is null for
        /// unmatched users.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetRevisionsByFormNum(long formNum)
        {
            return _context.Execute(_getRevisionsOfSpecificTemplateQuery, new object[] { formNum });
        }

        /// <summary>
        /// Returns the current revision per form, filtered by status and data source types.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatusAndDataSourceType(long formStatus, InClauseList dataSourceTypes)
        {
            return _context.Execute(_getLatestRevisionOfAvailableFormsWithDataSourceTypeQuery, new object[] { formStatus, dataSourceTypes });
        }

        /// <summary>
        /// All three lists must be InClauseList because each binds to an In placeholder.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatusAndDataSourceTypeAndFormType(InClauseList statuses, InClauseList dataSourceTypes, InClauseList formTypes)
        {
            return _context.Execute(_getLatestRevisionOfFormsWithDataSourceTypeAndFormTypeQuery, new object[] { statuses, dataSourceTypes, formTypes });
        }

        /// <summary>
        /// Argument order status, item type, data source list matches the query's placeholder
        /// order.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatusAndItemTypeAndDataSourceType(long formStatus, long itemType, InClauseList dataSourceTypes)
        {
            return _context.Execute(_getLatestRevisionOfAvailableFormsWithDataSourceTypeAndItemTypeQuery, new object[] { formStatus, itemType, dataSourceTypes });
        }

        public IEnumerable<AggregateDataObject> GetLatestRevisionByFormStatustAndItemTypeAndDataSourceTypeAndFormType(long formStatus, long itemType, InClauseList dataSourceTypes, InClauseList formTypes)
        {
            return _context.Execute(_getLatestRevisionOfAvailableFormsWithDataSourceTypeAndItemTypeAndFormTypeQuery, new object[] { formStatus, itemType, dataSourceTypes, formTypes });
        }

        /// <summary>
        /// Maps each access row to ufform. Only UFFORMNUM was selected, and a form reached through
        /// two groups appears twice.
        /// </summary>
        public IEnumerable<ufform> GetListOfFormByUserIdAndFormStatus(long userId, long formStatus)
        {
            return _context.Execute(_getListofFormsUserhasAccessToQuery, new object[] { userId, formStatus }).Select(x => x.GetDataObject<ufform>());
        }

        public IEnumerable<ufsigfields> GetSignatureFieldsByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // The GetDataObject projection is a LINQ Select, so mapping runs as the caller
            // enumerates, in SEQNUM order.
            return _context.Execute(_getSignedFieldsByRevisionQuery, new object[] { ufFormNum, formRevNum })
                           .Select(x => x.GetDataObject<ufsigfields>());
        }

        public IEnumerable<AggregateDataObject> GetSignatureDefinitionByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // Rows stay as AggregateDataObject because the query joins signaturedefinition with
            // uffield.
            return _context.Execute(_getSignatureDefinitionQuery, new object[] { ufFormNum, formRevNum });
        }

        public signaturedefinition GetSignatureDefinitionBySigDefNum(long sigDefNum)
        {
            // Returns null when the id matches no row; the null-conditional operator keeps
            // GetDataObject from running on a missing row.
            return _context.Execute(_getSignatureDefinitionByIdQuery, new object[] { sigDefNum })
                           .FirstOrDefault()
                           ?.GetDataObject<signaturedefinition>();
        }

        public IEnumerable<ufsecurity> GetAllFieldsSecurityRightByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // Returns security rows for every group of the revision, each mapped to ufsecurity.
            return _context.Execute(_getAllFieldsSecurityRightByFormIDandFormRevQuery, new object[] { ufFormNum, formRevNum })
                           .Select(x => x.GetDataObject<ufsecurity>());
        }

        public IEnumerable<AggregateDataObject> GetAllFieldsSecurityRightByUserAndFormNumAndRevisionNum(long userId, long ufFormNum, long formRevNum)
        {
            // The user number binds first, ahead of form and revision.
            return _context.Execute(_getAllFieldsSecurityByFormAndUserQuery, new object[] { userId, ufFormNum, formRevNum });
        }

        public IEnumerable<AggregateDataObject> GetFieldVisualsAndSecurityBySecuredAndFormNumAndRevisionNum(long secured, long ufFormNum, long formRevNum)
        {
            // Unmapped rows carry UFFIELDVISUALKEY with possibly null USERGROUPNUM and FLAGS from
            // the outer join.
            return _context.Execute(_getVisualAndSecurityQuery, new object[] { secured, ufFormNum, formRevNum });
        }

        public IEnumerable<uffieldvisual> GetFieldVisualsByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // Returns every visual of the revision mapped to uffieldvisual.
            return _context.Execute(_getFieldVisualsByFormQuery, new object[] { ufFormNum, formRevNum })
                           .Select(x => x.GetDataObject<uffieldvisual>());
        }

        public IEnumerable<ufattachxdoctype> GetConfiguredAttachedDocumentsByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // Returns the attachment document type rows of the revision, mapped one per row.
            return _context.Execute(_getConfiguredAttachedDocumentsByFormQuery, new object[] { ufFormNum, formRevNum })
                           .Select(x => x.GetDataObject<ufattachxdoctype>());
        }

        public IEnumerable<ufattachmapping> GetAttachmentKeywordMappingByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // Returns mapping rows mapped to ufattachmapping.
            return _context.Execute(_getAttachmentKeywordMappingByFormQuery, new object[] { ufFormNum, formRevNum })
                           .Select(x => x.GetDataObject<ufattachmapping>());
        }

        public AggregateDataObject GetFormsByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // Returns the first row of the header-and-revision join, or null. The row stays an
            // AggregateDataObject so callers can read both tables.
            return _context.Execute(_getFormByFormIDandFormRevQuery, new object[] { ufFormNum, formRevNum }).FirstOrDefault();
        }

        public ufform GetFormByFormNum(long ufFormNum)
        {
            // Returns the header whatever its status, or null.
            return _context.Execute(_getFormByFormIDQuery, new object[] { ufFormNum })
                           .FirstOrDefault()
                           ?.GetDataObject<ufform>();
        }

        public ufform GetFormByFormNumAndFormStatus(long ufFormNum, long formStatus)
        {
            // Returns null when the form is missing or has a non-null status different from
            // formStatus.
            return _context.Execute(_getActiveFormByFormIDQuery, new object[] { ufFormNum,  formStatus })
                           .FirstOrDefault()
                           ?.GetDataObject<ufform>();
        }

        public ufform GetDataSourceTypeByFormIdsAndFormStatus(InClauseList formIds, long formStatus)
        {
            // Keeps only the first row of a result that can hold one row per listed form.
            // GetAllDataSourceTypeByFormIdsAndFormStatus runs the same query and keeps every row.
            return _context.Execute(_getDataSourceTypesByFormIDsQuery, new object[] { formIds, formStatus })
                           .FirstOrDefault()
                           ?.GetDataObject<ufform>();
        }

        public ufform GetFormTypeByFormIds(InClauseList formIds)
        {
            // Likewise keeps only the first row's form number and type. No status filter applies.
            return _context.Execute(_getFormTypeByFormIDsIgnoreStatusQuery, new object[] { formIds })
                           .FirstOrDefault()
                           ?.GetDataObject<ufform>();
        }

        public ufform GetFormTypeAndDataSourceTypeByFormId(long formNum)
        {
            // Returns a ufform populated from UFFORMNUM, UFFORMTYPE and DSTYPE, or null.
            return _context.Execute(_getFormTypeAndDataSourceTypeByFormIDQuery,new object[] { formNum })
                           .FirstOrDefault()
                           ?.GetDataObject<ufform>();
        }

        public IEnumerable<ufform> GetAllDataSourceTypeByFormIdsAndFormStatus(InClauseList formIds, long formStatus)
        {
            // Uses the same query as GetDataSourceTypeByFormIdsAndFormStatus but maps every row.
            return _context.Execute(_getDataSourceTypesByFormIDsQuery, new object[] { formIds, formStatus })
                           .Select(x => x.GetDataObject<ufform>());
        }

        public ufform GetItemTypeIdForFormTemplateByFormNum(long formNum)
        {
            // Returns null when the form number has no header.
            return _context.Execute(_getItemTypeIDForFormTemplateQuery, new object[] { formNum })
                           .FirstOrDefault()
                           ?.GetDataObject<ufform>();
        }

        public ufform GetItemTypeIdAndDataSourceTypeForFormTemplateByFormNum(long formNum)
        {
            // Reads item type and data source type in one query, or returns null.
            return _context.Execute(_getItemTypeIDAndDataSourceTypeForFormTemplateQuery, new object[] { formNum })
                           .FirstOrDefault()
                           ?.GetDataObject<ufform>();
        }

        public AggregateDataObject GetLatestRevisionOfFormByFormNumAndFormStatus(long ufFormNum, long formStatus)
        {
            // Returns the first row of the current-revision join, or null when the status or the
            // revision join excludes the form.
            return _context.Execute(_getLatestRevisionOfFormQuery, new object[] { ufFormNum, formStatus }).FirstOrDefault();
        }

        public IEnumerable<AggregateDataObject> GetAllFormFieldsByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // Fields with several expressions repeat once per expression in the returned rows.
            return _context.Execute(_getAllFormFieldsQuery, new object[] { ufFormNum, formRevNum });
        }

        public IEnumerable<uffield> GetFormFieldsByFormNumAndRevisionNumAndFieldSource(long ufFormNum, long formRevNum, long fieldSource)
        {
            // Returns fields whose FIELDSOURCE is different from fieldSource, because of the
            // NotEquals in its query.
            return _context.Execute(_getApplicationEnblerFormFieldsQuery, new object[] { ufFormNum, formRevNum, fieldSource })
                           .Select(x => x.GetDataObject<uffield>());
        }

        public uffield GetFormFieldByFormNumAndRevisionNumAndFieldKey(long ufFormNum, long formRevNum, string fieldKey)
        {
            // The string key binds third, after form and revision. Returns null when absent.
            return _context.Execute(_getFormFieldQuery, new object[] { ufFormNum, formRevNum, fieldKey })
                           .FirstOrDefault()
                           ?.GetDataObject<uffield>();
        }

        public IEnumerable<uffield> GetFormFieldsByFormNumAndFieldKey(long ufFormNum, string fieldKey)
        {
            // Returns one uffield per revision that contains the key.
            return _context.Execute(_getFormFieldByKeyQuery, new object[] { ufFormNum, fieldKey })
                           .Select(x => x.GetDataObject<uffield>());
        }

        public IEnumerable<ufaction> GetFormActionsByFormNumAndRevisionNum(long ufFormNum, long formRevNum)
        {
            // Maps each ufaction row of the revision.
            return _context.Execute(_getAllFormActionsQuery, new object[] { ufFormNum, formRevNum })
                           .Select(x => x.GetDataObject<ufaction>());
        }

        public IEnumerable<ufactionlookup> GetFieldsForReverseLookupByFormNumAndRevision(long formNum, long revNum)
        {
            // Uses the instance-level reverse lookup query. formNum and revNum bind to the owning
            // action's form and revision.
            return _context.Execute(_getFieldsForReverseLookupByFormNumAndRevisionQuery, new object[] { formNum, revNum })
                           .Select(x => x.GetDataObject<ufactionlookup>());
        }

        public IEnumerable<AggregateDataObject> GetValuesInAllDatasetsForForm(long formNum, long formRevNum)
        {
            // Rows stay unmapped and can repeat values of a dataset that several fields share.
            return _context.Execute(_getValuesInAllDatasetsForFormQuery, new object[] { formNum, formRevNum });
        }

        public IEnumerable<keyworddataset> GetKeywordsUsingExternalDatasetFilter(long documentTypeID)
        {
            // documentTypeID binds to itemtypexkeyword.ITEMTYPENUM.
            return _context.Execute(_getKeywordsUsingExternalDatasetFilterQuery, new object[] { documentTypeID })
                           .Select(x => x.GetDataObject<keyworddataset>());
        }

        public IEnumerable<itemlc> GetLegacyWorkItems(long documentID, long status)
        {
            // documentID binds to ITEMNUM and status to STATUS.
            return _context.Execute(_getLegacyWorkItemsQuery, new object[] { documentID, status }).Select(x => x.GetDataObject<itemlc>());
        }

        public IEnumerable<workitemlc> GetGenericWorkItemsByUniqueContentNum(long contentId, long contentType)
        {
            // contentType binds to WFCONTENTTYPE.
            return _context.Execute(_getGenericWorkItemsByUniqueContentNumQuery, new object[] { contentId, contentType })
                           .Select(x => x.GetDataObject<workitemlc>());
        }

        public IEnumerable<workitemlc> GetGenericWorkItemsByContentNumAndClass(long contentId, long contentClassNum, long contentType)
        {
            // contentClassNum sits in the middle to match the query's placeholder order.
            return _context.Execute(_getGenericWorkItemsByContentNumAndClassQuery, new object[] { contentId, contentClassNum, contentType })
                           .Select(x => x.GetDataObject<workitemlc>());
        }

        public ufforminstance GetUfFormInstanceById(long itemNum, long instanceType, long itemType, long objectNum)
        {
            // All four values must match for a row to be returned; otherwise the result is null.
            return _context.Execute(_getUfFormInstanceByIdQuery, new object[] { itemNum, instanceType, itemType, objectNum })
                           .FirstOrDefault()
                           ?.GetDataObject<ufforminstance>();
        }

        public bool InsertUfFormInstance(ufforminstance formInstanceItem)
        {
            // Returns the bool reported by the context's Insert.
            return _context.Insert(formInstanceItem);
        }

        public bool InsertUfLog(uflog logEntry)
        {
            return _context.Insert(logEntry);
        }

        public ufforminstance GetFormInstanceByDocumentID(long itemNum)
        {
            // Returns the first instance with that ITEMNUM, or null.
            return _context.Execute(_getFormInstanceByDocumentIDQuery, new object[] { itemNum })
                           .FirstOrDefault()
                           ?.GetDataObject<ufforminstance>();
        }

        public ufforminstance GetFormInstanceByEntityID(long objectNum, long instanceType, long itemType)
        {
            // Argument order object, instance type, item type follows the query.
            return _context.Execute(_getFormInstanceByEntityIDQuery, new object[] { objectNum, instanceType, itemType })
                           .FirstOrDefault()
                           ?.GetDataObject<ufforminstance>();
        }

        public AggregateDataObject GetFormInstanceAndTemplateHeaderByDocumentID(long itemNum)
        {
            // The row combines instance, header and the instance's own revision, or is null.
            return _context.Execute(_getFormInstanceAndTemplateHeaderByDocumentIDQuery, new object[] { itemNum })
                           .FirstOrDefault();
        }

        public AggregateDataObject GetFormInstanceAndTemplateHeaderByEntityID(long objectNum, long dataSourceType, long itemTypeNum)
        {
            // The parameter named dataSourceType binds to UFINSTANCETYPE, and itemTypeNum binds to
            // UFITEMTYPE.
            return _context.Execute(
                       _getFormInstanceAndTemplateHeaderByEntityIDQuery,
                       new object[] { objectNum, dataSourceType, itemTypeNum }
                       ).FirstOrDefault();
        }

        public bool InsertActions(IEnumerable<ufaction> ufactionsList)
        {
            // Inserts the whole action list through one BulkInsert call and returns its bool.
            return _context.BulkInsert(ufactionsList);
        }

        public bool InsertReverseLookupFields(IEnumerable<ufactionlookup> reverseLookupFields)
        {
            return _context.BulkInsert(reverseLookupFields);
        }

        public IEnumerable<ufdataset> GetAvailableCustomDatasets()
        {
            // Runs the parameterless dataset query and maps each row.
            return _context.Execute(_getUserDefinedDatasetsQuery).Select(x => x.GetDataObject<ufdataset>());
        }

        public IEnumerable<ufdatasetvalues> GetValuesFromAvailableUfDatasetID(long dataSetNum)
        {
            // Values are mapped in SEQNUM order.
            return _context.Execute(_getValuesInDatasetByIDQuery, new object[] { dataSetNum })
                           .Select(x => x.GetDataObject<ufdatasetvalues>());
        }

        public bool InsertUfDataSetRow(ufdataset ud)
        {
            return _context.Insert(ud);
        }

        public bool InsertDataSetValues(IEnumerable<ufdatasetvalues> dataSetValuesToInsert)
        {
            // Same BulkInsert path as InsertDatasetValues.
            return _context.BulkInsert(dataSetValuesToInsert);
        }

        public long GenerateLegacyKey(LegacyKeys legacyKeys)
        {
            // Keys come from KeyGenerator with the context's data source name, not from _context's
            // query methods.
            return KeyGenerator.GenerateLegacyKey(_context.DataSourceName, legacyKeys);
        }

        public long UpdateFormStatus(long formStatus, long ufFormNum)
        {
            // Returns the long reported by Execute for the status update.
            return _context.Execute(_updateFormStatusQuery, new object[] { formStatus, ufFormNum });
        }

        public long UpdateFormFlagsByFormNum(long flags, long ufFormNum)
        {
            // Flags bind first and the form number second.
            return _context.Execute(_updateFlagsForFormQuery, new object[] { flags, ufFormNum });
        }

        public ufaction GetUnityFormActionByActionNum(long ufActionNum)
        {
            // Returns null for an unknown action number.
            return _context.Execute(_getUfActionForIdQuery, new object[] { ufActionNum })
                           .FirstOrDefault()
                           ?.GetDataObject<ufaction>();
        }

        public IEnumerable<uffield> GetKeywordFormFieldsByFormNumAndRevisionNumAndFieldSource(long ufFormNum, long formRevNum, long fieldSource)
        {
            // Returns fields whose FIELDSOURCE equals fieldSource.
            return _context.Execute(_getKeywordFormFieldsQuery, new object[] { ufFormNum, formRevNum, fieldSource })
                           .Select(x => x.GetDataObject<uffield>());
        }

        public itemdatapage GetFileTypeByItemNumAndDocRevisionNum(long itemNum, long docRevNum)
        {
            // The itemdatapage is populated from FILETYPENUM, or the result is null when no page
            // matches.
            return _context.Execute(_getFileTypeNumQuery, new object[] { itemNum, docRevNum })
                           .FirstOrDefault()
                           ?.GetDataObject<itemdatapage>();
        }

        public long GetMaxRevisionNumByFormNum(long formNum)
        {
            // Reads the MAX(FORMREVNUM) aggregate from the first returned row through
            // GetSqlMaxColumn and returns its Value.
            return _context.Execute(_getMaxRevisionNumQuery, new object[] { formNum }).FirstOrDefault()
                .GetSqlMaxColumn(ufformrev.Columns.FORMREVNUM).Value;
        }

        public IEnumerable<long> GetFieldApplicationsByFormNum(long formNum)
        {
            // Two Select projections turn rows into fappimporttypes and then into fieldappid, one
            // id per linked row.
            return _context.Execute(_getFieldApplicationsForFormIDQuery, new object[] { formNum })
                           .Select(x => x.GetDataObject<fappimporttypes>())
                           .Select(f => f.fieldappid);
        }

        public long DeleteFieldApplicationsByFormNum(long formNum)
        {
            // Returns the long from Execute for the delete.
            return _context.Execute(_deleteFormFromFieldApplicationsQuery, new object[] { formNum });
        }

        public long GenerateLegacyKey()
        {
            // Overload fixed to LegacyKeys.UFFORMKEY.
            return KeyGenerator.GenerateLegacyKey(_context.DataSourceName, LegacyKeys.UFFORMKEY);
        }

        public bool InsertUFForm(ufform ufForm)
        {
            // Inserts the header row.
            return _context.Insert(ufForm);
        }

        public bool InsertUFFormRev(ufformrev ufFormRev)
        {
            // Inserts one revision row.
            return _context.Insert(ufFormRev);
        }

        public long UpdateUFForm(ufform ufForm)
        {
            // Updates the whole header object through the context.
            return _context.Update(ufForm);
        }

        public bool InsertUFFieldVisuals(IEnumerable<uffieldvisual> ufFieldVisuals)
        {
            // Inserts all visuals through one BulkInsert call.
            return _context.BulkInsert(ufFieldVisuals);
        }

        public bool InsertUFSecurity(IEnumerable<ufsecurity> ufSecurity)
        {
            // Inserts all security rows through one BulkInsert call.
            return _context.BulkInsert(ufSecurity);
        }

        public bool InsertUFField(uffield ufField)
        {
            return _context.Insert(ufField);
        }

        public bool InsertUFFieldExp(uffieldexp ufFieldExp)
        {
            return _context.Insert(ufFieldExp);
        }

        public bool InsertUFFieldList(IEnumerable<uffield> ufFields)
        {
            // Bulk counterpart of InsertUFField.
            return _context.BulkInsert(ufFields);
        }

        public DatabaseTransaction ObtainDatabaseTransaction()
        {
            // Begins a transaction on the shared context and hands it back. This class keeps no
            // reference to it, so the caller owns finishing it.
            return _context.BeginTransaction();
        }

        public long DeleteExistingDatasetValues(long datasetNum)
        {
            // Removes the dataset's values; the dataset name row stays.
            return _context.Execute(_deleteUnityFormDatasetValuesQuery, new object[] { datasetNum });
        }

        public bool InsertDatasetValues(IEnumerable<ufdatasetvalues> datasetvalues)
        {
            // Inserts the values through BulkInsert and returns its bool.
            return _context.BulkInsert(datasetvalues);
        }

        public long UpdateExistingDatasetName(string datasetName, long datasetNum)
        {
            // The name binds first, then the dataset number.
            return _context.Execute(_updateDatasetName, new object[] { datasetName, datasetNum });
        }

        public IEnumerable<ufformxusergroup> GetFormGroups(long formNum)
        {
            // Returns links only for groups that exist in usergroup.
            return _context.Execute(_getUserGroupForForm, new object[] { formNum })
                           .Select(x => x.GetDataObject<ufformxusergroup>());
        }

        public long DeleteForm(long formNum)
        {
            // Removes only the ufform row for that number.
            return _context.Execute(_deleteUnityFormQuery, new object[] { formNum });
        }

        public bool InsertUnityFormUserGroup(IEnumerable<ufformxusergroup> formxusergroups)
        {
            // Inserts group links through BulkInsert.
            return _context.BulkInsert(formxusergroups);
        }

        public IEnumerable<ufform> GetSavedUnpublishedTemplates(long formSataus, InClauseList dataSourceTypes)
        {
            // Arguments are the status and the source list; the MAXREVNUM constant adds none.
            return _context.Execute(_getAvailableUnPublishedFormsWithDataSourceTypeQuery, new object[] { formSataus, dataSourceTypes })
                           .Select(x => x.GetDataObject<ufform>());
        }

        public IEnumerable<ufform> GetSavedUnpublishedTemplates(InClauseList statuses, InClauseList dataSourceTypes, InClauseList formTypes)
        {
            // Three InClauseList arguments bind to status, data source type and form type.
            return _context.Execute(
        _getAvailableUnPublishedFormsWithDataSourceTypeAndFormTypeQuery,
        new object[] { statuses, dataSourceTypes, formTypes }
        ).Select(x => x.GetDataObject<ufform>());
        }

        public ufformrev GetFormRevision(long ufFormNum, long maxSavedRevNum)
        {
            // maxSavedRevNum is matched exactly, so the result is that revision or null.
            return _context.Execute(_getAllFormRevisionQuery, new object[] { ufFormNum, maxSavedRevNum })
                           .FirstOrDefault()?.GetDataObject<ufformrev>();
        }

        public long? GetMaxRevisionNum(long formNum)
        {
            // Convert.ToInt64 yields a non-nullable long that is lifted into the long? return, so
            // a successful call returns a value rather than null.
            return Convert.ToInt64(_context.Execute(_selectMaxFormRevisionNum, new object[] { formNum })
                                .FirstOrDefault().GetSqlMax(ufformrev.Columns.FORMREVNUM));
        }

        public IEnumerable<AggregateDataObject> GetTranslationTableByFormAndLanguage(long formId, long languageId)
        {
            // Rows cover every revision of the form, in UFSTRINGNUM order.
            return _context.Execute(_getTranslationTableByFormAndLanguageQuery, new object[] { formId, languageId });
        }

        public IEnumerable<AggregateDataObject> GetTranslationTableByFormRevisionAndLanguage(long formId, long revisionNum, long languageId)
        {
            // Limits the table to one revision; the language binds last.
            return _context.Execute(
                _getTranslationTableByFormRevisionAndLanguageQuery,
                new object[] { formId, revisionNum, languageId }
                  );
        }

        public IEnumerable<AggregateDataObject> GetTranslationTableByFormRevisionSetAndLanguage(long formId, long maxRevNum, long languageId)
        {
            // maxRevNum is an inclusive upper bound on FORMREVNUM.
            return _context.Execute(
                _getTranslationTableByFormRevisionSetAndLanguageQuery,
                new object[] { formId, maxRevNum, languageId }
                        );
        }

        public IEnumerable<uflocale> GetRevisionsForFormAndLanguage(long formId, long languageId)
        {
            // The returned uflocale objects carry the FORMREVNUM values of revisions translated
            // into that language.
            return _context.Execute(_getRevisionsForFormAndLanguageQuery, new object[] { formId, languageId })
                           .Select(x => x.GetDataObject<uflocale>());
        }

        public long DeleteUFStringById(long ufStringNum)
        {
            // Returns the long from Execute for the delete.
            return _context.Execute(_deleteStringByIdQuery, new object[] { ufStringNum });
        }

        public bool InsertUFLocale(uflocale ufLocale)
        {
            return _context.Insert(ufLocale);
        }

        public bool InsertUFStringRef(ufstringref ufStringRef)
        {
            return _context.Insert(ufStringRef);
        }

        public bool InsertUFString(ufstring ufString)
        {
            return _context.Insert(ufString);
        }

        public long UpdateStringRefsWithUfFieldKey(ufstringref ufStringRef, long originalStringId)
        {
            // The argument order mirrors the query: the new string number for the Set clause, then
            // form, revision, originalStringId as the currently referenced string, string type and
            // field key.
            return _context.Execute(
                    _updateStringRefsWithUfFieldKeyQuery,
                    new object[]
                    {
                    ufStringRef.ufstringnum, ufStringRef.ufformnum, ufStringRef.formrevnum,
                    originalStringId, ufStringRef.ufstringtype, ufStringRef.uffieldkey
                    }
                    );
        }

        public long UpdateStringRefsWithUfAttachdNum(ufstringref ufStringRef, long originalStringId)
        {
            // Same order as the field-key update, with ufattachdtnum last.
            return _context.Execute(
                    _updateStringRefsWithUfAttachdNumQuery,
                    new object[]
                    {
                    ufStringRef.ufstringnum, ufStringRef.ufformnum, ufStringRef.formrevnum,
                    originalStringId, ufStringRef.ufstringtype, ufStringRef.ufattachdtnum
                    }
                    );
        }

        public long UpdateStringRefsWithUfUserActOptNum(ufstringref ufStringRef, long originalStringId)
        {
            // Same order, with ufuseractoptnum last.
            return _context.Execute(
                    _updateStringRefsWithUfUserActOptNumQuery,
                    new object[]
                    {
                    ufStringRef.ufstringnum, ufStringRef.ufformnum, ufStringRef.formrevnum,
                    originalStringId, ufStringRef.ufstringtype, ufStringRef.ufuseractoptnum
                    }
                    );
        }

        public bool InsertSettings(ufsettings ufSettings)
        {
            return _context.Insert(ufSettings);
        }

        public long UpdateSettings(string settingsValue, long settingID)
        {
            // The value binds first, then the setting id.
            return _context.Execute(_updateSettingsQuery, new object[] { settingsValue, settingID });
        }

        public IEnumerable<ufsettings> GetSpecificGlobalSettings(InClauseList settings)
        {
            // settings must be an InClauseList of setting ids.
            return _context.Execute(_selectSpecificGlobalSettingsQuery, new object[] { settings })
                           .Select(x => x.GetDataObject<ufsettings>());
        }

        public long UpdateTranslationSettings(long setFlags, long primaryLocale, string primaryLocaleName, long templateId)
        {
            // Argument order flags, locale id, locale name, form number matches the three Set
            // clauses and the WHERE clause.
            return _context.Execute(
                       _updateTranslationSettingsForFormQuery,
                       new object[] { setFlags, primaryLocale, primaryLocaleName, templateId }
                       );
        }

        public IEnumerable<AggregateDataObject> GetCreatedAndModifiedInformation(long formNum, InClauseList revisionNum)
        {
            // revisionNum is a list, so several revisions are read in one query.
            return _context.Execute(_getCreatedAndModifiedInformationQuery, new object[] { formNum, revisionNum });
        }

        public long GetFormInstanceCount(long formNum)
        {
            // Counts the instances created from this form.
            return _context.ExecuteCount(_getFormInstanceCountQuery, new object[] { formNum });
        }

        public long GetFormIntegrationsCount(long formNum)
        {
            // Counts the integration definitions tied to this form.
            return _context.ExecuteCount(_getFormIntegrationsCountQuery, new object[] { formNum });
        }

        public IEnumerable<usergroup> GetRestrictedUserGroupsName(long formNum)
        {
            // Maps the group name rows to usergroup.
            return _context.Execute(_getRestrictedUserGroupsNameQuery, new object[] { formNum })
                           .Select(x => x.GetDataObject<usergroup>());
        }

        public DateTimeOffset GetDataSourceTime()
        {
            // Returns what GetDatabaseDateTimeOffset reports for the shared context.
            return _context.GetDatabaseDateTimeOffset();
        }

        public IEnumerable<uflocale> GetTranslatedLanguagesForFormList(long formNum, long revNum, IEnumerable<long> localeIDs)
        {
            // Wraps localeIDs in an InClauseList and places it first, because the LCID In
            // placeholder precedes the form and revision placeholders.
            return _context.Execute(_getTranslationsForForm, new object[] { new InClauseList(localeIDs), formNum, revNum })
                           .Select(x => x.GetDataObject<uflocale>());
        }

        public IEnumerable<AggregateDataObject> GetTranslatedStringsForFormLocaleList(long formNum, long revNum, IEnumerable<long> localeIDs)
        {
            // Uses the same leading language list and then form and revision.
            return _context.Execute(_getTranslatedStringsForLocale, new object[] { new InClauseList(localeIDs), formNum, revNum });
        }

        public IEnumerable<AggregateDataObject> GetTranslatedAttachmentStringsForFormLocaleList(
  long formNum,
  long formRevNum,
  IEnumerable<long> localeIDs,
  long attachmentType
  )
        {
            // The language list is first and attachmentType fourth, where it binds to
            // UFSTRINGTYPE.
            return _context.Execute(
                _getTranslatedAttachmentStringsForLocale,
                new object[] { new InClauseList(localeIDs), formNum, formRevNum, attachmentType }
            );
        }

        public IEnumerable<uflocale> GetTranslatedLocalesForRevisionList(long formNum, long revNum)
        {
            // Returns every locale recorded for the revision.
            return _context.Execute(_getTranslationsForFormAndRevision, new object[] { formNum, revNum })
                           .Select(x => x.GetDataObject<uflocale>());
        }

        public IEnumerable<AggregateDataObject> GetTranslationTableByFormIDAndRevisionList(long formNum, long revNum)
        {
            // Returns rows grouped by EXPORTLCID.
            return _context.Execute(_getTranslationTableByFormIDAndRevisionQuery, new object[] { formNum, revNum });
        }

        public bool InsertUFFormXAttach(ufformxattach ufFormXAttach)
        {
            // Inserts one attachment link.
            return _context.Insert(ufFormXAttach);
        }

        public long SetAttachmentToInactive(long itemNum, long ufAttachDocTypeNum, long ufAttachmentItemNum)
        {
            // Assigns the removed constant to FLAGS for the identified link.
            return _context.Execute(_setAttachmentToInactive, new object[] { itemNum, ufAttachDocTypeNum, ufAttachmentItemNum });
        }

        public long UpdateAttachmentToInactive(long itemNum, long ufAttachDocTypeNum, long ufAttachmentItemNum)
        {
            // Applies SetFlag with the removed constant instead of assigning FLAGS.
            return _context.Execute(_updateAttachmentToInactive, new object[] { itemNum, ufAttachDocTypeNum, ufAttachmentItemNum });
        }

        public IEnumerable<ufformxattach> GetRowsWithNullFlagsufformxattach(IEnumerable<long> IDs)
        {
            // Wraps the IDs in an InClauseList bound to UFATTACHMENTITEMNUM.
            return _context.Execute(_getRowsWithNullFlagsufformxattach, new object[] { new InClauseList(IDs) })
                           .Select(x => x.GetDataObject<ufformxattach>());
        }

        public long UpdateAttachmentSequence(long itemNum, long attachmentTypeId, long attachmentItemNum, long attachmentSequenceNumber)
        {
            // Moves attachmentSequenceNumber to the front to match the Set placeholder, followed
            // by the three key values.
            return _context.Execute(
                _updateAttachmentSequence,
                new object[] { attachmentSequenceNumber, itemNum, attachmentTypeId, attachmentItemNum }
                );
        }

        public bool InsertUFAttachXDocType(ufattachxdoctype ufAttachXDocType)
        {
            return _context.Insert(ufAttachXDocType);
        }

        public bool InsertUFAttachMappings(IEnumerable<ufattachmapping> ufAttachMappings)
        {
            // Inserts the mappings through BulkInsert.
            return _context.BulkInsert(ufAttachMappings);
        }

        public IEnumerable<ufusercondition> GetUfConditionsByFormNumAndRevNum(long formNum, long revNum)
        {
            // Conditions arrive ordered by action sequence and then condition sequence.
            return _context.Execute(_getConditionsQuery, new object[] { formNum, revNum })
                           .Select(x => x.GetDataObject<ufusercondition>());
        }

        public bool InsertUfUserCondition(ufusercondition ufUserCondition)
        {
            return _context.Insert(ufUserCondition);
        }

        public bool InsertConditionOptions(ufuserconditionoption ufUserConditionOption)
        {
            return _context.Insert(ufUserConditionOption);
        }

        public IEnumerable<ufuserconditionoption> GetConditionOptionsByFormNumAndRevNum(long formNum, long revNum)
        {
            // Options arrive ordered by action and condition sequence.
            return _context.Execute(_getConditionOptionsQuery, new object[] { formNum, revNum })
                           .Select(x => x.GetDataObject<ufuserconditionoption>());
        }

        public IEnumerable<unityscriptedoper> GetUnityFormUnityScripts()
        {
            // Runs the constant-filtered script query without arguments.
            return _context.Execute(_getUnityFormUnity).Select(x => x.GetDataObject<unityscriptedoper>());
        }

        public IEnumerable<ufsettings> GetUfSettings()
        {
            // Maps every setting row.
            return _context.Execute(_getAllGlobalSettingsQuery)
                           .Select(x => x.GetDataObject<ufsettings>());
        }

        public ufformrev GetUfFormRevByFormNumRevNum(long formNum, long revNum)
        {
            // Returns null when the revision is absent.
            return _context.Execute(_getSpecificRevisionQuery, new object[] { formNum, revNum })
                           .FirstOrDefault()
                           ?.GetDataObject<ufformrev>();
        }

        public long UpdateUfFormRevCommentByByFormNumRevNum(string comment, long formNum, long formRevNum)
        {
            // The comment binds first, then form and revision.
            return _context.Execute(_updateSpecificRevisionCommentQuery, new object[] { comment, formNum, formRevNum });
        }

        public IEnumerable<AggregateDataObject> GetActiveAttachmentsByInstance(long itemnum, long document)
        {
            // The parameter named document binds to UFINSTANCETYPE after the item number.
            return _context.Execute(_getActiveAttachmentsByInstance, new object[] { itemnum, document });
        }

        public IEnumerable<ufcustomaction> GetCustomActions(long formnum, long revnum)
        {
            // Returns actions in SEQNUM order.
            return _context.Execute(_getCustomActionsQuery, new object[] { formnum, revnum })
                           .Select(x => x.GetDataObject<ufcustomaction>());
        }

        public bool InsertUfcustomAction(ufcustomaction ufCustomeAction)
        {
            return _context.Insert(ufCustomeAction);
        }

        public IEnumerable<ufuseraction> GetActions(long formnum, long revnum)
        {
            // Returns user actions ordered by parent action and then their own sequence.
            return _context.Execute(_getActionsQuery, new object[] { formnum, revnum })
                           .Select(x => x.GetDataObject<ufuseraction>());
        }

        public bool InsertActionUfUserAction(ufuseraction ufUserAction)
        {
            return _context.Insert(ufUserAction);
        }

        public IEnumerable<ufuseractionoption> GetActionOptions(long formnum, long revnum)
        {
            // Returns options ordered by custom action and then user action sequence.
            return _context.Execute(_getActionOptionsQuery, new object[] { formnum, revnum })
                           .Select(x => x.GetDataObject<ufuseractionoption>());
        }

        public bool InsertUfUserActionOption(ufuseractionoption ufUserActionOpstion)
        {
            return _context.Insert(ufUserActionOpstion);
        }

        #endregion IUnityFormContext Implementation
    }
}
