/*
 * HTML and form options for fetching a page: the form target and action, template, style sheet,
 * post data, read-only and keyword-fill switches, the encoding and the stream.
 */
using Meldanix.Rendering.Common;

namespace Meldanix.Core
{
    public interface IGPPHtmlProperties
    {
        bool AutoFillKeywords { get; set; }
        bool IsDisplayBadEformParsing { get; set; }
        bool IsHTMLDocument { get; set; }
        bool SystemForm { get; set; }
        bool ReadOnlyHTML { get; set; }
        bool CopyPostData { get; set; }
        bool UnityFormStaticHtmlRendering { get; set; }
        long UserSelectedStyleSheetId { get; set; }
        /// <summary>
        /// InstitutionID and KeysetID are nullable, so unset differs from zero; KeysetInstanceID is
        /// a plain long and has no unset state.
        /// </summary>
        long? InstitutionID { get; set; }
        long? KeysetID { get; set; }
        long KeysetInstanceID { get; set; }
        string FormTarget { get; set; }
        string TemplateName { get; set; }
        string ImageProvider { get; set; }
        string FormAction { get; set; }
        HtmlCssMediaOptions HtmlCssMediaOption { get; set; }
        IDocumentType FormDocumentType { get; set; }
        ImageType ImageType { get; set; }
        System.Text.Encoding Encoding { get; set; }
        PostData PostData { get; set; }
        System.IO.Stream Stream { get; set; }
    }
}
