/*
 * Gives engine modules a shared gate on licensing and template type, plus three data-access
 * helpers. Construction throws unless the gate passes, and only then stores the session and
 * license manager. The helpers are built from that session on first use, or up front from a
 * database context when the third constructor is used.
 */
using System;
using Meldanix.Core.License;
using Meldanix.DocumentComposition.Core.Data;

namespace Meldanix.DocumentComposition.Core.Modules
{
	/// <summary>
	/// Base class for all Document Composition engine API modules.
	/// </summary>
	public abstract class BaseModule
	{
		/// <summary>
		/// Set only by the constructors, and only after every check has passed.
		/// </summary>
		internal ISession Session { get; init; }
		internal ILicenseManager LicenseManager { get; init; }

		private DataAccess _dataAccess;
		private ConfigDataAccess _configDataAccess;
		private BatchDataAccess _batchDataAccess;

		protected DataAccess DataAccess
		{
			get
			{
				// Built on first read and cached in the field, so later reads reuse the same
				// instance.
				if (this._dataAccess == null)
				{
					this._dataAccess = new DataAccess(Session);
				}
				return this._dataAccess;
			}
		}

		protected ConfigDataAccess ConfigDataAccess
		{
			get
			{
				if (this._configDataAccess == null)
				{
					this._configDataAccess = new ConfigDataAccess(Session);
				}
				return this._configDataAccess;
			}
		}

		protected BatchDataAccess BatchDataAccess
		{
			get
			{
				if (this._batchDataAccess == null)
				{
					this._batchDataAccess = new BatchDataAccess(Session);
				}
				return this._batchDataAccess;
			}
		}

		/// <summary>
		/// Tests whether Document Composition is licensed.
		/// </summary>
		/// <param name="licenseManager">The LicenseManager to query for licensing</param>
		internal BaseModule(ISession session, ILicenseManager licenseManager, Meldanix.Common.Core.DocumentComposition.TemplateType templateType)
		{
			// Any one of the four product licenses is enough, and the checks stop at the first
			// licensed one.
			bool licensed = licenseManager.IsProductLicensed(ProductType.DocCompGold)
					|| licenseManager.IsProductLicensed(ProductType.DocComp15)
					|| licenseManager.IsProductLicensed(ProductType.DocComp16)
					|| licenseManager.IsProductLicensed(ProductType.DocComp20);
			if (!licensed)
			{
				throw new InvalidOperationException("Document Composition is not licensed");
			}
			// V1 gets its own message before the general check. After both checks only V3 reaches
			// the assignments, so every constructed module is V3.
			if (templateType == Meldanix.Common.Core.DocumentComposition.TemplateType.V1)
			{
				throw new InvalidOperationException("Document Composition V1 is deprecated.");
			}
			if (templateType != Meldanix.Common.Core.DocumentComposition.TemplateType.V3)
			{
				throw new InvalidOperationException("Cannot check the license of an unknown composition type.");
			}

			this.Session = session;
			this.LicenseManager = licenseManager;
		}

		/// <summary>
		/// Chains into the main constructor with V3, so callers that omit the type pass the
		/// template-type check and face only the license check.
		/// </summary>
		internal BaseModule(ISession session, ILicenseManager licenseManager) : this(session, licenseManager, Common.Core.DocumentComposition.TemplateType.V3) { }

		internal BaseModule(ISession session, ILicenseManager licenseManager, Meldanix.Data.DatabaseContext databaseContext) : this(session, licenseManager)
		{
			// Runs after the chained license checks. Filling the fields here means the lazy
			// getters return these database-context instances and never build session-based ones.
			this._dataAccess = new DataAccess(databaseContext);
			this._configDataAccess = new ConfigDataAccess(databaseContext);
			this._batchDataAccess = new BatchDataAccess(databaseContext);
		}
	}
}
