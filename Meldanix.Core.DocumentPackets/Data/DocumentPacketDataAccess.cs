/*
 * Reads and writes the document packet tables for templates, generated packets and the packet job
 * queue, using static queries that are built once and run with positional arguments. Template
 * lookups run an unfiltered query for service accounts and for sessions whose template security is
 * overridden, and a user-group query for everyone else. A job is one docpacketqueue row plus its
 * docpacketqueueitems and docpacketqueuekeywords rows, all keyed by docpacketjobnum. InsertNewJob
 * writes those rows, GetNextWaitingJob and GetItemsForJob read them back, UpdateJobStatus records
 * the outcome, and DeleteDocPacketJobAndRelatedItems removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.DocumentPackets.Scheduler;
using Meldanix.Core.DocumentPackets.Data;
using FenteLor;
using System.Data.SqlClient;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets.Data
{
    /// <summary>
    /// Each Value placeholder in the queries below is filled in order by the arguments passed to
    /// Execute, ExecuteList or ExecuteAs, and each In.Values placeholder takes an InClauseList.
    /// </summary>
    internal class DocumentPacketDataAccess : DataAccessBase
    {
        /// <summary>
        /// Null when the string constructor is used. Every method that builds a DatabaseContext
        /// from it, or reads its User or Security, needs the Session constructor.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// Used by methods that wrap rows in template objects, so it is set by both constructors.
        /// </summary>
        private readonly string _dataSourceName;

        /// <summary>
        /// Keeps the session for security checks, user lookups and session binding, and also copies
        /// its data source name.
        /// </summary>
        internal DocumentPacketDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        /// <summary>
        /// Leaves _session unset, so only the methods that rely on _dataSourceName and
        /// NewDataOperation can run, and OnSessionAttach throws.
        /// </summary>
        internal DocumentPacketDataAccess(string dataSource)
            : base(dataSource)
        {
            _dataSourceName = dataSource;
        }

        #region Packet Templates

        /// <summary>
        /// The join yields one row per matching group link, so a template linked to two of the
        /// user's groups comes back twice. GetDocumentPacketTemplate keeps only the first row, so
        /// the duplicates do no harm.
        /// </summary>
        private static readonly IQuery _getDocPacketTemplateWithPermissions = (
            Select
                .From<docpackettemplate>()
                .InnerJoin<docpackettmplxusergroup>().On.Column(docpackettemplate.Columns.DOCPACKETTMPLNUM)
                    .Equals.Column(docpackettmplxusergroup.Columns.DOCPACKETTMPLNUM)
                .Where.Column(docpackettemplate.Columns.DOCPACKETTMPLNUM).Equals.Value
                .And.Column(docpackettemplate.Columns.DISABLED).Equals.ConstantValue(0)
                .And.Column(docpackettmplxusergroup.Columns.USERGROUPNUM).In.Values
            ).EndQuery;

        /// <summary>
        /// ConstantValue(0) on DISABLED, here and in the template queries below, keeps disabled
        /// templates out of every template lookup.
        /// </summary>
        private static readonly IQuery _getDocPacketTemplate = (
            Select
                .From<docpackettemplate>()
                .Where.Column(docpackettemplate.Columns.DOCPACKETTMPLNUM).Equals.Value
                .And.Column(docpackettemplate.Columns.DISABLED).Equals.ConstantValue(0)
            ).EndQuery;

        private static readonly IQuery _getAllDocPacketTemplates = (
            Select
                .From<docpackettemplate>()
                .Where.Column(docpackettemplate.Columns.DISABLED).Equals.ConstantValue(0)
                .OrderAscendingBy.Column(docpackettemplate.Columns.DOCPACKETTMPLNAME)
            ).EndQuery;

        /// <summary>
        /// Distinct collapses the repeated template rows that the group join produces when several
        /// of the user's groups share one template.
        /// </summary>
        private static readonly IQuery _getAllDocPacketTemplatesForUserGroup = (
            Select
                .Distinct
                .From<docpackettemplate>()
                .InnerJoin<docpackettmplxusergroup>().On.Column(docpackettemplate.Columns.DOCPACKETTMPLNUM)
                    .Equals.Column(docpackettmplxusergroup.Columns.DOCPACKETTMPLNUM)
                .Where.Column(docpackettmplxusergroup.Columns.USERGROUPNUM).In.Values
                .And.Column(docpackettemplate.Columns.DISABLED).Equals.ConstantValue(0)
                .OrderAscendingBy.Column(docpackettemplate.Columns.DOCPACKETTMPLNAME)
            ).EndQuery;

        private static readonly IQuery _getDocPacketTemplatesForDocTypeID = (
            Select
                .Distinct
                .From<docpackettemplate>()
                .InnerJoin<docpackettmplxdoctype>().On.Column(docpackettemplate.Columns.DOCPACKETTMPLNUM)
                    .Equals.Column(docpackettmplxdoctype.Columns.DOCPACKETTMPLNUM)
                .Where.Column(docpackettmplxdoctype.Columns.ITEMTYPENUM).Equals.Value
                .And.Column(docpackettemplate.Columns.DISABLED).Equals.ConstantValue(0)
                .OrderAscendingBy.Column(docpackettemplate.Columns.DOCPACKETTMPLNAME)
            ).EndQuery;

        /// <summary>
        /// Both joins must match, so a template is returned only if it is linked to the document
        /// type and also to at least one of the user's groups.
        /// </summary>
        private static readonly IQuery _getDocPacketTemplatesForDocTypeIDAndUserGroup = (
            Select
                .Distinct
                .From<docpackettemplate>()
                .InnerJoin<docpackettmplxdoctype>().On.Column(docpackettemplate.Columns.DOCPACKETTMPLNUM)
                    .Equals.Column(docpackettmplxdoctype.Columns.DOCPACKETTMPLNUM)
                .InnerJoin<docpackettmplxusergroup>().On.Column(docpackettemplate.Columns.DOCPACKETTMPLNUM)
                    .Equals.Column(docpackettmplxusergroup.Columns.DOCPACKETTMPLNUM)
                .Where.Column(docpackettmplxdoctype.Columns.ITEMTYPENUM).Equals.Value
                .And.Column(docpackettmplxusergroup.Columns.USERGROUPNUM).In.Values
                .And.Column(docpackettemplate.Columns.DISABLED).Equals.ConstantValue(0)
                .OrderAscendingBy.Column(docpackettemplate.Columns.DOCPACKETTMPLNAME)
            ).EndQuery;

        private static readonly IQuery _getKeyTypesForDocPacketTemplate = (
            Select
                .From<docpackettemplatekw>()
                .Where.Column(docpackettemplatekw.Columns.DOCPACKETTMPLNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// SEQNUM ordering gives item sets in their configured sequence.
        /// </summary>
        private static readonly IQuery _getItemSetsForDocPacketTemplate = (
            Select
                .From<docpacketitemset>()
                .Where.Column(docpacketitemset.Columns.DOCPACKETTMPLNUM).Equals.Value
                .OrderAscendingBy.Column(docpacketitemset.Columns.SEQNUM)
            ).EndQuery;

        private static readonly IQuery _getDocPacketsForDocPacketTemplate = (
            Select
                .From<docpacket>()
                .Where.Column(docpacket.Columns.DOCPACKETTMPLNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Returns null when the template is missing, disabled, or not linked to any of the current
        /// user's groups. Reads both the user and the security settings from _session, not from a
        /// parameter.
        /// </summary>
        internal DocPacketTemplate GetDocumentPacketTemplate(long templateId)
        {
            var dc = new DatabaseContext(_session.DataSourceName);
            IEnumerable<AggregateDataObject> query = Enumerable.Empty<AggregateDataObject>();

            // If user has administrator privileges or its the servicesAccount then get the template irrespective
            // of user group else get based on user group
            if (_session.Security.IsDocumentPackagingTemplateSecurityOverridden()
                || _session.User.IsServiceAccount)
            {
                query = dc.Execute(_getDocPacketTemplate, templateId);
            }
            else
            {
                // The group IDs are passed as one InClauseList that fills the In.Values
                // placeholder after the templateId.
                var userGroups = _session.User.GetUserGroups()
                    .Select(ug => ug.ID);
                query = dc.Execute(_getDocPacketTemplateWithPermissions,
                    templateId, new InClauseList(userGroups));
            }

            // The null-conditional covers an empty result, so no match gives null rather than an
            // exception.
            var docPacketTemplate = query.FirstOrDefault()?.GetDataObject<docpackettemplate>();
            if (docPacketTemplate != null)
            {
                return new DocPacketTemplate(_session.DataSourceName,
                    docPacketTemplate);
            }

            return null;
        }

        /// <summary>
        /// Skips group filtering if the given user is a service account or the session's security
        /// overrides template security. The override check reads _session, not the user argument.
        /// </summary>
        internal DocPacketTemplateList GetAllDocPacketTemplates(User user)
        {
            Guard.VerifyArgumentNotNull(user);

            if (user.IsServiceAccount || _session.Security.IsDocumentPackagingTemplateSecurityOverridden())
            {
                var tmpls = _getAllDocPacketTemplates
                    .ExecuteList<docpackettemplate>(NewDataOperation())
                    .Select(tmpl =>
                    {
                        return new DocPacketTemplate(_dataSourceName, tmpl);
                    });

                return new DocPacketTemplateList(tmpls);
            }

            var userGroups = user.GetUserGroups()
                .Select(grp => grp.ID);
            // A user with no groups makes this method throw rather than run an IN clause with no
            // values.
            if (!userGroups.Any())
            {
                throw new ApplicationException("Current user does not belong to any user groups");
            }

            // The arguments go in an explicit object array, and the InClauseList fills the single
            // In.Values placeholder.
            var objs = _getAllDocPacketTemplatesForUserGroup.ExecuteList(NewDataOperation(),
                new object[] { new InClauseList(userGroups) });
            return new DocPacketTemplateList(objs.Select(obj =>
                {
                    return new DocPacketTemplate(_dataSourceName,
                        obj.GetDataObject<docpackettemplate>());
                }));
        }

        /// <summary>
        /// Follows the same three paths as GetAllDocPacketTemplates: unfiltered by group, an
        /// exception when the user has no groups, or filtered by both document type and group. The
        /// results are ordered by template name.
        /// </summary>
        internal DocPacketTemplateList GetDocPacketTemplatesForDocTypeID(long doctypeid, User user)
        {
            Guard.VerifyArgumentNotNull(user);

            if (user.IsServiceAccount || _session.Security.IsDocumentPackagingTemplateSecurityOverridden())
            {
                var objs = _getDocPacketTemplatesForDocTypeID.ExecuteList(NewDataOperation(), doctypeid);
                return new DocPacketTemplateList(objs.Select(o =>
                {
                    return new DocPacketTemplate(_dataSourceName, o.GetDataObject<docpackettemplate>());
                }));
            }

            var userGroups = user.GetUserGroups()
                .Select(grp => grp.ID);
            if (!userGroups.Any())
            {
                throw new ApplicationException("Current user does not belong to any user groups");
            }

            // The arguments match the placeholders in order: doctypeid fills the ITEMTYPENUM
            // Value, and the group list fills USERGROUPNUM In.Values.
            var aggobjs = _getDocPacketTemplatesForDocTypeIDAndUserGroup.ExecuteList(NewDataOperation(),
                doctypeid, new InClauseList(userGroups));
            var templates = aggobjs.Select(obj =>
                {
                    return new DocPacketTemplate(_dataSourceName, obj.GetDataObject<docpackettemplate>());
                });

            return new DocPacketTemplateList(templates);
        }

        /// <summary>
        /// ExecuteListAs builds the typed list straight from the docpackettemplatekw rows for the
        /// template.
        /// </summary>
        internal DocPacketTemplateKeyTypeList GetKeyTypesForDocPacketTemplate(long templateid)
        {
            return _getKeyTypesForDocPacketTemplate
                .ExecuteListAs<DocPacketTemplateKeyTypeList>(NewDataOperation(), templateid);
        }

        internal DocPacketTemplateItemSetList GetItemSetsForDocPacketTemplate(long templateid)
        {
            return _getItemSetsForDocPacketTemplate
                .ExecuteListAs<DocPacketTemplateItemSetList>(NewDataOperation(), templateid);
        }

        #endregion

        #region Packets

        /// <summary>
        /// Filters on docpacketitem's PACKETITEMNUM column with the packet ID, and orders by SEQNUM
        /// so items come back in packet order.
        /// </summary>
        private static readonly IQuery _getPacketItemsForDocPacket = (
            Select
                .From<docpacketitem>()
                .Where.Column(docpacketitem.Columns.PACKETITEMNUM).Equals.Value
                .OrderAscendingBy.Column(docpacketitem.Columns.SEQNUM)
            ).EndQuery;

        internal DocPacketItemList GetPacketItemsForDocPacket(long packetid)
        {
            return _getPacketItemsForDocPacket
                .ExecuteListAs<DocPacketItemList>(NewDataOperation(), packetid);
        }

        /// <summary>
        /// Deletes by PACKETITEMNUM, the same column GetGeneratedPacket uses to find a packet.
        /// </summary>
        private static readonly IModifierQuery<docpacket> _deleteDocPacket = (
            Meldanix.Data.Delete<docpacket>
                .Where.Column(docpacket.Columns.PACKETITEMNUM).Equals.Value
            ).EndQuery;

        private static readonly IModifierQuery<docpacketitem> _deleteDocPacketItemsForDocPacket = (
            Meldanix.Data.Delete<docpacketitem>
                .Where.Column(docpacketitem.Columns.PACKETITEMNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Returns whatever the delete query's Execute returns for the given packet ID.
        /// </summary>
        internal long DeletePacketItemsForDocPacket(long packetid)
        {
            return _deleteDocPacketItemsForDocPacket.Execute(NewDataOperation(), packetid);
        }

        /// <summary>
        /// Deletes only the docpacket row. Its docpacketitem rows are removed by
        /// DeletePacketItemsForDocPacket.
        /// </summary>
        internal long DeleteDocPacket(long packetid)
        {
            return _deleteDocPacket.Execute(NewDataOperation(), packetid);
        }

        #endregion

        #region Custom Queries
        /// <summary>
        /// Selects every link column plus the custom query's CQNAME, so each row carries both data
        /// objects that GetCustomQueriesForTemplate splits apart.
        /// </summary>
        private static readonly IQuery _getCustomQueriesForTemplate = (
            Select
                .Columns(docpackettmplxcustqry.Columns.All, customquery.Columns.CQNAME)
                .From<docpackettmplxcustqry>()
                .InnerJoin<customquery>().On.Column(docpackettmplxcustqry.Columns.CQNUM)
                    .Equals.Column(customquery.Columns.CQNUM)
                .Where.Column(docpackettmplxcustqry.Columns.DOCPACKETTMPLNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Tuple of docpackettmplxcustqry object and the name of the associated custom query
        /// </summary>
        /// <param name="templateid"></param>
        /// <returns></returns>
        internal List<Tuple<DocPacketTemplateCustomQuery, string>> GetCustomQueriesForTemplate(long templateid)
        {
            // Each joined row is read twice: once as the link object wrapped in
            // DocPacketTemplateCustomQuery, and once as the customquery object for its cqname.
            var objs = _getCustomQueriesForTemplate.ExecuteList(NewDataOperation(), templateid)
                .Select(o =>
                {
                    var cust = new DocPacketTemplateCustomQuery(_dataSourceName,
                        o.GetDataObject<docpackettmplxcustqry>());
                    var name = o.GetDataObject<customquery>().cqname;

                    return new Tuple<DocPacketTemplateCustomQuery, string>(cust, name);
                });

            // ToList runs the query and builds every tuple before the method returns.
            return objs.ToList();
        }

        #endregion

        #region Generated Packets

        private static readonly IQuery _getGeneratedPacket = (
            Select
                .From<docpacket>()
                .Where.Column(docpacket.Columns.PACKETITEMNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Looks the packet up by PACKETITEMNUM. This is the value UpdateJobStatus writes into a
        /// job's PACKETITEMNUM column as its result.
        /// </summary>
        internal DocPacket GetGeneratedPacket(long packetDocId)
        {
            return _getGeneratedPacket
                .ExecuteAs<DocPacket>(NewDataOperation(), packetDocId);
        }

        #endregion

        #region Jobs

        /// <summary>
        /// Selects every queue row whose STATUS is 0, which GetNextWaitingJob treats as waiting. No
        /// ordering is given.
        /// </summary>
        private static readonly IQuery _getNextWaitingJob = (
            Select
                .From<docpacketqueue>()
                .Where.Column(docpacketqueue.Columns.STATUS).Equals.ConstantValue(0)
            ).EndQuery;

        /// <summary>
        /// Placeholders fill in order: STATUS, then PACKETITEMNUM, then the DOCPACKETJOBNUM filter.
        /// UpdateJobStatus passes its arguments to match.
        /// </summary>
        private static readonly IModifierQuery _updateJobStatusAndResult = (
            Meldanix.Data.Update<docpacketqueue>.Set
                .Column(docpacketqueue.Columns.STATUS).Equals.Value
                .Column(docpacketqueue.Columns.PACKETITEMNUM).Equals.Value
                .Where.Column(docpacketqueue.Columns.DOCPACKETJOBNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Gets the next job waiting to be executed.
        /// </summary>
        /// <returns>Null if no job waiting.</returns>
        internal DocumentPacketJob GetNextWaitingJob()
        {
            var dc = new DatabaseContext(_session.DataSourceName);
            // ToList runs the query once, so the emptiness check and the indexing below read the
            // same rows. When several jobs wait, the first row the database returns is used.
            var job = dc.Execute(_getNextWaitingJob).ToList();

            if (!job.Any())
            {
                return null;
            }

            var jobObj = job[0].GetDataObject<docpacketqueue>();
            return new DocumentPacketJob(jobObj);
        }

        /// <summary>
        /// The result argument is stored in the job's PACKETITEMNUM column. InsertNewJob sets that
        /// column to 0 when it creates the job.
        /// </summary>
        internal void UpdateJobStatus(long jobnum, long status, long result)
        {
            var dc = new DatabaseContext(_session.DataSourceName);
            dc.Execute(_updateJobStatusAndResult, status, result, jobnum);
        }
        #endregion

        #region Job Items
        /// <summary>
        /// Ordering by PACKETSEQNUM and then DOCUMENTSEQNUM returns items in the order InsertNewJob
        /// numbered them.
        /// </summary>
        private static readonly IQuery _getItemsForJob = (
            Select
                .From<docpacketqueueitems>()
                .Where.Column(docpacketqueueitems.Columns.DOCPACKETJOBNUM).Equals.Value
                .OrderAscendingBy.Column(docpacketqueueitems.Columns.PACKETSEQNUM)
                .OrderAscendingBy.Column(docpacketqueueitems.Columns.DOCUMENTSEQNUM)
            ).EndQuery;

        /// <summary>
        /// Used only by DeleteDocPacketJobAndRelatedItems.
        /// </summary>
        private static readonly IModifierQuery<docpacketqueueitems> _deletePacketItemsForJob = (
            Meldanix.Data.Delete<docpacketqueueitems>
                .Where.Column(docpacketqueueitems.Columns.DOCPACKETJOBNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Gets a list of DocumentPacketJobItem.
        /// </summary>
        /// <param name="jobnum"></param>
        /// <returns></returns>
        internal IEnumerable<DocumentPacketJobItem> GetItemsForJob(long jobnum)
        {
            // The returned sequence is built from LINQ Select over the Execute result. Enumerating
            // it more than once runs the projection again.
            var dc = new DatabaseContext(_session.DataSourceName);
            var itemDataObjects = dc.Execute(_getItemsForJob, jobnum)
                .Select(ado => ado.GetDataObject<docpacketqueueitems>());
            return itemDataObjects.Select(ob => new DocumentPacketJobItem(ob));
        }
        #endregion

        #region Job Keywords
        private static readonly IQuery _getKeywordsForJob = (
            Select
                .From<docpacketqueuekeywords>()
                .Where.Column(docpacketqueuekeywords.Columns.DOCPACKETJOBNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Used only by DeleteDocPacketJobAndRelatedItems, together with the item delete.
        /// </summary>
        private static readonly IModifierQuery<docpacketqueuekeywords> _deleteKeywordsForJob = (
            Meldanix.Data.Delete<docpacketqueuekeywords>
                .Where.Column(docpacketqueuekeywords.Columns.DOCPACKETJOBNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Gets a list of DocumentPacketJobKeyword.
        /// </summary>
        /// <param name="jobnum"></param>
        /// <returns></returns>
        internal IEnumerable<DocumentPacketJobKeyword> GetKeywordsForJob(long jobnum)
        {
            var dc = new DatabaseContext(_session.DataSourceName);
            var items = dc.Execute(_getKeywordsForJob, jobnum)
                .Select(ado => ado.GetDataObject<docpacketqueuekeywords>());
            return items.Select(ob => new DocumentPacketJobKeyword(ob));
        }
        #endregion

        #region Inserting

        /// <summary>
        /// Inserts the queue row first, because every item and keyword row copies docpacketjobnum
        /// from that row after its insert. The same value is returned as the new job number.
        /// </summary>
        internal long InsertNewJob(DocumentPacketJob newJob,
            IEnumerable<DocumentPacketJobItem> jobItems,
            IEnumerable<DocumentPacketJobKeyword> jobKeywords)
        {
            var dc = new DatabaseContext(_session.DataSourceName);

            //start with the docpacketqueue object
            var dbDocPacket = new docpacketqueue
            {
                usernum = newJob.UserNum,
                docpackettmplnum = newJob.TemplateNum,
                primaryitemnum = newJob.PrimaryItemNum,
                archiveitemtypenum = newJob.ArchiveItemTypeNum,
                documentdate = newJob.DocumentDate,
                status = (long)newJob.Status,
                packetitemnum = 0,
                flags = newJob.Flags
            };

            dc.Insert(dbDocPacket, false);

            //now insert items
            if (jobItems != null)
            {
                // Items are numbered in enumeration order. Three items get packetseqnum 0, 1 and
                // 2, and every documentseqnum is 0, so GetItemsForJob returns them in the order
                // given here.
                int i = 0;
                foreach (var item in jobItems)
                {
                    var dbItem = new docpacketqueueitems
                    {
                        docpacketjobnum = dbDocPacket.docpacketjobnum,
                        itemnum = item.ItemNum,
                        filetypenum = item.FileTypeNum,
                        documentseqnum = 0,
                        packetseqnum = i++,
                        flags = item.Flags,
                        pagerange = item.PageRange
                    };
                    dc.Insert(dbItem, false);
                }
            }

            //now insert keywords
            if (jobKeywords != null)
            {
                // Keywords are inserted in enumeration order with no sequence number, and
                // duplicates are written as separate rows.
                foreach (var kw in jobKeywords)
                {
                    var dbkw = new docpacketqueuekeywords
                    {
                        docpacketjobnum = dbDocPacket.docpacketjobnum,
                        keytypenum = kw.KeyTypeNum,
                        value = kw.Value
                    };
                    dc.Insert(dbkw, false);
                }
            }
            return dbDocPacket.docpacketjobnum;
        }
        #endregion

        #region History

        /// <summary>
        /// Copies each history field one-for-one into a new docpackethistory row. Nothing is read
        /// back or returned.
        /// </summary>
        internal void InsertNewHistoryEntry(DocumentPacketHistory newHistory)
        {
            var dc = new DatabaseContext(_session.DataSourceName);
            var dbHistory = new docpackethistory
            {
                docpacketjobnum = newHistory.DocPacketJobNum,
                packetitemnum = newHistory.PacketItemNum,
                packetitemname = newHistory.PacketItemName,
                usernum = newHistory.UserNum,
                datecompleted = newHistory.DateCompleted,
                status = newHistory.Status,
                flags = newHistory.Flags,
                statustext = newHistory.StatusText
            };
            dc.Insert(dbHistory, false);
        }

        #endregion

        #region Deleting
        private static readonly IModifierQuery<docpacketqueue> _deleteDocPacketJob = (
            Meldanix.Data.Delete<docpacketqueue>
                .Where.Column(docpacketqueue.Columns.DOCPACKETJOBNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Runs three deletes in order on one DatabaseContext: the queue row, then its items, then
        /// its keywords, all matched by the same job number.
        /// </summary>
        internal void DeleteDocPacketJobAndRelatedItems(long jobNum)
        {
            var dc = new DatabaseContext(_session.DataSourceName);
            dc.Execute(_deleteDocPacketJob, jobNum);
            dc.Execute(_deletePacketItemsForJob, jobNum);
            dc.Execute(_deleteKeywordsForJob, jobNum);
        }
        #endregion Deleting

        #region JobLists

        /// <summary>
        /// Sorts by DOCPACKETJOBNUM descending, so the highest job numbers come first.
        /// </summary>
        private static readonly IQuery _getPacketJobsForUser = (
            Select
                .From<docpacketqueue>()
                .Where.Column(docpacketqueue.Columns.USERNUM).Equals.Value
                .OrderDescendingBy.Column(docpacketqueue.Columns.DOCPACKETJOBNUM)
            ).EndQuery;

        /// <summary>
        /// Same ordering as the per-user query, but with no user filter.
        /// </summary>
        private static readonly IQuery _getAllPacketJobs = (
            Select
                .From<docpacketqueue>()
                .OrderDescendingBy.Column(docpacketqueue.Columns.DOCPACKETJOBNUM)
            ).EndQuery;

        /// <summary>
        /// Get DocumentPacketJob objects for jobs owned by the current user.
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<DocumentPacketJob> GetDocumentPacketJobsForCurrentUser()
        {
            //gets the document packet jobs for the current user
            return _getPacketJobsForUser.ExecuteList(NewDataOperation(), _session.User.ID)
                .Select(ado => new DocumentPacketJob(ado.GetDataObject<docpacketqueue>()));
        }

        /// <summary>
        /// Get DocumentPacketJob objects for all jobs.
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<DocumentPacketJob> GetAllDocumentPacketJobs()
        {
            //gets all the jobs
            return _getAllPacketJobs.ExecuteList(NewDataOperation())
                .Select(ado => new DocumentPacketJob(ado.GetDataObject<docpacketqueue>()));
        }

        #endregion

        #region JobStatus

        /// <summary>
        /// Matches a single job by its number. Used by GetDocumentPacketJob.
        /// </summary>
        private static readonly IQuery _getJob = (
            Select
                .From<docpacketqueue>()
                .Where.Column(docpacketqueue.Columns.DOCPACKETJOBNUM).Equals.Value
            ).EndQuery;

        /// <summary>
        /// Gets DocumentPacketJob for job number. Returns null if job does not exist.
        /// </summary>
        /// <param name="jobnum"></param>
        /// <returns>Null if job not found.</returns>
        internal DocumentPacketJob GetDocumentPacketJob(long jobnum)
        {
            // Unlike GetNextWaitingJob, the result is not materialized, so Any and First each
            // enumerate the Execute result.
            var dc = new DatabaseContext(_session.DataSourceName);
            var job = dc.Execute(_getJob, jobnum);
            if (!job.Any())
            {
                return null;
            }
            return new DocumentPacketJob(job.First().GetDataObject<docpacketqueue>());
        }

        #endregion
        #region Session Binding

        /// <summary>
        /// Gives the attached state object this instance's session, and throws when the instance
        /// was built with the string constructor.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session == null)
            {
                throw new InvalidOperationException("Failed to attach session to data object, session is null");
            }
            obj.SessionObject = _session;
        }

        #endregion
    }
}
