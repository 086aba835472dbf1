/*
 * Validates arguments and forwards every task configuration call to a default strategy that
 * implements the same interface. Each operation comes in two forms, one keyed by data source name
 * and one that works against a cache or an open transaction; a cache from CreateCache can be
 * handed back to the cache overloads for later reads. Task IDs are never validated, and only null
 * and blank checks are made before delegating.
 */
using System;
using Meldanix.Data;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;


namespace Meldanix.Workflow.Core.Providers
{
	[DependencyInjectedSingleton(typeof(ITaskConfigurationProvider))]
	internal class TaskConfigurationProvider : ITaskConfigurationProvider
	{
		private readonly ITaskConfigurationProvider _strategy;

		public TaskConfigurationProvider(IServiceProvider serviceProvider, IOptions<WorkflowOptions> options)
		{
			Guard.VerifyArgumentNotNull(serviceProvider, "serviceProvider");
			Guard.VerifyArgumentNotNull(options, "options");
			// ActivatorUtilities creates a new strategy, filling its constructor parameters from
			// serviceProvider with no extra arguments, so this instance is held only by this
			// provider.
			_strategy = ActivatorUtilities.CreateInstance<TaskConfigurationProviderDefaultStrategy>(serviceProvider, Array.Empty<object>());
		}

		public ITaskConfigurationProviderCache CreateCache(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return _strategy.CreateCache(dataSourceName);
		}

		public ITaskTypeConfiguration GetTaskConfiguration<Tdataobject>(string dataSourceName, long taskId) where Tdataobject : DataObject
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// DoNotVerify leaves taskId unchecked; any value, including zero or a negative number,
			// reaches the strategy.
			Guard.DoNotVerify(taskId);
			return _strategy.GetTaskConfiguration<Tdataobject>(dataSourceName, taskId);
		}

		public ITaskTypeConfiguration GetTaskConfiguration<Tdataobject>(ITaskConfigurationProviderCache cache, long taskId) where Tdataobject : DataObject
		{
			Guard.VerifyArgumentNotNull(cache, "cache");
			Guard.DoNotVerify(taskId);
			return _strategy.GetTaskConfiguration<Tdataobject>(cache, taskId);
		}

		/// <summary>
		/// options defaults to null and is passed to the strategy unchanged.
		/// </summary>
		public ITaskConfiguration GetStudioTaskConfiguration<Tdataobject>(string dataSourceName, long taskId, GetTaskConfigurationOptions options = null) where Tdataobject : DataObject
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.DoNotVerify(taskId);
			return _strategy.GetStudioTaskConfiguration<Tdataobject>(dataSourceName, taskId, options);
		}

		public ITaskConfiguration GetStudioTaskConfiguration<Tdataobject>(ITaskConfigurationProviderCache cache, long taskId, GetTaskConfigurationOptions options = null) where Tdataobject : DataObject
		{
			Guard.VerifyArgumentNotNull(cache, "cache");
			Guard.DoNotVerify(taskId);
			return _strategy.GetStudioTaskConfiguration<Tdataobject>(cache, taskId, options);
		}

		/// <summary>
		/// taskType is a Guid value and is not checked; dataObject and configuration must not be
		/// null.
		/// </summary>
		public void SetTaskConfiguration<Tdataobject>(string dataSourceName, long taskId, Guid taskType, Tdataobject dataObject, ITaskTypeConfiguration configuration) where Tdataobject : DataObject
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.DoNotVerify(taskId);
			Guard.VerifyArgumentNotNull(dataObject, "dataObject");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			_strategy.SetTaskConfiguration(dataSourceName, taskId, taskType, dataObject, configuration);
		}

		public void SetTaskConfiguration<Tdataobject>(IDisposable dbTransaction, long taskId, Guid taskType, Tdataobject dataObject, ITaskTypeConfiguration configuration) where Tdataobject : DataObject
		{
			// This overload writes through a caller-supplied transaction, typed only as
			// IDisposable, which is checked for null and nothing else.
			Guard.VerifyArgumentNotNull(dbTransaction, "dbTransaction");
			Guard.DoNotVerify(taskId);
			Guard.VerifyArgumentNotNull(dataObject, "dataObject");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			_strategy.SetTaskConfiguration(dbTransaction, taskId, taskType, dataObject, configuration);
		}
	}
}
