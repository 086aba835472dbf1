/*
 * Extends the stateless index by giving each type definition its session, database context,
 * import/export context, logger, backup manager and core wrapper, plus a reference back to this
 * index. This happens once in the constructor, after the base class has built its maps. The import
 * package is handed out separately, when it becomes known.
 */
using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers
{
	public class TypeDefinitionIndex : StatelessTypeDefinitionIndex
	{
		public TypeDefinitionIndex(ISession session, DatabaseContext dbContext,
			IImportExportContextWrapper context, IMigrationLogger logger, IEBackupManager backupManager,
			IOnBaseCoreWrapper obCore, ITypeDefinitionProvider defProvider) : base(defProvider)
		{
			InitializeTypeDefinitions(session, dbContext, context, logger, backupManager, obCore);
		}

		private void InitializeTypeDefinitions(ISession session, DatabaseContext dbContext,
			IImportExportContextWrapper context, IMigrationLogger logger, IEBackupManager backupManager,
			IOnBaseCoreWrapper obCore)
		{
			// Each element is cast to the initialization interface by the foreach, so a definition
			// that does not implement it throws; null entries are skipped.
			foreach (ITypeDefinitionInitialization typeDef in AllTypeDefinitions)
			{
				typeDef?.SetSession(session);
				typeDef?.SetDbContext(dbContext);
				typeDef?.SetContext(context);
				typeDef?.SetLogger(logger);
				typeDef?.SetBackupManager(backupManager);
				typeDef?.SetOnBaseCore(obCore);
				typeDef?.SetTypeDefinitionIndex(this);
				// Runs last, after every dependency and the index reference have been set on the
				// definition.
				typeDef?.InitializeEvents();
			}
		}

		/// <summary>
		/// Every definition is cast explicitly, so one that does not implement the initialization
		/// interface throws here.
		/// </summary>
		public void SetImportPackageOnTypeDefinitions(IPackageItemView importPackage)
		{
			// Needed for post installing type definitions if the type definition uses optional tables. These tables may be part of
			// another license-gated onbase extension.
			foreach (IETypeDefinitionBase typeDef in AllTypeDefinitions)
			{
				((ITypeDefinitionInitialization)typeDef).SetImportPackage(importPackage);
			}
		}
	}
}
