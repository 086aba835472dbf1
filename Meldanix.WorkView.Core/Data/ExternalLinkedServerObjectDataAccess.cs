/*
 * Reads an external object for a WorkView class by querying the class's table on the session's
 * data source, through a dynamic query. The numeric GetObject picks its match column in this
 * order: the composite key id column when the class has a composite key with the generation-map
 * flag, otherwise the unique index attribute's column, otherwise the object id column. The fields
 * of one result record go into a column-name dictionary, which is turned into an object and
 * auto-extended when that is allowed. Composite-key lookups go to the base class, and all three
 * capability checks return false.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Core.DataAccess.Utils;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.XmlDataMapping;
using System;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Data
{
    /// <summary>
    /// ExternalObjectDataAccess which obtains an objects data by linked server or SP.
    /// </summary>
    /// <remarks>Queries the external object using either a (linked) database server or stored procedures.</remarks>
    internal class ExternalLinkedServerObjectDataAccess
        : ObjectInstanceDataAccessBase, IObjectInstanceDataAccess
    {

        internal ExternalLinkedServerObjectDataAccess(
            IClass wvClass,
            IClassProvider classProvider,
            IAttributeProvider attributeProvider,
            IObjectFacade objectFacade,
            IServiceAccessPrivate serviceAccess,
            IObjectProvider objectProvider,
            ILegacyWorkView legacyWorkView)
            : base(wvClass, classProvider, attributeProvider, objectFacade, serviceAccess, objectProvider, legacyWorkView)
        { }

        public bool CanCreateObjectType() => false;

        public bool CanUpdateObjectType() => false;

        public bool CanDeleteObjectType() => false;

        public IObject GetObject(Meldanix.ISession session, long id, GetObjectFlags getMode)
        {
            // Stays null unless the query returns a record.
            IObject result = null;
            // Computed before the query but used only after a record has been converted.
            var allowAutoExtend = CheckAllowAutoExtend(session, getMode);

            LogGetExternalObjectEntry(session, "Linked/Local", WVClass, id);
            // A blank data source name throws here, before any query is built.
            Guard.StringIsNotNullOrWhitespace(session.DataSourceName, nameof(session.DataSourceName));

            var databaseContext = new DatabaseContext(session.DataSourceName);

            TableDefinition tableDef = ObjectService.GetTableDefinition(session, WVClass, true);
            var dynQuery = new DynamicQuery();
            var tableObject = new DynamicTableObject(tableDef);

            // The cast to IClassProperties exposes the flags; the composite-key map branch takes
            // precedence over the unique index branch.
            if (WVClass.HasCompositeKey && ((IClassProperties)WVClass).Flags.IsFlagSet(ClassFlags.CompositeKeyGenerationMap))
            {
                // The sign of id is dropped, so id -42 matches compositekeyid 42; Math.Abs throws
                // OverflowException for long.MinValue.
                dynQuery.Add(Where
                    .Column(DatabaseColumn.Create("compositekeyid", tableObject.TableDefinition))
                    .Equals
                    .ConstantValue(Math.Abs(id)).End
                );
            }
            else if (WVClass.UniqueIndexAttribute != null)
            {
                dynQuery.Add(Where
                    .Column(DatabaseColumn.Create(WVClass.UniqueIndexAttribute.ColumnName, tableObject.TableDefinition))
                    .Equals
                    .ConstantValue(Math.Abs(id)).End
                );
            }
            else
            {
                // Only this branch compares id unchanged, sign included.
                dynQuery.Add(Where
                    .Column(rmobject.Columns.OBJECTID)
                    .Equals
                    .ConstantValue(id).End
                );
            }

            // The select is added after the where clause, and then the whole query is compiled.
            dynQuery.Add(Select.From(tableObject).End);
            Meldanix.Data.StaticQuery.IQuery query = dynQuery.Compile();

            // The using block disposes the reader on every exit path, including exceptions from
            // the conversion.
            using (IDisposableResults results = databaseContext.ExecuteDataReader(query))
            {
                if (results.HasItems())
                {
                    var dataObject = new Dictionary<string, object>();
                    // Only the current record's fields are copied; the code never moves on to
                    // later rows.
                    for (var i = 0; i < results.FieldCount; i++)
                    {
                        // Dictionary.Add throws ArgumentException if two result columns have the
                        // same name.
                        dataObject.Add(results.GetName(i), results.DataRecord.GetValue(i));
                    }

                    result = GenericExternalObjectToObject(session, WVClass, dataObject);

                    if (allowAutoExtend)
                    {
                        // Auto-extension happens only when a record was found and the earlier
                        // check allowed it.
                        AutoExtendExternalObject(session, result);
                    }
                }
                else if(id != 0)
                {
                    // Only a nonzero id reaches this message; a missing id 0 returns null without
                    // logging.
                    ErrorViewerWriter.WriteMessage("There is no external object for the given classId and objectId: class {0} (#{1}), ObjectID {2}", WVClass.Name, WVClass.ID, id);
                }
            }

            return result;
        }

        public IObject GetObject(Meldanix.ISession session, string objectCompositeKey, GetObjectFlags getFlags)
        {
            // The base helper does the composite-key lookup and receives getFlags unchanged.
            return GetExternalObjectFromCompositeKey(session, objectCompositeKey, getFlags);
        }
    }
}
