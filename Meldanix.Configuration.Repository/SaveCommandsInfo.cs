using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using System.Xml;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Common.Core.Configuration;
using System.Linq;

namespace Meldanix.Configuration.Repository
{
	/// <summary>
	/// This object contains the commands and blobs needed for a <see cref="Meldanix.Configuration.Repository.Commands.IInternalCommand.Save"/> call.
	/// </summary>
	/// <remarks>
	/// This type is necessary when a repository instance and repository server are in <see cref="Meldanix.RepType.Mixed"/> mode.
	/// This allows the commands and blobs to be serialized to a common format, which can then be deserialized into an
	///	instance of a <see cref="ServerRepositoryCommandData"/>-derived type that implements the
	///	<see cref="Meldanix.Common.Core.Repository.IRepositoryCommandData"/> interface.
	/// </remarks>
	public class SaveCommandsInfo : IDisposable
	{
		#region Private Members

		/// <summary>
		/// Populated only by the public commandList constructor; instances built from XML or by
		/// CreateAsync keep this list empty.
		/// </summary>
		private List<ICommand> _commandList = new List<ICommand>();
		/// <summary>
		/// Maps blob key to (temp file path, open stream). The path may be null or blank when the
		/// stream did not come from a file this instance opened.
		/// </summary>
		private Dictionary<string, Tuple<string, Stream>> _key2BlobStream = new Dictionary<string, Tuple<string, Stream>>();
		private string _commandsXml;
        private bool _isDisposed = false;
		#endregion

		#region Constructors

		private SaveCommandsInfo()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="SaveCommandsInfo"/> class
		/// with the commands from the specified commandList.
		/// </summary>
		/// <param name="commandList">The commands to add to this SaveCommandsInfo.</param>
		public SaveCommandsInfo(IEnumerable<ICommand> commandList)
		{
			_commandList.AddRange(commandList);
		}
        
		/// <summary>
		/// Creates a new instance of the <see cref="SaveCommandsInfo"/> class
		/// based on the specified <paramref name="commandsXml"/> and <paramref name="blobList"/>.
		/// </summary>
		/// <param name="commandsXml">XML representation of the command objects.</param>
		/// <param name="blobList">List of blob objects.</param>
		public SaveCommandsInfo(string commandsXml, IEnumerable<KeyValuePair<string, Tuple<string, Stream>>> blobList)
		{
			_commandsXml = commandsXml;
			// Takes ownership of the supplied streams; Dispose closes them and deletes their
			// files. A duplicate key throws here, assuming AddRange adds entry by entry.
			_key2BlobStream.AddRange(blobList);
		}
        ~SaveCommandsInfo()
        {
            Dispose(false);
        }
        #endregion

		#region Public Properties

		/// <summary>The list of commands to be saved.</summary>
		public IEnumerable<ICommand> Commands { get { return _commandList; } }

		/// <summary>XML representation of the commands to be saved.</summary>
		public string CommandsXml { get {return _commandsXml; } }

		/// <summary>List of the keys to the blob objects.</summary>
		public IEnumerable<string> BlobKeys { get { return _key2BlobStream.Keys; } }

		#endregion

		#region Public Methods
        
		/// <summary>
		/// Gets the blob corresponding to the specified key.
		/// </summary>
		/// <param name="key">Key for looking up blob.</param>
		/// <returns>Blob corresponding to key.</returns>
		public Stream GetBlobStream(string key)
		{
			Tuple<string, Stream> keyTuple;
			return _key2BlobStream.TryGetValue(key, out keyTuple) ? keyTuple.Item2 : null;
		}

		public static async Task<SaveCommandsInfo> CreateAsync(IEnumerable<ICommand> commandList, CancellationToken cancellation)
		{
			// Keys are compared ignoring case, so two blobs whose keys differ only in case throw a
			// duplicate-key error during AddRange.
			var key2BlobFileName = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
			string commandsXml;
			// UTF-8 without a byte order mark, so the decoded string does not start with a BOM
			// character.
			var textEncoding = new UTF8Encoding(false);

			using (MemoryStream memStream = new MemoryStream())
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				// Character checking is off so that characters invalid in XML are written rather
				// than causing an exception.
				settings.CheckCharacters = false;
				settings.Encoding = textEncoding;

				// The writer must be disposed (flushed) before memStream.ToArray(), or the XML
				// would be truncated.
				using (XmlWriter xmlWriter = XmlWriter.Create(memStream, settings))
				{
					key2BlobFileName.AddRange(await SerializeCommandListAsync(commandList, xmlWriter, cancellation).ConfigureAwait(false));
				}
				commandsXml = System.Text.Encoding.UTF8.GetString(memStream.ToArray());
			}


			var retVal = new SaveCommandsInfo();
			retVal._commandsXml = commandsXml;
			foreach (var kvp in key2BlobFileName)
			{
				// Each blob file stays open until Dispose. If one open fails, files opened earlier
				// are not closed here, because retVal is never returned.
				var inStream = File.OpenRead(kvp.Value);

				retVal._key2BlobStream.Add(kvp.Key, new Tuple<string, Stream>(kvp.Value, inStream));
			}

			return retVal;
		}
		#endregion

		#region Private Implementation


		/// <summary>
		/// Returns a map of "&lt;UniqueCommandDataId&gt;:&lt;blob key&gt;" to the blob file name.
		/// Example: data id "7" with blob "body" gives "7:body". ServerRepositoryCommandData
		/// rebuilds the same form to find its stream.
		/// </summary>
		private static async Task<Dictionary<string, string>> SerializeCommandListAsync(IEnumerable<ICommand> commandList, XmlWriter xmlWriter, CancellationToken cancellation)
        {
            var key2BlobFileName = new Dictionary<string, string>();
            // commandList is enumerated twice, once for this count and once for the loop.
            ConfigurationLog.Write("Serializing {0} commands", commandList.Count());
            xmlWriter.WriteStartElement("Commands");
            foreach (ICommand command in commandList)
            {
                using (var commandData = await command.SerializeAsync(cancellation).ConfigureAwait(false))
                {
                    // Commands that serialize to null produce no Command element at all.
                    if (commandData == null)
                        continue;

                    xmlWriter.WriteStartElement("Command");
                    xmlWriter.WriteAttributeString("type", Convert.ToString(command.CommandType));

                    if (command.CommandRepositoryItemType != Common.Core.Repository.RepositoryItemType.Unknown)
                    {
                        xmlWriter.WriteAttributeString("reptype", Convert.ToString(command.CommandRepositoryItemType));
                    }

                    // Unlike the other awaits, this one does not call ConfigureAwait(false), so it
                    // resumes on the captured context.
                    ItemID itemLockID = await command.GetItemLockIDAsync();

                    if (itemLockID != null && itemLockID != ItemID.None)
                    {
                        xmlWriter.WriteAttributeString("ItemLock_Type", Convert.ToString(itemLockID.Type));
                        xmlWriter.WriteAttributeString("ItemLock_ID", Utility.GetItemIDAsPropertyValue(itemLockID));
                    }

                    xmlWriter.WriteStartElement("Data");

                    // Blobs are taken after WriteXml, presumably so the written XML can list their
                    // keys; GetAndRemoveBlobs hands file ownership to this map.
                    commandData.WriteXml(xmlWriter);
                    foreach (var kvp in commandData.GetAndRemoveBlobs())
                    {
                        key2BlobFileName.Add(commandData.UniqueCommandDataId + ":" + kvp.Key, kvp.Value);
                    }

                    //End Data element
                    xmlWriter.WriteEndElement();

                    //End Command element
                    xmlWriter.WriteEndElement();
                }
            }
            //End CommandList element
            xmlWriter.WriteEndElement();
            return key2BlobFileName;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Errors are logged per blob and do not stop cleanup of the remaining entries.
            // _isDisposed is set only after the loop.
            if (_isDisposed) return;

            foreach (var kvp in _key2BlobStream)
            {
                try
                {
                    // The stream is closed before File.Delete, since an open handle from
                    // File.OpenRead would make the delete fail.
                    kvp.Value.Item2.Dispose();
                    if (!string.IsNullOrWhiteSpace(kvp.Value.Item1) && File.Exists(kvp.Value.Item1))
                    {
                        File.Delete(kvp.Value.Item1);
                    }
                    else if (kvp.Value.Item2 is Meldanix.Common.TempFileStorage.SecurableStream securableStream)
                    {
                        securableStream.TempFile.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write("Unable to clean temporary blob file: {0} (key={1})", kvp.Value.Item1, kvp.Key);
                    ConfigurationLog.Write(ex);
                }
            }
            _isDisposed = true;
        }

        #endregion
    }
}
