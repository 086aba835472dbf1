using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks
{
	/// <summary>
	/// Defines the configuration options for the Set Property Value workflow task.
	/// </summary>
	/// <remarks>
	/// All configuration properties can be read only after this object has been created from an existing 
	/// task configuration. This object can be created from ITaskConfiguration or ITaskTypeConfigurationReader 
	/// by calling the appropriate constructor.
	/// 
	/// Calling the write method on this object is considered changing the configuration. Calling the write method
	/// should only happen when passing this object to a method that will set a new task configuration or to
	/// create a new unsaved version.
	/// </remarks>
	public class SetPropertyValueTaskConfiguration : ISetPropertyValueTaskConfiguration
	{
		/// <summary>
		/// Keys under which each setting is stored by the reader, writer and dictionary paths;
		/// renaming one orphans values already stored under the old key.
		/// </summary>
		internal static class TaskConfigurationConstants
		{
			public const string PropertyName = "PropertyName";
			public const string SourceType = "SourceType";
			public const string UseRealName = "UseRealName";
			public const string IsParseTokens = "IsParseTokens";
			public const string DeleteEmptyValues = "DeleteEmptyValues";
			public const string ConstantValue = "ConstantValue";
			public const string EFormField = "EFormField";
			public const string XPath = "XPath";
			public const string UseArrayForAllKeys = "UseArrayForAllKeys";
			public const string ConstantValueIsArray = "ConstantValueIsArray";
			public const string KeywordTypeID = "KeywordTypeID";
			public const string WorkItemPropertyID = "WorkItemPropertyID";
			public const string RelatedConfig = "RelatedConfig";
		}

		#region Variables
		/// <summary>
		/// Selects which of the source-specific fields below are read and written; fields for other
		/// source types are left at their defaults.
		/// </summary>
		private SetPropertySourceType _sourceType;
		private long? _keywordTypeID;
		private IRelatedTaskConfiguration _relatedConfiguration;
		private long? _workItemPropertyID;

		private string _propertyName = string.Empty;
		private bool _useRealName = false;
		private string _constantValue = string.Empty;
		private bool _isParseTokens = false;
		private bool _constantValueIsArray = false;

		private string _eFormField = string.Empty;
		private bool _deleteEmptyValues = false;
		private string _xPath = string.Empty;

        private bool _useArrayForAllKeys = false; 
		#endregion

		/// <summary>
		/// Leaves every field at its default: empty strings, false flags, null IDs and a
		/// zero-valued source type.
		/// </summary>
		internal SetPropertyValueTaskConfiguration()
		{
			// Default ctor for Studio Task conversion support. Must call ConvertFromStudioTaskConfiguration after using this ctor.
		}

		internal SetPropertyValueTaskConfiguration( ITaskTypeConfigurationReader reader )
		{
			// Passes null as the parameter name, unlike the other constructors.
			Guard.VerifyArgumentNotNull( reader, null );
			FromTaskConfiguration( reader );
		}

		/// <summary>
		/// Sends the dictionary to the enumerable overload of FromConfigurationInformation.
		/// </summary>
		internal SetPropertyValueTaskConfiguration( Dictionary<string, object> configInfo )
		{
			Guard.VerifyArgumentNotNull( configInfo, "configInfo" );
			FromConfigurationInformation( configInfo );
		}

		internal SetPropertyValueTaskConfiguration( IEnumerable< KeyValuePair< string, object > > configInfo )
		{
			Guard.VerifyArgumentNotNull( configInfo, "configInfo" );
			FromConfigurationInformation( configInfo );
		}

		#region Properties
		/// <summary>
		/// Gets and sets the information source to get the data used to set the property value.
		/// </summary>
		public SetPropertySourceType SourceType
		{
			get { return _sourceType; }
			set { _sourceType = value; }
		}

        /// <summary>
        /// Gets and sets the property name.
        /// </summary>
        /// <remarks>
        /// This value is unused when the source type is set to eForm.
        /// <para>
        /// This value cannot be null nor empty.
        /// </para>
        /// </remarks>
        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }

		/// <summary>
		/// Gets and sets the ID of the source keyword type to get the value from.
		/// </summary>
		/// <remarks>
		/// Valid IDs could be for a <see cref="Meldanix.Types.KeywordType"/> or a <see cref="Meldanix.Types.KeywordRecordType"/>.
		/// <para>
		/// This property is unused when <see cref="SourceType"/> is not KeywordValue or KeywordPageValue.
		/// </para>
		/// <para>
		/// This value must be greater than zero when <see cref="SourceType"/> is KeywordValue or KeywordPageValue.
		/// </para>
		/// </remarks>
		public long? KeywordTypeID
		{
			get { return _keywordTypeID; }
			set { _keywordTypeID = value; }
		}

        /// <summary>
        /// Gets and sets the related document configuration.
        /// </summary>
        /// <remarks>
        /// This configuration is used to define how to find a related document when getting values from a related
        /// document Keyword.
        /// <para>
        /// This property is unused when <see cref="SourceType"/> is not set to RelatedDocumentKeyword.
        /// </para>
        /// <para>
        /// This value to cannot be null when SourceType is set to RelatedDocumentKeyword.
        /// </para>
        /// <para>
        /// This value to must be not null when SourceType is set to RelatedDocumentKeyword.
        /// </para>
        /// </remarks>
        public IRelatedTaskConfiguration RelatedConfiguration
        {
            get { return _relatedConfiguration; }
            set { _relatedConfiguration = value; }
        }

		/// <summary>
		/// Gets and sets the ID of the work item field to query the value from.
		/// </summary>
		/// <remarks>
		/// This property is unused when <see cref="SourceType"/> is any value besides WorkItemProperty.
		/// <para>
		/// This value must be greater than zero when <see cref="SourceType"/> is WorkItemProperty.
		/// </para>
		/// </remarks>
		public long? WorkItemPropertyID
		{
			get { return _workItemPropertyID; }
			set { _workItemPropertyID = value; }
		}

		/// <summary>
		/// Gets and sets if the <see cref="SourceType"/> is Keyword or KeywordPage to use the display real name as the name to obtain the value instead of the keyword name.
		/// </summary>
		/// <remarks>
		/// This property is unused when <see cref="SourceType"/> is not Keyword or KeywordPage.
		/// <para>
		/// Must be true or false when <see cref="SourceType"/> is Keyword or KeywordPage.  Default value is false.
		/// </para>
		/// </remarks>
		public bool UseRealName
        {
            get { return _useRealName; }
            set { _useRealName = value; }
        }

        /// <summary>
        /// Gets the constant value to set to the specified property.
        /// </summary>
        /// <remarks>
        /// This property is unused when <see cref="SourceType"/> is any value besides ConstantValue.
        /// <para>
        /// Must be null or empty when <see cref="ConstantValueIsArray"/> is true.  Default value is empty.  String must not include parsing tokens.
        /// </para>
        /// </remarks>
        public string ConstantValue
        {
            get { return _constantValue; }
            set { _constantValue = value; }
        }

        /// <summary>
        /// Gets and sets if the <see cref="ConstantValue"/> contains parse tokens.
        /// </summary>
        /// <remarks>
        /// This property is unused when <see cref="ConstantValueIsArray"/> is true.
        /// <para>
        /// This property is unused when <see cref="SourceType"/> is any value besides ConstantValue.
        /// </para>
        /// <para>
        /// Must be true or false when <see cref="ConstantValueIsArray"/> is false.  Default value is false.
        /// </para>
        /// </remarks>
        public bool IsParseTokens
        {
            get { return _isParseTokens; }
            set { _isParseTokens = value; }
        }

        /// <summary>
        /// Gets and sets if the <see cref="ConstantValue"/> is an array of strings.
        /// </summary>
        /// <remarks>
        /// This property is unused when <see cref="SourceType"/> is any value besides ConstantValue.
        /// <para>
        /// Must be true or false.  Default value is false.
        /// </para>
        /// </remarks>
        public bool ConstantValueIsArray
        {
            get { return _constantValueIsArray; }
            set { _constantValueIsArray = value; }
        }

        /// <summary>
        /// Gets and sets the eForm field name to use when getting the value.
        /// </summary>
        /// <remarks>
        /// This property is unused when <see cref="SourceType"/> is any value besides eForm.
        /// <para>
        /// This value cannot be null nor empty when <see cref="SourceType"/> is eForm.  Default value is empty.
        /// </para>
        /// </remarks>
        public string EFormField
        {
            get { return _eFormField; }
            set { _eFormField = value; }
        }

        /// <summary>
        /// Gets and sets if the specified property should be removed if the obtained value is blank.
        /// </summary>
        /// <remarks>
        /// This property is unused when <see cref="SourceType"/> is any value besides eForm.
        /// <para>
        /// Must be true or false when <see cref="SourceType"/> is eForm.  Default value is false.
        /// </para>
        /// </remarks>
        public bool DeletePropertyIfFieldBlank
        {
            get { return _deleteEmptyValues; }
            set { _deleteEmptyValues = value; }
        }

        /// <summary>
        /// Gets and sets the XPath used to query the document for the desired value.
        /// </summary>
        /// <remarks>
        /// This property is unused when <see cref="SourceType"/> is any value besides XML Node.
        /// <para>
        /// This value cannot be null nor empty when <see cref="SourceType"/> is XML Node.  Default value is empty.
        /// </para>
        /// </remarks>
        public string XPath
        {
            get { return _xPath; }
            set { _xPath = value; }
        }

        /// <summary>
        /// Gets and sets if the property value should be stored as an array.
        /// </summary>
        /// <remarks>
        /// This property is ignored when <see cref="SourceType"/> is set to CurrentUserRoleName or CurrentUserGroupName.
        /// </remarks>
        public bool CreateArray
        {
            get { return _useArrayForAllKeys; }
            set { _useArrayForAllKeys = value; }
        }
        
        #endregion

		#region Private Methods
		/// <summary>
		/// Fills fields from the reader. The source type must be read first because the switch
		/// below picks the keys to read from it; any key that is missing keeps its current value.
		/// </summary>
		private void FromTaskConfiguration( ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, "reader" );

			string stringValue = null;

			if( reader.TryGetValue( TaskConfigurationConstants.PropertyName, out stringValue ) )
			{
				// A blank or whitespace name is ignored, so the empty default or an earlier value
				// stays in place.
				if( !string.IsNullOrWhiteSpace( stringValue ) )
				{
					_propertyName = (string) stringValue;
				}
			}

			long longValue;
			if( reader.TryGetValue( TaskConfigurationConstants.SourceType, out longValue ) )
			{
				// The stored long is cast with no range check, so a value with no matching member
				// falls through every case and only UseArrayForAllKeys is read.
				_sourceType = (SetPropertySourceType) longValue;
			}

			switch( _sourceType )
			{
				case SetPropertySourceType.Keyword:
				case SetPropertySourceType.KeywordPage:
					{
						IItemID itemID;
						// A key that exists but holds a null item ID sets the ID to null. A
						// missing key leaves the earlier value.
						if( reader.TryGetValue( TaskConfigurationConstants.KeywordTypeID, out itemID ) )
						_keywordTypeID = itemID?.ID;

						// Inside this case the source type is Keyword or KeywordPage, so this
						// comparison with RelatedDocumentKeyword can only be true if that member
						// shares their underlying value.
						if( SourceType == SetPropertySourceType.RelatedDocumentKeyword )
						{
							_relatedConfiguration = reader.GetRelatedConfiguration();
						}
					}
					break;
				case SetPropertySourceType.WorkItemProperty:
					{
						IItemID itemID;
						if( reader.TryGetValue( TaskConfigurationConstants.WorkItemPropertyID, out itemID ) )
						_workItemPropertyID = itemID?.ID;
					}
					break;
				case SetPropertySourceType.EntityProperty:
					{
						bool boolValue;
						if( reader.TryGetValue( TaskConfigurationConstants.UseRealName, out boolValue ) )
						{
							_useRealName = boolValue;
						}
					}
					break;
				case SetPropertySourceType.ConstantValue:
					{
						if( reader.TryGetValue( TaskConfigurationConstants.ConstantValue, out stringValue ) )
						{
							// Unlike the other string settings, the constant is taken as read, so
							// an empty or whitespace value replaces the default.
							_constantValue = stringValue;
						}

						bool boolValue;
						if( reader.TryGetValue( TaskConfigurationConstants.IsParseTokens, out boolValue ) )
						{
							_isParseTokens = boolValue;
						}
						if( reader.TryGetValue( TaskConfigurationConstants.ConstantValueIsArray, out boolValue ) )
						{
							_constantValueIsArray = boolValue;
						}
					}
					break;
				case SetPropertySourceType.eForm:
					{
						if( reader.TryGetValue( TaskConfigurationConstants.EFormField, out stringValue ) )
						{
							if( !string.IsNullOrWhiteSpace( stringValue ) )
							{
								_eFormField = (string) stringValue;
							}
						}

						bool boolValue = false;
						if( reader.TryGetValue( TaskConfigurationConstants.DeleteEmptyValues, out boolValue ) )
						{
							_deleteEmptyValues = boolValue;
						}
					}
					break;
				case SetPropertySourceType.XMLNode:
					{
						if( reader.TryGetValue( TaskConfigurationConstants.XPath, out stringValue ) )
						{
							if( !string.IsNullOrWhiteSpace( stringValue ) )
							{
								_xPath = (string) stringValue;
							}
						}
					}
					break;
			}

			// For a constant, the array flag follows ConstantValueIsArray, and any stored
			// UseArrayForAllKeys is ignored. Group and role names are always stored as arrays. All
			// other source types take the stored flag.
			if( _sourceType == SetPropertySourceType.ConstantValue )
			{
				_useArrayForAllKeys = _constantValueIsArray;
			}
			else if( _sourceType == SetPropertySourceType.CurrentUserGroupName || _sourceType == SetPropertySourceType.CurrentUserRoleName )
			{
				_useArrayForAllKeys = true;
			}
			else
			{
				bool boolValue = false;
				if( reader.TryGetValue( TaskConfigurationConstants.UseArrayForAllKeys, out boolValue ) )
				{
					_useArrayForAllKeys = boolValue;
				}
			}
		}

        /// <summary>
        /// Same rules as FromTaskConfiguration, but the values come from untyped pairs. Writes go
        /// through the public properties.
        /// </summary>
        private void FromConfigurationInformation(IEnumerable< KeyValuePair< string, object > > configInfoIn)
        {
            Guard.VerifyArgumentNotNull(configInfoIn, "configInfoIn");

            // ToDictionary throws ArgumentException on duplicate keys, so a repeated key fails the
            // whole load instead of letting one value win.
            Dictionary< string, object > configInfo =
                configInfoIn.ToDictionary( pair => pair.Key, pair => pair.Value );

            string stringValue = null;

            if( configInfo.ContainsKey( TaskConfigurationConstants.PropertyName ) )
            {
                stringValue = configInfo[ TaskConfigurationConstants.PropertyName ] as string;

                if( !string.IsNullOrWhiteSpace( stringValue ) )
                {
                    PropertyName = (string) stringValue;
                }
            }

            if( configInfo.ContainsKey( TaskConfigurationConstants.SourceType ) )
            {
                // Unboxing cast: it throws InvalidCastException unless the stored object is boxed
                // as this enum type, for example when a boxed long is stored.
                SourceType = (SetPropertySourceType) configInfo[ TaskConfigurationConstants.SourceType ];
            }

            switch( SourceType )
            {
                case SetPropertySourceType.Keyword:
                case SetPropertySourceType.KeywordPage:
                    if( configInfo.ContainsKey( TaskConfigurationConstants.KeywordTypeID ) )
                    {
                        // The "as" cast turns a value of any other type into null, so the ID is
                        // cleared instead of an exception being thrown.
                        KeywordTypeID = (configInfo[ TaskConfigurationConstants.KeywordTypeID ] as IItemID)?.ID;
                    }

                    if( SourceType == SetPropertySourceType.RelatedDocumentKeyword &&
                        configInfo.ContainsKey( TaskConfigurationConstants.RelatedConfig ) )
                    {
                        RelatedConfiguration = configInfo[ TaskConfigurationConstants.RelatedConfig ] as IRelatedTaskConfiguration;
                    }
                    break;
                case SetPropertySourceType.WorkItemProperty:
                    if( configInfo.ContainsKey( TaskConfigurationConstants.WorkItemPropertyID ) )
                    {
                        WorkItemPropertyID = (configInfo[ TaskConfigurationConstants.WorkItemPropertyID ] as IItemID)?.ID;
                    }
                    break;
                case SetPropertySourceType.EntityProperty:
                    if( configInfo.ContainsKey( TaskConfigurationConstants.UseRealName ) )
                    {
                        // Direct unboxing: a null or non-bool value under this key throws instead
                        // of being skipped.
                        UseRealName = (bool) configInfo[ TaskConfigurationConstants.UseRealName ];
                    }
                    break;
                case SetPropertySourceType.ConstantValue:
                    if( configInfo.ContainsKey( TaskConfigurationConstants.ConstantValue ) )
                    {
                        stringValue = configInfo[ TaskConfigurationConstants.ConstantValue ] as string;

                        // This path drops blank constants, but the reader path keeps them, so the
                        // two loaders can produce different ConstantValue results from the same
                        // input.
                        if( !string.IsNullOrWhiteSpace( stringValue ) )
                        {
                            ConstantValue = (string) stringValue;
                        }
                    }

                    if( configInfo.ContainsKey( TaskConfigurationConstants.IsParseTokens ) )
                    {
                        IsParseTokens = (bool) configInfo[ TaskConfigurationConstants.IsParseTokens ];
                    }

                    if( configInfo.ContainsKey( TaskConfigurationConstants.ConstantValueIsArray ) )
                    {
                        ConstantValueIsArray = (bool) configInfo[ TaskConfigurationConstants.ConstantValueIsArray ];
                    }
                    break;
                case SetPropertySourceType.eForm:
                    if( configInfo.ContainsKey( TaskConfigurationConstants.EFormField ) )
                    {
                        stringValue = configInfo[ TaskConfigurationConstants.EFormField ] as string;

                        if( !string.IsNullOrWhiteSpace( stringValue ) )
                        {
                            EFormField = (string) stringValue;
                        }
                    }

                    if( configInfo.ContainsKey( TaskConfigurationConstants.DeleteEmptyValues ) )
                    {
                        DeletePropertyIfFieldBlank = (bool) configInfo[ TaskConfigurationConstants.DeleteEmptyValues ];
                    }
                    break;
                case SetPropertySourceType.XMLNode:
                    if( configInfo.ContainsKey( TaskConfigurationConstants.XPath ) )
                    {
                        stringValue = configInfo[ TaskConfigurationConstants.XPath ] as string;

                        if( !string.IsNullOrWhiteSpace( stringValue ) )
                        {
                            XPath = (string) stringValue;
                        }
                    }
                    break;
            }

            if( SourceType == SetPropertySourceType.ConstantValue )
            {
                CreateArray = ConstantValueIsArray;
            }
            else if( SourceType == SetPropertySourceType.CurrentUserGroupName ||
                     SourceType == SetPropertySourceType.CurrentUserRoleName )
            {
                CreateArray = true;
            }
            else
            {
                if( configInfo.ContainsKey( TaskConfigurationConstants.UseArrayForAllKeys ) )
                {
                    CreateArray = (bool) configInfo[ TaskConfigurationConstants.UseArrayForAllKeys ];
                }
            }
        }
		#endregion

		#region Public Methods
		/// <summary>
		/// Writes all configuration properties to the specified writer.
		/// </summary>
		public void Write( ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, "writer" );

			if( !string.IsNullOrWhiteSpace( _propertyName ) )
			{
				writer.Set( TaskConfigurationConstants.PropertyName, _propertyName );
			}

			writer.Set( TaskConfigurationConstants.SourceType, (long) _sourceType );
			
			switch( _sourceType )
			{
				case SetPropertySourceType.Keyword:
				case SetPropertySourceType.KeywordPage:
					if( _keywordTypeID.HasValue )
					{
						// The ID is tagged as a keyword type whether it came from a keyword type
						// or a keyword record type.
						writer.Set( TaskConfigurationConstants.KeywordTypeID, IDType.KeywordType, _keywordTypeID.Value );
					}

					if( SourceType == SetPropertySourceType.RelatedDocumentKeyword )
					{
						writer.SetRelatedConfiguration( _relatedConfiguration );
					}
					break;
				case SetPropertySourceType.WorkItemProperty:
					if( _workItemPropertyID.HasValue )
					{
						// The work item property ID is also tagged IDType.KeywordType. Readers
						// must expect this same tag.
						writer.Set( TaskConfigurationConstants.WorkItemPropertyID, IDType.KeywordType, _workItemPropertyID.Value );
					}
					break;
				case SetPropertySourceType.EntityProperty:
					writer.Set( TaskConfigurationConstants.UseRealName, _useRealName );
					break;
				case SetPropertySourceType.ConstantValue:
					// An empty constant is still written; only null is skipped.
					if( _constantValue != null )
					{
						writer.Set( TaskConfigurationConstants.ConstantValue, _constantValue );
					}
					writer.Set( TaskConfigurationConstants.IsParseTokens, _isParseTokens );
					writer.Set( TaskConfigurationConstants.ConstantValueIsArray, _constantValueIsArray  );
					break;
				case SetPropertySourceType.eForm:
					if( !string.IsNullOrWhiteSpace( _eFormField ) )
					{
						writer.Set( TaskConfigurationConstants.EFormField, _eFormField );
					}
					writer.Set( TaskConfigurationConstants.DeleteEmptyValues, _deleteEmptyValues );
					break;
				case SetPropertySourceType.XMLNode:
					if( !string.IsNullOrWhiteSpace( _xPath ) )
					{
						writer.Set( TaskConfigurationConstants.XPath, _xPath );
					}
					break;
			}

			// The array flag is written only for the source types whose loaders read it. For the
			// other source types the loaders derive the flag, so writing it would have no effect.
			if( _sourceType != SetPropertySourceType.ConstantValue && 
				_sourceType != SetPropertySourceType.CurrentUserGroupName && _sourceType != SetPropertySourceType.CurrentUserRoleName )
			{
				writer.Set( TaskConfigurationConstants.UseArrayForAllKeys, _useArrayForAllKeys );
			}
		}

		/// <summary>
		/// Used after the parameterless constructor. It applies the same key rules as
		/// FromTaskConfiguration, reading from a studio configuration.
		/// </summary>
		public void ConvertFromStudioTaskConfiguration( ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, "configuration" );

			string stringValue = null;

			if( configuration.TryGetValue( TaskConfigurationConstants.PropertyName, out stringValue ) )
			{
				if( !string.IsNullOrWhiteSpace( stringValue ) )
				{
					_propertyName = (string) stringValue;
				}
			}

			long longValue;
			if( configuration.TryGetValue( TaskConfigurationConstants.SourceType, out longValue ) )
			{
				_sourceType = (SetPropertySourceType) longValue;
			}

			switch( _sourceType )
			{
				case SetPropertySourceType.Keyword:
				case SetPropertySourceType.KeywordPage:
					{
						IItemID itemID;
						if( configuration.TryGetValue( TaskConfigurationConstants.KeywordTypeID, out itemID ) )
						_keywordTypeID = itemID?.ID;

						if( SourceType == SetPropertySourceType.RelatedDocumentKeyword )
						{
							_relatedConfiguration = configuration.RelatedConfiguration;
						}
					}
					break;
				case SetPropertySourceType.WorkItemProperty:
					{
						IItemID itemID;
						if( configuration.TryGetValue( TaskConfigurationConstants.WorkItemPropertyID, out itemID ) )
						_workItemPropertyID = itemID?.ID;
					}
					break;
				case SetPropertySourceType.EntityProperty:
					{
						bool boolValue;
						if( configuration.TryGetValue( TaskConfigurationConstants.UseRealName, out boolValue ) )
						{
							_useRealName = boolValue;
						}
					}
					break;
				case SetPropertySourceType.ConstantValue:
					{
						if( configuration.TryGetValue( TaskConfigurationConstants.ConstantValue, out stringValue ) )
						{
							_constantValue = stringValue;
						}

						bool boolValue;
						if( configuration.TryGetValue( TaskConfigurationConstants.IsParseTokens, out boolValue ) )
						{
							_isParseTokens = boolValue;
						}
						if( configuration.TryGetValue( TaskConfigurationConstants.ConstantValueIsArray, out boolValue ) )
						{
							_constantValueIsArray = boolValue;
						}
					}
					break;
				case SetPropertySourceType.eForm:
					{
						if( configuration.TryGetValue( TaskConfigurationConstants.EFormField, out stringValue ) )
						{
							if( !string.IsNullOrWhiteSpace( stringValue ) )
							{
								_eFormField = (string) stringValue;
							}
						}

						bool boolValue = false;
						if( configuration.TryGetValue( TaskConfigurationConstants.DeleteEmptyValues, out boolValue ) )
						{
							_deleteEmptyValues = boolValue;
						}
					}
					break;
				case SetPropertySourceType.XMLNode:
					{
						if( configuration.TryGetValue( TaskConfigurationConstants.XPath, out stringValue ) )
						{
							if( !string.IsNullOrWhiteSpace( stringValue ) )
							{
								_xPath = (string) stringValue;
							}
						}
					}
					break;
			}

			if( _sourceType == SetPropertySourceType.ConstantValue )
			{
				_useArrayForAllKeys = _constantValueIsArray;
			}
			else if( _sourceType == SetPropertySourceType.CurrentUserGroupName || _sourceType == SetPropertySourceType.CurrentUserRoleName )
			{
				_useArrayForAllKeys = true;
			}
			else
			{
				bool boolValue = false;
				if( configuration.TryGetValue( TaskConfigurationConstants.UseArrayForAllKeys, out boolValue ) )
				{
					_useArrayForAllKeys = boolValue;
				}
			}
		}

		/// <summary>
		/// The mirror of Write for a studio configuration. IDs are wrapped through ctx.ItemID so
		/// they are stored as item ID objects, not raw longs.
		/// </summary>
		public void ConvertToStudioTaskConfiguration( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( ctx, "ctx" );
			Guard.VerifyArgumentNotNull( configuration, "configuration" );

			if( !string.IsNullOrWhiteSpace( _propertyName ) )
			{
				configuration.Set( TaskConfigurationConstants.PropertyName, _propertyName );
			}

			configuration.Set( TaskConfigurationConstants.SourceType, (long) _sourceType );

			switch( _sourceType )
			{
				case SetPropertySourceType.Keyword:
				case SetPropertySourceType.KeywordPage:
					if( _keywordTypeID.HasValue )
					{
						configuration.Set( TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create( IDType.KeywordType, _keywordTypeID.Value ) );
					}

					if( SourceType == SetPropertySourceType.RelatedDocumentKeyword )
					{
						configuration.RelatedConfiguration = _relatedConfiguration;
					}
					break;
				case SetPropertySourceType.WorkItemProperty:
					if( _workItemPropertyID.HasValue )
					{
						configuration.Set( TaskConfigurationConstants.WorkItemPropertyID, ctx.ItemID.Create( IDType.KeywordType, _workItemPropertyID.Value ) );
					}
					break;
				case SetPropertySourceType.EntityProperty:
					configuration.Set( TaskConfigurationConstants.UseRealName, _useRealName );
					break;
				case SetPropertySourceType.ConstantValue:
					if( _constantValue != null )
					{
						configuration.Set( TaskConfigurationConstants.ConstantValue, _constantValue );
					}
					configuration.Set( TaskConfigurationConstants.IsParseTokens, _isParseTokens );
					configuration.Set( TaskConfigurationConstants.ConstantValueIsArray, _constantValueIsArray );
					break;
				case SetPropertySourceType.eForm:
					if( !string.IsNullOrWhiteSpace( _eFormField ) )
					{
						configuration.Set( TaskConfigurationConstants.EFormField, _eFormField );
					}
					configuration.Set( TaskConfigurationConstants.DeleteEmptyValues, _deleteEmptyValues );
					break;
				case SetPropertySourceType.XMLNode:
					if( !string.IsNullOrWhiteSpace( _xPath ) )
					{
						configuration.Set( TaskConfigurationConstants.XPath, _xPath );
					}
					break;
			}

			if( _sourceType != SetPropertySourceType.ConstantValue && 
				_sourceType != SetPropertySourceType.CurrentUserGroupName && _sourceType != SetPropertySourceType.CurrentUserRoleName )
			{
				configuration.Set( TaskConfigurationConstants.UseArrayForAllKeys, _useArrayForAllKeys );
			}
		}
		#endregion
	}
}
