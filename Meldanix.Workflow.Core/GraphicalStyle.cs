namespace Meldanix.Workflow.Core
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Common.Core;
    using Meldanix.Data;
    using FenteLor;
    using Meldanix.Types;
    using Meldanix.Types.Serialization;
    using Meldanix.Workflow.Internal;
    using System.Globalization;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;

    /// <summary>
    /// Core implementation of <see cref="IGraphicalStyle"/> interface.
    /// </summary>
    internal class GraphicalStyle : WFCoreDataObjectContainer<wfgfxstyle>,
        IGraphicalStyle,
        ICoreObjectIndexedById
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicalStyle" /> class.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="dbObject">The database object.</param>
        public GraphicalStyle(
            string dataSourceName,
            wfgfxstyle dbObject)
            : base(dataSourceName, dbObject)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(dbObject);
        }
        #endregion


        #region Properties

        #region IGraphicalStyle Members

        /// <summary>
        /// Gets the ID of graphical style assigned.
        /// </summary>
        /// <value>The ID of graphical style assigned.</value>
        public long ID
        {
            get { return this.dataObject.stylenum; }
        }

        /// <summary>
        /// Gets the scope type of the graphical style assigned.
        /// </summary>
        /// <value>The scope type of the graphical style assigned.</value>
        public IDType ScopeType
        {
            // The stored number is cast to the enum without any check. A value with no matching
            // member still comes back as an IDType holding that number.
            get { return (IDType)this.dataObject.scopetype; }
        }

        /// <summary>
        /// Gets the scope of the graphical style assigned.
        /// </summary>
        /// <value>The scope of the graphical style assigned.</value>
        public long Scope
        {
            get { return this.dataObject.scope; }
        }

        /// <summary>
        /// Gets the header fill graphical appearance settings.
        /// </summary>
        /// <value>The header fill graphical appearance settings.</value>
        public long HeaderFillType
        {
            get { return this.dataObject.hdrfilltype; }
        }

        /// <summary>
        /// Gets the first header fill color.
        /// </summary>
        /// <value>The first header fill color.</value>
        public long HeaderFillColor1
        {
            get { return this.dataObject.hdrfillcolor1; }
        }

        /// <summary>
        /// Gets the second header fill color.
        /// </summary>
        /// <value>The second header fill color.</value>
        public long HeaderFillColor2
        {
            get { return this.dataObject.hdrfillcolor2; }
        }

        /// <summary>
        /// Gets the third header fill color.
        /// </summary>
        /// <value>The third header fill color.</value>
        public long HeaderFillColor3
        {
            get { return this.dataObject.hdrfillcolor3; }
        }

        /// <summary>
        /// Gets the header fill angle, in degrees.
        /// </summary>
        /// <value>The header fill angle, in degrees.</value>
        public long HeaderFillAngle
        {
            get { return this.dataObject.hdrfillangle; }
        }

        /// <summary>
        /// Gets the fill graphical appearance settings.
        /// </summary>
        /// <value>The fill graphical appearance settings.</value>
        public long FillType
        {
            get { return this.dataObject.filltype; }
        }

        /// <summary>
        /// Gets the first fill color.
        /// </summary>
        /// <value>The first fill color.</value>
        public long FillColor1
        {
            get { return this.dataObject.fillcolor1; }
        }

        /// <summary>
        /// Gets the second fill color.
        /// </summary>
        /// <value>The second fill color.</value>
        public long FillColor2
        {
            get { return this.dataObject.fillcolor2; }
        }

        /// <summary>
        /// Gets the third fill color.
        /// </summary>
        /// <value>The third fill color.</value>
        public long FillColor3
        {
            get { return this.dataObject.fillcolor3; }
        }

        /// <summary>
        /// Gets the fill angle, in degrees.
        /// </summary>
        /// <value>The fill angle, in degrees.</value>
        public long FillAngle
        {
            get { return this.dataObject.fillangle; }
        }

        /// <summary>
        /// Gets the stroke graphical appearance settings.
        /// </summary>
        /// <value>The stroke graphical appearance settings.</value>
        public long StrokeType
        {
            get { return this.dataObject.stroketype; }
        }

        /// <summary>
        /// Gets the thickness of the line used to draw a graphical object.
        /// </summary>
        /// <value>The thickness of the line used to draw a graphical object.</value>
        public long StokeThickness
        {
            // This returns the raw stored value in hundredths. Only the element form divides it by
            // 100.
            get { return this.dataObject.strokethickness; }
        }

        /// <summary>
        /// Gets the color of the line used to draw a graphical object.
        /// </summary>
        /// <value>The color of the line used to draw a graphical object.</value>
        public long StrokeColor
        {
            get { return this.dataObject.strokecolor; }
        }

        /// <summary>
        /// Gets the size of the font, in points, to use when writing text for the graphical object.
        /// </summary>
        /// <value>The size of the font, in points, to use when writing text for the graphical object.</value>
        public long FontSize
        {
            // This returns the raw stored value in hundredths, so 1050 here is 10.5 points in the
            // element form.
            get { return this.dataObject.fontsize; }
        }

        /// <summary>
        /// Gets the face of the font to use when writing text for the graphical object.
        /// </summary>
        /// <value>The face of the font to use when writing text for the graphical object.</value>
        public string FontFace
        {
            get { return this.dataObject.fontface; }
        }

        /// <summary>
        /// Gets the color of the font to use when writing text for the graphical object.
        /// </summary>
        /// <value>The color of the font to use when writing text for the graphical object.</value>
        public long FontColor
        {
            get { return this.dataObject.fontcolor; }
        }

        /// <summary>
        /// Gets the opacity percentage to use when drawing the graphical object.
        /// </summary>
        /// <value>The opacity percentage to use when drawing the graphical object.</value>
        public long Opacity
        {
            get { return this.dataObject.opacity; }
        }

        /// <summary>
        /// Gets the attributes associated with the graphical style.
        /// </summary>
        /// <value>The attributes associated with the graphical style.</value>
        public long Flags
        {
            get { return this.dataObject.flags; }
        }

        #endregion

        #endregion


        #region Instance Methods

        #region IGraphicalStyle Members

        /// <summary>
        /// Gets the graphical styles for the workflow objects.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns>A list of <see cref="IGraphicalStyle"/> objects that describe
        /// the graphical styles for the objects.</returns>
        public static ICoreObjectList<IGraphicalStyle> GetGraphicalStyles(
            string dataSourceName)
        {
            Guard.DoNotVerify(dataSourceName);

            // The cache comes from the service provider on each call, so a registered
            // IDataSourceCache is required at that point.
            IDataSourceCache dataSourceCache = ServiceProvider.GetRequiredService<IDataSourceCache>();

            CoreObjectList<IGraphicalStyle> coreGfxStyleList = new CoreObjectList<IGraphicalStyle>();

            // Get all user styles (ScopeType, Scope) tuple pairs.
            foreach (var styles in dataSourceCache.GetGraphicalStyles(dataSourceName).Values)
            {
                coreGfxStyleList.AddRange(styles);
            }

            return coreGfxStyleList;
        }

        /// <summary>
        /// Gets the default graphical styles at the specified user level.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="scopeType">Name of the user level to retrieve (user, group, or system).</param>
        /// <param name="scope">Name of the user/group whose graphical styles to retrieve.</param>
        /// <returns>A list of <see cref="IGraphicalStyle"/> objects that describe
        /// the default graphical styles at the specified user level.</returns>
        public static ICoreObjectList<IGraphicalStyle> GetGraphicalStyles(
            string dataSourceName,
            IDType scopeType,
            long scope)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(scope);

            IDataSourceCache structCache = ServiceProvider.GetRequiredService<IDataSourceCache>();
            ICoreObjectList<IGraphicalStyle> styles;
            // The cache is keyed by a Tuple, which compares its items by value. A tuple built here
            // therefore finds the entry stored under the same scope type and scope. On a hit the
            // cached list itself is returned to the caller.
            if (structCache.GetGraphicalStyles(dataSourceName).
                TryGetValue(Tuple.Create(scopeType, scope), out styles))
            {
                return styles;
            }
            // An unknown scope yields a new empty list rather than null, so callers can enumerate
            // the result without checking it.
            return new CoreObjectList<IGraphicalStyle>();
        }

        /// <summary>
        /// Converts the data object to an element.
        /// </summary>
        /// <returns>An element containing the data object</returns>
        public Element ToElement()
        {
            // This writes every column through the shared static serializer, including ScopeVer,
            // which has no property on this class.
            return GfxStyleSerializer.Serialize(dataObject);
        }
        #endregion

        #endregion

        #region Serializer

        /// <summary>
        /// Class containing graphical style serialization methods.
        /// </summary>
        static class GfxStyleSerializer
        {
            /// <summary>
            /// Magnitudes are stored as hundredths and written as decimals, so a stored
            /// strokethickness of 150 becomes "1.5" and a fontsize of 1050 becomes "10.5".
            /// Invariant culture keeps the decimal point a dot whatever the server's locale, so
            /// other readers can parse the text. ScopeVer is written here even though this class
            /// exposes no property for it.
            /// </summary>
            private static ElementSerializer<wfgfxstyle> _serializer = ElementSerializerFactory.BuildSerializer<wfgfxstyle>()
                .AddValue("ID", o => o.stylenum)
                .AddValue("ScopeType", o => o.scopetype)
                .AddValue("Scope", o => o.scope)
                .AddValue("ScopeVer", o => o.scopever)
                .AddValue("HdrFillType", o => o.hdrfilltype)
                .AddValue("HdrFillClr1", o => o.hdrfillcolor1)
                .AddValue("HdrFillClr2", o => o.hdrfillcolor2)
                .AddValue("HdrFillClr3", o => o.hdrfillcolor3)
                .AddValue("HdrFillAngle", o => o.hdrfillangle)
                .AddValue("FillType", o => o.filltype)
                .AddValue("FillClr1", o => o.fillcolor1)
                .AddValue("FillClr2", o => o.fillcolor2)
                .AddValue("FillClr3", o => o.fillcolor3)
                .AddValue("FillAngle", o => o.fillangle)
                .AddValue("LineClr", o => o.strokecolor)
                .AddValue("TextClr", o => o.fontcolor)
                .AddValue("LineThickness", o => Convert.ToString(o.strokethickness/100.0,
                    CultureInfo.InvariantCulture))
                .AddValue("FontFamily", o => o.fontface)
                .AddValue("FontSize", o => Convert.ToString(o.fontsize/100.0,
                    CultureInfo.InvariantCulture))
                .AddValue("Flags", o => o.flags)
                .CreateSerializer();

            /// <summary>
            /// Serializes the graphical style.
            /// </summary>
            /// <param name="style">the graphical style</param>
            /// <returns>element representing the graphical style</returns>
            public static Element Serialize(wfgfxstyle style)
            {
                Guard.DoNotVerify(style);
                return _serializer.CreateElement(style);
            }

            /// <summary>
            /// Serializes a list of graphical styles.
            /// </summary>
            /// <param name="styleList">list of graphical styles</param>
            /// <returns>element list representing the list of graphical styles</returns>
            public static ElementList Serialize(IEnumerable<wfgfxstyle> styleList)
            {
                Guard.DoNotVerify(styleList);
                return _serializer.CreateElementList(styleList);
            }

            /// <summary>
            /// Deserializes the specified stylte element.
            /// </summary>
            /// <param name="styleElement">style element</param>
            /// <returns>a Style</returns>
            public static wfgfxstyle Deserialize(Element styleElement)
            {
                Guard.DoNotVerify(styleElement);
                // Every key is read with the indexer and converted, so the element must carry all
                // twenty fields that the serializer writes. LineThickness and FontSize are parsed
                // with the invariant culture, so they match the text the serializer produced. Each
                // is then multiplied by 100, so "1.5" becomes 150 and "10.5" becomes 1050. The
                // cast to long drops any fraction toward zero, so "1.239" becomes 123 rather than
                // 124.
                return new wfgfxstyle
                {
                    stylenum = Convert.ToInt64(styleElement["ID"]),
                    scopetype = Convert.ToInt64(styleElement["ScopeType"]),
                    scope = Convert.ToInt64(styleElement["Scope"]),
                    scopever = Convert.ToInt64(styleElement["ScopeVer"]),
                    hdrfilltype = Convert.ToInt64(styleElement["HdrFillType"]),
                    hdrfillcolor1 = Convert.ToInt64(styleElement["HdrFillClr1"]),
                    hdrfillcolor2 = Convert.ToInt64(styleElement["HdrFillClr2"]),
                    hdrfillcolor3 = Convert.ToInt64(styleElement["HdrFillClr3"]),
                    hdrfillangle = Convert.ToInt64(styleElement["HdrFillAngle"]),
                    filltype = Convert.ToInt64(styleElement["FillType"]),
                    fillcolor1 = Convert.ToInt64(styleElement["FillClr1"]),
                    fillcolor2 = Convert.ToInt64(styleElement["FillClr2"]),
                    fillcolor3 = Convert.ToInt64(styleElement["FillClr3"]),
                    fillangle = Convert.ToInt64(styleElement["FillAngle"]),
                    strokecolor = Convert.ToInt64(styleElement["LineClr"]),
                    fontcolor = Convert.ToInt64(styleElement["TextClr"]),
                    strokethickness = (long) ((decimal) Convert.ToDouble(styleElement["LineThickness"],
                        CultureInfo.InvariantCulture)*100),
                    fontface = Convert.ToString(styleElement["FontFamily"]),
                    fontsize = (long) ((decimal) Convert.ToDouble(styleElement["FontSize"],
                        CultureInfo.InvariantCulture)*100),
                    flags = Convert.ToInt64(styleElement["Flags"])
                };
            }
        }
        #endregion
    }
}
