using Meldanix.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace Meldanix.FullText
{
	using global::Meldanix.Common;
	using global::Meldanix.DocumentFilters;
	using global::Meldanix.FullText.Models;

	/// <summary>
	/// Provides various shared type functions.
	/// </summary>
	public static class Utilities
	{
		#region Fields

		/// <summary>
		/// Starts at once and then every minute, but each run stops the timer while it works and
		/// re-arms it on exit, so runs never overlap.
		/// </summary>
		private static Timer _fileCleanupTimer = new Timer(lockedFileCleanup, null, TimeSpan.Zero, TimeSpan.FromMinutes(1));
		/// <summary>
		/// Holds paths whose delete failed; an unordered bag, so retry order is not kept and a path
		/// added twice is tried twice.
		/// </summary>
		private static readonly ConcurrentBag<string> _lockedFilesToCleanup = new ConcurrentBag<string>();

		internal static JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore
		};

		/// <summary>
		/// The HitHighlightDocumentCache caches the Highlight Information for the Hits per page so the server only computes it once relying on the serverside baches.
		/// </summary>
		public static ConcurrentDictionary<string, ConcurrentDictionary<string, HitHighlightDocument>> HitHighlightDocumentCache = new ConcurrentDictionary<string, ConcurrentDictionary<string, HitHighlightDocument>>();

		/// <summary>
		/// Single-character tokens, ASCII and CJK punctuation among them, that are never treated as
		/// search terms.
		/// </summary>
		private static readonly List<string> SkipList = new List<string>()
		{
			"'", "!", "\"", "#", "$", "%",  "&", "(", ")", "*", ",",
			"/", "\\", ":", ";", "?", "@", "[", "]", "^", "`", "{",
			"}", "|", "~", "+", "=", "<", ">",
			"-",
			"、",
			"。",
			"「",
			"」",
			".",
			"○",
			"“",
			"《",
		};

		#endregion

		#region Properties

		/// <summary>
		/// File type IDs whose renditions may hold several pages.
		/// </summary>
		internal static List<FileTypes> PossiblePaginatedTypes { get; } = new List<FileTypes>()
		{
			FileTypes.Image,
			FileTypes.Pdf,
			FileTypes.ImageRenderedPdf
		};

		/// <summary>
		/// Gets the filetype IDs that bypass the full text override.
		/// </summary>
		public static long[] BypassFTOverrideTypes = new long[]
		{
			24,
			27,
			57,
			58,
			70,
			60,
			69,
			55,
			44,
		};

		#endregion

		internal static ContentIndexIdentifier CreateIdentifier(Rendition rendition, bool isPaginated)
		{
			// Paginated renditions get a Pagination identifier so per-page handling can tell them
			// apart; every other field is the same in both branches.
			if (isPaginated)
			{
				return new ContentIndexIdentifier(ContentIndexIdentifier.ContentIndexIdentifierType.Pagination, rendition.DocumentID, rendition.Document.DocumentTypeID)
				{
					RevisionID = rendition.RevisionID,
					FileTypeID = rendition.FileTypeID,
					VersionID = rendition.VersionID
				};
			}

			return new ContentIndexIdentifier(ContentIndexIdentifier.ContentIndexIdentifierType.Content, rendition.DocumentID, rendition.Document.DocumentTypeID)
			{
				RevisionID = rendition.RevisionID,
				FileTypeID = rendition.FileTypeID,
				VersionID = rendition.VersionID
			};
		}

		private static void lockedFileCleanup(object state)
		{
			try
			{
				// Stops the timer first so a slow pass, with many or slow deletes, does not let
				// the next tick start a second pass over the same bag.
				_fileCleanupTimer.Change(Timeout.Infinite, Timeout.Infinite);
				var filesToBeRemoved = new List<string>();
				var filePath = string.Empty;
				// Draining the bag while re-adding failures straight away would loop for ever, so
				// failures wait in a local list until the drain ends.
				while (_lockedFilesToCleanup.TryTake(out filePath))
				{
					try
					{
						if (filePath.IsNotNullOrEmpty() && File.Exists(filePath))
						{
							File.Delete(filePath);
						}
					}
					catch (Exception ex)
					{
						Log.WriteWarning($"Failed to delete temp file will attempt again later. {ex}");
						// A failing path is kept for the next pass; nothing ever drops it, so a
						// file that can never be deleted is retried on every pass.
						filesToBeRemoved.Add(filePath);
					}
				}

				if (filesToBeRemoved.Count > 0)
				{
					foreach (var file in filesToBeRemoved)
					{
						_lockedFilesToCleanup.Add(file);
					}
				}
			}
			finally
			{
				// Runs even if the pass throws, so the timer is never left stopped; the next pass
				// is 30 minutes out, then every minute.
				_fileCleanupTimer.Change(TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(1));
			}
		}

		/// <summary>
		/// Tries to delete the given file path.
		/// </summary>
		public static void CleanupTempFile(string filePath)
		{
			try
			{
				// Only files under the temp storage directory are deleted, checked by a
				// case-insensitive substring match; null, blank or missing paths are skipped
				// silently.
				if (!string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath) && filePath.Contains(TempFileStorage.TempDirectory, StringComparison.OrdinalIgnoreCase))
				{
					File.Delete(filePath);
					Log.WriteTrace("Successfully deleted temp file '" + filePath + "'.");
				}
			}
			catch (Exception ex)
			{
				Log.WriteWarning($"Failed to delete temp file '{filePath}' will attempt again later. {ex}");
				// Queued for the background timer to retry; the caller never sees the exception.
				_lockedFilesToCleanup.Add(filePath);
			}
		}

		/// <summary>
		/// Puts together a string that is an acceptable Date Time Format as a String for dtSearch.
		/// </summary>
		/// <param name="dateTime"> The raw DateTime object.</param>
		/// <returns>The normalized string.</returns>
		public static string ToNormalizedDTDateFormat(this DateTime dateTime)
		{
			// Example: 5 March 2024 becomes "M03/D05/Y2024"; month and day are zero-padded to two
			// digits and the year to four.
			return $"M{dateTime.Month.ToString("D2")}/D{dateTime.Day.ToString("D2")}/Y{dateTime.Year.ToString("D4")}";
		}

		internal static Drawing.IImageModification GetMarkupHighlight(Rectangle rect)
		{
			var highlightMarkup = Drawing.ImageModification.GetModification();
			highlightMarkup.Properties.Location = rect;
			highlightMarkup.Properties.Flavor = Drawing.RedactionFlavor.Highlight;
			highlightMarkup.Properties.IsHighlight = true;
			// GDI+ colours must be converted to a Win32 COLORREF value for the markup layer.
			highlightMarkup.Properties.MarkupColor = ColorTranslator.ToWin32(Color.Yellow);

			return highlightMarkup;
		}

		internal static List<Drawing.IImageModifications> GetMarkupList(Stream imageStream, List<Drawing.IImageModification> highlights)
		{
			var masterList = new List<Meldanix.Drawing.IImageModifications>();
			// The zero is passed through unchanged; all highlights go into a single modification
			// set for the stream.
			var modifications = Meldanix.Drawing.ImageModifications.GetModifications(0, imageStream, highlights);

			masterList.Add(modifications);

			return masterList;
		}

		internal static string StripOutHTML(this string sourceString)
		{
			if (!string.IsNullOrEmpty(sourceString))
			{
				// Decodes entities before stripping tags, so encoded markup such as "&lt;b&gt;"
				// becomes a tag and is removed too.
				sourceString = WebUtility.HtmlDecode(sourceString);

				//Strip out HTML
				sourceString = Regex.Replace(sourceString, "<.*?>", string.Empty);
			}

			return sourceString;
		}

		/// <summary>
		/// Attempts to convert from an RenditionID to a ContentType.
		/// </summary>
		///<param name="RenditionID">The ID of the Rendition.</param>
		/// <returns>An indicator of the result: success or failure, or NA (meaning the RenditionID can't be mapped to a ContentType).</returns>
		public static ContentType GetContentType(long RenditionID)
		{
			var type = ContentType.NA;

			// Only rendition IDs 59 and 32 map to Original; every other ID returns NA.
			if (RenditionID == 59 || RenditionID == 32)
			{
				type = ContentType.Original;
			}

			return type;
		}

		/// <summary>
		/// Returns the document stream for the rendition provided.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="rendition"></param>
		/// <returns></returns>
		public static Stream GetDocumentStream(Session session, Rendition rendition)
		{
			var doc = new DocumentDataProvider(session);
			// Stream is null when the provider returns no document.
			var stream = doc.GetDocument(rendition, GetContentType(rendition.ID), new GetDocumentProperties())?.Stream;
			// These rendition IDs are also in BypassFTOverrideTypes; their content is converted to
			// HTML5 before it is returned.
			if (rendition.ID == 69 || rendition.ID == 55 || rendition.ID == 44)
			{
				stream = DocFiltersHandler.ConvertToHTML5(stream);
			}

			return stream;
		}

		/// <summary>
		/// Determines if the environment is configured to run a search.
		/// </summary>
		/// <param name="session"></param>
		public static bool ShouldDisplaySearch(Session session)
		{
			var isValid = false;
			Core.License.LicenseManager licenseManager = Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);
			Core.License.LicenseBase license = null;
			// Acquiring the server licence is the test; a failure returns false instead of
			// throwing, unlike ValidateServerInstall.
			if (licenseManager.TryAcquireServerLicense(ServerProductCode.FullTextSearchServer, out license))
			{
				isValid = true;
			}

			return isValid;
		}

		/// <summary>
		/// Validates the FullText server is appropriately licensed.
		/// </summary>
		/// <param name="session">The current session.</param>
		public static void ValidateServerInstall(Session session)
		{
			Core.License.LicenseManager licenseManager = Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);
			Core.License.LicenseBase license = null;
			if (!licenseManager.TryAcquireServerLicense(ServerProductCode.FullTextSearchServer, out license))
			{
				throw new System.InvalidOperationException($"Unable to invoke a FullText Search operation without being licensed for {ServerProductCode.FullTextSearchServer}");
			}
		}
	}
}
