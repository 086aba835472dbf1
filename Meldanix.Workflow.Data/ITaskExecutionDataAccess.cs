/*
 * Declares internal checks of whether a user is a member of a user group or of a role, for a named
 * data source. The group overload takes a nullable institution ID, so the check can be made with
 * or without one; the role overload has no institution parameter.
 */
using System.Collections.Immutable;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Internal;

#nullable enable

namespace Meldanix.Workflow.Data
{
	interface ITaskExecutionDataAccess
	{
		bool IsUserMemberOf(string dataSourceName, IUser user, IUserGroup userGroup, long? institutionID);

		bool IsUserMemberOf(string dataSourceName, IUser user, IRole role);
	}
}
