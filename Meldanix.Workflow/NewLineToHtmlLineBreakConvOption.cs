namespace Meldanix.Workflow
{
    /// <summary>
    /// How a text formatter treats line breaks and HTML in the text it expands.
    /// </summary>
    public enum NewLineToHtmlLineBreakConvOption
    {
        /// <summary>Line breaks stay as they are.</summary>
        Default,

        /// <summary>Line breaks become &lt;br&gt; and the text is HTML encoded.</summary>
        ConvertAndHtmlEncode,

        /// <summary>The text is HTML encoded; line breaks stay.</summary>
        HtmlEncodeOnly,

        /// <summary>MIME line breaks, for the body of an email only.</summary>
        MimeForEmailOnly
    }
}
