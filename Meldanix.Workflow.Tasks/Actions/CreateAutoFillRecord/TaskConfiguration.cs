/*
 * Holds one setting, a keyset ID, and moves it between stored task settings under the key
 * "KeysetNum" and a studio configuration under the key "KeySetID", where it travels as an item ID
 * of type Keyset. Only positive values are read from or written to storage, so 0 or a missing key
 * stands for the default field set.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.CreateAutoFillRecord
{
	/// <summary>
	/// The configuration object for a Create Autofill Record task.
	/// </summary>
	public class TaskConfiguration : TaskConfigurationBase
	{
		#region Private fields
		private long _keySetID;
		#endregion

		#region Public Properties
		/// <summary>
		/// Identifies which autofill fields to use for the autofill record, or 0 for default.
		/// </summary>
		public long KeySetID
		{
			get { return _keySetID; }
			set { SetField( ref _keySetID, value ); }
		}
		#endregion

		#region Overriden Methods
		/// <inheritdoc/>
		protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, nameof( reader ) );

			// A stored value of 0 or below is skipped like a missing key, so KeySetID keeps
			// whatever it held before this call, 0 on a new object.
			if( reader.TryGetValue( "KeysetNum", out long keySetID ) && keySetID > 0 )
			{
				KeySetID = keySetID;
			}
		}

		/// <inheritdoc/>
		protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, nameof( writer ) );

			// With KeySetID at 0 no key is written at all, so a later ReadOverride finds nothing
			// and leaves the property at its prior value.
			if( KeySetID > 0 )
			{
				writer.Set( "KeysetNum", KeySetID );
			}
		}

		/// <inheritdoc/>
		protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );

			// The studio value arrives as an item ID and only its numeric ID is kept; when the key
			// is absent, KeySetID is left unchanged.
			if( configuration.TryGetValue( TaskConfigurationConstants.KeySetID, out IItemID autofillCriteriaID ) )
			{
				KeySetID = autofillCriteriaID.ID;
			}
		}

		/// <inheritdoc/>
		protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( ctx, nameof( ctx ) );
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );

			if( KeySetID != 0 )
			{
				configuration.Set( TaskConfigurationConstants.KeySetID, ctx.ItemID.Create( IDType.Keyset, KeySetID ) );
			}
		}

		private static class TaskConfigurationConstants
		{
			/// <summary>
			/// Inside this class, nameof resolves to the constant's own name, so the studio key is
			/// the literal "KeySetID".
			/// </summary>
			public const string KeySetID = nameof( KeySetID );
		}
		#endregion
	}
}
