using Meldanix.Common.Core.Model;
using Meldanix.Keywords;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for AutoDisplayKeywords  
    /// </summary>
    [ElementClass]
    public class AutoDisplayKeywordsModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<AutoDisplayKeywordsModel> _autoDisplayKeywordsModelModelBuilder =
            ElementBuilderFactory.GetElementBuilder<AutoDisplayKeywordsModel>();

        /// <summary>
        /// Property names here must match the keys in each keyword element, since the deserializer
        /// maps them by name.
        /// </summary>
        static ElementDeserializer<AutoDisplayKeywordModel> _autoDisplayKeywordDeserializer =
            ElementSerializerFactory.BuildDeserializer<AutoDisplayKeywordModel>()
            .SetProperty("name")
            .SetProperty("value")
            .SetProperty("datatype")
            .CreateDeserializer();

        private List<AutoDisplayKeywordModel> _AutoDisplayKeywordsModels;

        /// <summary>
        /// Automatically Displayed Keywords
        /// </summary>
        public List<AutoDisplayKeywordModel> AutoDisplayKeywordsModels
        {
            get
            {
                // Built once on first read; changing AutoDisplayKeywords afterwards does not
                // refresh this cached list.
                if (_AutoDisplayKeywordsModels == null)
                {
                    _AutoDisplayKeywordsModels = _autoDisplayKeywordDeserializer.CreateFromElementList(AutoDisplayKeywords);
                }
                return _AutoDisplayKeywordsModels;
            }
        }

        /// <summary>
        /// The keyword ElementList
        /// </summary>
        public ElementList AutoDisplayKeywords { get; set; }

        /// <summary>
        /// The automatic keyword display location
        /// </summary>
        [ElementField]
        public long Location { get; set; }

        /// <summary>
        /// Serializes a AutoDisplayKeywordsModel into an Element, including the keyword ElementList.
        /// </summary>
        /// <param name="autoDisplayKeywordsModel">The AutoDisplayKeywordsModel to serialize.</param>
        /// <returns>The serialized AutoDisplayKeywordsModel.</returns>
        public static Element Serialize(AutoDisplayKeywordsModel autoDisplayKeywordsModel)
        {
            var element = _autoDisplayKeywordsModelModelBuilder.CreateElement(autoDisplayKeywordsModel);
            // The builder does not copy ElementLists, so the keyword list is attached under
            // "autoDisplayKeywords" by hand and must use the same key Deserialize reads.
            element["autoDisplayKeywords"] = autoDisplayKeywordsModel.AutoDisplayKeywords;
            return element;
        }

        /// <summary>
        /// The automatic keyword display location
        /// </summary>
        public AutoDisplayKeywordLocation _Location
        {
            // Plain cast; a Location with no matching enum member still casts without error.
            get { return (AutoDisplayKeywordLocation)Location; }
        }

        /// <summary>
        /// Deserializes an Element into a AutoDisplayKeywordsModel.
        /// </summary>
        /// <param name="element">The Element to deserialize.</param>
        /// <returns>The deserialized AutoDisplayKeywordsModel.</returns>
        public static AutoDisplayKeywordsModel Deserialize(IElement element)
        {
            // The cast throws InvalidCastException if the IElement is not an Element.
            Element serializedElement = (Element)element;
            var autoDisplayKeywordsModel = _autoDisplayKeywordsModelModelBuilder.CreateFromElement(serializedElement);
            // Special handling for ElementLists since ElementBuilder doesn't handle that
            autoDisplayKeywordsModel.AutoDisplayKeywords = serializedElement["autoDisplayKeywords"] as ElementList;
            return autoDisplayKeywordsModel;
        }
    }

    public class AutoDisplayKeywordModel
    {
        private string _name = string.Empty;

        private string _value = string.Empty;

        private KeywordDataType _datatype;

        /// <summary>
        /// The name of the keyword type
        /// </summary>
        public string name
        {
            // Digit substitution is applied on every read, so the stored name stays in its raw
            // form.
            get { return Common.DateTimeFormatUtility.PerformDigitSubstitution(_name); }
            set { _name = value; }
        }

        /// <summary>
        /// The keyword value
        /// </summary>
        public string value
        {
            get
            {
                string formatted = _value;
                // Date values are parsed with the current culture, so the stored string must have
                // been written in that culture or Parse throws FormatException.
                if (datatype == KeywordDataType.DateTime)
                {
                    if (StringUtils.IsNotNullOrEmpty(formatted))
                    {
                        var date = DateTime.Parse(formatted, CultureInfo.CurrentCulture.DateTimeFormat);
                        // The marker helper emits an HTML entity; it is swapped for the raw
                        // right-to-left mark character so clients need not decode it.
                        var shortDateString = Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(Common.DateTimeFormatUtility.PerformDigitSubstitution(date.ToShortDateString()), true).Replace("&#8207;", "\u200F");
                        var longTimeString  = Common.DateTimeFormatUtility.PerformDigitSubstitution(date.ToLongTimeString());

                        formatted = string.Format("{0} {1}", shortDateString, longTimeString);
                    }
                }
                else
                {
                    // Non-date values get the same digit substitution and right-to-left marker
                    // handling as the date part.
                    formatted = Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(Common.DateTimeFormatUtility.PerformDigitSubstitution(_value), true).Replace("&#8207;", "\u200F");
                }
                return formatted;
            }
            set { _value = value; }
        }

        /// <summary>
        /// The keyword data type
        /// </summary>
        public KeywordDataType datatype
        {
            get { return _datatype; }
            set { _datatype = value; }
        }
    }
}
