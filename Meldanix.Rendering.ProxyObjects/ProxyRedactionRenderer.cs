/*
 * Sends a batch of image redactions to an image worker from PIMManager and replaces each caller's
 * image stream with the processed result. ProcessRedactions copies every image stream and markup
 * stream to temporary files and describes them by path in a single ProxyRedactions request. After
 * one Send, it opens the files named in the reply. Reply annotations are matched to inputs by
 * index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Drawing;
using Meldanix.Rendering.Common;
using PIM;

namespace Meldanix.Rendering.ProxyObjects
{
	public class ProxyRedactionRenderer : ProxyObject, IRedactionRenderer, IDisposable
	{
		private bool disposedValue;

		private IPIMWorker<ImageProperties, ImageProperties> _worker = PIMManager.GetWorker<ImageProperties, ImageProperties>(PIMTYPE.ProxyImage);

		private string _tempDirectory = string.Empty;

		public ImageFileType SaveFormat { get; set; } = ImageFileType.PNG;
		public string SaveFormatExtension { get; set; } = "tif";
		public string TempDirectory
		{
			// An unset or empty value falls back to PIMManager.TempDirectory.
			get
			{
				if (string.IsNullOrEmpty(_tempDirectory))
				{
					return PIMManager.TempDirectory;
				}
				return _tempDirectory;
			}
			set
			{
				_tempDirectory = value;
			}
		}
		public bool OwnTempFileDisposal { get; set; }

		public bool ProcessRedactions(List<IImageModifications> modifications, bool useColor, bool convertRedactionToBitonal = false, bool fromUnity = false)
		{
			ImageProperties imgProp = new ImageProperties();
			imgProp.ImageCommand = Command.ProcessRedactions;
			imgProp.ProxyRedactions = new ProxyRedactions();
			imgProp.ProxyRedactions.UseColor = useColor;
			imgProp.ProxyRedactions.ConvertRedactionToBitonal = convertRedactionToBitonal;
			imgProp.ProxyRedactions.FromUnity = fromUnity;
			imgProp.ProxyRedactions.TempDirectory = TempDirectory;

			foreach (var imageMod in modifications)
			{
				string tempTifPath = PIMManager.GetUniqueTempFile();
				// FileOptions.None keeps these copies on disk after their handles close, so they
				// still exist when Send runs later.
				using (var tempTifFile = new FileStream(tempTifPath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.None))
				{
					ProxyImageModifications proxMods = new ProxyImageModifications();
					// The copy starts at the stream's current position, and that position is not
					// restored afterwards.
					imageMod.StreamToBeModified.CopyTo(tempTifFile);
					proxMods.PathToImage = tempTifPath;
					var modList = new List<ProxyImageModification>();
					foreach (var mod in imageMod.Modifications)
					{
						ProxyImageModification proxMod = new ProxyImageModification();
						if (mod.MarkupStream != null)
						{
							string tempMarkupPath = PIMManager.GetUniqueTempFile();
							using (var tempMarkupFile = new FileStream(tempMarkupPath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.None))
							{
								mod.MarkupStream.CopyTo(tempMarkupFile);
								proxMod.PathToMarkup = tempMarkupPath;
							}
						}
						proxMod.Properties = mod.Properties;
						modList.Add(proxMod);
					}
					proxMods.Modifications = modList;
					// Annotations are added in the same order as modifications, which the index
					// loop after Send relies on.
					imgProp.ProxyRedactions.Annotations.Add(proxMods);
				}
			}
			var retVals = _worker.Send(imgProp);
			for (int i = 0; i < modifications.Count; i++)
			{
				// Reply annotation i must belong to modifications[i]; with two inputs,
				// Annotations[0] and Annotations[1] replace the first and second streams.
				string tempTifPath = retVals.ProxyRedactions.Annotations[i].PathToImage;
				// The old stream is replaced without being disposed here, and the new stream
				// deletes its file when the caller closes it.
				modifications[i].StreamToBeModified = new FileStream(tempTifPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose);
			}

			return true;
		}

		protected virtual void Dispose(bool disposing)
		{
			// disposedValue turns repeated Dispose calls into no-ops.
			if (!disposedValue)
			{
				if (disposing)
				{
					((IDisposable)_worker).Dispose();
				}
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
		}

	}
}
