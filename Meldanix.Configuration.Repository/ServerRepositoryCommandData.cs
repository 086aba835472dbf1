using Meldanix.Common;
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Meldanix.Configuration.Repository
{
    public class ServerRepositoryCommandData : RepositoryCommandData
    {
        #region Private Members

        /// <summary>
        /// Local blob keys are matched ignoring case, matching the lookup dictionary built in
        /// SaveCommandsInfo.CreateAsync.
        /// </summary>
        private readonly Dictionary<string, Stream> _key2BlobStream = new Dictionary<string, Stream>(StringComparer.InvariantCultureIgnoreCase);
        private readonly SaveCommandsInfo _savedCommandsInfo;
        #endregion


        /// <summary>
		/// Creates a new instance of the <see cref="ServerRepositoryCommandData"/> class from the specified <see cref="XmlReader"/> instance.
		/// </summary>
		/// <param name="xmlReader">An <see cref="XmlReader"/> instance set to the location of the command's serialized data.</param>
		/// <param name="savedCommandsInfo">The commands to save.</param>
		public ServerRepositoryCommandData(XmlReader xmlReader, SaveCommandsInfo savedCommandsInfo) : base(null)
		{
			_savedCommandsInfo = savedCommandsInfo;
			ReadXml(xmlReader);
		}

		/// <summary>
		/// Gets the stream with the specified <paramref name="key"/>.
		/// </summary>
		/// <param name="key">A key that identifies the stream.</param>
		/// <returns>The specified stream, or <see langword="null"/> if <paramref name="key"/> is not valid.</returns>
		public Stream GetBlobStream( string key )
		{
			Stream stream;
			if(_key2BlobStream.TryGetValue(key, out stream))
			{
				return stream;
			}
	
			return null;
		}

		/// <summary>
		/// Indicates whether the command has a stream with the specified key.
		/// </summary>
		/// <param name="key">Key for looking up stream.</param>
		/// <returns><see langword="True"/> if there is a stream with the specified key; otherwise <see langword="false"/>.</returns>
		public bool HasBlobStream(string key)
		{
			Stream stream;
			return _key2BlobStream.TryGetValue(key, out stream);
		}

        /// <summary>
        /// Handles an empty blob-keys element (already at its end) by skipping only the final Read.
        /// Keys with no matching stream, or read without a SaveCommandsInfo, are dropped silently.
        /// </summary>
        protected override void ReadBlobKeysElement(XmlReader xmlReader)
		{
			if (XmlReaderUtils.IsEndElement(xmlReader, XML_BLOBKEYS) == false)
			{
				// move past blob keys start element
				xmlReader.Read();

				while (XmlReaderUtils.IsEndElement(xmlReader, XML_BLOBKEYS) == false)
				{
					string key = xmlReader.ReadElementContentAsString();
					if(_savedCommandsInfo != null)
					{
						// Rebuilds the "<UniqueCommandDataId>:<key>" form used in
						// SerializeCommandListAsync. UniqueCommandDataId must already have been
						// read from the XML before this element.
						var uniqueKey = this.UniqueCommandDataId + ":" + key;
						var blobStream = _savedCommandsInfo.GetBlobStream(uniqueKey);
						if(blobStream != null)
						{
							// The stream is shared with, not copied from, SaveCommandsInfo, which
							// still owns and disposes it. A repeated key throws.
							_key2BlobStream.Add(key, blobStream);
						}
					}
				}
			}

			// move past blob keys end element
			xmlReader.Read();
		}
    }
}
