/*
 * Creates a new message-type mapping under an EIS messaging type and packages it for the client.
 * ExecuteOverrideAsync builds the mapping in the repository, attaches it to its parent type and
 * keeps it in a field. SerializeAsync and the EISMsgTypeMapping property both read that field, so
 * they depend on execution having run first.
 */
using System.IO;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.EISMessaging
{
	public class AddEISMsgTypeMappingCommand : AddCommandBase<EISMsgTypeMapping>
	{
		#region Private/Internal Members

		//Create a mapping, but client must set other fields
		private EISMessagingType _msgType;
		private EISMsgTypeMapping _msgTypeMapping;
		private string _mappingName = string.Empty;
		/// <summary>
		/// Property name under which any upload blob data is stored in the serialized command.
		/// </summary>
		private const string AddBlobBufferPropName = "_newBlobData";

		#endregion

		#region Constructors

		public AddEISMsgTypeMappingCommand( EISMessagingType msgType, string mappingName )
			: base( RepositoryCommandType.EisMsgAddTypeMapping, true )
		{
			_msgType = msgType;
			_mappingName = mappingName;
		}

        #endregion

        protected override async Task<EISMsgTypeMapping> ExecuteOverrideAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation )
		{
			_msgTypeMapping = await Configuration.Repository.Items.EISMsgTypeMapping.CreateAsync( repository, _msgType, _mappingName, cancellation );

			// The mapping is attached to its parent type only after it has been created, so the
			// parent receives a complete item.
			await _msgType.AttachMappingAsync( _msgTypeMapping );

			return _msgTypeMapping;
		}

		public override async Task<ClientRepositoryCommandData> SerializeAsync( System.Threading.CancellationToken cancellation )
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData( CommandType );

			// Upload data becomes a blob only when it is non-blank; null, empty or whitespace-only
			// data adds no blob.
			if( !string.IsNullOrWhiteSpace( _msgTypeMapping.UploadBlobData ) )
			{
				using( Stream uploadDataStream = Utility.StreamFromString( _msgTypeMapping.UploadBlobData ) )
					command.AddBlob( AddBlobBufferPropName, uploadDataStream );
			}

			// The mapping's data objects are added after any blob, whether or not a blob was
			// written.
			await command.AddDataObjectsAsync( _msgTypeMapping );

			return command;
		}

		/// <summary>
		/// Holds null until ExecuteOverrideAsync has assigned the created mapping.
		/// </summary>
		public EISMsgTypeMapping EISMsgTypeMapping
		{
			get { return _msgTypeMapping; }
		}
	}
}
