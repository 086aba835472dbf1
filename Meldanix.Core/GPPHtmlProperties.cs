using System.IO;
using System.Text;
using System.Globalization;

using Meldanix.PDF;
using Meldanix.Types;

using Meldanix.Rendering.Common;

namespace Meldanix.Core
{
    /// <summary>
    /// Any properties related to HTML renderings.
    /// </summary>
    public class GPPHtmlProperties : IGPPHtmlProperties
    {
        /// <summary>
        /// Constructs a GPPHtmlProperties.
        /// </summary>
        internal GPPHtmlProperties()
        {
            // Defaults: no keyword fill, no keyset instance and no post data. Output is UTF-8, and
            // style sheet ID 0 means no user-selected override.
            AutoFillKeywords = false;
            KeysetInstanceID = 0;
            PostData = null;
            IsDisplayBadEformParsing = false;
            Encoding = Encoding.UTF8;
            // A null locale here means the caller gave no user culture.
            UserLocale = null;
            CopyPostData = false;
            UserSelectedStyleSheetId = 0L;
        }

        /// <summary>
        /// Gets or sets the form action.
        /// </summary>
        public string FormAction { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the form target.
        /// </summary>
        public string FormTarget { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the template name.
        /// </summary>
        public string TemplateName { get; set; } = string.Empty;

        /// <summary>
        /// True indicates the renditions keywords are automatically filled into any 
        /// KEYWORD_* divs.
        /// </summary>
        public bool AutoFillKeywords { get; set; }

        /// <summary>
        /// Gets or sets the keyset instance ID.
        /// </summary>
        public long KeysetInstanceID { get; set; }

        /// <summary>
        /// Gets or sets the current catalog's post data.
        /// </summary>
        public PostData PostData { get; set; }

        /// <summary>
        /// Gets or sets whether or not to display eForm Bad Parsing warnings.
        /// </summary>
        public bool IsDisplayBadEformParsing { get; set; }

        /// <summary>
        /// Gets or sets the encoding on the stream.
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets the document type being used for H1, the document type containing Unity Form data when rendering 
        /// a form.
        /// </summary>
        public IDocumentType FormDocumentType { get; set; }

        /// <summary>
        /// Gets or sets whether or not the rendering is being done with a read only HTML.
        /// </summary>
        public bool ReadOnlyHTML { get; set; }

        /// <summary>
        /// Gets or sets the image provider being used.
        /// </summary>
        public string ImageProvider { get; set; }

        /// <summary>
        /// Gets or sets the minimum institution ID required to render this document. Used when rendering forms 
        /// with signatures for display on the web.
        /// </summary>
        public long? InstitutionID { get; set; }

        /// <summary>
        /// Gets or sets the type of image you expect to be rendered. Used when rendering forms with signatures for 
        /// display on the web.
        /// </summary>
        public ImageType ImageType { get; set; }

        /// <summary>
        /// Gets or sets whether or not the rendition is a system form to be rendered.
        /// </summary>
        public bool SystemForm { get; set; }

        /// <summary>
        /// Gets or sets the keyset ID.
        /// </summary>
        public long? KeysetID { get; set; }
        
        /// <summary>
        /// Determines whether the file being processed is an HTML document or an HTML form.
        /// </summary>
        public bool IsHTMLDocument { get; set; }

        /// <summary>
        /// Gets or sets the stream that is returned from the rendering engine.
        /// </summary>
        public Stream Stream { get; set; }

        /// <summary>
        /// Gets or sets whether or not HTML rendering is specified for this document.
        /// </summary>
        public bool UnityFormStaticHtmlRendering { get; set; }

        /// <summary>
        /// Gets or sets the user locale.
        /// </summary>
        public CultureInfo UserLocale { get; set; }

        /// <summary>
        /// Gets or sets the css media option.
        /// </summary>
        public HtmlCssMediaOptions HtmlCssMediaOption { get; set; }

        /// <summary>
        /// Gets or sets whether or not we want to copy post data to the returned rendition.
        /// </summary>
        public bool CopyPostData { get; set; }

        /// <summary>
        /// Gets or sets the style sheet ID that the user has selected to override the use of the current catalog's style sheet.
        /// </summary>
        public long UserSelectedStyleSheetId { get; set; }
    }
}
