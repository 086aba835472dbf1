/*
 * Turns a stored overlay definition into a PDF text overlay for one meeting, optionally narrowed
 * to a section and an agenda item. GenerateOverlayText copies the template text into _overlayText,
 * runs every tag replacement against that copy, then maps the layout settings onto the PDF object.
 * Which tag groups run depends on the constructor used: meeting tags always, section tags only
 * with a section, and item and form field tags only with an item. The caller must fill the field
 * lists and the form field dictionary before generating, because tags with no matching entry are
 * replaced with empty text.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using System;
using System.Collections.Generic;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
using AgendaText = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaText;
using SectionText = Meldanix.Core.Applications.AgendaMinutes.Data.SectionText;

namespace Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration
{
	internal class TextOverlayUtility
	{
		public SectionTextList SectionTextFields { get; set; } = new SectionTextList();

		public AgendaTextList ItemTextFields { get; set; } = new AgendaTextList();

		public Dictionary<string, string> UnityFormFields { get; set; } = new Dictionary<string, string>();

		private Meeting _meeting;
		private AgendaSection _section;
		private AgendaItem _item;

		/// <summary>
		/// Overwritten on every GenerateOverlayText call along with _overlayText, so one instance
		/// handles one overlay at a time.
		/// </summary>
		private TextOverlay _textOverlay;
		private string _overlayText = string.Empty;

		public TextOverlayUtility(Meeting meeting)
		{
			_meeting = meeting;
		}

		public TextOverlayUtility(Meeting meeting, AgendaSection section)
		{
			_meeting = meeting;
			_section = section;
		}

		public TextOverlayUtility(Meeting meeting, AgendaSection section, AgendaItem agendaItem)
		{
			_meeting = meeting;
			_section = section;
			_item = agendaItem;
		}

		public Meldanix.PDF.TextOverlay GenerateOverlayText(TextOverlay overlay, Meldanix.PDF.TextOverlay.TextOccurrence occurance)
		{
			_textOverlay = overlay;
			_overlayText = string.Copy(overlay.Text);

			ReplaceOverlayTags();

			Meldanix.PDF.TextOverlay textOverlay = new Meldanix.PDF.TextOverlay(_overlayText, (Meldanix.PDF.TextOverlay.TextAnchor)overlay.AnchorPoint);
			textOverlay.Occurrence = occurance;
			// Zero offsets are skipped, leaving the position the anchor point gives; the same
			// rule, where zero or empty means keep the default, applies to font name, size and
			// width below.
			if (overlay.XOffset != 0)
			{
				textOverlay.SetX(overlay.XOffset);
			}

			if (overlay.YOffset != 0)
			{
				textOverlay.SetY(overlay.YOffset);
			}

			textOverlay.FontName = overlay.FontName == string.Empty ? textOverlay.FontName : overlay.FontName;
			textOverlay.FontSize = overlay.FontSize == 0 ? textOverlay.FontSize : overlay.FontSize;
			textOverlay.MaximumWidth = overlay.MaxWidth == 0 ? textOverlay.MaximumWidth : (int)overlay.MaxWidth;
			textOverlay.SetFontColor(overlay.FontColor);
			// Scale and opacity are stored as percentages: a scale of 150 gives a factor of 1.5
			// and an opacity of 50 gives 0.5; a scale of 0 is treated as unscaled rather than
			// shrinking the text to nothing.
			double scale = overlay.Scale / 100d;
			if (scale == 0)
			{
				textOverlay.Scale(1, 1);
			}
			else
			{
				textOverlay.Scale(scale, scale);
			}
			textOverlay.FontOpacity = overlay.Opacity / 100d;
			textOverlay.Rotate(overlay.Rotation);

			return textOverlay;
		}

		private void ReplaceOverlayTags()
		{
			ReplaceMeetingTags();

			if (_section != null)
			{
				ReplaceSectionTags();
			}

			if (_item != null)
			{
				ReplaceItemTags();

				if (UnityFormFields != null)
				{
					ReplaceUnityFormFieldTags();
				}
			}

			// Page and date tags are replaced for every scope and after the data tags, so the same
			// tag text inside inserted field values is converted too.
			ReplacePageNumberTags();
			ReplaceDateTags();
		}

		private void ReplaceMeetingTags()
		{
			ReplaceTag(TextOverlayTagUtillity.MeetingNameTag, _meeting.Name);
			ReplaceTag(TextOverlayTagUtillity.MeetingDateTag, _meeting.Time.ToShortDateString());
			ReplaceTag(TextOverlayTagUtillity.MeetingTimeTag, _meeting.Time.ToShortTimeString());
			ReplaceTag(TextOverlayTagUtillity.MeetingLocationTag, _meeting.Location);
			ReplaceTag(TextOverlayTagUtillity.MeetingTypeNameTag, _meeting.MeetingTypeName);
		}

		private void ReplaceSectionTags()
		{
			ReplaceTag(TextOverlayTagUtillity.SectionNameTag, _section.Name);
			ReplaceTag(TextOverlayTagUtillity.SectionTextTag, _section.Minutes);

			// Each matching tag carries a section field ID; an ID absent from SectionTextFields
			// blanks the tag, so no raw tag text reaches the PDF.
			foreach (string sectionFieldTag in _textOverlay.GetTagsThatMatch(TextOverlayTagUtillity.SectionFieldTagRegString))
			{
				long sectionFieldId = TextOverlayTagUtillity.GetSectionFieldIdFromTag(sectionFieldTag);
				SectionText field = SectionTextFields.GetFieldById(sectionFieldId);
				if (field == null)
				{
					ReplaceTag(sectionFieldTag, string.Empty);
				}
				else
				{
					ReplaceTag(sectionFieldTag, field.Text);
				}
			}
		}

		private void ReplaceItemTags()
		{
			ReplaceTag(TextOverlayTagUtillity.ItemNameTag, _item.Title);
			// The short title tag is filled with the full title, the same value as the name tag.
			ReplaceTag(TextOverlayTagUtillity.ItemShortTitleTag, _item.Title);
			ReplaceTag(TextOverlayTagUtillity.ItemTypeNameTag, _item.AgendaItemTypeName);
			ReplaceTag(TextOverlayTagUtillity.ItemNumberTag, _item.Number);

			foreach (string fieldTag in _textOverlay.GetTagsThatMatch(TextOverlayTagUtillity.ItemFieldTagRegString))
			{
				long agendaTextTypeId = TextOverlayTagUtillity.GetItemFieldIdFromTag(fieldTag);
				// Item field tags are looked up by text field type ID, not by the field's own ID
				// as section fields are.
				AgendaText field = ItemTextFields.GetFieldByFieldTypeId(agendaTextTypeId);
				if (field == null)
				{
					ReplaceTag(fieldTag, string.Empty);
				}
				else
				{
					ReplaceTag(fieldTag, field.Text);
				}
			}
		}

		private void ReplaceUnityFormFieldTags()
		{
			foreach (string formFieldTag in _textOverlay.GetTagsThatMatch(TextOverlayTagUtillity.UnityFormFieldRegString))
			{
				string formFieldId = TextOverlayTagUtillity.GetUnityFormFieldIdFromTag(formFieldTag);
				if (UnityFormFields.TryGetValue(formFieldId, out string formFieldValue))
				{
					ReplaceTag(formFieldTag, formFieldValue);
				}
				else
				{
					// Unity Form Field value not found in the collection, replace the tag with empty string
					ReplaceTag(formFieldTag, string.Empty);
				}
			}
		}

		private void ReplacePageNumberTags()
		{
			// Replace the Page Tags with equivalent TX renderer constructs
			ReplaceTag(TextOverlayTagUtillity.ItemPageTag, "&p");
			ReplaceTag(TextOverlayTagUtillity.ItemTotalPagesTag, "&c");
			ReplaceTag(TextOverlayTagUtillity.RunningPageTag, "&T");
			ReplaceTag(TextOverlayTagUtillity.PacketTotalPagesTag, "&P");
		}

		private void ReplaceDateTags()
		{
			// Uses the local clock and the current culture's short date format at generation time,
			// not the meeting date.
			ReplaceTag(TextOverlayTagUtillity.DateDocumentGeneratedTag, DateTime.Now.ToShortDateString());
		}

		private void ReplaceTag(string tag, string replacementText)
		{
			// string.Replace swaps every occurrence using an ordinal comparison; a null
			// replacement, such as a missing meeting location, removes the tag.
			_overlayText = _overlayText.Replace(tag, replacementText);
		}
	}
}
