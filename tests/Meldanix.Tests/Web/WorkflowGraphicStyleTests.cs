using System;
using System.Drawing;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>106's workflow graphic view reading a stored style's colours.</summary>
    public class WorkflowGraphicStyleTests
    {
        [Fact]
        public void AStoredLineColourKeepsItsChannels()
        {
            Type formatStyle = typeof(Meldanix.Controls.Web.UpdateControl).Assembly
                .GetType("Meldanix.Controls.Web.Workflow.GraphicView.FormatStyle", true);
            object defaults = formatStyle.GetNestedType("Defaults").GetField("Transition").GetValue(null);

            // Flags 0x4 says the style holds a line colour; bytes from the lowest: red 0xD0,
            // green 0xDE, blue 0xB2.
            var element = new Element();
            element.SetProperty("Flags", 0x4L);
            element.SetProperty("LineClr", 0x00B2DED0L);
            object style = formatStyle.GetMethod("CreateFormatStyle").Invoke(null, new[] { element, defaults });
            var lineColor = (Color)formatStyle.GetProperty("LineColor").GetValue(style);

            Assert.Equal("rgba(208,222,178,1)", formatStyle.GetMethod("ColorToCSS").Invoke(null, new object[] { lineColor }));
        }
    }
}
