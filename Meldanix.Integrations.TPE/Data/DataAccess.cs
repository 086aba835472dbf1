/*
 * Reads and writes the TPE integration's database rows: the alias table maps a stored page
 * location (disk group, logical and physical platter, offset, file path, item page) to an alias
 * path, alongside the external event rows, their URL links and the event log. The transfer check
 * and alias lookup first ask the third-party ECM for each page's physical platter, then match all
 * six location columns. Event inserts generate a legacy key and write the event and its URL links
 * in one transaction scope. Document type URL mappings are loaded once per process and kept in a
 * static field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Core.ERS.DefaultImpl;
using Meldanix.Core.ERS.Messaging;
using Meldanix.Core.PlatterManagement;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Integrations.TPE;
using FenteLor;
using System.Security.Principal;
using Meldanix.Core.ExternalListener;
using static Meldanix.Core.Document;
using Meldanix.Core.ERS;
using ExternalEventFlags = Meldanix.Core.ERS.ERSServerMode;
using Meldanix.Data.Exceptions;
using System.Security.Cryptography;
using Meldanix.Logging.Legacy;
using Meldanix.Core;
using Meldanix.Core.ERS.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.TPE.Data
{
    class DataAccess : DefaultERSData
    {
        /// <summary>
        /// Item page number used by the transfer check and the alias lookup, so those matches only
        /// find rows stored with item page 0.
        /// </summary>
        private const int ConstantPage = 0;

        public DataAccess(string dsname)
            : base(dsname)
        {

        }

        /// <summary>
        /// Writes one event log row from the message's action, subaction, GUID, URL and document
        /// ID, with the given HTTP code and text; register and user numbers are stored as 0 and the
        /// date is local time.
        /// </summary>
        public void LogMessage(Meldanix.Integrations.TPE.Message message, Int64 code, string logMessage)
        {

            externaleventlog entry = new externaleventlog()
            {
                actionnum = (long)message.ActionNum,
                subactionnum = (long)message.SubactionNum,
                logdate = DateTime.Now,
                httpcode = code,
                guid = message.Guid,
                logmessage = logMessage,
                registernum = 0,
                usernum = 0,
                extrainfo1 = message.Url,
                extrainfo2 = message.Document.ID
            };
            Insert(entry);

        }

        /// <summary>
        /// Returns true as soon as any page of any revision and rendition has an alias row,
        /// otherwise false. Pages are gathered under a view-privilege override, given physical
        /// platters by the third-party ECM and checked in batches of 50, one count query per batch;
        /// for example 120 pages give batches of 50, 50 and 20, and a hit in the first skips the
        /// rest.
        /// </summary>
        public bool DocumentHasBeenInitiallyTransfered(Document document)
        {
            List<DocumentPage> pages = new List<DocumentPage>();
            using (document.Session.Security.OverrideDocumentTypePrivilegeChecks(
                DocumentPrivilege.VIEW_PRIVILEGE))
            {
                foreach (Meldanix.Core.Revision revision in document.Revisions)
                {
                    foreach (Rendition rendition in revision.Renditions)
                    {
                        foreach (DocumentPage page in rendition.Pages)
                        {
                            pages.Add(page);
                        }
                    }
                }
            }

            var tpEcm = Meldanix.Core.PlatterManagement.Factory.GetThirdPartyEcm(document.Session);
            foreach (List<Tuple<DocumentPage, long>> group in ERSUtil.Split<Tuple<DocumentPage, long>>(
                tpEcm.GetPhysicalPlatterIDForPageList(pages), 50))
            {
                WhereClause whereClause = new WhereClause();

                foreach (Tuple<DocumentPage, long> page in group)
                {
                    WhereClause where = new WhereClause();
                    where.Add(dgtpecmpathalias.Columns.DISKGROUPNUM, page.Item1.DiskgroupID);
                    where.Add(dgtpecmpathalias.Columns.LOGICALPLATTERNUM, page.Item1.LogicalPlatterID);
                    where.Add(dgtpecmpathalias.Columns.PHYSICALPLATTERNUM, page.Item2);
                    where.Add(dgtpecmpathalias.Columns.OFFSET, page.Item1.Offset);
                    where.Add(dgtpecmpathalias.Columns.ITEMPAGENUM, ConstantPage);
                    where.Add(dgtpecmpathalias.Columns.FILEPATH, page.Item1.RelativePath);
                    // Each page's AND group is joined with OR, so the count covers rows matching
                    // any page in the batch.
                    whereClause.Add(where, Connector.OR);
                }
                long numPagesInDB = NewDataOperation().SelectCount<dgtpecmpathalias>(whereClause);
                if (numPagesInDB > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the distinct alias paths of the given pages in first-seen order; pages without
        /// an alias row are skipped and an empty input gives an empty list. Each page costs one
        /// platter lookup and one query.
        /// </summary>
        public List<string> GetAliasesForPages(Session session, System.Collections.Generic.IEnumerable<DocumentPage> pages)
        {
            IThirdPartyEcm tpec = Meldanix.Core.PlatterManagement.Factory.GetThirdPartyEcm(session);
            List<string> aliasList = new List<string>();
            foreach (DocumentPage page in pages)
            {
                long physicalPlatterId = tpec.GetPhysicalPlatterIDForPage(page);
                dgtpecmpathalias dbObj = _dgTpEcmPathAliasQuery.Execute<dgtpecmpathalias>(NewDataOperation(),
                    page.DiskgroupID, page.LogicalPlatterID, physicalPlatterId, page.Offset, ConstantPage, page.RelativePath);
                if (dbObj != null)
                {
                    if (!aliasList.Contains(dbObj.aliaspath))
                    {
                        aliasList.Add(dbObj.aliaspath);
                    }
                }
            }
            return aliasList;
        }

        /// <summary>
        /// Values bind in column order: disk group, logical platter, physical platter, offset, item
        /// page, file path.
        /// </summary>
        private static IQuery _dgTpEcmPathAliasQuery = Select.From<dgtpecmpathalias>()
                .Where.Column(dgtpecmpathalias.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(dgtpecmpathalias.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(dgtpecmpathalias.Columns.PHYSICALPLATTERNUM).Equals.Value
                .And.Column(dgtpecmpathalias.Columns.OFFSET).Equals.Value
                .And.Column(dgtpecmpathalias.Columns.ITEMPAGENUM).Equals.Value
                .And.Column(dgtpecmpathalias.Columns.FILEPATH).Equals.Value
                .EndQuery;

        /// <summary>
        /// Generates a new event number, inserts the event, then links it to one URL with process
        /// flag 0; both inserts are committed together, and nothing is committed if either throws
        /// before Commit.
        /// </summary>
        public void InsertEvent(externalevents extEvent, long urlID)
        {
            using (var transScope = ObtainTransactionScope())
            {
                long generatedObjectNumber;
                extEvent.externaleventnum = generatedObjectNumber = KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.EXTERNALEVENTS_GENNUM);
                Insert(extEvent);

                urlxexternalevent externalevent = new urlxexternalevent()
                {
                    externaleventnum = generatedObjectNumber,
                    exteventurlnum = urlID,
                    processflag = 0
                };
                Insert(externalevent);
                transScope.Commit();
            }
        }

        /// <summary>
        /// Like InsertEvent but links the one event to every URL in the list; an empty list stores
        /// the event with no links.
        /// </summary>
        public void InsertEvents(externalevents extEvent, List<ERSDocumentType.Url> urls)
        {
            using (var transScope = ObtainTransactionScope())
            {
                long generatedObjectNumber;
                extEvent.externaleventnum = generatedObjectNumber = KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.EXTERNALEVENTS_GENNUM);
                Insert(extEvent);

                foreach (var url in urls)
                {
                    urlxexternalevent externalevent = new urlxexternalevent()
                    {
                        externaleventnum = generatedObjectNumber,
                        exteventurlnum = url.ID,
                        processflag = 0
                    };
                    Insert(externalevent);
                }

                transScope.Commit();
            }
        }

        /// <summary>
        /// Process-wide cache of hybrid-mode document type URL mappings, filled on first use and
        /// not refreshed by this class.
        /// </summary>
        private static List<ERSDocumentType> _configuredDocTypes = null;
        private static object _sync = new object();
        public List<ERSDocumentType> GetDocTypeURLMappings()
        {
            if (_configuredDocTypes == null)
            {
                lock (_sync)
                {
                    // Checked again inside the lock so threads that waited behind the first loader
                    // do not load again.
                    if (_configuredDocTypes == null)
                    {
                        _configuredDocTypes = ExternalEventUtility.GetDocTypeURLMappingsForMode(NewDataOperation(),
                        ERSServerMode.Hybrid).ToList();
                    }
                }
            }
            return _configuredDocTypes;
        }

        /// <summary>
        /// Deletes every alias row whose alias path equals the given value.
        /// </summary>
        public void DeleteUid(string uid)
        {
            WhereClause where = new WhereClause();
            where.Add(dgtpecmpathalias.Columns.ALIASPATH, uid);
            NewDataOperation().Delete<dgtpecmpathalias>(where);
        }

        /// <summary>
        /// Stores each alias row from the token; when an insert throws a database exception, the
        /// row at that location gets the new alias path instead.
        /// </summary>
        public void LogPageUid(AliasToken token)
        {
            foreach (dgtpecmpathalias dbObject in token.DbObjects)
            {
                try
                {
                    Insert(dbObject);
                }
                catch (DatabaseException)
                {
                    _updateRow.Execute(NewDataOperation(), dbObject.aliaspath, dbObject.diskgroupnum, dbObject.logicalplatternum,
                            dbObject.physicalplatternum, dbObject.filepath, dbObject.offset, dbObject.itempagenum);
                }
            }
        }

        /// <summary>
        /// Binds the new alias path first, then the WHERE values as disk group, logical platter,
        /// physical platter, file path, offset, item page; file path comes before offset here,
        /// unlike the select query.
        /// </summary>
        private static IModifierQuery<dgtpecmpathalias> _updateRow = Meldanix.Data.Update<dgtpecmpathalias>.Set
                    .Column(dgtpecmpathalias.Columns.ALIASPATH).Equals.Value.Where
                        .Column(dgtpecmpathalias.Columns.DISKGROUPNUM).Equals.Value.And
                        .Column(dgtpecmpathalias.Columns.LOGICALPLATTERNUM).Equals.Value.And
                        .Column(dgtpecmpathalias.Columns.PHYSICALPLATTERNUM).Equals.Value.And
                        .Column(dgtpecmpathalias.Columns.FILEPATH).Equals.Value.And
                        .Column(dgtpecmpathalias.Columns.OFFSET).Equals.Value.And
                        .Column(dgtpecmpathalias.Columns.ITEMPAGENUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Both message type properties report external events.
        /// </summary>
        public override ERSEventType MessageType
        {
            get { return ERSEventType.ExternalEvent; }
        }

        protected override ERSEventType MessageTypeTC
        {
            get { return ERSEventType.ExternalEvent; }
        }

        /// <summary>
        /// Lists configured URLs whose flags equal the TPE server mode value exactly, as server
        /// info with the URL number as ID and the URL as target.
        /// </summary>
        public override IEnumerable<ERSServerInfo> GetConfigInfo()
        {
            return EnumerableUtils.Convert(NewDataOperation().SelectList<DataObjectList<exteventurlconfig>>()
                .Where(cnfg => (long)ExternalEventFlags.TPEServer == cnfg.flags),
                euc => new ERSServerInfo() { ID = euc.exteventurlnum, Target = euc.exteventurl });
        }
    }
}
