using System;
using System.ComponentModel;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.Core.Studio;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Class that handles the status step graphical styling.
    /// </summary>
    public class StatusStepGfxStyle : IGfxStyle
    {
        /// <summary>
        /// Every property reads and writes this object directly, so it is the only store of the
        /// style values.
        /// </summary>
        private readonly scanprocessxss _dbObject;

        #region Constructors
       
        /// <summary>
        /// Default Constructor
        /// </summary>
        public StatusStepGfxStyle()
        {
            //Create the new dbobject
            _dbObject = new scanprocessxss();            
        }
       
        /// <summary>
        /// Constructor that takes an element object
        /// </summary>
        /// <param name="element"></param>
        public StatusStepGfxStyle(Element element)
        {
            _dbObject = new scanprocessxss();

            // Each element value must convert to a number; a missing or non-numeric value makes
            // the constructor throw.
            _dbObject.statusstepnum = Convert.ToInt64(element["StatusStepNum"]);
            _dbObject.hdrfilltype = Convert.ToInt64(element["HdrFillType"]);
            _dbObject.hdrfillcolor1 = OnBaseUtility.ConvertToInt32(element["HdrFillClr1"]);
            _dbObject.hdrfillcolor2 = OnBaseUtility.ConvertToInt32(element["HdrFillClr2"]);
            _dbObject.hdrfillcolor3 = OnBaseUtility.ConvertToInt32(element["HdrFillClr3"]);
            _dbObject.hdrfillangle = Convert.ToInt64(element["HdrFillAngle"]);
            _dbObject.filltype = Convert.ToInt64(element["FillType"]);
            _dbObject.fillcolor1 = OnBaseUtility.ConvertToInt32(element["FillClr1"]);
            _dbObject.fillcolor2 = OnBaseUtility.ConvertToInt32(element["FillClr2"]);
            _dbObject.fillcolor3 = OnBaseUtility.ConvertToInt32(element["FillClr3"]);
            _dbObject.fillangle = Convert.ToInt64(element["FillAngle"]);
            _dbObject.strokecolor = OnBaseUtility.ConvertToInt32(element["LineClr"]);
            _dbObject.fontcolor = OnBaseUtility.ConvertToInt32(element["TextClr"]);
            // Thickness is kept as hundredths in a whole number, so 1.5 is stored as 150; digits
            // past the second decimal are cut off, not rounded.
            _dbObject.strokethickness = (long)(Convert.ToDouble(element["LineThickness"], CultureInfo.InvariantCulture) * 100);
            _dbObject.fontface = Convert.ToString(element["FontFamily"]);
            // Font size uses the same hundredths scale, so 10.25 becomes 1025.
            _dbObject.fontsize = (long)(Convert.ToDouble(element["FontSize"], CultureInfo.InvariantCulture) * 100);
            // Flags are copied as they are, so both the Contains bits and the bold, italic,
            // underline and strikethrough bits come from the element.
            _dbObject.flags = Convert.ToInt64(element["Flags"]);
        }

        /// <summary>
        /// Constructor that takes a databse schema object
        /// </summary>
        /// <param name="dbObject"></param>
        public StatusStepGfxStyle(scanprocessxss dbObject)
        {
            // Wraps the given object without copying it, so changes made here show in the caller's
            // object.
            _dbObject = dbObject;
        }
        #endregion

        #region Internal Properties

        /// <summary>
        /// Internal property to access the database schema object.
        /// </summary>
        internal scanprocessxss DataObject
        {
            get { return _dbObject; }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The status step ID associated with this graphical style
        /// </summary>
        public long ID
        {
            get { return _dbObject.statusstepnum; }
            internal set { _dbObject.statusstepnum = value; }
        }

        /// <summary>
        /// Whether or not the graphical style contains the header fill info.
        /// </summary>
        public bool ContainsHeaderFillInfo
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsHeaderFillInfo); }
            set { _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsHeaderFillInfo, value); }
        }

        /// <summary>
        /// Whether or not the graphical style contains the fill info.
        /// </summary>
        public bool ContainsFillInfo
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFillInfo); }
            set { _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFillInfo, value); }
        }

        /// <summary>
        /// Whether or not the graphical style contains the line info.
        /// </summary>
        public bool ContainsLineInfo
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsLineInfo); }
            set { _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsLineInfo, value); }
        }

        /// <summary>
        /// Whether or not the graphical style contains the line thickness info.
        /// </summary>
        public bool ContainsLineThicknessInfo
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsLineThicknessInfo); }
            set { _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsLineThicknessInfo, value); }
        }

        /// <summary>
        /// Whether or not the graphical style contains the text color info.
        /// </summary>
        public bool ContainsTextColorInfo
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsTextColorInfo); }
            set { _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsTextColorInfo, value); }
        }

        /// <summary>
        /// Whether or not the graphical style contains the font family info.
        /// </summary>
        public bool ContainsFontFamilyInfo
        {
            // The older combined font bit stands for family, size and style together, so any one
            // of them reads true while it is set.
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontFamilyInfo) || FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontInfo); }
            set
            {
                // Splits the combined bit into the separate bits first so the separate family bit
                // alone decides the answer; without it, setting false would still read true.
                SplitCombinedFontFlag();
                _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontFamilyInfo, value);
            }
        }

        /// <summary>
        /// Whether or not the graphical style contains the font size info.
        /// </summary>
        public bool ContainsFontSizeInfo
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontSizeInfo) || FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontInfo); }
            set
            {
                SplitCombinedFontFlag();
                _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontSizeInfo, value);
            }
        }

        /// <summary>
        /// Whether or not the graphical style contains the font style info.
        /// </summary>
        public bool ContainsFontStyleInfo
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontStyleInfo) || FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontInfo); }
            set
            {
                SplitCombinedFontFlag();
                _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontStyleInfo, value);
            }
        }

        /// <summary>
        /// The header fill type
        /// </summary>
        public long HeaderFillType
        {
            get { return _dbObject.hdrfilltype; }
            set
            {
                // The Contains bit and the events change only when the value differs; writing the
                // same value leaves the flags alone.
                if (_dbObject.hdrfilltype != value)
                {
                    _dbObject.hdrfilltype = value;
                    // Marks the header fill group as present, and this must happen before the
                    // events so handlers see the updated flags.
                    ContainsHeaderFillInfo = true;
                    OnHeaderFillTypeChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The first header fill color
        /// </summary>
        public int HeaderFillColor1
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.hdrfillcolor1); }
            set
            {
                if (_dbObject.hdrfillcolor1 != value)
                {
                    _dbObject.hdrfillcolor1 = value;
                    ContainsHeaderFillInfo = true;
                    OnHeaderFillColor1Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The second header fill color
        /// </summary>
        public int HeaderFillColor2
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.hdrfillcolor2); }
            set
            {
                if (_dbObject.hdrfillcolor2 != value)
                {
                    _dbObject.hdrfillcolor2 = value;
                    ContainsHeaderFillInfo = true;
                    OnHeaderFillColor2Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The third header fill color
        /// </summary>
        public int HeaderFillColor3
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.hdrfillcolor3); }
            set
            {
                if (_dbObject.hdrfillcolor3 != value)
                {
                    _dbObject.hdrfillcolor3 = value;
                    ContainsHeaderFillInfo = true;
                    OnHeaderFillColor3Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The header fill angle
        /// </summary>
        public long HeaderFillAngle
        {
            get { return _dbObject.hdrfillangle; }
            set
            {
                if (_dbObject.hdrfillangle != value)
                {
                    _dbObject.hdrfillangle = value;
                    ContainsHeaderFillInfo = true;
                    OnHeaderFillAngleChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The fill type
        /// </summary>
        public long FillType
        {
            get { return _dbObject.filltype; }
            set
            {
                if (_dbObject.filltype != value)
                {
                    _dbObject.filltype = value;
                    ContainsFillInfo = true;
                    OnFillTypeChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The first fill color
        /// </summary>
        public int FillColor1
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.fillcolor1); }
            set
            {
                if (_dbObject.fillcolor1 != value)
                {
                    _dbObject.fillcolor1 = value;
                    ContainsFillInfo = true;
                    OnFillColor1Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The second fill color
        /// </summary>
        public int FillColor2
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.fillcolor2); }
            set
            {
                if (_dbObject.fillcolor2 != value)
                {
                    _dbObject.fillcolor2 = value;
                    ContainsFillInfo = true;
                    OnFillColor2Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The third fill color
        /// </summary>
        public int FillColor3
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.fillcolor3); }
            set
            {
                if (_dbObject.fillcolor3 != value)
                {
                    _dbObject.fillcolor3 = value;
                    ContainsFillInfo = true;
                    OnFillColor3Changed();
                    OnStyleChanged();
                }

            }
        }

        /// <summary>
        /// The fill angle
        /// </summary>
        public long FillAngle
        {
            get { return _dbObject.fillangle; }
            set
            {
                if (_dbObject.fillangle != value)
                {
                    _dbObject.fillangle = value;
                    ContainsFillInfo = true;
                    OnFillAngleChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The line color
        /// </summary>
        public int LineColor
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.strokecolor); }
            set
            {
                if (_dbObject.strokecolor != value)
                {
                    _dbObject.strokecolor = value;
                    ContainsLineInfo = true;
                    OnLineColorChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The text color
        /// </summary>
        public int TextColor
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.fontcolor); }
            set
            {
                if (_dbObject.fontcolor != value)
                {
                    _dbObject.fontcolor = value;
                    ContainsTextColorInfo = true;
                    OnTextColorChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The line thickness
        /// </summary>
        public double LineThickness
        {
            // Turns the stored hundredths back into the display value, for example 150 becomes
            // 1.5.
            get { return _dbObject.strokethickness / 100.0; }
            set
            {
                // Compared in hundredths, so 1.504 and 1.5 both give 150 and raise no event.
                long longValue = (long)(value * 100.0);
                if (_dbObject.strokethickness != longValue)
                {
                    _dbObject.strokethickness = longValue;
                    ContainsLineThicknessInfo = true;
                    OnLineThicknessChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The font family
        /// </summary>
        public string FontFamily
        {
            get { return _dbObject.fontface; }
            set
            {
                if (_dbObject.fontface != value)
                {
                    _dbObject.fontface = value;
                    ContainsFontFamilyInfo = true;
                    OnFontFamilyChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The font size
        /// </summary>
        public double FontSize
        {
            get { return _dbObject.fontsize / 100.0; }
            set
            {
                // Same hundredths rule as LineThickness, for example 12.5 is stored as 1250.
                long longValue = (long)(value * 100.0);
                if (_dbObject.fontsize != longValue)
                {
                    _dbObject.fontsize = longValue;
                    ContainsFontSizeInfo = true;
                    OnFontSizeChanged();
                    OnStyleChanged();
                }

            }
        }

        /// <summary>
        /// Whether or not the font is bold
        /// </summary>
        public bool IsBold
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.IsBold); }
            set
            {
                // Compares the flag through the getter, so setting the value it already has raises
                // no event and leaves the font style bit as it was.
                if (IsBold != value)
                {
                    _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.IsBold, value);
                    // Setting any font style bit also marks style info as present, and clears the
                    // combined font bit through that setter.
                    ContainsFontStyleInfo = true;
                    OnIsBoldChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Whether or not the font is italics
        /// </summary>
        public bool IsItalic
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.IsItalic); }
            set
            {
                if (IsItalic != value)
                {
                    _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.IsItalic, value);
                    ContainsFontStyleInfo = true;
                    OnIsItalicChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Whether or not the font is underlined
        /// </summary>
        public bool IsUnderline
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.IsUnderline); }
            set
            {
                if (IsUnderline != value)
                {
                    _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.IsUnderline, value);
                    ContainsFontStyleInfo = true;
                    OnIsUnderlineChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Whether or not the font is strikethrough
        /// </summary>
        public bool IsStrikethrough
        {
            get { return FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.IsStrikethrough); }
            set
            {
                if (IsStrikethrough != value)
                {
                    _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.IsStrikethrough, value);
                    ContainsFontStyleInfo = true;
                    OnIsStrikethroughChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Whether or not the graphical style contains any info.
        /// </summary>
        public bool IsEmpty
        {
            // Each font check also counts the combined font bit, so a style with only that bit set
            // is not empty.
            get { return !ContainsHeaderFillInfo && !ContainsFillInfo && !ContainsLineInfo && !ContainsLineThicknessInfo && !ContainsTextColorInfo && !ContainsFontFamilyInfo && !ContainsFontSizeInfo && !ContainsFontStyleInfo; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This function copies values from the style interface's db object as well as sets a few other things.
        /// </summary>
        /// <param name="styleIface">This is the IGfxStyle we are copying values from.</param>
        public void SetFrom(IGfxStyle styleIface)
        {
            // Only another StatusStepGfxStyle is accepted; any other IGfxStyle implementation
            // makes the cast throw.
            StatusStepGfxStyle xssObj = (StatusStepGfxStyle)styleIface;
            //explicitly copy the header fill stuff
            _dbObject.hdrfilltype = xssObj._dbObject.hdrfilltype;
            _dbObject.hdrfillcolor1 = xssObj._dbObject.hdrfillcolor1;
            _dbObject.hdrfillcolor2 = xssObj._dbObject.hdrfillcolor2;
            _dbObject.hdrfillcolor3 = xssObj._dbObject.hdrfillcolor3;
            _dbObject.hdrfillangle = xssObj._dbObject.hdrfillangle;

            //explicitly copy the fill stuff
            _dbObject.filltype = xssObj._dbObject.filltype;
            _dbObject.fillcolor1 = xssObj._dbObject.fillcolor1;
            _dbObject.fillcolor2 = xssObj._dbObject.fillcolor2;
            _dbObject.fillcolor3 = xssObj._dbObject.fillcolor3;
            _dbObject.fillangle = xssObj._dbObject.fillangle;

            //explicitly copy the line stuff
            _dbObject.strokecolor = xssObj._dbObject.strokecolor;
            // Text colour, font face and size sit in this group too, so every stored value is
            // copied, not only the line values.
            _dbObject.fontcolor = xssObj._dbObject.fontcolor;
            _dbObject.strokethickness = xssObj._dbObject.strokethickness;
            _dbObject.fontface = xssObj._dbObject.fontface;
            _dbObject.fontsize = xssObj._dbObject.fontsize;
            // Flags are copied whole, which brings over the source's Contains bits as well as its
            // font style bits.
            _dbObject.flags = xssObj._dbObject.flags;

            // Only StyleChanged is raised; the per-property change events are not raised for a
            // copy.
            OnStyleChanged();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Helper function that returns a new element object created based off of the internal db object.
        /// </summary>
        /// <returns>New Element object</returns>
        internal Element ToElement()
        {
            // The key is "ID" holding scanprocessxsqnum, while the element constructor reads
            // "StatusStepNum", so the two formats do not round-trip the identifier.
            return new Element()
            {
                ["ID"] = _dbObject.scanprocessxsqnum,
                ["HdrFillType"] = _dbObject.hdrfilltype,
                ["HdrFillClr1"] = _dbObject.hdrfillcolor1,
                ["HdrFillClr2"] = _dbObject.hdrfillcolor2,
                ["HdrFillClr3"] = _dbObject.hdrfillcolor3,
                ["HdrFillAngle"] = _dbObject.hdrfillangle,
                ["FillType"] = _dbObject.filltype,
                ["FillClr1"] = _dbObject.fillcolor1,
                ["FillClr2"] = _dbObject.fillcolor2,
                ["FillClr3"] = _dbObject.fillcolor3,
                ["FillAngle"] = _dbObject.fillangle,
                ["LineClr"] = _dbObject.strokecolor,
                ["TextClr"] = _dbObject.fontcolor,
                ["LineThickness"] = Convert.ToString(_dbObject.strokethickness / 100.0, CultureInfo.InvariantCulture),
                ["FontFamily"] = _dbObject.fontface,
                ["FontSize"] = Convert.ToString(_dbObject.fontsize / 100.0, CultureInfo.InvariantCulture),
                ["Flags"] = _dbObject.flags,
            };
        }

        /// <summary>
        /// Replaces the older combined font bit with the separate family, size and style bits.
        /// </summary>
        private void SplitCombinedFontFlag()
        {
            if (FlagUtility.IsFlagSet(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontInfo))
            {
                _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontFamilyInfo, true);
                _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontSizeInfo, true);
                _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontStyleInfo, true);
                _dbObject.flags = FlagUtility.SetFlag(_dbObject.flags, StatusStepGfxStyleFlags.ContainsFontInfo, false);
            }
        }
        #endregion

        #region Events

        /// <summary>
        ///  fired when the value of HeaderFillType has changed
        /// </summary>  
        public event EventHandler HeaderFillTypeChanged;
        /// <summary>
        /// Raises the HeaderFillTypeChanged event
        /// </summary>
        protected void OnHeaderFillTypeChanged()
        {
            if (HeaderFillTypeChanged != null)
            {
                HeaderFillTypeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of HeaderFillColor1 has changed
        /// </summary>  
        public event EventHandler HeaderFillColor1Changed;
        /// <summary>
        /// Raises the HeaderFillColor1Changed event
        /// </summary>
        protected void OnHeaderFillColor1Changed()
        {
            if (HeaderFillColor1Changed != null)
            {
                HeaderFillColor1Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of HeaderFillColor2 has changed
        /// </summary>  
        public event EventHandler HeaderFillColor2Changed;
        /// <summary>
        /// Raises the HeaderFillColor2Changed event
        /// </summary>
        protected void OnHeaderFillColor2Changed()
        {
            if (HeaderFillColor2Changed != null)
            {
                HeaderFillColor2Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of HeaderFillColor3 has changed
        /// </summary>  
        public event EventHandler HeaderFillColor3Changed;
        /// <summary>
        /// Raises the HeaderFillColor3Changed event
        /// </summary>
        protected void OnHeaderFillColor3Changed()
        {
            if (HeaderFillColor3Changed != null)
            {
                HeaderFillColor3Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of HeaderFillAngle has changed
        /// </summary>  
        public event EventHandler HeaderFillAngleChanged;
        /// <summary>
        /// Raises the HeaderFillAngleChanged event
        /// </summary>
        protected void OnHeaderFillAngleChanged()
        {
            if (HeaderFillAngleChanged != null)
            {
                HeaderFillAngleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of FillType has changed
        /// </summary>  
        public event EventHandler FillTypeChanged;
        /// <summary>
        /// Raises the FillTypeChanged event
        /// </summary>
        protected void OnFillTypeChanged()
        {
            if (FillTypeChanged != null)
            {
                FillTypeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of FillColor1 has changed
        /// </summary>  
        public event EventHandler FillColor1Changed;
        /// <summary>
        /// Raises the FillColor1Changed event
        /// </summary>
        protected void OnFillColor1Changed()
        {
            if (FillColor1Changed != null)
            {
                FillColor1Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of FillColor2 has changed
        /// </summary>  
        public event EventHandler FillColor2Changed;
        /// <summary>
        /// Raises the FillColor2Changed event
        /// </summary>
        protected void OnFillColor2Changed()
        {
            if (FillColor2Changed != null)
            {
                FillColor2Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of FillColor3 has changed
        /// </summary>  
        public event EventHandler FillColor3Changed;
        /// <summary>
        /// Raises the FillColor3Changed event
        /// </summary>
        protected void OnFillColor3Changed()
        {
            if (FillColor3Changed != null)
            {
                FillColor3Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of FillAngle has changed
        /// </summary>  
        public event EventHandler FillAngleChanged;
        /// <summary>
        /// Raises the FillAngleChanged event
        /// </summary>
        protected void OnFillAngleChanged()
        {
            if (FillAngleChanged != null)
            {
                FillAngleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of LineColor has changed
        /// </summary>  
        public event EventHandler LineColorChanged;
        /// <summary>
        /// Raises the LineColorChanged event
        /// </summary>
        protected void OnLineColorChanged()
        {
            if (LineColorChanged != null)
            {
                LineColorChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of LineThickness has changed
        /// </summary>  
        public event EventHandler LineThicknessChanged;
        /// <summary>
        /// Raises the LineThicknessChanged event
        /// </summary>
        protected void OnLineThicknessChanged()
        {
            if (LineThicknessChanged != null)
            {
                LineThicknessChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of TextColor has changed
        /// </summary>  
        public event EventHandler TextColorChanged;
        /// <summary>
        /// Raises the TextColorChanged event
        /// </summary>
        protected void OnTextColorChanged()
        {
            if (TextColorChanged != null)
            {
                TextColorChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of FontFamily has changed
        /// </summary>  
        public event EventHandler FontFamilyChanged;
        /// <summary>
        /// Raises the FontFamilyChanged event
        /// </summary>
        protected void OnFontFamilyChanged()
        {
            if (FontFamilyChanged != null)
            {
                FontFamilyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of FontSize has changed
        /// </summary>  
        public event EventHandler FontSizeChanged;
        /// <summary>
        /// Raises the FontSizeChanged event
        /// </summary>
        protected void OnFontSizeChanged()
        {
            if (FontSizeChanged != null)
            {
                FontSizeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of IsBold has changed
        /// </summary>  
        public event EventHandler IsBoldChanged;
        /// <summary>
        /// Raises the IsBoldChanged event
        /// </summary>
        protected void OnIsBoldChanged()
        {
            if (IsBoldChanged != null)
            {
                IsBoldChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of IsItalic has changed
        /// </summary>  
        public event EventHandler IsItalicChanged;
        /// <summary>
        /// Raises the IsItalicChanged event
        /// </summary>
        protected void OnIsItalicChanged()
        {
            if (IsItalicChanged != null)
            {
                IsItalicChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of IsUnderline has changed
        /// </summary>  
        public event EventHandler IsUnderlineChanged;
        /// <summary>
        /// Raises the IsUnderlineChanged event
        /// </summary>
        protected void OnIsUnderlineChanged()
        {
            if (IsUnderlineChanged != null)
            {
                IsUnderlineChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///  fired when the value of IsStrikethrough has changed
        /// </summary>  
        public event EventHandler IsStrikethroughChanged;
        /// <summary>
        /// Raises the IsStrikethroughChanged event
        /// </summary>
        protected void OnIsStrikethroughChanged()
        {
            if (IsStrikethroughChanged != null)
            {
                IsStrikethroughChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fired when any settings of the style have changed
        /// </summary>  
        public event EventHandler StyleChanged;
        /// <summary>
        /// Raises the StyleChanged event
        /// </summary>
        protected void OnStyleChanged()
        {
            if (StyleChanged != null)
            {
                StyleChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
