/*
 * Provides the base for plain-text reports. A subclass supplies the sections and a description,
 * and CreateAndArchiveReport renders the sections to UTF-8 text in memory, passes the stream and
 * description to the report archiver and returns its number. Each section is a heading between two
 * rules of 100 '=' characters, followed by its entries, with a blank line between sections. Every
 * output line is wrapped to at most 100 characters.
 */
using Meldanix.PlatterManagement.Dependencies;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Meldanix.PlatterManagement.Core.Services
{
	public abstract class ReportBuilderBase
	{
		protected const int LineWidth = 100;

		/// <summary>
		/// A long line may be broken after any of these characters; the break character stays at
		/// the end of the first piece.
		/// </summary>
		protected static readonly char[] SplitChars = new[]
		{
			' ', ',', '"', '\'', '/', '\\', '\n'
		};

		private IReportArchiver _reportArchiver;

		public abstract string GetDescription();
		public abstract IEnumerable<ReportSection> GetReportSections();

		public ReportBuilderBase(IReportArchiver reportArchiver)
		{
			_reportArchiver = reportArchiver;
		}

		public long CreateAndArchiveReport()
		{
			var stream = CreateReport();
			return ArchiveStream(stream);
		}

		private Stream CreateReport()
		{
			var stream = new MemoryStream();

			// leaveOpen true keeps the MemoryStream usable after disposal flushes the writer, so
			// the stream can be rewound and archived.
			using (var writer = new StreamWriter(stream, Encoding.UTF8, 4096, true))
			{
				var first = true;

				foreach (var section in GetReportSections())
				{
					if (!first)
					{
						WriteLine(writer);
					}
					else
					{
						first = false;
					}

					WriteLine(writer, new string('=', LineWidth));
					WriteLine(writer, section.Heading);
					WriteLine(writer, new string('=', LineWidth));

					foreach (var entry in section.Entries)
					{
						WriteLine(writer, entry);
					}
				}
			}

			// Rewinds the stream so the archiver reads from the start.
			stream.Seek(0, SeekOrigin.Begin);

			return stream;
		}

		private long ArchiveStream(Stream stream)
		{
			return _reportArchiver.ArchiveReportStream(stream, GetDescription());
		}

		private void WriteLine(StreamWriter writer, string text = "")
		{
			foreach (var line in SplitText(text))
			{
				writer.WriteLine(line);
			}
		}

		private IEnumerable<string> SplitText(string text)
		{
			// Turns CRLF and lone CR into LF so an entry with embedded line breaks prints as
			// separate lines.
			text = text.Replace("\r\n", "\n").Replace("\r", "\n");
			return text.Split('\n').SelectMany(SplitLine);
		}

		private IEnumerable<string> SplitLine(string line)
		{
			var splitLines = new List<string>();

			// An empty line is kept so that blank separators still print.
			if (line.Length == 0)
			{
				splitLines.Add(line);
				return splitLines;
			}

			// For example, a 130-character line whose last split character in the first 100 is at
			// index 89 splits into pieces of 90 and 40 characters. With no split character, the
			// line is cut hard at 100.
			while (line.Length > LineWidth)
			{
				var splitIndex = line.Substring(0, LineWidth)
					.LastIndexOfAny(SplitChars) + 1;

				if (splitIndex == 0)
				{
					splitIndex = LineWidth;
				}

				splitLines.Add(line.Substring(0, splitIndex));
				line = line.Substring(splitIndex);
			}

			if (line.Length > 0)
			{
				splitLines.Add(line);
			}

			return splitLines;
		}
	}

	/// <summary>
	/// Heading and Entries are each passed through SplitText, so embedded line breaks and long text
	/// are wrapped as well.
	/// </summary>
	public class ReportSection
	{
		public string Heading { get; set; }
		public IEnumerable<string> Entries { get; set; }

		public ReportSection(string heading, IEnumerable<string> entries)
		{
			Heading = heading;
			Entries = entries;
		}
	}
}
