using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Renders text as an (Bitonal) image
    /// </summary>
    public class TextPageRenderer : IDisposable
    {
        protected const char NEWLINE = '\n';
        protected const char CARRIAGERETURN = '\r';
        protected const char FORMFEED = '\f';

        protected long _xOffset;
        protected long _yOffset;

        protected long _imageWidth;
        protected long _imageHeight;

        // to set the FontSetting cache to be reliable
        protected FontSettings _fontSetting = null;

        /// <summary>
        /// this is here so that Initialize can only be called once.
        /// </summary>
        private bool _initialized = false;

        /// <summary>
        /// Gets or Sets the settings that are used when rendering the text.
        /// </summary>
        /// <value>FontSettings</value>
        public FontSettings FontSetting
        {
            get
            {
                return _fontSetting;
            }
            set
            {
                if (_fontSetting != value)
                {
                    _fontSetting = value;
                    updateFont();
                }
            }
        }

        public bool ForceFixedPitch
        {
            get
            {
                return _forceFixedPitch;
            }
            set
            {
                _forceFixedPitch = value;
            }
        }

        /// <summary>
        /// Will jump to the second line of the text output prior to rendering.
        /// Used when replicating Mailroom behavior while rendering to a manual print session
        /// </summary>
        private bool _advanceBeforeRendering = false;
        /// <summary>
        /// Control jump to next lines before rendering
        /// </summary>
        public bool AdvanceBeforeRendering
        {
            get { return _advanceBeforeRendering; }
            set { _advanceBeforeRendering = value; }
        }

        /// <summary>
        /// The default of 60 lines by 132 characters at 96 DPI defines the auto-sized page until
        /// these values are changed.
        /// </summary>
        protected long _linesPerPage = 60L;

        /// <summary>
        /// Gets or sets the lines per page that should be applied when rendering a page.
        /// </summary>
        public long LinesPerPage
        {
            get
            {
                return _linesPerPage;
            }
            set
            {
                if (value > 0 && value != _linesPerPage)
                {
                    _linesPerPage = value;

                    //by changing the lines per page(vertical count), change the image height
                    updateHeightAndWidth();
                    releaseOldBitmap();
                }
            }
        }

        protected long _charsPerLine = 132L;



        protected long _dpi = 96L;

        /// <summary>
        /// Gets or sets the dpi that will apply to the rendering of the text page.
        /// </summary>
        public long DPI
        {
            get
            {
                return _dpi;
            }
            set
            {
                // Setting a DPI always turns on fixed pitch, even if ForceFixedPitch was cleared
                // earlier. The value must fit in an Int32.
                if ((value > 0) && (value != _dpi))
                {
                    Guard.CheckInt32Overflow(value, "Dpi");
                    // Always use Fixed Pitch with a specified DPI
                    // so that the DPI is enforced
                    _forceFixedPitch = true;

                    _dpi = value;
                    updateFont();
                }
            }
        }

        /// <summary>
        /// Gets or sets the characters per line that apply when rendering the page.
        /// This value, along with the lines per page and spacing values determine the
        /// height and width of the image that will be generated from the Render
        /// method.
        /// </summary>
        public long CharactersPerLine
        {
            get
            {
                return _charsPerLine;
            }
            set
            {
                if (value > 0 && value != _charsPerLine)
                {
                    _charsPerLine = value;

                    //by changing the characters per line(horizontal count), change the image width
                    updateHeightAndWidth();
                    releaseOldBitmap();
                }
            }
        }

        private uint _bitsPerPixel = 1;

        /// <summary>
        /// Gets the bits per pixel value of the image.
        /// </summary>
        public uint BitsPerPixel
        {
            get
            {
                return _bitsPerPixel;
            }
        }

        protected double _spacing = 1.0;

        /// <summary>
        /// Gets the spacing that will be applied to the page when rendering.  This is
        /// based on the FontSetting of the TextPageRenderer.
        /// </summary>
        public double Spacing
        {
            get
            {
                return _spacing;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal offset that will be used when rendering
        /// the page.  This offset is aplied starting at the top left corner.
        /// </summary>
        public long HorizontalOffset
        {
            get
            {
                return _xOffset;
            }
            set
            {
                Guard.CheckInt32Overflow(value, "HorizontalOffset");
                _xOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical offset that will be used when rendering
        /// the page.  This offset is applied starting at the top left corner.
        /// </summary>
        public long VerticalOffset
        {
            get
            {
                return _yOffset;
            }
            // Unlike HorizontalOffset, this setter does not check for Int32 overflow, yet
            // writeText casts the vertical position to int.
            set
            {
                _yOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the width that the final image will end up after rendering.
        /// If this method is called, it is advised to set the System.Drawing.Bitmap
        /// back to 0 to ensure auto resizing.
        /// </summary>
        public long ImageWidth
        {
            get
            {
                return _imageWidth;
            }
            set
            {
                //Bitmap.Width is an int
                Guard.CheckInt32Overflow(value, "ImageWidth");

                // Negative values and unchanged values are ignored. A value of 0 switches back to
                // auto sizing unless auto sizing is already on, and any other value turns auto
                // sizing off.
                if (value < 0 || value == _imageWidth)
                {
                    return;
                }

                // If we're autosizing the image, we do not allow setting the Image width to 0.
                // If we get a zero here, ignore it. If you pass 0 in, we assume you're trying to reset the image size to auto.
                if (value == 0 && this._autoSizeImage)
                {
                    return;
                }

                _imageWidth = value;

                //by changing the image width change the lines per page an characters per line values
                _autoSizeImage = (_imageWidth == 0);

                updateHeightAndWidth();
                // The bitmap is released so the next Render call creates one at the new size.
                releaseOldBitmap();
            }
        }

        /// <summary>
        /// Gets or sets the height that the final image will end up after rendering.
        /// If this method is called, it is advised to set the System.Drawing.Bitmap
        /// back to 0 to ensure auto resizing.
        /// </summary>
        public long ImageHeight
        {
            get
            {
                return _imageHeight;
            }
            set
            {
                //Bitmap.Height is an int
                Guard.CheckInt32Overflow(value, "ImageHeight");

                if (value < 0 || value == _imageHeight)
                {
                    return;
                }

                // If we're autosizing the image, we do not allow setting the Image height to 0.
                // If we get a zero here, ignore it. If you pass 0 in, we assume you're trying to reset the image size to auto.
                if (value == 0 && this._autoSizeImage)
                {
                    return;
                }

                _imageHeight = value;

                //by changing the image height change the lines per page an characters per line values
                _autoSizeImage = (_imageHeight == 0);

                updateHeightAndWidth();
                releaseOldBitmap();
            }
        }

        /// <summary>
        /// Gets the height of a character in the current font.
        /// </summary>
        public int FontHeight
        {
            get
            {
                initialize();
                return getCurrentSizeOfChar().Height;
            }
        }

        /// <summary>
        /// Gets the width of a character in the current font.
        /// </summary>
        public int FontWidth
        {
            get
            {
                initialize();
                return getCurrentSizeOfChar().Width;
            }
        }

        /// <summary>
        /// Gets the width of the given string in the current font.
        /// </summary>
        /// <param name="s">String to measure</param>
        public int StringWidth(string s)
        {
            initialize();
            return getCurrentSizeOfString(s).Width;
        }

        protected IntPtr _hdc = IntPtr.Zero;
        protected IntPtr _hBitmap = IntPtr.Zero;
        protected IntPtr _hFont = IntPtr.Zero;
        private IntPtr _hBitmapOld = IntPtr.Zero;
        private IntPtr _hFontOld = IntPtr.Zero;

        #region handles text string building
        /// <summary>
        /// Will index through the page and write each line
        /// until forfeit op occurs
        /// </summary>
        /// <param name="page">Page to be written to</param>
        /// <param name="pageLength">
        /// Pass page.size or a number equal to or lesser if you know how
        /// much text will fit on a page
        /// </param>
        public IImage Render(System.Collections.Generic.IEnumerable<char> page, int pageLength)
        {
            // Rendering stops at the first of three conditions: pageLength characters have been
            // read, the enumeration ends, or a line would extend past the image height. The
            // returned image is built from the renderer's own bitmap, which is reused by the next
            // Render call.
            Guard.VerifyArgumentNotNull(page, "page");
            Guard.VerifyArgumentNotZero(pageLength, "pageLength");

            initialize();
            initBitmap();

            int lineNumber = 0;
            //can more text still be written to the page
            bool canWrite = true;

            if (_advanceBeforeRendering)
            {
                // Starting at line 1 leaves the first line blank.
                ++lineNumber;
            }

            if (_lineBuilder == null)
            {
                // Initialize with the number of chars per line for performance
                _lineBuilder = new StringBuilder((int)this.CharactersPerLine);
            }
            // The line builder is reused across renders and cleared here.
            _lineBuilder.Length = 0;

            int count = 0;
            foreach (char token in page)
            {
                if (count < pageLength)
                {
                    if ((token == NEWLINE) || (token == FORMFEED) || (token == CARRIAGERETURN))
                    {
                        if (_lineBuilder.Length > 0)//batch it
                        {
                            // A false result means the page is full; canWrite stays false so the
                            // trailing text is not written.
                            if (!(canWrite = writeText(_lineBuilder, lineNumber)))
                            {
                                break;//parent loop
                            }
                            _lineBuilder.Length = 0;
                        }

                        // Only writeText out and increment lineNumber
                        // if we're out of space exactly on a line, otherwise
                        // the subsequent newline + line text will increment anyway.
                        if ((token == NEWLINE) || (token == FORMFEED))
                        {
                            lineNumber++;
                        }
                    }
                    else
                    {
                        //otherwise just continue for batching!
                        _lineBuilder.Append(token);
                    }
                }//if (count < pageLength)
                else
                {
                    break;//parent loop
                }
                count++;
            }

            //write last bit of contents to page if necessary
            if (canWrite && _lineBuilder.Length > 0)
            {
                writeText(_lineBuilder, lineNumber);
            }

            return Image.FromBitmap(this._hBitmap);
        }

        /// <summary>
        /// The width and height of "A" are cached until the font changes. Spacing is recomputed
        /// when the cache is filled because custom spacing depends on this height.
        /// </summary>
        internal SIZE getCurrentSizeOfChar()
        {
            if (_currentCharSize == null)
            {
                IntPtr pOut = IntPtr.Zero;

                try
                {
                    pOut = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SIZE)));

                    if (!GDI32.GetTextExtentPoint32(_hdc, "A", 1, pOut))
                    {
                        throw new GDIException("Unable to obtain text size.");
                    }

                    _currentCharSize = ((SIZE)Marshal.PtrToStructure(pOut, typeof(SIZE)));

                    updateSpacing();
                }
                finally
                {
                    //free
                    if (pOut != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(pOut);
                        pOut = IntPtr.Zero;
                    }
                }
            }
            return _currentCharSize.Value;
        }

        internal SIZE getCurrentSizeOfString(string s)
        {
            // GetTabbedTextExtent packs the height into the high word and the width into the low
            // word, so each is limited to 16 bits. A result of 0 is treated as an error, which
            // includes an empty string.
            int pout = GDI32.GetTabbedTextExtent(_hdc, s, s.Length, 0, new int[0]);

            if (pout == 0)
            {
                throw new GDIException("Unable to obtain text size.");
            }

            return new SIZE()
            {
                Height = (pout >> 16),
                Width = (pout & 0xFFFF)
            };
        }
        #endregion

        #region write text to page

        //
        // Cached size of a character in the current font
        //
        private SIZE? _currentCharSize = null;

        //
        // Use this to accumulate characters in Write()
        // and then write to page the batches
        //
        private StringBuilder _lineBuilder = null;

        private bool _autoSizeImage = true;

        private bool _forceFixedPitch = true;

        /// <summary>
        /// moves output across page
        /// </summary>
        /// <param name="line">
        /// Current Batched string to write to page and move down a line
        /// </param>
        /// <param name="lineNumber">Line being written to</param>
        /// <returns>
        /// true, continus writing till pageLength(extent), false end of page
        /// Jumps out of loop when false
        /// </returns>
        private bool writeText(StringBuilder line, int lineNumber)
        {
            SIZE current = getCurrentSizeOfChar();
            // Lines are placed at Height × spacing × lineNumber. Example: height 16, spacing 1.5,
            // line 3 gives y = 72 plus the vertical offset.
            long yline = Convert.ToInt64(current.Height * _spacing * (lineNumber)) + _yOffset;

            //don't exceed bounds
            if (Convert.ToInt64(current.Height * _spacing * (lineNumber + 1)) + _yOffset > _imageHeight)
            {
                return false;
            }

            if (line.Length > 0)
            {
                //produces same result as TextOutEx in WrapTest tool
                if (!User32.TabbedTextOutW(_hdc,// handle to device context
                    Convert.ToInt32((int)_xOffset),//x-coordinate of starting position
                    Convert.ToInt32((int)yline),//y-coordinate of starting position
                    line,// pointer to string
                    (int)_charsPerLine < line.Length ? (int)_charsPerLine : line.Length,// number of characters in string
                    0,//number of tab-stop positions represented by values in pnTabStopPositions
                    IntPtr.Zero,//pointer to an array of values that contain the tab-stop positions
                    0))
                {//starting x-coordinate
                    throw new GDIException("Unable to render text at line# " + lineNumber.ToString());
                }
            }

            return true;
        }
        #endregion

        #region DC/Bitmap Create/Destroy
        private void createNewBitmap()
        {
            if (!_initialized)
            {
                return;
            }

            if (_hBitmap != IntPtr.Zero)
            {
                releaseOldBitmap();
            }

            //create palette for bitmap
            RGBQUAD[] rgbquad;
            rgbquad = Utils.BlackAndWhitePalette;

            //create bitmap with given parameters
            _hBitmap = Utils.CreateHBitmap(_hdc, (int)_imageWidth, (int)_imageHeight, _bitsPerPixel, (int)_dpi, (int)_dpi, rgbquad);

            //select bitmap into dc
            _hBitmapOld = GDI32.SelectObject(_hdc, _hBitmap);
            if (_hBitmapOld == IntPtr.Zero)
            {
                throw new GDIException("SelectObject call failed");
            }
        }

        protected void initBitmap()
        {
            if (_initialized)
            {
                if (_hBitmap == System.IntPtr.Zero)
                {
                    createNewBitmap();
                }

                // Drawing the rectangle one pixel outside every edge fills the whole bitmap with
                // the current brush while keeping the pen outline off the image, because Rectangle
                // excludes the right and bottom edges.
                if (!GDI32.Rectangle(_hdc, -1, -1, (int)_imageWidth + 1, (int)_imageHeight + 1))// do not include right and lower edge
                {
                    throw new GDIException("Unable to fill the bitmap with default brush.");
                }

                //set transparent for background mode
                if (GDI32.SetBkMode(_hdc, (int)GDIBackgroundMode.Transparent) == 0)
                {
                    throw new GDIException("Unable to set the Background mode");
                }
            }
        }

        private void releaseOldBitmap()
        {
            if (_initialized)
            {
                if (_hBitmap != System.IntPtr.Zero)
                {
                    //deselect bitmap from dc
                    if (_hBitmapOld != IntPtr.Zero && _hdc != IntPtr.Zero)
                    {
                        GDI32.SelectObject(_hdc, _hBitmapOld);
                        _hBitmapOld = IntPtr.Zero;
                    }

                    //delete old dib section
                    if (GDI32.DeleteObject(_hBitmap))
                    {
                        _hBitmap = IntPtr.Zero;
                    }
                }
            }
        }

        protected void initialize()
        {
            if (_initialized)
            {
                return;
            }

            // Create independant display dc
            if (_hdc == System.IntPtr.Zero)
            {
                // A memory DC compatible with the screen, so text extents are measured against the
                // screen until a bitmap is selected into it.
                _hdc = GDI32.CreateCompatibleDC(IntPtr.Zero);
                if (_hdc == IntPtr.Zero)
                {
                    throw new GDIException("Failed to create compatible device context.");
                }
            }

            // Populate the font and select it into the device context we just created
            if (_hFontOld == IntPtr.Zero)
            {
                _hFont = FontSettings.GenerateHFont(_fontSetting, _hdc, _dpi, _forceFixedPitch);
                _hFontOld = GDI32.SelectObject(_hdc, _hFont);
            }

            // The flag is set before updateHeightAndWidth because that method does nothing until
            // the renderer is initialized.
            _initialized = true;
            updateHeightAndWidth();
        }

        /// <summary>
        /// Given our font, calculate our optimum Width and Height to fit charsPerLine and linesPerPage
        /// </summary>
        private void updateHeightAndWidth()
        {
            if (_autoSizeImage && _initialized)
            {
                SIZE current = getCurrentSizeOfChar();

                // Round with MidpointRounding.AwayFromZero so that text fits from line Zero to the
                // last line specified. Otherwise, if linesPerPage=1, no text could be displayed
                // because the image height would be Zero.
                _imageHeight = Convert.ToInt64(Math.Round(_linesPerPage * current.Height * _spacing, MidpointRounding.AwayFromZero));
                _imageWidth = _charsPerLine * current.Width;
            }
        }

        private void updateFont()
        {
            // Don't generate a font unless we are initialized
            initialize();

            // This runs before the character size cache is cleared below, so custom spacing is
            // computed from the previous font's height.
            updateSpacing();

            // Change the font selected into our memory DC
            IntPtr temppFont = FontSettings.GenerateHFont(_fontSetting, _hdc, _dpi, _forceFixedPitch);
            IntPtr previouspFont = GDI32.SelectObject(_hdc, temppFont);
            if (previouspFont != IntPtr.Zero)
            {
                // The previously selected font is deleted here, including the original font of the
                // DC the first time, while _hFontOld still holds that original handle.
                GDI32.DeleteObject(previouspFont);
                previouspFont = IntPtr.Zero;
            }
            _hFont = temppFont;

            // Invalidate our cached values that are dependant on the font
            _currentCharSize = null;
            updateHeightAndWidth();
            releaseOldBitmap();
        }

        /// <summary>
        /// Updates the spacing field, their current locations
        /// </summary>
        private void updateSpacing()
        {
            if (null != _fontSetting)
            {
                switch (_fontSetting.SpacingType)
                {
                    case 1: // one and a half spacing
                        _spacing = 1.5;
                        break;
                    case 2: // double spacing
                        _spacing = 2.0;
                        break;
                    case 3: // custom spacing
                        // Custom spacing converts InterlineSpacing points to pixels and expresses
                        // it as a multiple of the character height. Example: 12 pt at 96 dpi with
                        // a 16 px height gives (12 / 72) × (96 / 16) = 1.0.
                        if (_fontSetting.InterlineSpacing >= 1)
                        {
                            double pointSizeDifference = getCurrentSizeOfChar().Height;

                            // https://stackoverflow.com/questions/1962890/converting-dpi-to-points
                            // 1 Typographical* Point = 1/72 inch.
                            _spacing = (Math.Abs(_fontSetting.InterlineSpacing) / 72.0) * (_dpi / pointSizeDifference);
                        }
                        else
                        {
                            _spacing = 1.0;
                        }
                        break;
                    default:
                        _spacing = 1.0;
                        break;
                }
            }
        }
        #endregion

        #region Dispose Members
        /// <summary>
        /// The finalizer also runs GDI cleanup, because the handles held here are unmanaged.
        /// </summary>
        ~TextPageRenderer()
        {
            //note that the finalizer does not dispose managed resources
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        protected bool _isDisposed = false;

        protected virtual void Dispose(bool isDisposing)
        {
            // Check to see if Dispose has already been called.
            if (!_isDisposed)
            {
                releaseOldBitmap();

                if (_hFont != IntPtr.Zero)
                {
                    // Deselect the font from the DC before we delete it
                    if ((_hFontOld != System.IntPtr.Zero) && (_hdc != IntPtr.Zero))
                    {
                        GDI32.SelectObject(_hdc, _hFontOld);
                    }

                    if (GDI32.DeleteObject(_hFont))
                    {
                        _hFont = IntPtr.Zero;
                    }
                }

                if (_hdc != IntPtr.Zero)// --> unmanaged resource
                {
                    if (GDI32.DeleteDC(_hdc))
                    {
                        _hdc = IntPtr.Zero;
                    }
                }
            }
            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
