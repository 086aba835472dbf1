using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Meldanix.FullText.Models
{
	/// <summary>
	/// One term of the custom thesaurus and the words a search for it is expanded to.
	/// </summary>
	public class ThesaurusItem
	{
		public string Term { get; set; }
		public List<string> Expansions { get; set; } = new List<string>();
	}

	/// <summary>
	/// The custom thesaurus: terms with their expansions.
	/// </summary>
	public class Thesaurus : List<ThesaurusItem>
	{
		/// <summary>
		/// Drops terms without an expansion and blank expansions, and merges items whose terms
		/// differ only in case (the first spelling stays).
		/// </summary>
		public void CleanInvalidItems()
		{
			List<ThesaurusItem> cleaned = this
				.Where(item => !string.IsNullOrWhiteSpace(item?.Term))
				.GroupBy(item => item.Term.Trim(), StringComparer.OrdinalIgnoreCase)
				.Select(g => new ThesaurusItem
				{
					Term = g.First().Term.Trim(),
					Expansions = g.SelectMany(i => i.Expansions ?? new List<string>())
						.Where(e => !string.IsNullOrWhiteSpace(e))
						.Select(e => e.Trim())
						.Distinct(StringComparer.OrdinalIgnoreCase)
						.ToList()
				})
				.Where(item => item.Expansions.Count > 0)
				.ToList();
			Clear();
			AddRange(cleaned);
		}

		/// <summary>
		/// Writes the thesaurus file the engine options point to: one synonym group per term, the
		/// term first.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartDocument();
			writer.WriteStartElement("thesaurus");
			foreach (ThesaurusItem item in this)
			{
				writer.WriteStartElement("synonym_group");
				writer.WriteElementString("word", item.Term);
				foreach (string expansion in item.Expansions ?? new List<string>())
				{
					writer.WriteElementString("word", expansion);
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}
	}
}
