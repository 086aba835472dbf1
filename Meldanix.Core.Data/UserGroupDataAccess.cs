/*
 * Copies a template user group's rows in a fixed set of cross tables to a new group, and looks up
 * groups by name, their per-document-type override flags and their document tracking privilege.
 * CopyCrossTableRowForNewGroup builds its table list once into a static field. For each table it
 * queries the template's rows with a dynamic query, points each row at the new group and resets
 * its primary keys through reflection, then inserts the row. The lookup methods run static
 * prebuilt queries whose placeholders are filled by position from the arguments passed in. Each
 * query and insert gets its own data operation from NewDataOperation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Holds no per-instance state beyond the data source name given to the base class; the cached
    /// table list and the prebuilt queries are static and shared by all instances.
    /// </summary>
    internal class UserGroupDataAccess : DataAccessBase
    {
        /// <summary>
        /// The data source name is also used later for key generation, through the base class's
        /// DataSourceName, and for the table-existence check.
        /// </summary>
        public UserGroupDataAccess(string dataSourceName)
            :base(dataSourceName)
        { }

        /// <summary>
        /// Set on the first call to CopyCrossTableRowForNewGroup and reused by later calls on any
        /// instance. Its entries serve only as table descriptors and query sources; they are never
        /// inserted themselves.
        /// </summary>
        private static IEnumerable<DataObject> _userGroupCrossTables;
        /// <summary>
        /// Each entry is a new, empty instance whose type identifies one cross table. The order of
        /// this list is the order in which tables are copied.
        /// </summary>
        private static IEnumerable<DataObject> getUserGroupCrossTableDefinitions()
        {
            //Add tables to this list if they have more than just usergroupnum as the key
            return new List<DataObject>
            {
                new usergcustomquery(),
                new userglc(),
                new userglcstate(),
                new usergroupconfig(),
                new usergxtasklist(),
                new useritemtypegrp(),
                new aeusergroupfile(),
                new amsecurity(),
                new approvprocxusergroup(),
                new atusergprogram(),
                new blaqprocxusergrp(),
                new bscssusergroup(),
                new cbpostsecurity(),
                new cvswfuserlayoutsettings(),
                new doctransferprivs(),
                new eplanprivs(),
                new fcmsecurity(),
                new fieldappxusergroup(),
                new foldnotetmplxuser(),
                new folioxusergroup(),
                new layoutxusergroup(),
                new lcstateusergprivs(),
                new licenseaffinity(),
                new m2wsitenodexusergroup(),
                new medrecprivs(),
                new portalprivs(),
                new portletxusergroup(),
                new pruserprivilege(),
                new rgusergroup(),
                new rgusergrouplog(),
                new roiprivs(),
                new scanusergexclude(),
                new tabxusergroup(),
                new ufformxusergroup(),
                new ufsecurity(),
                new unityprojectsec(),                
                new usergapplication(),
                new usergchtprinttmpl(),
                new usergdccategory(),
                new usergdctemplate(),
                new usergdoctemplate(),
                new usergfacility(),
                new usergfoldertype(),
                new usergftcat(),
                new userghscatalog(),
                new usergnotetype(),
                new usergparentfolder(),
                new usergprintqueue(),
                new usergreportgroup(),
                new usergroupcertfilter(),
                new usergroupcertificates(),
                new usergroupkeyset(),
                new usergrouppackage(),
                new usergrxprtformat(),
                new usergscanqueue(),
                new usergsysnotification(),
                new usergsystemactions(),
                new usergxbusinessprocess(),
                new usergxchartgrp(),
                new usergxdistproc(),
                new usergxdoctrackmessage(),
                new usergxgeolayer(),
                new usergxmedloc(),
                new usergxmpfilter(),
                new usergxproductsold(),
                new usergxrafacility(),
                new usergxraprivilege(),
                new usergxusercmd(),
                new vbscripthooks(),
                new zoneformxusergroup(),
                new rmusergobject(),
                new rmusersecurityattribute(),
                new dashboardprivs(),
                new dashboardcategoryxuser(),
                new dashboardxuser(),
                new rptdataproviderxuser(),
                new usergxfoldertemplate(),
                new usergxdoctrackpriv(),
                new usergschedulertask(),
                new usergschedulerschedule(),
                new usergexecwindtemplate(),
                new usergwfapitask(),
                new rcmworklistgrpcnstrants(),
                new rcmworklistxusergroup(),
                new followupactxusergroup(),
                new rcmqueuexusergroup(),
                new rcmusergroup(),
                new rcmfacilityxusergroup(),
                new tpsscriptxusergroup(),
                new tpsprivs(),
                new prfpacketxug(),
                new docpackettmplxusergroup(),
                new eismbmsgtypexusergroup(),
                new cvspolicyxusergroup(),
                new tilegroupxusergroup(),
                new medpophostcontentxuserg(),
                new usergstatusstep(),
                new eismsgitemtypexusergrp(),    
                new casexusergroup(),
                new casetabxusergroup(),
                new aausergxcustomer(),
                new aausergxtenant(),
                new aausergxcomponent(),
                new aausergxcomponentinst()
            };
        }

        /// <summary>
        /// Here we will iterate over all the cross tables containing the key
        /// UserGroupNum and will insert a new, matching row for the new group
        /// - Use the <paramref name="templateUserGroup"/> to copy the record from
        /// - Change the UserGroupNum to our new <paramref name="newUserGroup"/>
        /// - Reset all primary keys to null
        /// </summary>
        internal void CopyCrossTableRowForNewGroup(UserGroup templateUserGroup, UserGroup newUserGroup)
        {
            // Built only when still null, so the list is created once and then reused.
            if (_userGroupCrossTables == null)
            {
                _userGroupCrossTables = getUserGroupCrossTableDefinitions();
            }

            // Used only for the existence check on the two optional tables below.
            DatabaseContext databaseContext = new DatabaseContext(DataSourceName);

            foreach (DataObject dataObject in _userGroupCrossTables)
            {
                // Resolves the schema from the descriptor's type. TableName selects the special
                // cases below, and the primary column definitions drive the key reset.
                TableDefinition tableDefinition = TableDefinitionManager.GetTableDefinition(dataObject);

                // RIM packages cross tables are not standard to ImageNow
                // cause the ImageNow upgrade to complain when copying usergroups.
                // So we are going to exclude server packages from being copied
                if (string.Equals(tableDefinition.TableName, nameof(rmusergobject), StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(tableDefinition.TableName, nameof(rmusersecurityattribute), StringComparison.OrdinalIgnoreCase))
                {
                    // When either of these two tables is absent from the database it is skipped.
                    // All other tables are queried without such a check.
                    if (!Meldanix.Data.DatabaseTableFactory.TableFactory.DoesTableExist(databaseContext, tableDefinition))
                    {
                        continue;
                    }
                }

                // Build query
                DynamicQuery query = new DynamicQuery();
                // The select fragment is added to the query only after any extra type conditions,
                // which affects the parameter order.
                Select select = Select.From(dataObject).End;
                Where where = null;
                object[] parameters = null;

                // Here is where we are going to add some conditions that don't fit inside the makeshift ORM for operator building
                bool setUserNum = false;
                // Four tables hold the group in a user column qualified by a type column. USERNUM
                // must equal the template ID and ISGROUP or USERTYPE must equal 1, so the
                // parameters bind as 1 for the type column, then the ID. setUserNum makes the copy
                // write the new ID into usernum.
                if (string.Equals(tableDefinition.TableName, nameof(foldnotetmplxuser), StringComparison.OrdinalIgnoreCase))
                {
                    setUserNum = true;
                    where = Where.Column(foldnotetmplxuser.Columns.USERNUM).Equals.Value.End;
                    Where typeWhere = Where.Column(foldnotetmplxuser.Columns.ISGROUP).Equals.Value.End;
                    query.Add(typeWhere);
                    parameters = new object[] { 1, templateUserGroup.ID };
                }
                else if (string.Equals(tableDefinition.TableName, nameof(dashboardcategoryxuser), StringComparison.OrdinalIgnoreCase))
                {
                    setUserNum = true;
                    where = Where.Column(dashboardcategoryxuser.Columns.USERNUM).Equals.Value.End;
                    Where typeWhere = Where.Column(dashboardcategoryxuser.Columns.USERTYPE).Equals.Value.End;
                    query.Add(typeWhere);
                    parameters = new object[] { 1, templateUserGroup.ID };
                }
                else if (string.Equals(tableDefinition.TableName, nameof(dashboardxuser), StringComparison.OrdinalIgnoreCase))
                {
                    setUserNum = true;
                    where = Where.Column(dashboardxuser.Columns.USERNUM).Equals.Value.End;
                    Where typeWhere = Where.Column(dashboardxuser.Columns.USERTYPE).Equals.Value.End;
                    query.Add(typeWhere);
                    parameters = new object[] { 1, templateUserGroup.ID };
                }
                else if (string.Equals(tableDefinition.TableName, nameof(rptdataproviderxuser), StringComparison.OrdinalIgnoreCase))
                {
                    setUserNum = true;
                    where = Where.Column(rptdataproviderxuser.Columns.USERNUM).Equals.Value.End;
                    Where typeWhere = Where.Column(rptdataproviderxuser.Columns.USERTYPE).Equals.Value.End;
                    query.Add(typeWhere);
                    parameters = new object[] { 1, templateUserGroup.ID };
                }
                else if (string.Equals(tableDefinition.TableName, nameof(cbpostsecurity), StringComparison.OrdinalIgnoreCase))
                {
                    where = Where.Column(cbpostsecurity.Columns.USERNUM).Equals.Value.End;
                    Where typeWhere = Where.Column(cbpostsecurity.Columns.USERORGROUP).Equals.Value.End;
                    query.Add(typeWhere);
                    Where secondTypeWhere = Where.Column(cbpostsecurity.Columns.USERGROUPNUM).Equals.Value.End;
                    query.Add(secondTypeWhere);
                    // Values bind as 2 for USERORGROUP, the template ID for USERGROUPNUM, then 0
                    // for USERNUM. setUserNum stays false here, so the copy writes the new ID into
                    // usergroupnum while usernum stays 0.
                    parameters = new object[] { 2, templateUserGroup.ID, 0 };
                }
                else
                {
                    where = Where.Column(DatabaseColumn.Create("usergroupnum", tableDefinition)).Equals.Value.End;
                    // Default case: rows whose usergroupnum equals the template ID. The column is
                    // looked up by name, so each listed table not handled above must have it.
                    parameters = new object[] { templateUserGroup.ID };
                }

                // Select and the row condition are added after any type conditions, so the row
                // condition's placeholder binds last, matching the parameter arrays built above.
                query.Add(select);
                query.Add(where);

                // Runs with the parameters in array order. For dashboardxuser with a template ID
                // of 42, the filter becomes USERTYPE = 1 and USERNUM = 42. No rows means nothing
                // is inserted for that table.
                var dataObjectList = query.Compile().ExecuteList(NewDataOperation(), parameters);

                // Now we iterate to just reset the keys to null and then insert into the db
                foreach (Meldanix.Data.StaticQuery.AggregateDataObject crossTableRow in dataObjectList)
                {
                    // Extracts the typed row for this table from the aggregate result.
                    DataObject crossTable = crossTableRow.GetDataObject(dataObject);
                    Type t = crossTable.GetType();
                    if (setUserNum)
                    {
                        // The row type must expose a public instance property named usernum;
                        // otherwise GetProperty returns null and SetValue throws.
                        PropertyInfo pi = t.GetProperty("usernum", BindingFlags.Instance | BindingFlags.Public);
                        pi.SetValue(crossTable, newUserGroup.ID);
                    }
                    else
                    {
                        // Same reflection rule for usergroupnum, which every table outside the
                        // four user-column cases must have.
                        PropertyInfo pi = t.GetProperty("usergroupnum", BindingFlags.Instance | BindingFlags.Public);
                        pi.SetValue(crossTable, newUserGroup.ID);
                    }

                    // Every primary column is visited. Numeric-key columns (MaxNumKey > 0) are set
                    // to 0. When the row type uses non-standard key generation, other primary
                    // columns get a newly generated rmkey value for this table. Columns matching
                    // neither condition keep the template's value.
                    foreach (ColumnDefinition col in tableDefinition.GetPrimaryColumnDefs())
                    {
                        if (col.MaxNumKey > 0)
                        {
                            PropertyInfo pi = t.GetProperty(col.ColumnName, BindingFlags.Instance | BindingFlags.Public);
                            pi.SetValue(crossTable, 0);
                        }
                        else if (crossTable.UseNonStandardKeyGeneration && col.IsPrimary)
                        {
                            PropertyInfo pi = t.GetProperty(col.ColumnName, BindingFlags.Instance | BindingFlags.Public);
                            pi.SetValue(crossTable, KeyGenerator.GenerateKey<rmkey>(DataSourceName, tableDefinition.TableName));
                        }

                    }
                    // No transaction is started in this method, so rows inserted before a failing
                    // insert are not rolled back here.
                    NewDataOperation().Insert(crossTable);
                }
            }
        }

        /// <summary>
        /// The name binds to the USERGROUPNAME placeholder. userGroup is null when no row matches,
        /// and the method returns true only when a group was found.
        /// </summary>
        public bool DoesUserGroupExist(string name, out UserGroup userGroup)
        {
            userGroup = _getUserGroupByNameQuery.ExecuteAs<UserGroup>(NewDataOperation(), name);
            return userGroup != null;
        }

        /// <summary>
        /// Arguments bind in the order of _getOverrides: the document type ID for ITEMTYPENUM, then
        /// the group ID for USERGROUPNUM.
        /// </summary>
        public long GetOverridenDocumentTypePrivileges(UserGroup userGroup, DocumentType docType)
        {
            //if the result here is zero then return default privileges, which is what's already handled
            //on doctypedataaccess's fetch.
            usergroupconfig config = _getOverrides.Execute<usergroupconfig>(NewDataOperation(), docType.ID, userGroup.ID);

            if (config != null)
            {
                // The stored flags are returned unchanged, so a matching row whose flags are 0
                // looks the same as no row.
                return config.flags;
            }

            return 0;
        }

        public Meldanix.Common.Core.DocumentTrackingPrivilege GetUserGroupDocumentTrackingPrivilege(UserGroup userGroup)
        {
            // Throws before any query runs when userGroup is null.
            Meldanix.Common.Guard.VerifyArgumentNotNull(userGroup, "userGroup");
            usergxdoctrackpriv userPrivs = _getUserGroupTackingPrivilege.Execute<usergxdoctrackpriv>(NewDataOperation(), userGroup.ID);
            if (userPrivs != null)
            {
                // The stored userprivilege0 value is cast directly to the enum, with no range
                // check.
                return (Meldanix.Common.Core.DocumentTrackingPrivilege)userPrivs.userprivilege0;
            }
            else
            {
                // A group with no tracking row gets None.
                return Meldanix.Common.Core.DocumentTrackingPrivilege.None;
            }
        }

        /// <summary>
        /// Selects every filetype row, with no filter and no parameters.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getFileTypes = Meldanix.Data.StaticQuery.Select
            .From<filetype>().EndQuery;
        /// <summary>
        /// Takes one parameter, the group name, and is compared with Equals.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getUserGroupByNameQuery = Meldanix.Data.StaticQuery.Select.From<usergroup>().Where
            .Column(usergroup.Columns.USERGROUPNAME).Equals.Value.EndQuery;

        /// <summary>
        /// Takes one parameter, the group ID, matched against USERGROUPNUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getUserGroupTackingPrivilege = Meldanix.Data.StaticQuery.Select.From<usergxdoctrackpriv>().Where
            .Column(usergxdoctrackpriv.Columns.USERGROUPNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Takes two parameters in order, the item type number and then the group number, and both
        /// must match.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getOverrides = Meldanix.Data.StaticQuery.Select.From<usergroupconfig>().Where
            .Column(usergroupconfig.Columns.ITEMTYPENUM).Equals.Value.And
            .Column(usergroupconfig.Columns.USERGROUPNUM).Equals.Value.EndQuery;
    }
}
