/*
 * Describes one stored file as alias rows for a third-party ECM integration, together with the
 * file's content stream and extension. One constructor builds a row per page of a physical file
 * and opens the stream itself. The other builds a single row around a stream the caller supplies.
 * Both give every row the same alias path, which the Alias setter can later rewrite across all
 * rows. Disposing the token disposes the stream it holds, whichever constructor provided it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.PlatterManagement;
using Url = Meldanix.PlatterManagement.Url;
using FenteLor;

namespace Meldanix.Integrations.TPE
{
    public class AliasToken : IDisposable
    {
        private bool _disposed = false;
        private Stream _stream;
        private string _ext;
        /// <summary>
        /// Never empty after either constructor, which Alias relies on when it reads element zero.
        /// </summary>
        private List<dgtpecmpathalias> _aliases = new List<dgtpecmpathalias>();

        public AliasToken(IEnumerable<DocumentPage> pagesInPhysicalfile)
        {
            // The stream and extension come from the first page only; an empty sequence makes
            // First throw InvalidOperationException before anything is opened.
            DocumentPage page = pagesInPhysicalfile.First();
            IRetrieval r = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(page.Session);
            IThirdPartyEcm t = Meldanix.Core.PlatterManagement.Factory.GetThirdPartyEcm(page.Session);
            Url url = r.ResolveUrl(page);
            _stream = url.GetDocStream();
            _ext = url.GetFileExtension();

            string aliasPath = String.Empty;
            foreach (DocumentPage docPage in pagesInPhysicalfile)
            {
                // Item_Pages does not exist, set to zero for IB Compatibility
                dgtpecmpathalias dbPath = new dgtpecmpathalias();
                dbPath.itempagenum = 0;

                dbPath.logicalplatternum = docPage.LogicalPlatterID;
                dbPath.offset = docPage.Offset;

                // Hack, for some reason when we request all the pages of a multi-page tiff sometimes
                // the offset is not properly returned.  Dedupe it.
                if (_aliases.Count > 0 && docPage.Offset == 0)
                {
                    // Only rows after the first are dropped this way, so the first page is kept
                    // even when its offset is zero.
                    continue;
                }
                
                dbPath.physicalplatternum = t.GetPhysicalPlatterIDForPage(docPage);
                dbPath.diskgroupnum = docPage.DiskgroupID;
                dbPath.extrainfo1 = docPage.Document.ID;
                dbPath.filepath = docPage.RelativePath;

                if (String.IsNullOrWhiteSpace(aliasPath))
                {
                    aliasPath = string.Format("{0}.{1}.{2}.{3}", docPage.Document.ID, docPage.RevisionID, docPage.Rendition.ID, docPage.Page);
                }
                dbPath.aliaspath = aliasPath;
                _aliases.Add(dbPath);
            }
        }

        public AliasToken(DocumentPage page, Stream stream, String extension)
        {
            IThirdPartyEcm t = Meldanix.Core.PlatterManagement.Factory.GetThirdPartyEcm(page.Session);
            dgtpecmpathalias dbPath = new dgtpecmpathalias();
            dbPath.itempagenum = 0;

            dbPath.logicalplatternum = page.LogicalPlatterID;
            dbPath.offset = page.Offset;

            dbPath.physicalplatternum = t.GetPhysicalPlatterIDForPage(page);
            dbPath.diskgroupnum = page.DiskgroupID;
            dbPath.extrainfo1 = page.Document.ID;
            dbPath.filepath = page.RelativePath;
            dbPath.aliaspath = string.Format("{0}.{1}.{2}.{3}", page.Document.ID, page.RevisionID, page.Rendition.ID, page.Page);
            _aliases.Add(dbPath);

            // The token takes ownership here: Dispose will dispose this caller-supplied stream.
            _stream = stream;
            _ext = extension;
        }

        public Stream Stream { get { return _stream; } }
        public List<dgtpecmpathalias> DbObjects { get { return _aliases; } }
        /// <summary>
        /// Reading uses the first row; setting overwrites aliaspath on every row so they stay
        /// identical.
        /// </summary>
        public String Alias { get { return _aliases[0].aliaspath; } set { foreach (dgtpecmpathalias al in _aliases) { al.aliaspath = value; } } }
        public String Extension { get { return _ext; } }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing; afterwards Stream returns null.
            if (!_disposed)
            {
                if (disposing)
                {
                    _stream.Dispose();
                }
                _stream = null;
                _disposed = true;
            }
        }

        #endregion
    }
}
