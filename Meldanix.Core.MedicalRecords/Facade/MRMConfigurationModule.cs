/*
 * Gives read-only access to configuration for the session: facilities, meaning statements,
 * specialties, system settings, physician query forms, and workflow and release-of-information
 * licensing. Most methods forward the session, or its data source name, to a static lookup and
 * return the result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Workflow;
using Meldanix.Core;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.Facade
{
	/// <summary>
	/// Read-only access to facility, system and license settings. It has no context privilege check
	/// beyond the base class.
	/// </summary>
	internal class MRMConfigurationModule : MRMModuleBase
	{
		/// <summary>
		/// The base constructor gets no context type here, unlike the other modules.
		/// </summary>
		public MRMConfigurationModule(Session session)
			: base(session)
		{
		}

		internal MedicalFacility GetFacility(long id)
		{
			return MedicalFacility.FromID(Session, id);
		}

		internal MedicalFacilityList GetUserFacilities()
		{
			// Returns only the facilities the session user is authorized for, not all facilities.
			return MedicalFacility.GetAuthorizedFacilities(Session);
		}

		internal MeaningStatementList GetMeaningStatements(long docTypeID)
		{
			return MeaningStatement.GetMeaningStatementsForDocTypeID(Session, docTypeID);
		}

		/// <summary>
		/// Settings are keyed by data source, not by user. This is the same lookup the reanalysis
		/// modules use to decide whether they can be constructed.
		/// </summary>
		internal MedicalSystemSettings GetSystemSettings()
		{
			return MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName);
		}

		internal SpecialtyList GetSpecialities()
		{
			return Specialty.GetSpecialties(Session.DataSourceName);
		}

		/// <summary>
		/// These four checks each pass the whole session to a utility, so the answer can depend on
		/// the session as well as on the data source.
		/// </summary>
		internal bool IsWorkflowCodingSystem()
		{
			return WorkflowUtility.IsWorkflowCodingSystem(Session);
		}

		internal bool IsWorkflowAnalysisSystem()
		{
			return WorkflowUtility.IsWorkflowAnalysisSystem(Session);
		}

		internal bool IsWorkflowLicensed()
		{
			return WorkflowUtility.IsWorkflowLicensed(Session);
		}

		internal bool IsROILicensed()
		{
			return ReleaseOfInformationUtility.IsROILicensed(Session);
		}

		/// <summary>
		/// Forms are looked up by data source name alone, so the result does not depend on the
		/// user.
		/// </summary>
		internal FormList GetPhysicianQueryDocumentTypes()
		{
			return Form.GetPhysicianQueryForms(Session.DataSourceName);
		}

		/// <summary>
		/// Reads the session user's own flag rather than querying stored settings.
		/// </summary>
		internal bool GetIsUserGroupAdmin()
		{
			return Session.User.Settings.UsergroupAdministrator;
		}
	}
}
