/*
 * Builds the PDFExportParams for one drawing export: fixed defaults first, then the database, a
 * colour choice and a list of pages taken from the database's layouts. The export code creates it
 * with an open database, attaches an output stream, passes ExportParams to the export call, reads
 * PageCount for its result and then disposes it. Page selection reads the database set just before
 * it, so the constructor's order matters. The parameterless constructor sets defaults only, which
 * leaves no layouts and a page count of 0.
 */
using System;
using Teigha.Core;
using Teigha.TD;
using Meldanix.Localization;

namespace Meldanix.Core.Teigha
{
    internal class TeighaPDFConversionProperties : IDisposable
    {
        /// <summary>
        /// Number of layouts accepted as pages; it stays 0 unless a database was set.
        /// </summary>
        private int _pageCount;
        private PDFExportParams _exportParams;
        private OdDbDatabase _database;
        public PDFExportParams ExportParams
        {
            get { return _exportParams; }
        }
        public int PageCount
        {
            get { return _pageCount; }
        }
        /// <summary>
        /// Page height and width given to the model layout in place of its own plot paper size.
        /// </summary>
        const int A0HEIGHT = 1189;
        const int A0WIDTH = 841;
        private const string TEIGHA_VERSION = "Teigha 4.3.11";
        public const uint AUTOCAD_DEFAULT_BACKGROUND_COLOR = 0x212830;

        public TeighaPDFConversionProperties()
        {
            _exportParams = new PDFExportParams();
            setDefaults();
        }

        public TeighaPDFConversionProperties(OdDbDatabase db, bool grayscale = false, uint backgroundColor = AUTOCAD_DEFAULT_BACKGROUND_COLOR)
        {
            _exportParams = new PDFExportParams();
            setDefaults();
            setDatabase(db);
            setUserColorPreference(grayscale, backgroundColor);
            // Must follow setDatabase, because it does nothing while the params hold no database.
            setDefaultLayoutAndAddPages();
        }

        private void setDefaults()
        {
            _exportParams.setVersion(PDFExportParams.PDFExportVersions.kPDFver17);
            // The flags are combined with bitwise OR, so every listed option is on at once: text
            // is drawn as geometry, and layers, including off layers, are kept.
            _exportParams.setExportFlags(PDFExportParams.PDFExportFlags.kTTFTextAsGeometry |
                                         PDFExportParams.PDFExportFlags.kSHXTextAsGeometry |
                                         PDFExportParams.PDFExportFlags.kSimpleGeomOptimization |
                                         PDFExportParams.PDFExportFlags.kEnableLayers |
                                         PDFExportParams.PDFExportFlags.kIncludeOffLayers |
                                         PDFExportParams.PDFExportFlags.kUseHLR |
                                         PDFExportParams.PDFExportFlags.kFlateCompression |
                                         PDFExportParams.PDFExportFlags.kZoomToExtentsMode);
            _exportParams.setCreator(Meldanix.Localization.Strings.GetString("STR_RC_ONBASE"));
            _exportParams.setProducer(TEIGHA_VERSION);
            //No Specified DPI creates very pixellated output.
            _exportParams.setGeomDPI(4800);
        }

        /// <summary>
        /// The database is also kept in a field, because the layout lookup opens its layout
        /// dictionary directly.
        /// </summary>
        private void setDatabase(OdDbDatabase db)
        {
            _database = db;
            _exportParams.setDatabase(db);
        }
        private void setDefaultLayoutAndAddPages()
        {
            if (_exportParams.database() != null)
            {
                // The opened dictionary, the iterator and both arrays are released by these using
                // blocks when the method returns.
                using (OdDbDictionary layouts = (OdDbDictionary)_database.getLayoutDictionaryId().safeOpenObject())
                {
                    using (OdStringArray layoutNames = new OdStringArray())
                    {
                        using (OdGsPageParamsArray pageParams = new OdGsPageParamsArray())
                        {
                            // Process only those layouts which paper size are not 0.
                            using (OdDbDictionaryIterator iter = layouts.newIterator())
                            {
                                while (!iter.done())
                                {
                                    OdDbLayout layout = OdDbLayout.cast(iter.objectId().safeOpenObject());
                                    double width = 0, height = 0, left = 0, bottom = 0, right = 0, top = 0;
                                    layout.getPlotPaperMargins(out left, out bottom, out right, out top);
                                    layout.getPlotPaperSize(out width, out height);
                                    OdGsPageParams pageParam = new OdGsPageParams();
                                    if (layout != null)
                                    {
                                        string name = layout.getLayoutName();
                                        // Layouts whose plot paper width or height is 0 are
                                        // dropped and give no page. Example: Layout1 at 420 by
                                        // 297, then Model at 297 by 210, then Layout2 at 0 by 0
                                        // give the names [Model, Layout1] and a page count of 2.
                                        if ((height != 0) && (width != 0))
                                        {
                                            // The model layout is matched by name regardless of
                                            // case. It is inserted at index 0 and gets the A0
                                            // constants instead of its paper size, and the other
                                            // layouts follow in dictionary order.
                                            if (name.Equals("model", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                height = A0HEIGHT;
                                                width = A0WIDTH;
                                                // The margins go to set in left, right, top, bottom
                                                // order, unlike the left, bottom, right, top order
                                                // in which they were read.
                                                pageParam.set(width, height, left, right, top, bottom);
                                                layoutNames.Insert(0, name);
                                                pageParams.Insert(0, pageParam);
                                            }
                                            else
                                            {
                                                pageParam.set(width, height, left, right, top, bottom);
                                                layoutNames.Add(name);
                                                pageParams.Add(pageParam);
                                            }
                                        }
                                    }
                                    iter.next();
                                }

                                // Names and page parameters are added in step, so index i of each
                                // array describes the same page.
                                _pageCount = layoutNames.Count;
                                _exportParams.setPageParams(pageParams);
                                _exportParams.setLayouts(layoutNames);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grayscale wins: when it is true, the background argument is ignored and no background is
        /// set.
        /// </summary>
        private void setUserColorPreference(bool grayscale, uint background)
        {
            // grayscale OR background color can be set.
            if (grayscale)
            {
                _exportParams.setColorPolicy(PDFExportParams.ColorPolicy.kGrayscale);
            }
            else
            {
                _exportParams.setBackground(background);
            }
        }

        /// <summary>
        /// The stream is not disposed here, so the caller must keep it open until the export has
        /// run.
        /// </summary>
        public void SetOutputStream(OdStreamBuf stream)
        {
            _exportParams.setOutput(stream);
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the export params are released; the database stays with whoever opened it.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (disposing && _exportParams != null)
            {
                _exportParams.Dispose();
            }
        }

    }
}
