/*
 * Supplies a type definition with its dependencies through setters. These are the session,
 * database context, import/export context, logger, concrete type definition index, import package,
 * backup manager and core wrapper. InitializeEvents then sets up its events.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
    public interface ITypeDefinitionInitialization
    {
        void SetSession(ISession session);

        void SetDbContext(DatabaseContext dbContext);

        void SetContext(IImportExportContextWrapper context);

        void SetLogger(IMigrationLogger logger);

        void SetTypeDefinitionIndex(TypeDefinitionIndex index);

        void SetImportPackage(IPackageItemView package);

        void SetBackupManager(IEBackupManager backups);

        void SetOnBaseCore(IOnBaseCoreWrapper obCore);

        void InitializeEvents();
    }
}
