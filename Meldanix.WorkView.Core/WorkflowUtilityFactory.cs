using Meldanix.Common;
using Meldanix.WorkView.Data;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Provides a factory to create instances of <see cref="IWorkflowUtility"/> interface and other dependencies needed to create it.
	/// </summary>
	internal class WorkflowUtilityFactory : IWorkflowUtilityFactory
	{
		private readonly IWorkflowProviderAccess _workflowProviderAccess;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IServiceProvider _serviceProvider;
		private readonly IObjectDataAccess _objectDataAccess;
		private readonly IReportProcessorFactory _reportProcessorFactory;

		// Disabling public constructor warning since this type will not be constructed by hand - only by the DI engine.
#pragma warning disable CS1591
		public WorkflowUtilityFactory(IServiceProvider serviceProvider, IWorkflowProviderAccess workflowProviderAccess, IDataObjectHelper dataObjectHelper, IObjectDataAccess objectDataAccess, IReportProcessorFactory reportProcessorFactory)
		{
			// All five dependencies are checked before any field is set, so a null argument fails
			// construction and no half-built factory exists.
			Guard.VerifyArgumentNotNull(workflowProviderAccess, nameof(workflowProviderAccess));
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
			Guard.VerifyArgumentNotNull(objectDataAccess, nameof(objectDataAccess));
			Guard.VerifyArgumentNotNull(reportProcessorFactory, nameof(reportProcessorFactory));

			_workflowProviderAccess = workflowProviderAccess;
			_dataObjectHelper = dataObjectHelper;
			_serviceProvider = serviceProvider;
			_objectDataAccess = objectDataAccess;
			_reportProcessorFactory = reportProcessorFactory;
		}
		/// <summary>
		/// Each read of this property builds a new WorkflowUtility, so callers holding the result
		/// do not share state with later reads.
		/// </summary>
		public IWorkflowUtility WorkflowUtility
		{ 
			get
			{
				// The work-item factory is resolved from the container at each read rather than in
				// the constructor. If it is not registered, GetRequiredService throws here, on
				// first use, instead of when this factory is built.
				return new WorkflowUtility(
					_workflowProviderAccess, 
					_dataObjectHelper,
					_serviceProvider.GetRequiredService<IWorkViewWorkItemFactory>(),
					_objectDataAccess,
					_reportProcessorFactory
				);
			}

		}
	}
}
