using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Core.Providers;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// A list of methods to start up each of the service in the .NET Core dependency injection workflow.
	/// </summary>
	[ExcludeFromUnitTestCodeCoverage( "All but one extension method cannot be tested via unit tests" )]
	public static class WorkflowStartup
	{
		/// <summary>
		/// Adds all the workflow services. Please use this function if you do not want to add any default options.
		/// </summary>
		/// <param name="coll">
		/// Collection to add the workflow services to
		/// </param>
		/// <returns>
		/// IServiceCollection with all the workflow services added
		/// </returns>
		public static IServiceCollection AddWorkflowServices( this IServiceCollection coll )
		{
			Guard.VerifyArgumentNotNull( coll, "coll" );

			return AddWorkflowServices( coll, null );
		}

		/// <summary>
		/// Adds all the workflow services. Please use this function if you want to add some default options.
		/// </summary>
		/// <param name="coll">
		/// Collection to add the workflow services to
		/// </param>
		/// <param name="fnConfigureOptions">
		/// The function that can be called if we need to configure the default workflow options
		/// </param>
		/// <returns>
		/// IServiceCollection with all the workflow services added
		/// </returns>
		public static IServiceCollection AddWorkflowServices( this IServiceCollection coll, Action<WorkflowOptions> fnConfigureOptions )
		{
			Guard.VerifyArgumentNotNull( coll, "coll" );
			Guard.DoNotVerify( fnConfigureOptions );

			coll.AddOptions();
			// TryAdd keeps any default options configurer registered earlier. The caller's
			// Configure is added after it, so caller settings are applied last.
			coll.TryAddSingleton<IConfigureOptions<WorkflowOptions>, ConfigureDefaultWorkflowOptions>();

			// Task handlers are scanned in this assembly and in the separate tasks assembly. A
			// missing or unloadable tasks file is logged and skipped, not thrown.
			AddTaskExecutionServices( _assembly, coll );
			AddTaskExecutionServices( new string[] { "Meldanix.Core.Workflow.Tasks.dll" }, coll );

			DependencyInjectionUtils.Register( typeof( WorkflowStartup ).Assembly, coll );

			if( fnConfigureOptions != null )
			{
				coll.Configure( fnConfigureOptions );
			}

			return coll;
		}

		internal static IServiceCollection AddWorkflowServicesForTests( this IServiceCollection coll, Action<WorkflowOptions> fnConfigureOptions, Assembly callingAssembly )
		{
			Guard.VerifyArgumentNotNull( coll, "coll" );
			Guard.DoNotVerify( fnConfigureOptions );
			Guard.DoNotVerify( callingAssembly );

			// With no assembly given, the caller is resolved here. Only the listed test assemblies
			// may proceed; any other caller throws.
			if( callingAssembly == null )
			{
				callingAssembly = Assembly.GetCallingAssembly();
			}

			// validate that the right assembly is calling this function
			const string ExpectedAssemblyName = "Meldanix.Workflow.UnitTests.dll";
			const string ExpectedIntegrationTestsAssemblyName = "Meldanix.Workflow.IntegrationTests.dll";
			const string ExpectedAssemblyNameClient = "Meldanix.Applications.Web.Client.UI.Workflow.Tests.dll";
			const string ExpectedAssemblyNameServer = "Meldanix.Workflow.WebClientTests.dll";
			var callingAssemblyName = callingAssembly.ManifestModule.Name;

			if( !string.Equals( callingAssemblyName, ExpectedAssemblyName, StringComparison.OrdinalIgnoreCase )
				&& !string.Equals( callingAssemblyName, ExpectedIntegrationTestsAssemblyName, StringComparison.OrdinalIgnoreCase )
				&& !string.Equals( callingAssemblyName, ExpectedAssemblyNameClient, StringComparison.OrdinalIgnoreCase )
				&& !string.Equals( callingAssemblyName, ExpectedAssemblyNameServer, StringComparison.OrdinalIgnoreCase ) )
			{ throw new Exception( "AddWorkflowServicesForTests cannot be called outside of the workflow unit/integration tests" ); }

			// Registered before the workflow services, so this test provider takes the slot and a
			// later TryAdd of the same service keeps it.
			coll.TryAddSingleton<ITestProvider, TestProvider>();

			AddWorkflowServices( coll, fnConfigureOptions );

			return coll;
		}

		private static void AddTaskExecutionServices( IEnumerable<string> assemblyFileNames, IServiceCollection coll )
		{
			Guard.VerifyArgumentNotNull( assemblyFileNames, "assemblyFileNames" );
			Guard.VerifyArgumentNotNull( coll, "coll" );

			foreach( var assemblyFileName in assemblyFileNames )
			{
				string assemblyFullPath;
				// A rooted path is used as given. Otherwise the file is searched for under the
				// base directory, then each relative search path.
				if( Path.IsPathRooted( assemblyFileName ) )
				{
					assemblyFullPath = assemblyFileName;
				}
				else if( !TryGetAssemblyFullPath( assemblyFileName, out assemblyFullPath ) )
				{
					ErrorViewerWriter.Write( 0, $"Failed to find assembly: {assemblyFileName}", LogLevel.Error );
					continue;
				}

				try
				{
					var assembly = Assembly.Load( AssemblyName.GetAssemblyName( assemblyFullPath ) );
					AddTaskExecutionServices( assembly, coll );
				}
				catch( Exception exc )
				{
					ErrorViewerWriter.Write( 0, $"Failed to load/register assembly: {assemblyFileName}", LogLevel.Error );
					ErrorViewerWriter.Write( exc, null, LogLevel.Error );
				}
			}
		}

		private static void AddTaskExecutionServices( Assembly assembly, IServiceCollection coll )
		{
			Guard.VerifyArgumentNotNull( assembly, "assembly" );
			Guard.VerifyArgumentNotNull( coll, "coll" );

			var taskTypeExecutionInterfaceType = typeof( ITaskTypeExecution );
			// Types that cannot be loaded are skipped; the others are scanned.
			var taskTypesToSetup = assembly.GetLoadableTypes().Where( o => taskTypeExecutionInterfaceType.IsAssignableFrom( o ) );
			foreach( var taskType in taskTypesToSetup )
			{
				if( taskType.IsAbstract )
				{ continue; }

				// find the interface + generic id
				var allImplementations = taskType.GetInterfaces();
				foreach( var implementation in allImplementations )
				{
					// Each concrete handler is registered as a singleton under the first interface
					// that extends ITaskTypeExecution and has one generic argument that implements
					// ITaskTypeConfiguration. Later matching interfaces are ignored.
					if( implementation.GetInterfaces().Contains( typeof( ITaskTypeExecution ) )
						&& implementation.GenericTypeArguments.Length == 1 // just to be careful
						&& implementation.GenericTypeArguments[0].GetInterfaces().Contains( typeof( ITaskTypeConfiguration ) ) )
					{
						coll.AddSingleton( implementation, taskType );
						break;
					}
				}
			}
		}

		private static bool TryGetAssemblyFullPath( string assemblyName, out string fullPath )
		{
			Guard.StringIsNotNullOrWhitespace( assemblyName, "assemblyName" );

			fullPath = null;

			// check base directory (normally, this is the root of the web site)
			string expectedDir = $"{AppDomain.CurrentDomain.BaseDirectory}{( AppDomain.CurrentDomain.BaseDirectory.EndsWith( @"\" ) ? "" : @"\" )}{assemblyName}";
			if( File.Exists( expectedDir ) )
			{
				fullPath = expectedDir;
				return true;
			}

			// check for relative search paths
			string baseDir = AppDomain.CurrentDomain.BaseDirectory;
			string relativeSearchPath = AppDomain.CurrentDomain.RelativeSearchPath;
			if( !string.IsNullOrEmpty( relativeSearchPath ) )
			{
				// Empty entries, such as those from a trailing ';', are dropped before the paths
				// are combined.
				foreach( var rsp in relativeSearchPath.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries ) )
				{
					expectedDir = Path.Combine( baseDir, rsp );
					expectedDir = Path.Combine( expectedDir, assemblyName );
					if( File.Exists( expectedDir ) )
					{
						fullPath = expectedDir;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// The current assembly (used to auto-register via DependencyInjectionUtils)
		/// </summary>
		readonly static Assembly _assembly = Assembly.GetExecutingAssembly();
	}
}
