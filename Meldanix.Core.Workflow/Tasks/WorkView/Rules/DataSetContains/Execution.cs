/*
 * Resolves a value from a constant, a property bag entry or an attribute of the work item's
 * WorkView object, then returns True if any value of the configured data set equals it. A missing
 * data set ID, source type, property name, attribute address or data set raises an exception. The
 * catch hands that exception to HandleExecutionException, and its result is returned. Only the
 * attribute source changes the comparison type; the other sources are compared as character
 * values. Filter data sets are evaluated against the session, and other data sets return their
 * stored values.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Enumerations;
using Meldanix.WorkView.Providers;
using IWorkItem = Meldanix.Workflow.IWorkItem;

using Meldanix.Workflow.Shared;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Rules.DataSetContains
{
	using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains;
	/// <summary>
	/// Check to see if the specified data set has a value that matches a value stored in a property.
	/// </summary>
	class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IDataSetProvider _dataSetProvider;

		[Activated]
		public Execution( ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider, IDataSetProvider dataSetProvider )
			: base( taskExecutionUtils, objectProvider, attributeProvider )
		{
			taskExecutionUtils.VerifyArgumentNotNull( nameof( taskExecutionUtils ) );
			objectProvider.VerifyArgumentNotNull( nameof( objectProvider ) );
			attributeProvider.VerifyArgumentNotNull( nameof( attributeProvider ) );
			dataSetProvider.VerifyArgumentNotNull( nameof( dataSetProvider ) );

			_taskExecutionUtils = taskExecutionUtils;
			_dataSetProvider = dataSetProvider;
		}

		public override ExecutionResult Execute( ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args )
		{
			sessionIn.VerifyArgumentNotNull( nameof( sessionIn ) );
			itemIn.VerifyArgumentNotNull( nameof( itemIn ) );
			configuration.VerifyArgumentNotNull( nameof( configuration ) );
			args.VerifyArgumentNotNull( nameof( args ) );

			var session = (Session)sessionIn;
			var loggingHelper = GetLoggingHelper( session, "DataSetContains" );
			try
			{
				args.LastExecutionStatus = LastExecutionStatus.Successful;
				var result = ExecutionResult.None;
				if ( configuration.DataSetID == 0 )
				{
					throw new Exception( "No data set id specified" );
				}
				long dsId = configuration.DataSetID;

				if ( configuration.SourceType == SourceType.Undefined )
				{
					throw new Exception( "No source type has been set" );
				}
				SourceType source = configuration.SourceType;
				string value = "";
				// Character is the default comparison type; only the Data source replaces it with
				// the attribute's own type.
				AttributeType dataType = AttributeType.Character;
				switch ( source )
				{
					case SourceType.Constant:
						value = configuration.ConstantValue;
						break;
					case SourceType.Property:
						if ( configuration.PropertyName.IsNullOrEmpty() )
						{
							throw new Exception( "No property name specified as the value to match" );
						}
						var propName = configuration.PropertyName;
						var pBag = _taskExecutionUtils
							.PropertyBags
							.GetPropertyBag( args.Session, configuration.PropertyBagType, itemIn, args );
						
						if ( !pBag.TryGetValue( propName, out value ) )
						{
							throw new Exception( "Specified property does not exist - cannot resolve value to match" );
						}
						break;
					case SourceType.Data:
						if ( configuration.AttributeAddress.IsNullOrEmpty() )
						{
							throw new Exception( "No data address specified" );
						}
						string address = configuration.AttributeAddress;
						var wvObject = GetWorkviewObject( session, itemIn );

						// PreviousAttributeValue selects the value from before the current change,
						// and a null result becomes an empty string so the comparison always gets
						// a string.
						value = configuration.PreviousAttributeValue ? wvObject.GetPreviousAttributeValueBy( address ) : wvObject.GetAttributeValueBy( address );
						if ( value == null ) value = "";

						// The attribute value is looked up with an underscore prefixed to the
						// address; if it or its Attribute is missing, the type stays Character.
						var av = wvObject.AttributeValues.FindBy( "_" + address );
						if ( av is object && av.Attribute is object )
						{
							dataType = av.Attribute.Type;
						}

						break;
				}

				var ds = _dataSetProvider.FromID( session.DataSourceName, dsId );
				if ( ds == null )
				{
					throw new Exception( "Data set not found for ID: " + dsId );
				}

				result = ExecutionResult.False;
				ICoreObjectList<IDataSetValue> dsValues = new CoreObjectList<IDataSetValue>();
				// The empty list created above is replaced in both branches, so it only serves as
				// the declared type.
				if ( ds.IsFilterDataSet )
					dsValues = ds.GetDataSetValuesFromFilter( session );
				else
					dsValues = ds.GetDataSetValues();

				// Actually check to see if the value matches.
				foreach ( var dsVal in dsValues )
				{
					// The loop stops at the first equal value; an empty data set leaves the result
					// False.
					if ( Utility.CompareValues( dataType, dsVal.DataValue, value, wvOperator.Equal ) )
					{
						result = ExecutionResult.True;
						break;
					}
				}
				return result;
			}
			catch ( Exception ex )
			{
				return HandleExecutionException( "DataSetContains execution failed", queue, args, ex, loggingHelper );
			}
		}
	}
}
