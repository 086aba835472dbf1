/*
 * Resolves which property bag a workflow task works on, and sets, blanks or removes one named
 * property in it using a value read from a configured source. The sources are XPath over the
 * item's XML content, an e-form field, session user data, a constant with optional token
 * expansion, keywords of the item or its related items, and lifecycle-based work item properties.
 * HandleSetProperty is the entry point: it calls GetNewPropertyValue, which dispatches on
 * SourceType to one reader, then shapes the result into a scalar or an array and chooses between
 * set and remove. GetNewPropertyValue reads KeywordTypeID.Value and WorkItemPropertyID.Value
 * directly, so a config should pass ValidateSetPropertyValueConfiguration first; a null there
 * throws InvalidOperationException. The class is registered as a singleton and keeps only injected
 * services in fields, so calls share no mutable state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.PlatterManagement;
using Meldanix.StateStore.Abstractions;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Utilities;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Keywords;
using Meldanix.Expressions;
using Newtonsoft.Json.Linq;
using Guard = Meldanix.Workflow.Shared.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Utilities
{
	/// <summary>
	/// Implements some utility methods.
	/// </summary>
	[DependencyInjectedAttribute(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(ITaskExecutionPropertyBagUtils))]
	internal class TaskExecutionPropertyBagUtils : ITaskExecutionPropertyBagUtils
	{
		#region Fields

		/// <summary>
		/// Injected collaborators, assigned once in the constructor and only read afterwards, which
		/// keeps the singleton instance free of per-call state.
		/// </summary>
		private readonly IPropertyBagService _propertyBagService;
		private readonly ILifeCycleProvider _lifeCycleProvider;
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly ITextFormatterProvider _textFormatterProvider;
		private readonly IPropertyBagProvider _propertyBagProvider;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="taskExecutionUtils">Task Execution Utils</param>
		/// <param name="propertyBagService">Property Bag Service</param>
		/// <param name="lifeCycleProvider"> The life cycle provider.</param>
		/// <param name="textFormatterProvider"> The text formatter provider.</param>
		/// <param name="propertyBagProvider"> The property bag provider.</param>
		public TaskExecutionPropertyBagUtils( ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService,
			ILifeCycleProvider lifeCycleProvider, ITextFormatterProvider textFormatterProvider, IPropertyBagProvider propertyBagProvider )
		{
			// Rejects null dependencies up front so the methods below can use the fields without
			// further null checks.
			Guard.VerifyArgumentNotNull( taskExecutionUtils, "taskExecutionUtils" );
			Guard.VerifyArgumentNotNull( propertyBagService, "propertyBagService" );
			Guard.VerifyArgumentNotNull( lifeCycleProvider, "lifeCycleProvider" );
			Guard.VerifyArgumentNotNull( textFormatterProvider, "textFormatterProvider" );
			Guard.VerifyArgumentNotNull( propertyBagProvider, "propertyBagProvider" );
			_taskExecutionUtils = taskExecutionUtils;
			_propertyBagService = propertyBagService;
			_lifeCycleProvider = lifeCycleProvider;
			_textFormatterProvider = textFormatterProvider;
			_propertyBagProvider = propertyBagProvider;
		}

		#endregion

		#region ITaskExecutionHelpers WorkItem members

		/// <summary>
		/// Scoped and Session bags come ready-made on the execution args; only the Persistent bag
		/// is loaded, per lifecycle and work item, through the property bag provider.
		/// </summary>
		public IPropertyBag GetPropertyBag( ISession session, PropertyBagType propertyBagType, IWorkItem item, ITaskExecutionArgs args )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.VerifyArgumentNotNull( args, "args" );

			IPropertyBag selectedPropertyBag;

			switch ( propertyBagType )
			{
				// ReSharper disable once RedundantCaseLabel
				case PropertyBagType.Scoped:
					selectedPropertyBag = args.ScopedPropertyBag;
					break;

				case PropertyBagType.Persistent:
					// The persistent bag is keyed by the lifecycle of the task itself; an ID of 0
					// means the task has no lifecycle, so there is nothing to key the bag by and
					// the call throws.
					long lifecycleId = args.Task.LifeCycleID;
					if (lifecycleId == 0)
					{
						throw new Exception( "The action/rule attempted to get the persistent property bag when it is not scoped to a life cycle" );
					}

					selectedPropertyBag = _propertyBagProvider.GetWorkItemPersistentPropertyBag(
						session,
						lifecycleId,
						item,
						PropertyBagCachePolicy.Normal );
					break;

				// ReSharper disable once RedundantCaseLabel
				case PropertyBagType.Session:
				// The default label shares the Session branch, so any PropertyBagType value not
				// listed above yields the session bag rather than throwing.
				default:
					selectedPropertyBag = args.SessionPropertyBag;
					break;
			}

			return selectedPropertyBag;
		}

		/// <summary>
		/// Throws TaskTypeConfigurationException at the first missing setting and returns normally
		/// otherwise; it never changes the config.
		/// </summary>
		public void ValidateSetPropertyValueConfiguration( ISetPropertyValueTaskConfiguration config )
		{
			Guard.VerifyArgumentNotNull( config, "config" );

			// None is rejected before the switch, so no later code sees an unconfigured source.
			if ( config.SourceType == SetPropertySourceType.None )
			{
				throw new TaskTypeConfigurationException( "Source type information was not configured" );
			}

			// The switch has no default, so source types not listed here, such as
			// SessionUserGroups, SessionUserRoles and SessionUserEmailAddress, pass without
			// checks.
			switch ( config.SourceType )
			{
				// Both keyword-based sources need KeywordTypeID, because GetNewPropertyValue and
				// GetValuesForRelated read its Value without a null check.
				case SetPropertySourceType.ObjectKeyword:
				case SetPropertySourceType.ObjectRelated:
					if ( !config.KeywordTypeID.HasValue )
					{
						throw new TaskTypeConfigurationException( "Keyword Type ID was not configured" );
					}

					break;

				case SetPropertySourceType.ObjectProperty:
					if ( !config.WorkItemPropertyID.HasValue )
					{
						throw new TaskTypeConfigurationException( "Work Item Property ID was not configured" );
					}

					break;
				case SetPropertySourceType.EFormField:
					// A name made only of whitespace counts as missing, the same as null or empty.
					if ( string.IsNullOrWhiteSpace( config.EFormField ) )
					{
						throw new TaskTypeConfigurationException( "E-Fform field name was not configured" );
					}

					break;

				case SetPropertySourceType.XPath:
					if ( string.IsNullOrWhiteSpace( config.XPath ) )
					{
						throw new TaskTypeConfigurationException( "XPath was not configured" );
					}

					break;

				case SetPropertySourceType.SessionCurrentTime:
				case SetPropertySourceType.SessionRealName:
				case SetPropertySourceType.Constant:
					// Not pre-validated
					break;
			}
		}

		/// <summary>
		/// Returns false only when no property name is configured, after writing that to the trace;
		/// in every other case it returns true, even when the property ends up removed. Exceptions
		/// thrown by the value readers propagate to the caller.
		/// </summary>
		public bool HandleSetProperty( ISession sessionIn, IWorkItem item, IQueue queue, IPropertyBag propertyBag,
			ISetPropertyValueTaskConfiguration config, ITaskExecutionArgs args )
		{
			Guard.VerifyArgumentNotNull( sessionIn, "sessionIn" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.DoNotVerify( queue );
			Guard.VerifyArgumentNotNull( propertyBag, "propertyBag" );
			Guard.VerifyArgumentNotNull( config, "config" );
			Guard.VerifyArgumentNotNull( args, "args" );
			// Casts to the concrete Session type, which the readers below need; passing another
			// ISession implementation throws InvalidCastException.
			var session = (Session)sessionIn;

			if ( string.IsNullOrWhiteSpace( config.PropertyName ) )
			{
				args.WorkflowTrace.Write(
					string.Format(
						"Property name was not configured for Action [{0}] '{1}'",
						args.TaskID,
						args.TaskName ) );
				return false;
			}

			// The queue may be null; it is only used by constant token expansion to find a
			// lifecycle.
			object newPropertyValue = GetNewPropertyValue( session, item, queue, args, config, propertyBag );

			if ( newPropertyValue != null )
			{
				// Arrays skip this test because their ToString returns a type name and is never
				// empty. Any non-array value whose text is empty, such as "", becomes null and is
				// then removed below.
				if ( !newPropertyValue.GetType().IsArray && string.IsNullOrEmpty( newPropertyValue.ToString() ) )
				{
					newPropertyValue = null;
				}
				else if ( config.CreateArray ||
				          ( ( config.SourceType == SetPropertySourceType.Constant && config.ConstantValueIsArray ) ||
				            config.SourceType == SetPropertySourceType.SessionUserGroups || config.SourceType == SetPropertySourceType.SessionUserRoles ) )
				{
					// Array-producing configurations always store an array. A scalar is wrapped in
					// a one-element array of its own runtime type; for example a DateTime becomes
					// DateTime[1].
					if ( !newPropertyValue.GetType().IsArray )
					{
						Array arrayValue = Array.CreateInstance( newPropertyValue.GetType(), 1 );
						arrayValue.SetValue( newPropertyValue, 0 );
						newPropertyValue = arrayValue;
					}
				}
				else if ( newPropertyValue.GetType().IsArray )
				{
					var array = (Array)newPropertyValue;
					// For scalar configurations an array is collapsed to its first element. For
					// example {42L} becomes 42, and an empty array becomes null, which leads to
					// removal.
					newPropertyValue = array.Length > 0 ? array.GetValue( 0 ) : null;
				}
			}

			// A value counts as blank when it is null, an empty string, or an array whose elements
			// are all null or empty strings. For example {null, ""} is blank, while {"", 0L} is
			// not, because any non-null non-string element counts as content.
			bool newValueBlankOrAllNull = false;

			if ( newPropertyValue == null )
			{
				newValueBlankOrAllNull = true;
			}
			else if ( newPropertyValue is string )
			{
				newValueBlankOrAllNull = StringUtils.IsNullOrEmpty( newPropertyValue as string );
			}
			else if ( newPropertyValue is Array )
			{
				newValueBlankOrAllNull = true;
				var valueArray = newPropertyValue as Array;
				foreach ( object element in valueArray )
				{
					if ( element != null )
					{
						if ( element is string )
						{
							if ( StringUtils.IsNotNullOrEmpty( element as string ) )
							{
								newValueBlankOrAllNull = false;
							}
						}
						else
						{
							newValueBlankOrAllNull = false;
						}
					}
				}
			}

			if ( newValueBlankOrAllNull )
			{
				// Only e-form sources can keep a blank property: the property is set to an empty
				// string unless DeletePropertyIfFieldBlank is set. Every other source removes the
				// property.
				if ( config.SourceType == SetPropertySourceType.EFormField && !config.DeletePropertyIfFieldBlank )
				{
					_propertyBagService.SetProperty( propertyBag, args.WorkflowTrace, config.PropertyName, string.Empty );
					args.WorkflowTrace.Write( "Setting property " + config.PropertyName + " to ''" );
				}
				else
				{
					propertyBag.Remove( config.PropertyName );
					args.WorkflowTrace.Write( "Deleting property " + config.PropertyName );
				}
			}
			else
			{
				// The trace text comes from string.Format, so an array value appears by its type
				// name (for example System.String[]) rather than by its elements.
				_propertyBagService.SetProperty( propertyBag, args.WorkflowTrace, config.PropertyName, newPropertyValue );
				args.WorkflowTrace.Write(
					string.Format( "Setting property {0} to {1}", config.PropertyName, newPropertyValue ) );
			}

			return true;
		}

		/// <summary>
		/// Dispatches on SourceType to exactly one reader. A source type with no case here, such as
		/// None, returns null, which HandleSetProperty treats as blank and answers by removing the
		/// property.
		/// </summary>
		private object GetNewPropertyValue( Session session, IWorkItem item, IQueue queue, ITaskExecutionArgs args,
			ISetPropertyValueTaskConfiguration config, IPropertyBag props )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.DoNotVerify( queue );
			Guard.VerifyArgumentNotNull( args, "args" );
			Guard.VerifyArgumentNotNull( config, "config" );
			Guard.VerifyArgumentNotNull( props, "props" );

			object propertyValue = null;

			switch ( config.SourceType )
			{
				case SetPropertySourceType.XPath:
					propertyValue = GetValueFromXPath( session, item, config.XPath, config.CreateArray, args.WorkflowTrace );
					break;
				case SetPropertySourceType.EFormField:
					propertyValue = GetValueFromEformField( session, item, config.EFormField, args.WorkflowTrace );
					break;
				case SetPropertySourceType.SessionRealName:
					// UseRealName chooses between the user's real name and the user's name.
					propertyValue = config.UseRealName ? session.User.RealName : session.User.Name;
					break;
				case SetPropertySourceType.SessionUserEmailAddress:
					propertyValue = session.User.EmailAddress;
					break;
				case SetPropertySourceType.SessionCurrentTime:
					propertyValue = _taskExecutionUtils.GetDataSourceTime( session );
					break;
				case SetPropertySourceType.SessionUserGroups:
					propertyValue = GetValueFromUserGroups( session );
					break;
				case SetPropertySourceType.SessionUserRoles:
					propertyValue = GetValueFromUserRoles( session );
					break;
				case SetPropertySourceType.Constant:
					propertyValue = GetValuesForConstant( session, item, queue, config, props );
					break;
				case SetPropertySourceType.ObjectKeyword:
					// ReSharper disable once PossibleInvalidOperationException
					propertyValue = GetValueFromKeyword( session,
						item, config.KeywordTypeID.Value, args.LifeCycleID, config.CreateArray );
					break;
				case SetPropertySourceType.ObjectRelated:
					propertyValue = GetValuesForRelated( session, item, args, config );
					break;
				case SetPropertySourceType.ObjectProperty:
					// ReSharper disable once PossibleInvalidOperationException
					propertyValue = GetValueFromWorkItemProperty( session, item, config.WorkItemPropertyID.Value, args.LifeCycleID );
					break;
			}

			return propertyValue;
		}

		/// <summary>
		/// Returns a string[] in every case, empty when the content is not XML or the XPath matches
		/// nothing. Only nodes with non-empty InnerText are kept, and without createArray only the
		/// first node is examined. For example, nodes "" and "x" give {} when createArray is false
		/// and {"x"} when it is true.
		/// </summary>
		private object GetValueFromXPath( ISession session, IWorkItem item, string xpath, bool createArray, IWorkflowTrace trace )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.VerifyArgumentNotNull( xpath, "xpath" );
			Guard.VerifyArgumentNotNull( trace, "trace" );

			string[] result = new string[] { };

			IDocument itemDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>( item );

			// A failed load or a null file type are both treated as "not XML"; the result is
			// traced and the empty array is returned.
			if ( !WorkflowUtils.LoadDocumentIntoXmlParser( (Session)session, itemDocument, out XmlDocument xmlDoc, out XmlNamespaceManager mgr,
				    out FileType type, out long fileSizeInBytes ) || type == null )
			{
				trace.Write( "Document contents is not XML" );
				return result;
			}

			// The namespace manager comes from the loader, so prefixed XPath expressions resolve
			// against the namespaces it registered.
			XmlNodeList nodeList = xmlDoc.SelectNodes( xpath, mgr );
			if ( nodeList.Count == 0 )
			{
				trace.Write( "XPath expression did not return any nodes" );
				return result;
			}
			var values = new List<string>();
			foreach ( XmlNode node in nodeList )
			{
				if ( node.InnerText.Length > 0 )
				{
					values.Add( node.InnerText );
				}
				if ( !createArray )
				{
					break;
				}
			}
			result = values.ToArray();

			return result;
		}

		/// <summary>
		/// Returns an empty string[] when the item is not an e-form. Otherwise it returns every
		/// value posted for the named field, read from the first page of the default rendition of
		/// the latest revision.
		/// </summary>
		private object GetValueFromEformField( Session session, IWorkItem item, string eformField, IWorkflowTrace trace )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.VerifyArgumentNotNull( eformField, "eformField" );
			Guard.VerifyArgumentNotNull( trace, "trace" );

			string[] result = new string[] { };

			var itemDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>( item );
			if ( _taskExecutionUtils.WorkItems.IsDocumentAnEform( session, itemDocument, trace ) )
			{
				Rendition rendition = itemDocument.DefaultRenditionOfLatestRevision;
				Encoding renditionEncoding = rendition.TextEncoding;

				IRetrieval retrieval = Factory.GetRetrieval( session );
				// Create and Read privilege checks are overridden only for this using scope, so
				// opening and parsing the stream must stay inside it.
				using ( session.Security.OverrideDocumentTypePrivilegeChecks(
					       new List<DocumentPrivilege> { DocumentPrivilege.Create, DocumentPrivilege.Read } ) )
				{
					using ( Stream renditionStream = retrieval.GetStream( rendition.Pages[0] ) )
					{
						using ( var reader = new StreamReader( renditionStream ) )
						{
							// The post data is decoded with the rendition's own text encoding
							// rather than a default one.
							Meldanix.PostData pData = Meldanix.PostData.FromStreamWithEncoding(
								renditionStream,
								renditionEncoding,
								false );
							result = pData.GetValues( eformField );
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null when the user has no groups, which leads HandleSetProperty to remove the
		/// property; otherwise it returns a string[] of group names in enumeration order.
		/// </summary>
		private object GetValueFromUserGroups( ISession session )
		{
			Guard.VerifyArgumentNotNull( session, "session" );

			object result = null;
			IEnumerable<IUserGroup> groups = session.User.UserGroups;
			int memberCount = groups.Count();

			if ( memberCount > 0 )
			{
				Array groupNames = Array.CreateInstance( typeof( string ), memberCount );
				int ndx = 0;
				foreach ( IUserGroup group in groups )
				{
					groupNames.SetValue( group.Name, ndx++ );
				}

				result = groupNames;
			}

			return result;
		}

		private object GetValueFromUserRoles( ISession session )
		{
			Guard.VerifyArgumentNotNull( session, "session" );

			object result = null;
			// Roles are looked up by data source name and user ID. The result has the same shape
			// as the group reader: null for no roles, otherwise a string[] of names.
			IEnumerable<IRole> roles = Role.GetRolesForUserId( session.DataSourceName, session.User.ID );
			int memberCount = roles.Count();

			if ( memberCount > 0 )
			{
				Array groupNames = Array.CreateInstance( typeof( string ), memberCount );
				int ndx = 0;
				foreach ( IRole group in roles )
				{
					groupNames.SetValue( group.Name, ndx++ );
				}

				result = groupNames;
			}

			return result;
		}

		/// <summary>
		/// Optionally expands tokens in the constant, then splits it into an array when the config
		/// asks for one; blank text skips splitting and is returned as is.
		/// </summary>
		private object GetValuesForConstant( ISession session, IWorkItem item, IQueue queue,
			ISetPropertyValueTaskConfiguration config, IPropertyBag props )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.DoNotVerify( queue );
			Guard.VerifyArgumentNotNull( config, "config" );
			Guard.VerifyArgumentNotNull( props, "props" );

			string propertyValue;

			if ( config.IsParseTokens )
			{
				ILifeCycle lifeCycle = queue != null ? queue.LifeCycle : null;
				// The formatter gets the current property bag and the queue's lifecycle, or null
				// when there is no queue, so tokens can resolve against them.
				ITextFormatter formatter = _textFormatterProvider.Create( session, item, lifeCycle, queue, props, false );
				propertyValue = formatter.ExpandText( config.ConstantValue );
			}
			else
			{
				propertyValue = config.ConstantValue;
			}

			object val;

			if ( config.ConstantValueIsArray && !string.IsNullOrWhiteSpace( propertyValue ) )
			{
				// Splitting on commas keeps empty pieces after trimming. For example " a, b ,c"
				// becomes {"a","b","c"}, and "a,,b" becomes {"a","","b"}.
				string[] data = propertyValue.Split( ',' );

				for ( long ndx = 0; ndx < data.Length; ndx++ )
				{
					if ( data[ndx] != null )
					{
						data[ndx] = data[ndx].Trim();
					}
				}

				val = data;
			}
			else
			{
				val = propertyValue;
			}

			return val;
		}

		/// <summary>
		/// The sign and size of the ID choose the source. IDs of -200 and below are work item
		/// properties, IDs from -199 to -1 are resolved system keywords, and 0 or above are keyword
		/// types. For example, -201 goes to GetValueFromWorkItemProperty.
		/// </summary>
		private object GetValueFromKeyword( ISession session, IWorkItem item, long keywordTypeID, long lifeCycleID, bool createArray )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.DoNotVerify( keywordTypeID );
			Guard.DoNotVerify( lifeCycleID );

			// If keywordTypeID ⇐ -200, then it's a work item property, not a keyword type
			if ( keywordTypeID <= -200 )
			{
				return GetValueFromWorkItemProperty( session, item, keywordTypeID, lifeCycleID );
			}

			// resolved system keywords
			else if ( keywordTypeID < 0 )
			{
				// System keyword values come back in whatever shape GetSystemKeywordValue returns,
				// which is not necessarily an array.
				return _taskExecutionUtils.WorkItems.GetSystemKeywordValue( session, item, keywordTypeID, true, lifeCycleID, true );
			}

			// regular keywords
			else
			{
				var itemWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>( item );
				var kt = KeywordType.FromID( session.DataSourceName, keywordTypeID );
				var foundKeywords = new List<IKeyword>();
				foundKeywords.AddRange( itemWithKeywords.GetKeywordsOfType( kt ) );

				// The array's element type comes from GetVariableType and its length is the count
				// of non-blank keywords. Raw values must fit that element type, or SetValue
				// throws.
				Array resultValues = Array.CreateInstance(
					GetVariableType(
						keywordTypeID,
						session ),
					foundKeywords.Count( k => !k.IsBlank ) );
				long i = 0;
				foreach ( IKeyword keyword in foundKeywords )
				{
					if ( !keyword.IsBlank )
					{
						resultValues.SetValue( keyword.RawValue, i );
						i++;
					}
					// Without createArray the loop stops after the first keyword it sees, whether
					// or not that keyword was blank.
					if ( !createArray )
					{
						break;
					}
				}
				
				return resultValues;
			}
		}

		/// <summary>
		/// Gathers the keyword value from every related item, flattens arrays one level, and skips
		/// nulls, returning a typed array. For example, related results {"x"}, {"y","z"} and null
		/// give {"x","y","z"}. An empty result leads HandleSetProperty to remove the property.
		/// </summary>
		private object GetValuesForRelated( ISession session, IWorkItem item, ITaskExecutionArgs args, ISetPropertyValueTaskConfiguration config )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.VerifyArgumentNotNull( args, "args" );
			Guard.VerifyArgumentNotNull( config, "config" );

			// ReSharper disable once PossibleInvalidOperationException
			long keywordTypeId = config.KeywordTypeID.Value;
			long lifeCycleId = args.LifeCycleID;

			var values = new List<object>();

			// The related results are disposed when the using block ends, so every value is
			// collected before it exits.
			using ( IRelatedWorkItemResults relatedWorkItems = _taskExecutionUtils.WorkItems.GetRelatedItems( session, item, true, args,
				       config.RelatedConfiguration ) )
			{
				while ( relatedWorkItems.MoveNext() )
				{
					IWorkItem relatedWorkItem = relatedWorkItems.Current;
					values.Add( GetValueFromKeyword( session, relatedWorkItem, keywordTypeId, lifeCycleId, config.CreateArray ) );
				}

				var multipleValues = new List<object>();
				foreach ( var value in values )
				{
					if ( value == null )
					{
						continue;
					}
					if ( value.GetType().IsArray )
					{
						foreach ( var arrayValue in ( Array )value )
						{
							multipleValues.Add(arrayValue);
						}
						continue;
					}
					multipleValues.Add( value );
				}

				// The element type is the same one GetValueFromKeyword uses for this ID, so the
				// flattened values can be copied in with SetValue.
				Array resultValues = Array.CreateInstance( GetVariableType( keywordTypeId, session ), multipleValues.Count );
				for ( int ndx = 0; ndx < multipleValues.Count; ndx++ )
				{
					resultValues.SetValue( multipleValues.ElementAt( ndx ), ndx );
				}

				return resultValues;
			}
		}

		/// <summary>
		/// Maps an ID to the CLR element type used for result arrays. The ranges are: -201 and
		/// below by WorkItemProperties, -200 to -1 by DefaultKeywordTypes, and 0 or above by the
		/// keyword type's DataType. Unsupported IDs throw NotSupportedException, and an unknown
		/// data type throws Exception.
		/// </summary>
		private Type GetVariableType( long keywordTypeID, ISession session )
		{
			Guard.DoNotVerify( keywordTypeID );
			Guard.VerifyArgumentNotNull( session, "session" );

			// If keywordTypeID <= -201, then it's a work item property, not a keyword type
			if ( keywordTypeID <= -201 )
			{
				var workItemProperty = ( WorkItemProperties )keywordTypeID;
				switch ( workItemProperty )
				{
					case WorkItemProperties.WorkItemDueDate:
						return typeof( DateTime );

					case WorkItemProperties.WorkItemID:
					case WorkItemProperties.WorkItemType:
					case WorkItemProperties.WorkItemTypeId:
					case WorkItemProperties.LifeCycleID:
					case WorkItemProperties.WorkItemPriority:
					case WorkItemProperties.WorkItemLifeCycleID:
					case WorkItemProperties.WorkItemOwnedStatus:
						return typeof( long );

					case WorkItemProperties.WorkItemOwner:
					case WorkItemProperties.WorkItemQueueName:
					case WorkItemProperties.WorkItemAssignmentNames:
					case WorkItemProperties.WorkItemLifeCycleNameLocalized:
						return typeof( string );

					default:
						throw new NotSupportedException(
							string.Format( "Action/rule does not support the system keyword {0}", keywordTypeID ) );
				}
			}

			// resolved system keywords
			else if ( keywordTypeID < 0 )
			{
				switch ( ( Common.Core.DefaultKeywordTypes )keywordTypeID )
				{
					case Common.Core.DefaultKeywordTypes.DocumentDateStored:
					case Common.Core.DefaultKeywordTypes.DocDate:
					case Common.Core.DefaultKeywordTypes.DocDateLastModified:
						return typeof( DateTime );

					case Common.Core.DefaultKeywordTypes.DocumentId:
					case Common.Core.DefaultKeywordTypes.RevisionId:
					case Common.Core.DefaultKeywordTypes.DocumentDocumentType:
					case Common.Core.DefaultKeywordTypes.DocumentFileType:
						return typeof( long );

					case Common.Core.DefaultKeywordTypes.DocumentChangedBy:
					case Common.Core.DefaultKeywordTypes.DocumentDescription:
					case Common.Core.DefaultKeywordTypes.DocumentRendition:
					case Common.Core.DefaultKeywordTypes.ProcUserName:
					case Common.Core.DefaultKeywordTypes.RevisionName:
					case Common.Core.DefaultKeywordTypes.DocumentVersion:
						return typeof( string );

					default:
						throw new NotSupportedException( string.Format("Action/rule does not support the system keyword {0}", keywordTypeID) );
				}					
			}

			// regular keywords
			var kt = KeywordType.FromID( session.DataSourceName, keywordTypeID );

			switch ( kt.DataType )
			{
				case KeywordDataType.Text:
				case KeywordDataType.PhoneNumber:
				case KeywordDataType.Url:
				case KeywordDataType.EmailAddress:
					return typeof( string );

				case KeywordDataType.DateTime:
				case KeywordDataType.DateOfBirth:
					return typeof( DateTime );

				case KeywordDataType.Money:
				case KeywordDataType.Numeric:
				case KeywordDataType.Time:
					// Money, Numeric and Time keywords all map to decimal.
					return typeof( decimal );

				case KeywordDataType.Float:
					return typeof( double );

				case KeywordDataType.Integer:
					return typeof( long );

				default:
					throw new Exception( string.Format( "Unknown keyword data type: {0}", kt.DataType ) );
			}
		}

		/// <summary>
		/// Positive IDs are rejected; 0 and negative IDs are read as WorkItemProperties values, and
		/// unsupported ones throw NotSupportedException. Lifecycle-based values come from the
		/// lifecycle given by lifeCycleID. When that lifecycle is missing or does not hold the
		/// item, the result falls back to 0 for numbers, "" for names, an empty array for
		/// assignments and null for the due date.
		/// </summary>
		public object GetValueFromWorkItemProperty( ISession session, IWorkItem item, long workItemPropID, long lifeCycleID )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.DoNotVerify( workItemPropID );
			Guard.DoNotVerify( lifeCycleID );

			object result = null;
			if ( workItemPropID > 0 )
			{
				throw new InvalidOperationException( string.Format( "{0} is not an ID of Work Item Property", workItemPropID ) );
			}

			switch( ( WorkItemProperties )workItemPropID )
			{
				case WorkItemProperties.WorkItemTypeId:
					result = item.ItemTypeID;
					break;
				case WorkItemProperties.WorkItemType:
					result = item.WorkItemType;
					break;
				case WorkItemProperties.WorkItemID:
					result = item.ID;
					break;
				case WorkItemProperties.WorkItemLifeCycleID:
					ILifeCycle lifeCycleLi = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					IQueue queueLi = null;
						if ( lifeCycleLi != null )
						{
							queueLi = lifeCycleLi.GetQueueContainingWorkItem( session.DataSourceName, item );
						}
						// This value is the ID of the queue in the lifecycle that currently holds
						// the item, or 0 when no such queue is found.
						result = queueLi == null ? 0 : queueLi.ID;
						break;
				case WorkItemProperties.WorkItemQueueName:
					ILifeCycle lifeCycleQn = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					IQueue queueQn = null;
						if ( lifeCycleQn != null )
						{
							queueQn = lifeCycleQn.GetQueueContainingWorkItem( session.DataSourceName, item );
						}
						result = queueQn == null ? string.Empty : queueQn.Name;
						break;
				case WorkItemProperties.LifeCycleID:
					ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					// The given ID is echoed back only when the lifecycle exists and contains the
					// item; for example, 12 yields 12 if the item is in lifecycle 12, and 0
					// otherwise.
					result = ( lifeCycle == null || !lifeCycle.ContainsWorkItem( session.DataSourceName, item ) )
						? 0
						: lifeCycleID;
					break;
				case WorkItemProperties.WorkItemLifeCycleNameLocalized:
					ILifeCycle lifeCycleWin = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					result = ( lifeCycleWin == null || !lifeCycleWin.ContainsWorkItem( session.DataSourceName, item ) )
						? string.Empty
						: lifeCycleWin.NameLocalized;
					break;
				case WorkItemProperties.WorkItemPriority:
					result = 0;
					ILifeCycle lifeCyclePri = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					long pri;
					if ( lifeCyclePri != null && lifeCyclePri.TryGetPriorityForWorkItem( session.DataSourceName, item, out pri ) )
					{
						result = pri;
					}
					break;
				case WorkItemProperties.WorkItemOwner:
					var owner = string.Empty;
					long holderUserId = 0;
					ILifeCycle lifeCycleOwn = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					if ( lifeCycleOwn != null && lifeCycleOwn.TryGetOwnerIDForWorkItem( session.DataSourceName, item, out holderUserId ) )
					{
						// The owner's name is read from cached user info for the data source; an
						// owner ID with no cached user leaves the name empty.
						UserInfo holder = CachedUserInfoProvider.GetCachedUserInfo( session.DataSourceName ).Find( holderUserId );
						if ( holder != null )
						{
							owner = holder.Name;
						}
					}

					result = owner;
					break;
				case WorkItemProperties.WorkItemOwnerID:
					result = 0L;
					ILifeCycle lifeCycleOwnId = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					long holderId;
					if ( lifeCycleOwnId != null && lifeCycleOwnId.TryGetOwnerIDForWorkItem( session.DataSourceName, item, out holderId ) )
					{
						result = holderId;
					}
					break;
				case WorkItemProperties.WorkItemOwnedStatus:
					ILifeCycle lifeCycleOs = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					OwnedStatus ownedStatus;
					if ( lifeCycleOs != null && lifeCycleOs.TryGetOwnedStatusForWorkItem( session.DataSourceName, item, out ownedStatus ) )
					{
						// The owned status enum is returned as a long, matching the long type
						// GetVariableType reports for this property.
						result = ( long )ownedStatus;
					}
					else
					{
						result = 0L;
					}
					break;
				case WorkItemProperties.WorkItemDueDate:
					ILifeCycle lifeCycleDd = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					DateTime entryDate;
					if ( lifeCycleDd != null && lifeCycleDd.TryGetEntryDateForWorkItem( session.DataSourceName, item, out entryDate ) )
					{
						// The value stored here is the lifecycle's entry date for the item; when
						// none is found the result stays null, which HandleSetProperty answers by
						// removing the property.
						result = entryDate;
					}
					break;
				case WorkItemProperties.WorkItemAssignmentNames:
					var rawValue = new List<string>();
					ILifeCycle lifeCycleAss = _lifeCycleProvider.GetLifeCycle( session.DataSourceName, lifeCycleID );
					if ( lifeCycleAss != null )
					{
						IQueue queue = lifeCycleAss.GetQueueContainingWorkItem( session.DataSourceName, item );
						if ( queue != null )
						{
							rawValue.AddRange( queue.GetAssignmentNames( session, item ) );
						}
					}
					// Always a string[], empty when there is no lifecycle or no queue holding the
					// item.
					result = rawValue.ToArray();
					break;
				default:
					throw new NotSupportedException(
						string.Format( "Action/rule does not support the Work Item Property {0}", workItemPropID ) );
			}

			return result;
		}

		#endregion
	}
}
