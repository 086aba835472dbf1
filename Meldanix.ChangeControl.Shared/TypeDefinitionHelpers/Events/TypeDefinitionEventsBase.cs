using Meldanix.ChangeControl.Shared.Export;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using Meldanix.Workflow;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events
{
    /// <summary>
    /// This class is ChangeControl's base class for subscribing a type definition to events.
    /// </summary>
    public abstract class TypeDefinitionEventsBase : IEventInitialization
    {
        /// <summary>
        /// Keys use the dictionary's default comparer, so table names are case sensitive here,
        /// unlike the table checks in WfActionConfigXmlHandler.
        /// </summary>
        Dictionary<string, TableEventHandler> _eventHandlers = new Dictionary<string, TableEventHandler>();

        /// <summary>
        /// Events of a type definition that handles no table's events.
        /// </summary>
        public static TypeDefinitionEventsBase CreateEmptyEventHandler() => new EmptyEventHandler();

        private sealed class EmptyEventHandler : TypeDefinitionEventsBase { }

        /// <summary>
        /// Gets the <see cref="ISession"/> that was used to start the export/import.
        /// </summary>
        public ISession Session { get; private set; }

        /// <summary>
        /// Gets the <see cref="DatabaseContext"/> used at export/import.
        /// </summary>
        public DatabaseContext DbContext { get; private set; }

        /// <summary>
        /// Gets the current <see cref="IMigrationLogger"/> being used to log. 
        /// </summary>
        public IMigrationLogger Logger { get; private set; }

        /// <summary>
        /// Gets the OnBase Workflow context used if an export/import is started from with the OnBase server.
        /// </summary>
        public IImportExportContextWrapper Context { get; private set; }

        /// <summary>
        /// Gets the type of IE Definition that is subscribe to these events.
        /// </summary>
        public MigrationItemType TypeDefType { get; private set; }

        /// <summary>
        /// Gets the backup manager used for the backup of an install.
        /// </summary>
        public IEBackupManager BackupManager { get; private set; }

        /// <summary>
        /// Gets the OnBase Core Object Model helper that can be used to query OnBase information.
        /// </summary>
        public IOnBaseCoreWrapper OnBaseCore { get; private set; }

        /// <summary>
        /// Fires prior to export happening to evaluate if the row of data should export.
        /// </summary>
        /// <param name="row">Row being evaluated to export.</param>
        /// <param name="userExportedItems">The user exported items.</param>
        /// <returns>True if the caller should export the given item.</returns>
        public bool OnPreExport(IEGenericDataObject row, ExportDefinition userExportedItems)
        {
            // Rows of tables with no PreExport handler are always exported.
            bool shouldExport = true;

            if(TryGetTableEventHandler(row.TableName, TypeEvent.PreExport, out var tableHandler))
            {
                shouldExport = tableHandler.ShouldExport(row, userExportedItems);
            }

            return shouldExport;
        }

        /// <summary>
        /// Used to map type specific configuration rows to the master configuration row.
        /// </summary>
        /// <param name="row">Row being evaluated.</param>
        /// <returns>An IEnumerable of conditional references for the TD to work with after the fact.</returns>
        public IEnumerable<ConditionalReference> GetConditionalItems(IEGenericDataObject row)
        {
            IEnumerable<ConditionalReference> conditionalItems = Enumerable.Empty<ConditionalReference>();

            if (TryGetTableEventHandler(row.TableName, TypeEvent.GetConditionalItems, out var tableHandler))
            {
                conditionalItems = tableHandler.GetConditionalItems(row);
            }

            return conditionalItems;
        }

        /// <summary>
        /// Fires after export happens to validate the data is what was expected.
        /// </summary>
        /// <param name="info">Information that was just exported.</param>
        /// <returns>True if the entire package needs to be sanity checked.</returns>
        public bool OnPostExport(PostExportEventInfo info)
        {
            bool validateAll = false;

            // Map-only rows use only the map-only handler; if none is registered, the normal
            // post-export handler is not used as a fallback and false is returned.
            if (info.Row.IsMapOnly)
            {
                if(TryGetTableEventHandler(info.Row.TableName, TypeEvent.PostExportMapOnly, out var tableHandler))
                {
                    validateAll = tableHandler.OnPostExportMapOnly(info);
                }
            }
            else if(TryGetTableEventHandler(info.Row.TableName, TypeEvent.PostExport, out var tableHandler2))
            {
                validateAll = tableHandler2.OnPostExport(info);
            }

            return validateAll;
        }

        /// <summary>
        /// Performs the type definition sanity check for a given row.
        /// </summary>
        public void PerformSanityCheck(IEGenericDataObject row, IPackageItemView package)
        {
            if(TryGetTableEventHandler(row.TableName, TypeEvent.SanityCheck, out var tableHandler))
            {
                tableHandler.OnSanityCheck(row, package);
            }
        }

        /// <summary>
        /// Fires prior to import to provide other any other type/table information to the user.
        /// </summary>
        /// <param name="importableInstance">Information that is importable.</param>
        /// <param name="package">The imported package.</param>
        /// <param name="configuration">The user configuration the import will happen with.</param>
        /// <returns>True if a caller should re-evaluate the imported decisions.</returns>
        public bool OnPreImport(ImportableTypeInstance importableInstance, IPackageItemView package, ImportConfiguration configuration)
        {
            bool reverify = false;

            // Runs the handler once per package row whose table is handled, and only when the type
            // definition agrees to run pre-import for that row.
            foreach(PackageRow row in importableInstance.PackageInstance.GetAllPackageObjects())
            {
                if(TryGetTableEventHandler(row.TableName, TypeEvent.PreImport, out var tableHandler))
                {
                    if(importableInstance.TypeDefinition.ShouldRunPreImport(importableInstance, row))
                    {
                        // Any single handler returning true makes the whole result true; later
                        // handlers still run.
                        reverify |= tableHandler.OnPreImport(new PreImportEventInfo(importableInstance, row, package, configuration));
                    }
                }
            }

            return reverify;
        }

        /// <summary>
        /// Fires after an instance of this type is imported.
        /// </summary>
        /// <param name="typeInstance">The type instance that was imported.</param>
        /// <param name="importPackage">The package that was imported.</param>
        /// <param name="configuration">The configuration to the import.</param>
        /// <param name="postImportItems">All the post import items that are requested by the previous imports.</param>
        public void OnPostImport(ImportableTypeInstance typeInstance, IPackageItemView importPackage, ImportConfiguration configuration, PostImportItemViewer postImportItems)
        {
            // Unlike OnPreImport, there is no ShouldRunPreImport style filter; every row of a
            // handled table gets the handler.
            foreach(PackageRow row in typeInstance.PackageInstance.GetAllPackageObjects())
            {
                if(TryGetTableEventHandler(row.TableName, TypeEvent.PostImport, out var tableHandler))
                {
                    tableHandler.OnPostImport(new PostImportEventInfo(typeInstance, row, importPackage, configuration, postImportItems));
                }
            }
        }

        /// <summary>
        /// Fires after an instance of this type is imported so it is the last step of
        /// the import process for each type.
        /// </summary>
        /// <param name="typeInstance">The type instance that was imported.</param>
        public void OnPostImportFinal(ImportableTypeInstance typeInstance) 
        {
            // Subclasses opt in by implementing IOnPostImportAfterEverything; otherwise this does
            // nothing.
            if(this is IOnPostImportAfterEverything typeEvents)
            {
                typeEvents.OnPostImportAfterEverything(typeInstance);
            }
        }

        /// <summary>
        /// Handles single table events
        /// </summary>
        /// <param name="tableName">Table that the type definition wants to handle.</param>
        /// <returns>A <see cref="TableEventHandler"/></returns>
        protected TableEventHandler HandleEventsForTable(string tableName)
        {
            // Returns null both for an empty table name and for a table already registered, so
            // chaining Handle calls on the result throws in those cases.
            TableEventHandler handler = null;

            if (StringUtils.IsNotNullOrEmpty(tableName) && !_eventHandlers.ContainsKey(tableName))
            {
                handler = new TableEventHandler(tableName);
                _eventHandlers.Add(tableName, handler);
            }
            else
            {
                // The log message assumes a duplicate, but an empty or null table name also
                // reaches this branch.
                Meldanix.Logging.Logger.ILogger.Log(LogLevel.Error, "Already handled events for '{0}', you may only handle events once per table.", tableName);
            }
            return handler;
        }

        /// <summary>
        /// Tries to see if the TD is handling the table and event. If it is then the <paramref name="handler"/> is set.
        /// </summary>
        /// <param name="tableName">Table to see if it is handled.</param>
        /// <param name="tableEvent">Event of a table to see if it is handled.</param>
        /// <param name="handler">The output handler.</param>
        /// <returns>True if a table handler was found with the requested setting.</returns>
        public bool TryGetTableEventHandler(string tableName, TypeEvent tableEvent, out TableEventHandler handler)
        {
            bool returnVal = false;
            // A null tableName makes the dictionary lookup throw.
            if(_eventHandlers.TryGetValue(tableName, out handler))
            {
                if(handler.DoesHandleEvent(tableEvent))
                {
                    returnVal = true;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Gets all the tables being handled in this TD.
        /// </summary>
        public IEnumerable<TableEventHandler> GetAllTablesHandled() => _eventHandlers.Values;

        /// <summary>
        /// The setters are explicit interface members, so the properties can be set only through
        /// IEventInitialization and stay null or default until then.
        /// </summary>
        void IEventInitialization.SetSession(ISession session)
        {
            Session = session;
        }

        void IEventInitialization.SetDbContext(DatabaseContext dbContext)
        {
            DbContext = dbContext;
        }

        void IEventInitialization.SetContext(IImportExportContextWrapper context)
        {
            Context = context;
        }

        void IEventInitialization.SetLogger(IMigrationLogger logger)
        {
            Logger = logger;
        }

        void IEventInitialization.SetTypeDefinition(MigrationItemType typeDef)
        {
            TypeDefType = typeDef;
        }

        void IEventInitialization.SetBackupManager(IEBackupManager backupManager)
        {
            BackupManager = backupManager;
        }

        void IEventInitialization.SetOnBaseCore(IOnBaseCoreWrapper obCore)
        {
            OnBaseCore = obCore;
        }
    }
}
