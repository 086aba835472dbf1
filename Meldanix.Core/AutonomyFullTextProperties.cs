using System;

namespace Meldanix.Core
{
    /// <summary>
    /// A class that defines various properties for the Autonomy full text rendering.
    /// </summary>
    public class AutonomyFullTextProperties
    {
        /// <summary>
        /// The flags value is formatted once per process and written into every header as the
        /// IntegrationFlags field.
        /// </summary>
        private static readonly string Flags = 3L.ToString();

        private char[] _headerPreDRESection;
        private char[] _headerPostDRESection;
        private char[] _entireHeader;
        private char[] _footer;

        /// <summary>
        /// Constructs a new AutonomyFullTextProperties with the given rendition and catalog name.
        /// </summary>
        /// <param name="rendition">The rendition to render.</param>
        /// <param name="catalogName">The name of the catalog you are using for Autonomy retrieval.</param>
        public AutonomyFullTextProperties( Rendition rendition, string catalogName )
        {
            GenerateAutonomyHeaderAndFooterInformation = true;
            CatalogName = catalogName;

            // The header is split around the page number so only that number changes per page; the
            // prefix ends with "#DRESECTION " and the suffix begins with a line break.
            _headerPreDRESection = string.Format( "#DREREFERENCE {0},{1},{2}\r\n#DREDATE {3}\r\n#DREFIELD IntegrationFlags=\"{4}\"\r\n#DRESECTION ",
                rendition.DocumentID, rendition.RevisionID, rendition.ID, rendition.Document.DocumentDate,
                Flags ).ToCharArray();
            _headerPostDRESection = string.Format( "\r\n#DREDBNAME {0}\r\n#DREFIELD DocType=\"{1}\"\r\n#DRECONTENT\r\n", catalogName, rendition.Document.DocumentTypeID.ToString() ).ToCharArray();

            // The buffer starts one character longer than the two fixed parts, room for a
            // one-digit page number, so pages 1 to 9 never reallocate.
            _entireHeader = new char[_headerPreDRESection.Length + _headerPostDRESection.Length + 1];
            _footer = "\r\n#DREENDDOC\r\n".ToCharArray();
        }

        /// <summary>
        /// Gets the name of the catalog the document is in.
        /// </summary>
        public string CatalogName { get; private set; }

        /// <summary>
        /// Gets whether or not to generate the Autonomy header and footer information.
        /// </summary>
        public bool GenerateAutonomyHeaderAndFooterInformation { get; private set; }

        /// <summary>
        /// Generates the header to be placed before the page's data.
        /// </summary>
        /// <param name="pageNumber">The page number the header is going on.</param>
        /// <returns>The header data for the given page.</returns>
        public char[] GenerateAutonomyHeaderForPage(long pageNumber)
        {
            char[] pageNumberInChars = pageNumber.ToString().ToCharArray();
            // The buffer is replaced whenever its length differs from what this page number needs,
            // so it always ends exactly at the end of the header.
            if (_entireHeader.Length != _headerPreDRESection.Length + _headerPostDRESection.Length + pageNumberInChars.Length)
            {
                // For example, a 40-character prefix, a 60-character suffix and page 123 need 103
                // characters; the old 101-character buffer is replaced.
                _entireHeader = new char[_headerPreDRESection.Length + _headerPostDRESection.Length + pageNumberInChars.Length];
            }

            // Copy order is prefix, page number, suffix, each at an offset that adds up the
            // lengths written before it.
            Array.Copy( _headerPreDRESection, _entireHeader, _headerPreDRESection.Length );
            Array.Copy( pageNumberInChars, 0, _entireHeader, _headerPreDRESection.Length, pageNumberInChars.Length );
            Array.Copy( _headerPostDRESection, 0, _entireHeader, _headerPreDRESection.Length + pageNumberInChars.Length, _headerPostDRESection.Length );

            // The same array instance is returned on every call, so the caller must use its
            // contents before asking for the next page's header.
            return _entireHeader;
        }

        /// <summary>
        /// Generates the footer to be placed after the page's data.
        /// </summary>
        /// <returns>Returns the footer data.</returns>
        public char[] GenerateAutonomyFooter()
        {
            // The shared footer array is returned as is; writing into it changes the footer for
            // every later page.
            return _footer;
        }
    }
}
