/*
 * Wraps a dcfieldmask row as a named mask with mask characters, static characters and a
 * punctuation flag. It also supplies FormatMask, which re-lays a value from one mask layout into
 * another. parseValFromMask first reduces the value to the letters and digits at the source mask's
 * value positions. insertValIntoMask then places those characters into the destination mask
 * between its static characters. ToElement exports the mask's properties as an Element.
 */
using System.Collections;
using System.Text;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class TemplateFieldMask
    {
        internal dcfieldmask _dcfieldmask;
        public TemplateFieldMask(dcfieldmask dcfieldmask)
        {
            _dcfieldmask = dcfieldmask;
        }

        public TemplateFieldMask() : this(new dcfieldmask())
        {
        }

        public long ID { get => _dcfieldmask.dcfieldmasknum; set => _dcfieldmask.dcfieldmasknum = value; }
        public string Name { get => _dcfieldmask.dcfieldmaskname; set => _dcfieldmask.dcfieldmaskname = value; }
        public string Mask { get => _dcfieldmask.maskchars; set => _dcfieldmask.maskchars = value; }
        public string StaticChars { get => _dcfieldmask.staticchars; set => _dcfieldmask.staticchars = value; }
        /// <summary>
        /// Any positive flags value reads true; setting writes exactly 1 or 0, replacing the whole
        /// column.
        /// </summary>
        public bool Punctuation { get => _dcfieldmask.flags > 0; set => _dcfieldmask.flags = value ? 1 : 0; }

        /// <summary>
        /// Example: source mask 'XXSXX' with value '12-34' parses to '1234'. Destination mask
        /// 'XXXSX' with statics '000/0' then yields '123/4'. If either step finds a character at a
        /// value position that is not a letter or digit, that step returns its input unchanged.
        /// </summary>
        public static string FormatMask(string sourceMask, string sourceStatics, string destMask, string destStatics, string val)
        {
            string parsedVal = parseValFromMask(sourceMask, sourceStatics, val);
            parsedVal = insertValIntoMask(destMask, destStatics, parsedVal);
            return parsedVal;
        }

        /// <summary>
        /// A null or empty mask returns val as is. Otherwise positions covered by both val and the
        /// mask are walked: mask 'S' drops that character, while any other mask character marks a
        /// value position. A value position must hold a letter or digit, or the whole original val
        /// is returned. Characters past the mask's length are dropped.
        /// </summary>
        private static string parseValFromMask(string mask, string staticchars, string val)
        {
            if (string.IsNullOrEmpty(mask))
            {
                return val;
            }
            
            char[] maskArray = mask.ToCharArray();
            int maskLength = maskArray.Length;
            // A null val throws here once the mask is non-empty.
            char[] valArray = val.ToCharArray();
            int valLength = valArray.Length;
            var sb = new StringBuilder(val.Length);

            for (int i = 0; i < valLength; i++)
            {
                if (i >= maskLength)
                {
                    break;
                }
                if (maskArray[i] != 'S')
                {
                    if (char.IsLetterOrDigit(valArray[i]))
                    {
                        sb.Append(valArray[i]);
                    }
                    else
                    {
                        return val;
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each 'X' in the mask takes the next value character, which must be a letter or digit or
        /// the original val is returned. Any other mask character is replaced by the statics
        /// character at the same index, so statics must reach at least the mask's last non-'X'
        /// position. Output stops at the first 'X' after the value runs out, and extra value
        /// characters are dropped. Example: mask 'XXXSXX', statics '000-00', val '12345' gives
        /// '123-45'.
        /// </summary>
        private static string insertValIntoMask(string mask, string statics, string val)
        {
            if (string.IsNullOrEmpty(mask))
            {
                return val;
            }

            char[] maskArray = mask.ToCharArray();
            int maskLength = maskArray.Length;
            char[] valArray = val.ToCharArray();
            int valLength = valArray.Length;
            char[] staticsArray = statics.ToCharArray();
            var sb = new StringBuilder(val.Length);
            int valIndex = 0;

            for (int i = 0; i < maskLength; i++)
            {
                if (maskArray[i] == 'X')
                {
                    if (valIndex >= valLength)
                    {
                        break;
                    }
                    char c = valArray[valIndex];
                    if (char.IsLetterOrDigit(c))
                    {
                        sb.Append(c);
                        valIndex++;
                    }
                    else
                    {
                        return val;
                    }
                }
                else
                {
                    sb.Append(staticsArray[i]);
                }
            }

            return sb.ToString();
        }
        
        /// <summary>
        /// Writes id, name, Mask, StaticChars and Punctuation into the element's Properties through
        /// the IDictionary indexer, which replaces any existing entry with the same key.
        /// </summary>
        public Element ToElement()
        {
            var element = new Element("TemplateFieldMask");
            ((IDictionary)element.Properties)["id"] = ID;
            ((IDictionary)element.Properties)["name"] = Name;
            ((IDictionary)element.Properties)["Mask"] = Mask;
            ((IDictionary)element.Properties)["StaticChars"] = StaticChars;
            ((IDictionary)element.Properties)["Punctuation"] = Punctuation;
            return element;
        }
    }
}
