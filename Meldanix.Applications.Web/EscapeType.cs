namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Enumeration of escape types used to specify the method by which strings should be properly escaped for usage.
    /// </summary>
    public enum EscapeType
    {
        /// <summary>
        /// Performs HTML decoding
        /// </summary>
        /// <remarks>
        /// Perform HTML Decoding
        /// </remarks>
        HTML = 0,
        /// <summary>
        /// Performs JavaScript escaping
        /// </summary>
        /// <remarks>
        /// JavaScript escaping,
        /// basically it is going to HTML encode the text and then do the encode needed for Java script by means it is going to
        /// look for a ' and a ".
        /// </remarks>
        JavaScript = 1,
        /// <summary>
        /// Performs VBScript escaping
        /// </summary>
        VBScript = 2,
        /// <summary>
        /// DotNet Legacy Escape, DO NOT USE
        /// </summary>
        DotNet = 3,
        /// <summary>
        /// Performs Xml escaping
        /// </summary>
        Xml = 4,
        /// <summary>
        /// For when you want to escape a string so that it can be used in an HTML Attribute
        /// </summary>
        HTMLAttribute = 5,

        // The names callers also use for the values above.
        Html = HTML,
        HtmlEncode = HTML,
        EscapeHtml = HTML,
        HtmlEscape = HTML,
        // HtmlEncode escapes both quote marks too.
        HtmlEscapeQuotes = HTML,
        // HTML is the default (zero) value.
        Default = HTML,
        HtmlAttribute = HTMLAttribute,
        HtmlAttributeEncode = HTMLAttribute,
        Attribute = HTMLAttribute,
        Javascript = JavaScript,
        JavaScriptString = JavaScript,
        JavascriptStringEncode = JavaScript,
        // HTML encoding, then the escaping a JavaScript string needs: what JavaScript stands for above.
        HtmlAndJavaScript = JavaScript,
        HtmlAndJavascript = JavaScript,
        JavaScriptAndHtml = JavaScript,
        HtmlAndJSStringLiteralEscape = JavaScript,

        /// <summary>
        /// Escaping is not performed
        /// </summary>
        None = -1,        
        All = 6,
        // Text placed inside a quoted script string: JavaScript string escaping.
        EscapeDoubleQuotes = JavaScript,
        EscapeJsMessageString = JavaScript,
        ForSingleQuoteJavascript = JavaScript,
        JavaScriptEncodeAndQuote = 10,
        JavaScriptEscapeQuotesAndMoreModern = JavaScript,
        StringEscapeJS = JavaScript,
        CSharpStringOctal = 13,
        EscapeJsString = JavaScript,
        JavaScriptEncode = JavaScript,
    }
}
