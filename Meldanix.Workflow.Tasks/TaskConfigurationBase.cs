using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Workflow.Tasks
{
	/// <summary>
	/// Defines a base implementation for a task type configuration.
	/// </summary>
	public class TaskConfigurationBase : ITaskTypeConfiguration, IStudioTaskConfigurationConversion
	{
		#region Fields
		private bool _isReadOnly;
		private PropertyBagType _propertyBagType;
		private IRelatedTaskConfiguration _relatedConfiguration;
		#endregion

		/// <summary>
		/// Constructor for a new instance of TaskConfigurationBase.
		/// </summary>
		public TaskConfigurationBase()
		{
			
		}
		
		#region Properties
		/// <summary>
		/// Gets a value that determines if the task configuration is read only.
		/// </summary>
		/// <remarks>
		/// This property is read only and is set after creating a new instance from task configuration information or by using the MakeReadOnly method.
		/// <para>
		/// Task configuration objects that instantiate with an ITaskConfiguration will have this flag automatically set to true by the API.
		/// </para>
		/// <para>
		/// The Write method will have no effect when this value is true.
		/// </para>
		/// </remarks>
		public bool IsReadOnly
		{
			get { return _isReadOnly; }
		}

		/// <summary>
		/// Gets and sets the property bag type for the configured task.
		/// </summary>
		/// <remarks>
		/// Default value is PropertyBag_None.
		/// </remarks>
		public virtual PropertyBagType PropertyBagType
		{
			get { return _propertyBagType; }
			set { SetField( ref _propertyBagType, value ); }
		}

		/// <summary>
		/// Gets and sets the related configuration for the configured task.
		/// </summary>
		public virtual IRelatedTaskConfiguration RelatedConfiguration
		{
			get { return _relatedConfiguration; }
            set { SetField( ref _relatedConfiguration, value ); }
        }
		#endregion

        #region Protected Methods
        /// <summary>
        /// Every property setter routes through this method, so a write after MakeReadOnly throws
        /// and the field is left unchanged.
        /// </summary>
        protected void SetField<T>( ref T field, T value, [CallerMemberName] string propertyName = null )
        {
            Guard.DoNotVerify( field );
            Guard.DoNotVerify( value );
            Guard.DoNotVerify( propertyName );
            
            VerifyIsReadWrite();
            field = value;
        }
		#endregion

		#region Public Methods
		/// <summary>
		/// Throws if the object is read only. The property bag and related configuration are set
		/// before ReadOverride, so an override sees them already in place.
		/// </summary>
		public void Read( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, "reader" );
			VerifyIsReadWrite();

			PropertyBagType = reader.GetPropertyBagType();
			RelatedConfiguration = reader.GetRelatedConfiguration();

			ReadOverride( ctx, reader );
		}

		/// <summary>
		/// The default throws unless the reader also implements
		/// ITaskTypeConfigurationInternalReader.
		/// </summary>
		protected virtual void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, "reader" );

			// Easiest default implementation: convert reader to ITaskconfiguration and let ConvertFromStudioTaskConfiguration do it.
			var studioReader = GetReaderAs< ITaskTypeConfigurationInternalReader >( reader );
			// ConvertFromStudioTaskConfiguration calls ConvertFromStudioTaskConfigurationOverride,
			// which calls ReadOverride again. A subclass must override at least one of this method
			// and ConvertFromStudioTaskConfigurationOverride, or the two defaults recurse without
			// end.
			ITaskConfiguration taskConfig = studioReader.ReadAsTaskConfiguration();
			ConvertFromStudioTaskConfiguration( ctx, taskConfig );

			// Derived classes that do not use ITaskConfiguration (or just a new custom way)
			// can override this method to directly do it instead.
		}

		/// <summary>
		/// Has no read-only check. Writing does not change this object.
		/// </summary>
		public void Write( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, "writer" );

			writer.SetPropertyBagType( PropertyBagType );
			writer.SetRelatedConfiguration( RelatedConfiguration );

			WriteOverride( ctx, writer );
		}

		protected virtual void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, "writer" );

			// Easiest default implementation: convert to ITaskconfiguration and let ConvertToStudioTaskConfiguration do it.
			var studioWriter = GetWriterAs< ITaskTypeConfigurationInternalWriter >( writer );
			// As with reading, WriteOverride and ConvertToStudioTaskConfigurationOverride call
			// each other by default. A subclass must override at least one of them.
			ITaskConfiguration taskConfig = ctx.CreateTaskConfiguration();
			ConvertToStudioTaskConfiguration( ctx, taskConfig );
			studioWriter.WriteFromTaskConfiguration( taskConfig, Enumerable.Empty< string >() );

			// Derived classes that do not use ITaskConfiguration (or just a new custom way)
			// can override this method to directly do it instead.
		}

		public void ConvertToStudioTaskConfiguration( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( ctx, "ctx" );
			Guard.VerifyArgumentNotNull( configuration, "configuration" );

			// Direct cast: a configuration that does not implement ITaskConfigurationInternal
			// throws InvalidCastException.
			var internalConfig = (ITaskConfigurationInternal) configuration;
			internalConfig.WFPropertyBagType = PropertyBagType;
			internalConfig.RelatedConfiguration = RelatedConfiguration;

			ConvertToStudioTaskConfigurationOverride( ctx, configuration );
		}

		protected virtual void ConvertToStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( ctx, "ctx" );
			Guard.VerifyArgumentNotNull( configuration, "configuration" );

			// Easiest default implementation: treat the ITaskConfiguration as a writer and call WriteOverride.
			WriteOverride( ctx, CreateWriter( configuration ) );

			// Derived classes that do not use ITaskConfiguration (or just a new custom way)
			// can override this method to directly do it instead.
		}

		public void ConvertFromStudioTaskConfiguration( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, "configuration" );

			VerifyIsReadWrite();

			PropertyBagType = configuration.WFPropertyBagType;
			RelatedConfiguration = configuration.RelatedConfiguration;

			ConvertFromStudioTaskConfigurationOverride( ctx, configuration );
		}

		protected virtual void ConvertFromStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, "configuration" );

			// The cast is here only to throw InvalidCastException early when the configuration
			// does not also implement the internal writer interface.
			_ = (ITaskTypeConfigurationInternalWriter) configuration;

			// Easiest default implementation: treat the ITaskConfiguration as a reader and call ReadOverride.
			ReadOverride( ctx, CreateReader( configuration ) );

			// Derived classes that do not use ITaskConfiguration (or just a new custom way)
			// can override this method to directly do it instead.
		}

		protected ITaskTypeConfigurationReader CreateReader( ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, "configuration" );

			// Direct cast: this throws InvalidCastException where GetReaderAs would throw its own
			// message.
			return (ITaskTypeConfigurationReader) configuration;
		}

		protected ITaskTypeConfigurationWriter CreateWriter( ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, "configuration" );

			return (ITaskTypeConfigurationWriter) configuration;
		}

		protected Treader GetReaderAs< Treader >( ITaskTypeConfigurationReader reader )
			where Treader : class, ITaskTypeConfigurationReader
		{
			Guard.VerifyArgumentNotNull( reader, "reader" );

			var result = reader as Treader;
			if( result == null )
			{
				throw new Exception( $"Cannot get task type configuration reader as {typeof( Treader ).FullName}" );
			}

			return result;
		}

		protected Twriter GetWriterAs< Twriter >( ITaskTypeConfigurationWriter writer )
			where Twriter : class, ITaskTypeConfigurationWriter
		{
			Guard.VerifyArgumentNotNull( writer, "writer" );

			var result = writer as Twriter;
			if( result == null )
			{
				throw new Exception( $"Cannot get task type configuration writer as {typeof( Twriter ).FullName}" );
			}

			return result;
		}

		/// <summary>
		/// Sets the IsReadOnly flag to true.
		/// </summary>
		/// <remarks>
		/// This method can be used after successfully instantiating from a TaskConfiguration or will be called automatically
		/// by the API the derived TaskConfiguration instantiates with a TaskConfiguration.  Derived task configuration classes
		/// that do not derive from TaskConfiguration directly can add additional code to call this method when appropriate.
		/// </remarks>
		public void MakeReadOnly()
		{
			_isReadOnly = true;
			OnReadOnlyStateChanged();
		}

		protected void VerifyIsReadWrite()
		{
			if( _isReadOnly )
			{
				throw new System.Exception( "Task configuration is read only" );
			}
		}

		protected virtual void OnReadOnlyStateChanged()
		{
			// To be overriden by derived classes to become notified when read only state as been toggled to true.
		}
		#endregion
	}
}
