/*
 * Signature field value for offline documents. Its image is read lazily from the signature
 * instance's image document, and its equality follows the RemoteID of the underlying data object.
 */
using System.IO;
using System.Linq;
using Meldanix.Common.Core.Signatures;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Types;

namespace Meldanix.Disconnected.Core.Signature
{
	internal sealed class DisconnectedSignatureFieldValue : SignatureFieldValue
	{
		private SignatureInstance _instance;
		private Stream _stream;

		public DisconnectedSignatureFieldValue(SignatureInstance instance)
		{
			_instance = instance;
		}

		public override Stream ImageStream
		{
			get
			{
				// The stream is cached after the first successful lookup. If no document is found,
				// it stays null and the next read tries again.
				if (_stream == null)
				{
					// With no image document ID yet, the data object is resolved and the instance
					// is reloaded from it, so that the ID can be read.
					if (_instance.SignatureImageDocumentID == 0)
					{
						var dataObject = _instance.DisconnectedDataObject as SignatureInstanceDataObject;
						dataObject.Resolve();

						var loader = new DataObjectLoader(dataObject.AsEnumerable());
						_instance.Load(loader);
					}

					var document = Document.FromID(_instance.SignatureImageDocumentID);
					if (document != null)
					{
						// Only the first page's stream is used as the signature image.
						_stream = document.Pages.First().Stream;
					}
				}

				return _stream;
			}

			set
			{
				_stream = value;
			}
		}

		public override bool Equals(object obj)
		{
			var other = obj as DisconnectedSignatureFieldValue;
			var otherInstance = other == null ? null : other._instance.DisconnectedDataObject as SignatureInstanceDataObject;
			var dataobj = _instance.DisconnectedDataObject as SignatureInstanceDataObject;
			return other!=null && otherInstance.RemoteID == dataobj.RemoteID;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
