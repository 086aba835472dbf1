/*
 * Supplies a type event object with its dependencies through one setter each. These are the
 * session, database context, import/export context, logger, migration item type, backup manager
 * and core wrapper.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    public interface IEventInitialization
    {
        void SetSession(ISession session);

        void SetDbContext(DatabaseContext dbContext);

        void SetContext(IImportExportContextWrapper context);

        void SetLogger(IMigrationLogger logger);

        void SetTypeDefinition(MigrationItemType typeDef);

        void SetBackupManager(IEBackupManager backupManager);

        void SetOnBaseCore(IOnBaseCoreWrapper obCore);
    }
}
