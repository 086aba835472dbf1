/*
 * Decides whether a work item's WorkView object belongs to a configured class and returns True or
 * False as a rule result. A nonzero configured class ID matches on the exact class ID, then
 * optionally on sharing a parent class with the configured class, then optionally on being one of
 * the classes that extend it. Otherwise an application ID is required. The object's class name is
 * then matched against one name or a backslash-separated list read from a property, or, when no
 * names were read, the rule checks that the object's class belongs to that application. Any
 * exception goes to HandleExecutionException, whose result is returned.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Providers;
using IWorkItem = Meldanix.Workflow.IWorkItem;

using Meldanix.Workflow.Shared;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Rules.CheckObjectClass
{
	using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckObjectClass;
	class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IClassProvider _classProvider;

		[Activated]
		public Execution( ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider, IClassProvider classProvider )
			: base( taskExecutionUtils, objectProvider, attributeProvider )
		{
			taskExecutionUtils.VerifyArgumentNotNull( nameof( taskExecutionUtils ) );
			objectProvider.VerifyArgumentNotNull( nameof( objectProvider ) );
			attributeProvider.VerifyArgumentNotNull( nameof( attributeProvider ) );
			classProvider.VerifyArgumentNotNull( nameof( classProvider ) );

			_taskExecutionUtils = taskExecutionUtils;
			_classProvider = classProvider;
		}

		public override ExecutionResult Execute( ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args )
		{
			sessionIn.VerifyArgumentNotNull( nameof( sessionIn ) );
			itemIn.VerifyArgumentNotNull( nameof( itemIn ) );
			configuration.VerifyArgumentNotNull( nameof( configuration ) );
			args.VerifyArgumentNotNull( nameof( args ) );

			var session = (Session)sessionIn;
			var loggingHelper = GetLoggingHelper( session, "CheckObjectClass" );

			try
			{
				// The status is set to Successful before any work, so only the catch path through
				// HandleExecutionException can report otherwise.
				args.LastExecutionStatus = LastExecutionStatus.Successful;
				var result = ExecutionResult.None;

				// Stays empty unless ClassNameFromProperty is set, and an empty value makes the
				// name branch below fall back to the application membership check.
				string classNames = "";
				long classId = configuration.ClassID;

				var pBag = _taskExecutionUtils
					.PropertyBags
					.GetPropertyBag( args.Session, configuration.PropertyBagType, itemIn, args );
					
				if ( configuration.ClassNameFromProperty )
				{
					if ( configuration.PropertyName.IsNullOrEmpty() )
					{
						throw new Exception( "Property name has not been specified" );
					}
					var propName = configuration.PropertyName;
					
					// A missing property is reported through ThrowPropertyNotFoundError instead of
					// leaving classNames at its empty default.
					if ( !pBag.TryGetValue( propName, out classNames ) )
					{
						ThrowPropertyNotFoundError( propName );
					}
				}

				// The object is loaded before branching because both the class ID match and the
				// name match read obj.Class.
				var obj = GetWorkviewObject( session, itemIn );
				
				// Zero is the "not configured" value here: any nonzero class ID selects ID
				// matching, and zero selects the name or application branch.
				if ( classId != 0 )
				{
					result = ExecutionResult.False;
					if ( obj.ClassID == classId )
					{
						result = ExecutionResult.True;
					}
					else
					{
						var wvClass = _classProvider.FromID( session.DataSourceName, classId );
						// Siblings are classes that extend the same parent, for example an object
						// class and a configured class that both have ExtendsClassID 5.
						if ( configuration.MatchSiblings && obj.Class.ExtendsClassID == wvClass.ExtendsClassID )
						{
							result = ExecutionResult.True;
						}
						if ( result != ExecutionResult.True && configuration.MatchExtensions )
						{
							var objectClass = obj.Class;
							// Classes are compared by their ID through ICoreObjectIndexedById
							// rather than by reference, so the match holds even when the two
							// instances differ.
							if ( wvClass.IsExtendedBy.Any( x => ( (ICoreObjectIndexedById)x ).ID == ( (ICoreObjectIndexedById)objectClass ).ID ) )
							{
								result = ExecutionResult.True;
							}
						}
					}
				}

				// match class name
				else
				{
					result = ExecutionResult.False;
					// The application ID is required even when names come from a property,
					// although only the no-names path reads it.
					if ( configuration.ApplicationID == 0 )
					{
						throw new Exception( "Application ID is not set on rule" );
					}
					long appId = configuration.ApplicationID;
					if ( !string.IsNullOrEmpty( classNames ) )
					{
						// The index must be greater than zero, so a backslash at position 0 does
						// not start a list; "Order\Invoice" splits into two names, each compared
						// without regard to case.
						if ( classNames.IndexOf( '\\' ) > 0 ) // '\' is the separator
						{
							foreach ( string cls in classNames.Split( '\\' ) )
							{
								if ( string.Compare( obj.Class.Name, cls, true ) == 0 )
								{
									result = ExecutionResult.True;
									break;
								}
							}
						}
						else if ( string.Compare( obj.Class.Name, classNames, true ) == 0 )
						{
							result = ExecutionResult.True;
						}
					}
					else
					{
						// True when any application attached to the object's class has the
						// configured ID; a class with no applications leaves the result False.
						foreach ( Meldanix.WorkView.IApplication app in obj.Class.Applications )
						{
							if ( app.ID == appId )
							{
								result = ExecutionResult.True;
								break;
							}
						}
					}
				}
				return result;
			}
			catch ( Exception ex )
			{
				return HandleExecutionException( "CheckObjectClass execution failed", queue, args, ex, loggingHelper );
			}
		}
	}
}
