/*
 * Builds small Word documents in memory and opens them through OpenXML, then runs single members
 * of OpenXML, MeetingDocument and SupportingDocumentGeneration on them. The document classes are
 * made without running their constructors, and the opened document goes into their private
 * _openXML field, so only the member under test runs. Template fills the stream that Open then
 * reads, and every check looks at the body text and element kinds afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration;
using Xunit;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;

namespace Meldanix.Tests.Applications
{
    /// <summary>
    /// Agenda and minutes: the published document row as the services set it, and the document
    /// generation over small Word documents made here (OpenXML, MeetingDocument and
    /// SupportingDocumentGeneration on an opened template).
    /// </summary>
    public class AgendaMinutesTests
    {
        [Fact]
        public void SettingTheSupportingMaterialFlagsChangesThePublishedDocumentsFlags()
        {
            var document = new PublishedDocument();

            // The test expects Flags to be exactly 4 after this sequence. So the minutes flag is
            // the value 4, and clearing the agenda flag leaves that bit alone.
            document.IsAgendaSupportingMaterial = true;
            document.IsMinutesSupportingMaterial = true;
            document.IsAgendaSupportingMaterial = false;

            Assert.False(document.IsAgendaSupportingMaterial);
            Assert.True(document.IsMinutesSupportingMaterial);
            Assert.Equal(4L, document.Flags);
        }

        [Fact]
        public void TheEndFormattingTagRemovesTheFormattingTablesAfterItAndKeepsTheAgendaAndPageSetup()
        {
            using (var stream = Template(Paragraph("Agenda"), Paragraph("<end_formatting>"), new Table(new TableRow(new TableCell(Paragraph("Section table"))))))
            using (var openXml = Open(stream))
            {
                // GetUninitializedObject skips the constructor, so nothing but _openXML is set.
                // RemoveFormattingTables must work from that field alone.
                MeetingDocument document = (MeetingDocument)FormatterServices.GetUninitializedObject(typeof(MeetingDocument));
                typeof(MeetingDocument).GetField("_openXML", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(document, openXml);

                // The private method is found by name and called with no arguments. Renaming it or
                // changing its parameters breaks this test at run time, not at compile time.
                typeof(MeetingDocument).GetMethod("RemoveFormattingTables", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(document, null);

                Body body = Body(openXml);
                // Agenda is the only text left, so the <end_formatting> paragraph goes along with
                // the table after it. The section properties must still be the body's last child.
                Assert.Equal("Agenda", body.InnerText);
                Assert.Empty(body.Elements<Table>());
                Assert.IsType<SectionProperties>(body.LastChild);
            }
        }

        [Fact]
        public void RemovingATextSectionInsideOneRunKeepsTheTextAfterIt()
        {
            // The opening and closing seconder_text tags sit in the same Text of one run. The
            // following run must survive the removal untouched.
            using (var stream = Template(new Paragraph(
                new Run(new Text("Moved by Ann<seconder_text>, seconded by Bob</seconder_text>. Carried.") { Space = SpaceProcessingModeValues.Preserve }),
                new Run(new Text(" Next item"))
            )))
            using (var openXml = Open(stream))
            {
                openXml.Remove_TextTags(Body(openXml), "seconder_text");

                // Everything from <seconder_text> through </seconder_text> is cut, tags included,
                // and the text after the closing tag in that run is kept.
                Assert.Equal("Moved by Ann. Carried. Next item", Body(openXml).InnerText);
            }
        }

        [Fact]
        public void ATableAfterAnEmptiedTableGoesAfterTheTextBeforeIt()
        {
            // A table whose only cell holds an empty paragraph, so CleanTable has nothing to keep
            // in it.
            var section = new Table(new TableRow(new TableCell(Paragraph(""))));
            using (var stream = Template(Paragraph("Agenda")))
            using (var openXml = Open(stream))
            {
                // InsertTable returns the inserted table, which CleanTable then empties. Index 1
                // puts it right after the Agenda paragraph.
                openXml.CleanTable(openXml.InsertTable(section, 1));
                openXml.InsertTable(new Table(new TableRow(new TableCell(Paragraph("Item 1")))), 1);

                Body body = Body(openXml);
                // The emptied table leaves no table behind. The second table, also inserted at
                // index 1, is the only one and follows the Agenda text.
                Assert.Equal("AgendaItem 1", body.InnerText);
                Assert.Single(body.Elements<Table>());
            }
        }

        [Fact]
        public void ReplacingTheMeetingDateTagsEndsOnATagWrittenWithANonBreakingSpace()
        {
            // A no-break space, not a plain space, separates the tag name from its format
            // attribute.
            using (var stream = Template(Paragraph("Date: <meeting_date\u00A0format=\"MMMM d\">")))
            using (var openXml = Open(stream))
            {
                var generation = (SupportingDocumentGeneration)FormatterServices.GetUninitializedObject(typeof(SupportingDocumentGeneration));
                typeof(SupportingDocumentGeneration).GetField("_openXML", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(generation, openXml);

                // Runs on a task so that a call that never returns fails the wait below instead of
                // stalling the whole test run. Only completion is checked, not the replaced text.
                Task replacing = Task.Run(() => generation.ReplaceAllMeetingDateTimeTags(new DateTime(2026, 3, 2), "meeting_date", "d"));

                Assert.True(replacing.Wait(TimeSpan.FromSeconds(30)));
            }
        }

        private static Paragraph Paragraph(string text)
        {
            // Preserve keeps leading and trailing spaces in the text, which the tag tests depend
            // on.
            return new Paragraph(new Run(new Text(text) { Space = SpaceProcessingModeValues.Preserve }));
        }

        /// <summary>A document whose body holds the given elements and then its section properties.</summary>
        private static MemoryStream Template(params OpenXmlElement[] content)
        {
            var stream = new MemoryStream();
            // Disposing the WordprocessingDocument writes the package into the stream. The stream
            // itself stays open and is returned for Open.
            using (WordprocessingDocument document = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                // The section properties always come after the given content. The page size is in
                // twentieths of a point, that is 8.5 by 11 inches.
                document.AddMainDocumentPart().Document = new Document(new Body(content.Concat(new[] { new SectionProperties(new PageSize { Width = 12240, Height = 15840 }) })));
            }
            return stream;
        }

        private static OpenXML Open(MemoryStream stream)
        {
            var openXml = new OpenXML();
            openXml.OpenDocument(stream);
            return openXml;
        }

        private static Body Body(OpenXML openXml)
        {
            // Single throws unless the document has exactly one Body.
            return openXml.GetAllElementsOfType<Body>().Single();
        }
    }
}
