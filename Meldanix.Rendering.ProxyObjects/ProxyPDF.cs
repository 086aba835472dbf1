/*
 * Forwards PDF operations to a worker obtained from PIMManager, with one request and one reply per
 * call. Each public method fills a PDFProperties request through an init delegate, and a
 * completion delegate copies fields from the reply into locals that the method then returns.
 * Methods that take a Stream go through the overload that first copies the stream to a temporary
 * file and sends its path. The other methods send properties only. Every request carries _key, and
 * Dispose sends a final Dispose command under that key before releasing the worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using Meldanix.Drawing;
using Meldanix.PDF;
using Meldanix.Rendering.Common;
using PIM;

namespace Meldanix.Rendering.ProxyObjects
{
	public class ProxyPDF : ProxyObject, IPDF, IDisposable
	{
		/// <summary>
		/// Each instance has one worker, and every command below, including Dispose, goes through
		/// it.
		/// </summary>
		private IPIMWorker<PDFProperties, PDFProperties> _worker = PIMManager.GetWorker<PDFProperties, PDFProperties>(PIMTYPE.ProxyPDF);

		public long GetPageCount(Stream stream)
		{
			long pageCount = 0L;
			IssueProxyCommand(stream, PDFCommand.GetPageCount, null, delegate(PDFProperties props)
			{
				pageCount = props.PageCount;
			});
			return pageCount;
		}

		public bool EnumerateAvailableFonts(List<string> fonts)
		{
			bool success = false;
			// The caller's list goes out as the request's Fonts, and the reply's fonts are
			// appended after any entries the list already holds.
			IssueProxyCommand(PDFCommand.EnumerateAvailableFonts, delegate(PDFProperties props)
			{
				props.Fonts = fonts;
			}, delegate(PDFProperties props)
			{
				fonts.AddRange(props.Fonts);
				success = true;
			});
			return success;
		}

		public IImage GetImage(Stream stream, long page, ImageRenderingProperties imageProps)
		{
			IImage image = null;
			IssueProxyCommand(stream, PDFCommand.GetImage, delegate(PDFProperties props)
			{
				props.PageNumber = page;
				props.ImageRenderingProperties = imageProps;
			}, delegate(PDFProperties props)
			{
				image = props.Image;
			});
			return image;
		}

		public Stream GeneratePDFPacket(Stream stream, PDFPacketProperties packetProps)
		{
			// The output path is chosen before sending so it can go into the request and be opened
			// here once the call has returned.
			string outputFile = PIMManager.GetUniqueTempFile();
			IssueProxyCommand(stream, PDFCommand.GeneratePacket, delegate(PDFProperties props)
			{
				props.PacketGenerationProperties = packetProps;
				props.OutputFile = outputFile;
			}, null);
			// DeleteOnClose removes the temporary output when the caller disposes the returned
			// stream.
			return new FileStream(outputFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);
		}

		public Stream ConvertXPSToPDF(string XPSFilename)
		{
			Stream fs = null;
			IssueProxyCommand(PDFCommand.ConvertXPSToPDF, delegate(PDFProperties props)
			{
				props.File = XPSFilename;
				props.OutputFile = PIMManager.GetUniqueTempFile();
			}, delegate(PDFProperties props)
			{
				// The caller owns this read-only stream, which is opened on the path the reply
				// reports rather than on a path chosen here.
				fs = new FileStream(props.OutputFile, FileMode.Open, FileAccess.Read);
			});
			return fs;
		}

		public string CreatePDF(List<string> listOfFiles)
		{
			string filename = null;
			IssueProxyCommand(PDFCommand.CreatePDF, delegate(PDFProperties props)
			{
				// No stream is sent; the worker gets the input paths and the reply's OutputFile
				// names the created file.
				props.InputFiles = listOfFiles;
			}, delegate(PDFProperties props)
			{
				filename = props.OutputFile;
			});
			return filename;
		}

		public FileStream CreateTiffFromPDFStream(Stream stream, ref int dpi)
		{
			string outputFile = PIMManager.GetUniqueTempFile();
			// An anonymous method cannot capture a ref parameter, so the reply's DPI passes
			// through this local and is copied to dpi afterwards.
			int tempDPI = 0;
			IssueProxyCommand(stream, PDFCommand.CreateTiffFromPDFStream, delegate(PDFProperties props)
			{
				props.OutputFile = outputFile;
			}, delegate(PDFProperties props)
			{
				tempDPI = props.DPI;
			});
			dpi = tempDPI;
			// The wide sharing lets other handles open or delete the TIFF while the caller reads
			// it, and DeleteOnClose removes it when the stream is closed.
			return new FileStream(outputFile, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose);
		}

		public bool ProcessPDF(Stream stream, Stream output, List<PageAssemblyAttributes> pageAssemblyList, List<WatermarkAttributes> watermarkList)
		{
			bool result = false;
			string outputFile = PIMManager.GetUniqueTempFile();
			IssueProxyCommand(stream, PDFCommand.ProcessPDF, delegate(PDFProperties props)
			{
				props.Watermarks = watermarkList;
				props.PageAssemblies = pageAssemblyList;
				props.OutputFile = outputFile;
			}, delegate(PDFProperties props)
			{
				result = props.IsCommandSuccessful;
			});
			// The worker writes the output file only when processing succeeds.
			if (result)
			{
				// The processed bytes are appended to output at its current position, and the
				// temporary file is deleted when this using block ends.
				using (FileStream processedFile = new FileStream(outputFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose))
				{
					processedFile.CopyTo(output);
				}
			}
			return result;
		}

		public void GetPageInfo(Stream stream, PageInfoProperties pageInfoProps)
		{
			IssueProxyCommand(stream, PDFCommand.GetPageInfo, delegate(PDFProperties props)
			{
				props.PageInfoProperties = pageInfoProps;
			}, delegate(PDFProperties props)
			{
				pageInfoProps = PageInfoProperties.GetPageInfo(props.PageInfoProperties);
			});
		}

		public string GetPDFFromStream(Stream stream, long pageNumber, PDFDocument.PDFContentType pdfContentType)
		{
			string filename = string.Empty;
			IssueProxyCommand(stream, PDFCommand.GetPDFFromStream, delegate(PDFProperties props)
			{
				props.PageNumber = pageNumber;
				props.PDFContentType = pdfContentType;
			}, delegate(PDFProperties props)
			{
				filename = props.OutputFile;
			});
			return filename;
		}

		public string ApplyMarkupsToPDF(Stream stream, List<MarkupRenderingInformation> markups, bool bypassEditLicense = false)
		{
			string filename = string.Empty;
			IssueProxyCommand(stream, PDFCommand.ApplyMarkupsToPDF, delegate(PDFProperties props)
			{
				props.MarkupFiles = markups;
				props.BypassEditLicense = bypassEditLicense;
			}, delegate(PDFProperties props)
			{
				filename = props.OutputFile;
			});
			return filename;
		}

		private void IssueProxyCommand(Stream stream, PDFCommand command, Action<PDFProperties> initAction, Action<PDFProperties> completionAction)
		{
			// Copying starts at the stream's current position, not at its beginning.
			Meldanix.Common.Guard.VerifyArgumentNotNull(stream, "stream");
			long originalsPosition = stream.Position;
			string uniqueTempFile = PIMManager.GetUniqueTempFile();
			// The temporary copy exists only for this using block, so it is gone once the reply
			// has been handled.
			using (FileStream pdfFile = new FileStream(uniqueTempFile, FileMode.Create, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose))
			{
				stream.CopyTo(pdfFile);
				pdfFile.Seek(0L, SeekOrigin.Begin);
				PDFProperties pDFProperties = new PDFProperties
				{
					Key = _key,
					File = uniqueTempFile,
					PDFCommand = command
				};
				if (initAction != null)
				{
					initAction(pDFProperties);
				}
				// The completion delegate receives the reply that Send returns, not the request
				// object.
				PDFProperties result = _worker.Send(pDFProperties);
				completionAction?.Invoke(result);
			}
			// This line is outside the using block, so the caller's position is restored only when
			// no exception was thrown.
			stream.Position = originalsPosition;
		}

		private void IssueProxyCommand(PDFCommand command, Action<PDFProperties> initAction, Action<PDFProperties> completionAction)
		{
			// A request sent without a stream has no File unless the init delegate sets one.
			PDFProperties pDFProperties = new PDFProperties();
			pDFProperties.Key = _key;
			pDFProperties.PDFCommand = command;
			if (initAction != null)
			{
				initAction(pDFProperties);
			}
			PDFProperties result = _worker.Send(pDFProperties);
			completionAction?.Invoke(result);
		}

		/// <summary>
		/// This asks the worker to drop the state it holds under _key, then ends the worker.
		/// </summary>
		public void Dispose()
		{
			PDFProperties pdfProp = new PDFProperties();
			pdfProp.Key = _key;
			pdfProp.PDFCommand = PDFCommand.Dispose;
			try
			{
				// The finally block releases the worker even if sending the Dispose command
				// throws.
				_worker.Send(pdfProp);
			}
			finally
			{
				_worker.Dispose();
			}
		}
	}
}
