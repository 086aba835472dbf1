/*
 * Builds the optional parameters of a separation save from a client element, choosing the subclass
 * by the element's ParamType value and then copying every property across. The subclasses only add
 * typed accessors over the same keyed store.
 */
namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    public class OptionalParams : ModelBase
    {
        /// <summary>
        /// The optional parameters a client sent as an element: the kind its "ParamType" names
        /// (the standard ones when it names none), holding the element's values.
        /// </summary>
        public static OptionalParams FromElement(Meldanix.Types.Element element)
        {
            object paramType = element != null && element.ContainsProperty("ParamType") ? element.GetProperty("ParamType") : null;
            // A missing key and a present key holding null both lead to Standard. Convert.ToInt64
            // accepts numbers and numeric strings, so "2" gives Batch, while a non-numeric string
            // throws FormatException.
            OptionalParamType type = paramType == null ? OptionalParamType.Standard : (OptionalParamType)System.Convert.ToInt64(paramType, System.Globalization.CultureInfo.InvariantCulture);
            OptionalParams result;
            switch (type)
            {
                case OptionalParamType.Document:
                    result = new DocumentOptionalParams();
                    break;
                case OptionalParamType.Batch:
                    result = new BatchOptionalParams();
                    break;
                case OptionalParamType.WFSplitDocument:
                    result = new WFSplitDocumentOptionalParams();
                    break;
                // An undefined code such as 7 lands here and produces the base type, yet ParamType
                // is still set to 7 below.
                default:
                    result = new OptionalParams();
                    break;
            }
            if (element != null)
            {
                foreach (System.Collections.DictionaryEntry entry in element.Properties)
                {
                    // Copies every entry, including keys no subclass declares, and so overwrites
                    // the ParamType the subclass constructor set with the element's raw value.
                    result.SetValue(System.Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture), entry.Value);
                }
            }
            // Resets ParamType to the converted enum so that it is stored typed rather than as the
            // raw value just copied.
            result.ParamType = type;
            return result;
        }
        public OptionalParamType ParamType
        {
            get { return GetValue<OptionalParamType>("ParamType"); }
            set { SetValue("ParamType", value); }
        }
    }
}
