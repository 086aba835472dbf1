using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core
{
    /// <summary>
    /// Turns a raw statement field value into display text according to a format code. FormatValue
    /// picks a date, currency, number or text path from the first three characters of the code.
    /// Each path writes its result through a ref parameter into FormatVal.
    /// </summary>
    public class StatementObjectFieldFormat 
    {
        /// <summary>
        /// Holds the result of the most recent FormatValue call. FormatValue first sets it to the
        /// raw value, so the text path starts from the unmodified input, and a path that leaves it
        /// untouched returns the raw value.
        /// </summary>
        public string FormatVal = null;
        /// <summary>
        /// Used here only by FormatDate, to turn the raw value into a DateTime.
        /// </summary>
        public CoreDynamicDocument AllObjects = null;

        /// <summary>
        /// Trailing characters that TranslateITICurrency reports as making the value negative. That
        /// method also turns '}' and 'A' through 'I' into digits, but they are not in this set, so
        /// they leave the value positive.
        /// </summary>
        private static readonly HashSet<char> _negativeCurrencyMarkers =
            new HashSet<char>(new[] { '{', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R' });

        public StatementObjectFieldFormat(CoreDynamicDocument allObjects)
        {
            AllObjects = allObjects;
        }
        /// <summary>
        /// _standardDate and _field are passed only to the date path. The prefix test ignores case,
        /// so "%DT", "%Cy" and "%no" all select their paths. A trimmed format shorter than three
        /// characters leaves FirstChars empty and falls through to the text path. Example: "%dt3"
        /// selects FormatDate and, from its last character, the yyyy-MM-dd layout.
        /// </summary>
        public string FormatValue(string _rawData, string _formatStr, bool _standardDate = false, StatementField _field = null)
        {
            string RawData = _rawData;
            string FormatData = _formatStr.Trim();
            string FirstChars = string.Empty;

            if (FormatData.Length > 2)
            {
                FirstChars = FormatData.Substring(0, 3);
            }

            // Must be set before dispatch, because FormatText edits this value rather than
            // _rawData, and it is what gets returned.
            FormatVal = RawData;
            if (FirstChars.ToLower().CompareTo("%dt") == 0)
            {
                FormatDate(ref FormatVal, ref _rawData, ref _formatStr, _standardDate, _field);
            }
            else if(FirstChars.ToLower().CompareTo("%cy") == 0)
            {
                FormatCurrency(ref FormatVal, ref _rawData, ref _formatStr);
            }
            else if(FirstChars.ToLower().CompareTo("%no") == 0)
            {
                FormatNumber(ref FormatVal, ref _rawData, ref _formatStr);
            }
            else
            { 
                FormatText(ref FormatVal, ref _rawData, ref _formatStr);
            }
            return FormatVal;
        }
 
        /// <summary>
        /// The last character of the format code picks the layout. The match is case-sensitive, so
        /// 'a' or '1' fall to the default MM-dd-yyyy. Example: code '3' gives yyyy-MM-dd and code
        /// 'E' the four-digit year alone.
        /// </summary>
        public void FormatDate(ref string returnstr, ref string _rawdata, ref string _formatStr, bool _standardDate, StatementField _field = null)
        {
            DateTime dtDate = new DateTime();
            // The formatting switch runs only when ResolveDate returns true. On failure the result
            // is an empty string, not the raw value.
            if (AllObjects.ResolveDate(_rawdata, ref dtDate, _standardDate, _field) == true)
            {
                // Taken from _formatStr as received. FormatValue trims only its own local copy.
                char dateFormat = _formatStr[_formatStr.Length - 1];
                switch (dateFormat)
                {
                    case '0':
                        returnstr = dtDate.ToString("MM-dd-yy");
                        break;
                    case '2':
                        returnstr = dtDate.ToString("yy-MM-dd");
                        break;
                    case '3':
                        returnstr = dtDate.ToString("yyyy-MM-dd");
                        break;
                    case '4':
                        returnstr = dtDate.ToString("MM-dd");
                        break;
                    case '5':
                        // "MMM", "MMMM" and this layout take month names from the current culture,
                        // so their text can differ between machines.
                        returnstr = dtDate.ToString("MMM dd, yyyy");
                        break;
                    case '6':
                        returnstr = Meldanix.Common.DateTimeFormatUtility.ToSafeShortDateString(dtDate);
                        break;
                    case '7':
                        returnstr = dtDate.ToString("MMddyy");
                        break;
                    case '8':
                        returnstr = dtDate.ToString("yyyyMMdd");
                        break;
                    case '9':
                        returnstr = dtDate.ToString("dd");
                        break;
                    case 'A':
                        returnstr = dtDate.ToString("MM");
                        break;
                    case 'B':
                        returnstr = dtDate.ToString("MMM");
                        break;
                    case 'C':
                        returnstr = dtDate.ToString("MMMM");
                        break;
                    case 'D':
                        returnstr = dtDate.ToString("yy");
                        break;
                    case 'E':
                        returnstr = dtDate.ToString("yyyy");
                        break;
                    case 'F':
                        // Day abbreviations come from en-US names whatever the current culture is,
                        // cut to the first three letters, so "Monday" gives "Mon".
                        System.Globalization.CultureInfo us = new System.Globalization.CultureInfo("en-US");
                        returnstr = us.DateTimeFormat.DayNames[(int)dtDate.DayOfWeek].Substring(0, 3);
                        break;
                    case 'G':
                        // The DayOfWeek enum name, so the full English day name such as
                        // "Wednesday", unaffected by culture.
                        returnstr = dtDate.DayOfWeek.ToString();
                        break;
                    default:
                        returnstr = dtDate.ToString("MM-dd-yyyy");
                        break;
                }
            }
            else
            {
                returnstr = string.Empty;
            }
        }

        /// <summary>
        /// Strips sign markers and non-numeric characters. When the data has no point, it treats
        /// the last two digits as cents. It then adds commas, the currency symbol and a sign style.
        /// Options in the lowercased format: &amp;sz=1 trims leading zeros, &amp;uc=1 groups
        /// thousands, &amp;bz=1 blanks an all-zero result, &amp;cp=1 puts the symbol after the
        /// amount, and %cy=0/1/2 choose a leading minus, parentheses or a trailing minus for
        /// negatives.
        /// </summary>
        public void FormatCurrency(ref string returnstr, ref string _rawdata, ref string _formatstr)
        {
            string RawData = _rawdata.Trim();
            // Lowercased, so option matching ignores case and the symbol read below is lowercase
            // as well.
            _formatstr = _formatstr.ToLower();

            bool IsNegative = false;
            bool bSignificant = _formatstr.IndexOf("&sz=1") > -1;
            bool bUseComma = _formatstr.IndexOf("&uc=1") > -1;
            bool bZeroIfZeroed = _formatstr.IndexOf("&bz=1") > -1;

            // collect currency symbol from format string
            string Symbol = string.Empty;
            // The symbol is everything after "&cs=" to the end of the format, so &cs= must come
            // last or later options become part of the symbol.
            int symbolIndex = _formatstr.IndexOf("&cs=");
            if (symbolIndex > -1)
            {
                symbolIndex += 4;
                Symbol = _formatstr.Substring(symbolIndex);
            }

            if (RawData.Length > 0)
            {
                // Accepted negative forms are a leading '-', a value wrapped in parentheses, a
                // trailing '-', or a trailing marker character handled by TranslateITICurrency.
                // They are checked in this order and only the first match is applied.
                if (RawData[0] == '-')
                {
                    IsNegative = true;
                    RawData = RawData.Remove(0, 1);
                }
                else if (RawData[0] == '(' && RawData[RawData.Length - 1] == ')')
                {
                    IsNegative = true;
                    // TrimStart and TrimEnd remove every leading '(' and every trailing ')', not
                    // just one of each.
                    RawData = RawData.TrimStart(new char[] { '(' });
                    RawData = RawData.TrimEnd(new char[] { ')' });
                }
                else if (RawData[RawData.Length - 1] == '-')
                {
                    IsNegative = true;
                    RawData = RawData.TrimEnd(new char[] { '-' });
                }
                else
                {
                    // Runs only when no other sign form matched. It may also rewrite the last
                    // character into a digit and insert a point, which must happen before the
                    // stripping loop below removes letters.
                    if (TranslateITICurrency(ref RawData))
                    {
                        IsNegative = true;
                    }
                }

                // Walks backward so that removing a character does not shift the ones still to be
                // checked. Example: "$1,234.50" becomes "1234.50".
                for (int i = RawData.Length - 1; i > -1; i--)
                {
                    char c = RawData[i];
                    if (char.IsDigit(c) == false && c != '.')
                    {
                        RawData = RawData.Remove(i, 1);
                    }
                }

                if (bSignificant)
                {
                    // Drops leading zeros but keeps one before the point or when it is the only
                    // character. Example: "0005.00" becomes "5.00" and "000.50" becomes "0.50".
                    while (RawData.Length > 0 && RawData[0] == '0')
                    {

                        if (RawData.Length <= 1 || RawData[1] == '.')
                        {
                            break;
                        }

                        RawData = RawData.Remove(0, 1);
                    }
                }
            }

            // No digits at all after cleanup gives the symbol plus "0.00", which &bz=1 later turns
            // into an empty string.
            if (RawData.Length == 0)
            {
                returnstr = string.Format("{0}0.00", Symbol);
            }
            else
            {

                int iDecLoc = RawData.IndexOf('.');
                // With no point the last two digits become cents, after left-padding to three
                // digits. Example: "5" becomes "005" then "0.05", and "1234" becomes "12.34".
                if (iDecLoc == -1)
                {
                    while (RawData.Length < 3)
                    {
                        RawData = "0" + RawData;
                    }
                    RawData = RawData.Insert(RawData.Length - 2, ".");
                }
                else if (iDecLoc < RawData.Length - 3)
                {
                    int iNumZeroes = 0;
                    // Leading zeros are counted only when &sz=1 is off, because the double round
                    // trip drops them and they are put back afterward. Example: "01.23456" has one
                    // leading zero, formats to "1.23" and becomes "01.23".
                    if (!bSignificant)
                    {
                        for (int i = 0; i < RawData.Length; i++)
                        {
                            if (RawData[i] != '0')
                                break;
                            iNumZeroes++;
                        }
                    }
                    double number = Convert.ToDouble(RawData);
                    RawData = string.Format("{0:0.00}", number);
                    for (int i = 0; i < iNumZeroes; i++)
                    {
                        RawData = RawData.Insert(0, "0");
                    }
                }

                // Covers data where the point comes first, so ".5" becomes "0.5".
                if (RawData[0] == '.')
                {
                    RawData = "0" + RawData;
                }

                if (bUseComma)
                {
                    // Moves left from the point, counting integer digits, and inserts a comma
                    // before each full group of three. Inserting at iLoc does not move the
                    // characters still to its left, so the index stays valid. Example:
                    // "1234567.89" gets commas at steps 3 and 6, giving "1,234,567.89".
                    int iLoc = RawData.IndexOf('.');
                    int step = 0;
                    while (iLoc > 0)
                    {
                        if ((step > 0) && (step % 3 == 0))
                        {
                            RawData = RawData.Insert(iLoc, ",");
                        }
                        iLoc--;
                        step++;
                    }
                }

                // When &cp=1 is present this flag puts the amount first and the symbol after it.
                bool prefix = _formatstr.IndexOf("&cp=1") > -1;
                if (IsNegative)
                {
                    // Example with "%cy=1&cs=$": raw "(1234)" is negative, becomes "12.34", and is
                    // written "($12.34)".
                    if (_formatstr.IndexOf("%cy=0") > -1)
                    {
                        returnstr = string.Format("-{0}{1}", prefix ? RawData : Symbol, prefix ? Symbol : RawData);
                    }
                    else if (_formatstr.IndexOf("%cy=1") > -1)
                    {
                        returnstr = string.Format("({0}{1})", prefix ? RawData : Symbol, prefix ? Symbol : RawData);

                    }
                    else if (_formatstr.IndexOf("%cy=2") > -1)
                    {
                        returnstr = string.Format("{0}{1}-", prefix ? RawData : Symbol, prefix ? Symbol : RawData);
                    }
                }
                else
                {
                    returnstr = string.Format("{0}{1}", prefix ? RawData : Symbol, prefix ? Symbol : RawData);
                }

            }

            // Looks for any non-zero digit in the finished text, symbol included. An all-zero
            // result such as "$0.00" is blanked when &bz=1 is set.
            bool bNonZeroFound = false;
            for (int i = 0; i < returnstr.Length; i++)
            {
                if (char.IsDigit(returnstr[i]))
                {
                    if (returnstr[i] != '0')
                    {
                        bNonZeroFound = true;
                        break;
                    }
                }
            }

            if ((bNonZeroFound == false) && bZeroIfZeroed)
            {
                returnstr = String.Empty;
            }
        }

        /// <summary>
        /// Turns a trailing marker character into its digit and reports whether that marker means
        /// negative. It acts only when every character before the last is a digit or '.', and the
        /// last is '{', '}' or 'A' through 'R'. Otherwise the data is left as it is and false is
        /// returned. Pairs such as 'A' and 'J' map to the same digit, and the second of each pair
        /// also signals negative.
        /// </summary>
        public bool TranslateITICurrency(ref string rawdata)
        {
            bool bReturn = false;
            bool bIsCurrencyChar = false;
            rawdata = rawdata.Trim();

            // Checks every character except the last, which is tested separately below.
            for (int i = 0; i < rawdata.Length - 1; i++)
            {
                if (!char.IsDigit(rawdata[i]) && rawdata[i] != '.')
                {
                    bIsCurrencyChar = true;
                }
            }

            // A last character outside '{', '}' and 'A' through 'R' also puts the data outside
            // this form. A plain number such as "1234" therefore returns false unchanged.
            if ((bIsCurrencyChar == false) && ((rawdata[rawdata.Length - 1] == '}') ||
                (rawdata[rawdata.Length - 1] == '{') ||
                (rawdata[rawdata.Length - 1] >= 'A' && rawdata[rawdata.Length - 1] <= 'R')) == false)
            {
                bIsCurrencyChar = true;
            }

            if (bIsCurrencyChar == false)
            {
                int _iEnd = rawdata.Length - 1;
                char _cLast = rawdata[_iEnd];

                // Read before the switch below replaces the last character.
                bReturn = _negativeCurrencyMarkers.Contains(_cLast);

                switch (_cLast)
                {
                    case '{':
                    case '}':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "0");
                        break;
                    case 'A':
                    case 'J':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "1");
                        break;
                    case 'B':
                    case 'K':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "2");
                        break;
                    case 'C':
                    case 'L':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "3");
                        break;
                    case 'D':
                    case 'M':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "4");
                        break;
                    case 'E':
                    case 'N':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "5");
                        break;
                    case 'F':
                    case 'O':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "6");
                        break;
                    case 'G':
                    case 'P':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "7");
                        break;
                    case 'H':
                    case 'Q':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "8");
                        break;
                    case 'I':
                    case 'R':
                        rawdata = rawdata.Remove(_iEnd, 1);
                        rawdata = rawdata.Insert(_iEnd, "9");
                        break;
                    default:
                        break;
                }

                // With no point, one is inserted before the last two digits. Example: "1234J"
                // becomes "12341", then "123.41", and true is returned. "1234}" becomes "123.40"
                // and false is returned.
                if (rawdata.IndexOf('.') == -1)
                {
                    rawdata = rawdata.Insert(rawdata.Length - 2, ".");
                }
            }

            return bReturn;
        }

        /// <summary>
        /// Chooses a layout by the first &amp;mk= option found, checked in the order 0, 4, 1, 2, 3.
        /// With none, the incoming value is kept. Afterward the result is trimmed, and an empty
        /// result becomes "0" unless &amp;bz=1 is set. With &amp;bz=1, a result with no non-zero
        /// digit becomes empty.
        /// </summary>
        public void FormatNumber(ref string returnstr, ref string _rawdata, ref string _formatstr)
        {
            _rawdata = _rawdata.Trim();
            _formatstr = _formatstr.ToLower();
            // &sl=1 turns on leading-zero removal for the &mk=0 and &mk=2 layouts.
            bool bSignificant = _formatstr.IndexOf("&sl=1") > -1;
            bool bZeroIfZeroed = _formatstr.IndexOf("&bz=1") > -1;
            if (_formatstr.IndexOf("&mk=0") > -1)
            {
                returnstr = _rawdata;
                // Removes every leading zero, so "000" becomes empty, and then "0" at the end
                // unless &bz=1 is set.
                if (bSignificant)
                {
                    while (returnstr.Length > 0 && returnstr[0] == '0')
                    {
                        returnstr = returnstr.Remove(0, 1);
                    }
                }
            }
            else if (_formatstr.IndexOf("&mk=4") > -1)
            {
                double dlval = Convert.ToDouble(_rawdata);
                returnstr = string.Format("{0}", (long)(dlval));
            }
            else if (_formatstr.IndexOf("&mk=1") > -1)
            {
                // Keeps digits only and fits them to nine, either by left-padding with zeros or by
                // dropping leading digits. It then inserts dashes as 3-2-4. Example: "0123456789"
                // drops its first digit and gives "123-45-6789".
                returnstr = _rawdata;
                for (int i = returnstr.Length - 1; i > -1; i--)
                {
                    int ichar = Convert.ToInt32(returnstr[i]);
                    if (!Char.IsDigit((char)ichar))
                    {
                        returnstr = returnstr.Remove(i, 1);
                    }
                }

                while (returnstr.Length < 9)
                {
                    returnstr = "0" + returnstr;
                }

                while (returnstr.Length > 9)
                {
                    returnstr = returnstr.Remove(0, 1);
                }

                returnstr = returnstr.Insert(3, "-");
                // Index 6 already counts the dash inserted at index 3.
                returnstr = returnstr.Insert(6, "-");
            }
            else if (_formatstr.IndexOf("&mk=2") > -1)
            {
                // &mt= supplies a digit pattern in which each unescaped 'n' takes one data digit
                // and other characters are copied. The pattern is the rest of the lowercased
                // format, so &mt= must come last.
                int iStart = _formatstr.IndexOf("&mt=");
                if (iStart > -1)
                {
                    iStart += 4;

                    bool bPrevEscape = false;
                    int iDigitCount = 0;
                    int iLeftDecDigits = 0;
                    int iRightDecDigits = 0;
                    int iLeftDecCount = 0;
                    string FormatString = _formatstr.Substring(iStart);
                    FormatString = FormatString.Trim();

                    // The first pass counts the pattern's digit holders to the left and right of a
                    // point. A '.' counts as the point even when it follows a backslash.
                    for (int i = 0; i < FormatString.Length; i++)
                    {
                        char c = FormatString[i];

                        if (bPrevEscape == false && (c == 'N' || c == 'n'))
                        {
                            iDigitCount++;

                            if (iLeftDecCount > 0)
                            {
                                iRightDecDigits++;
                            }
                            else
                                iLeftDecDigits++;
                        }
                        else if (c == '.')
                        {
                            iLeftDecCount++;
                        }
                        bPrevEscape = (c == '\\') ? true : false;
                    }

                    // Keeps digits and points only, walking backward so removals do not shift
                    // unchecked characters.
                    for (int i = _rawdata.Length - 1; i > -1; i--)
                    {
                        int ichar = Convert.ToInt32(_rawdata[i]);
                        if (!Char.IsDigit((char)ichar) && ichar != '.')
                        {
                            _rawdata = _rawdata.Remove(i, 1);
                        }
                    }

                    // When the pattern has one point, the data is aligned to it so that its
                    // integer and fraction widths match the pattern's. The data's own point is
                    // then removed, because the pattern supplies it. Example with "nnn.nn": "12.5"
                    // becomes "012.50", then "01250", and prints as "012.50".
                    if (iLeftDecCount == 1)
                    {
                        int iActualDecLoc = _rawdata.IndexOf('.');

                        // With no decimal point in the data, the point is placed at the pattern's
                        // integer width. It is inserted only when that position lies past the end
                        // of the data, and then it is appended at the end of the data.
                        if (iActualDecLoc == -1)
                        {
                            iActualDecLoc = iLeftDecDigits;
                            if (iActualDecLoc > _rawdata.Length)
                            {
                                iActualDecLoc = _rawdata.Length;
                                _rawdata = _rawdata.Insert(iActualDecLoc, ".");
                            }
                        }

                        int iLeftActualDigits = iActualDecLoc;
                        // Measured before any left padding, so padding the integer part does not
                        // change it.
                        int iRightActualDigits = _rawdata.Length - iLeftActualDigits - 1;

                        // When the data has more integer digits than the pattern allows, the
                        // pattern gets one extra holder per extra digit, so no digits are lost.
                        // Example: "12345.6" with "nnn.nn" makes the pattern "NNnnn.nn" and prints
                        // "12345.60".
                        if (iLeftActualDigits > iLeftDecDigits)
                        {
                            int iDigitsToAdd = iLeftActualDigits - iLeftDecDigits;
                            for (int i = 0; i < iDigitsToAdd; i++)
                            {
                                FormatString = FormatString.Insert(0, "N");
                            }
                        }
                        else if (iLeftActualDigits < iLeftDecDigits)
                        {
                            int iDigitsToAdd = iLeftDecDigits - iLeftActualDigits;
                            for (int i = 0; i < iDigitsToAdd; i++)
                            {
                                _rawdata = _rawdata.Insert(0, "0");
                            }
                        }

                        // Too many fractional digits are rounded through a double, which drops
                        // leading zeros, so those zeros are counted first and put back after.
                        // Example: "001.23456" with two places counts two zeros, formats to "1.23"
                        // and becomes "001.23".
                        if (iRightActualDigits > iRightDecDigits)
                        {
                            int iDigitsToRemove = 0;
                            for (int i = 0; i < _rawdata.Length; i++)
                            {
                                if (_rawdata[i] == '0')
                                    iDigitsToRemove++;
                                else if (Char.IsDigit(_rawdata[i]))
                                    break;
                                else
                                {
                                    // When zeros run straight into the point, the format already
                                    // writes one "0" before it, so one fewer zero is restored.
                                    // Example: "000.567" counts three, formats to "0.57" and
                                    // restores two, giving "000.57".
                                    iDigitsToRemove--;
                                    break;
                                }
                            }

                            string strFixDigits = string.Empty;
                            //take off extra decimal numbers
                            double dblRawData = Convert.ToDouble(_rawdata);
                            // Builds a format such as "{0:0.00}", with one '0' for each fractional
                            // holder in the pattern.
                            strFixDigits = "{0:0.";

                            for (int i = 0; i < iRightDecDigits; i++)
                            {
                                strFixDigits += "0";
                            }

                            strFixDigits += "}";

                            _rawdata = string.Format(strFixDigits, dblRawData);

                            //add back any left wipped off by the fix format
                            for (int i = 0; i < iDigitsToRemove; i++)
                            {
                                _rawdata = _rawdata.Insert(0, "0");
                            }
                        }
                        else if (iRightActualDigits < iRightDecDigits)
                        {
                            int iDigitsToAdd = iRightDecDigits - iRightActualDigits;
                            for (int i = 0; i < iDigitsToAdd; i++)
                            {
                                _rawdata = _rawdata + "0";
                            }
                        }

                        //take off that decimal
                        int dLoc = _rawdata.IndexOf('.');
                        if (dLoc > -1)
                            _rawdata = _rawdata.Remove(dLoc, 1);
                    }
                    else
                    {
                        // When the pattern has no point, the fraction is dropped and the integer
                        // part is left-padded to the pattern's digit count. Example:
                        // "555-123-4567" with "(nnn) nnn-nnnn" gives "5551234567" and then "(555)
                        // 123-4567". ".75" becomes empty and then all zeros.
                        int dLoc = _rawdata.IndexOf('.');
                        if (dLoc == 0)
                            _rawdata = string.Empty;
                        else if (dLoc > 0)
                            _rawdata = _rawdata.Substring(0, dLoc);

                        while (_rawdata.Length < iDigitCount)
                        {
                            _rawdata = "0" + _rawdata;
                        }
                    }
                    returnstr = string.Empty;
                    bPrevEscape = false;
                    int iCurrentRawChar = 0;

                    // The second pass writes the output. An unescaped backslash is not written and
                    // makes the next character literal, so "\n" prints 'n' and two backslashes
                    // print one. Data digits beyond the pattern's holders are not written.
                    for (int i = 0; i < FormatString.Length; i++)
                    {
                        char c = FormatString[i];

                        if (bPrevEscape == false)
                        {
                            if (c == 'N' || c == 'n')
                            {
                                returnstr += _rawdata[iCurrentRawChar++].ToString();
                                continue;
                            }
                        }
                        if (c != '\\' || bPrevEscape == true)
                        {
                            returnstr += c.ToString();
                        }
                        bPrevEscape = ((c == '\\') && !bPrevEscape);
                    }

                    // Uses the same leading-zero rule as the currency path: one zero stays before
                    // a point or when it is the only character.
                    if (bSignificant)
                    {
                        while (returnstr.Length > 0 && returnstr[0] == '0')
                        {
                            if (returnstr.Length <= 1 || returnstr[1] == '.')
                            {
                                break;
                            }

                            returnstr = returnstr.Remove(0, 1);
                        }
                    }
                }
                else
                {
                    // Without &mt= the trimmed data is returned as it is.
                    returnstr = _rawdata;
                }
            }
            else if (_formatstr.IndexOf("&mk=3") > -1)
            {
                returnstr = _rawdata;
                for (int i = returnstr.Length - 1; i > -1; i--)
                {
                    int ichar = Convert.ToInt32(returnstr[i]);
                    if (!Char.IsDigit((char)ichar))
                    {
                        // Each non-digit is removed on its own. Then the value is padded to five
                        // digits, cut to five when it has 6-8 digits, and shown as 5-4 when it has
                        // nine or more.
                        returnstr = returnstr.Remove(i, 1);
                    }
                }

                while (returnstr.Length < 5)
                {
                    returnstr = returnstr.Insert(0, "0");
                }

                if ((returnstr.Length > 5) && (returnstr.Length < 9))
                {
                    returnstr = returnstr.Substring(0, 5);
                }
                else if (returnstr.Length >= 9)
                {
                    string trString = returnstr;
                    // Digits past the ninth are dropped. Example: "1234567890" gives "12345-6789".
                    returnstr = string.Format("{0}-{1}", trString.Substring(0, 5), trString.Substring(5, 4));
                }
            }

            // This trim and the zero checks below apply to every layout, including the case where
            // no &mk= option matched.
            returnstr = returnstr.Trim();
            if (Meldanix.StringUtils.IsNullOrEmpty(returnstr))
            {
                if (!bZeroIfZeroed)
                    returnstr = "0";
            }
            else
            {
                // bZero becomes true once a non-zero digit is found, so false means the text has
                // only zero digits or no digits.
                bool bZero = false;
                for (int i = 0; i < returnstr.Length; i++)
                {
                    if (Char.IsDigit(returnstr[i]))
                    {
                        int nInt = Convert.ToInt32(returnstr[i]);
                        if (nInt != '0')
                        {
                            bZero = true;
                            break;
                        }
                    }
                }

                if ((bZero == false) && bZeroIfZeroed)
                {
                    returnstr = String.Empty;
                }
            }
        }

        /// <summary>
        /// Works on returnstr, which FormatValue sets to the untrimmed raw value, not on _rawdata.
        /// The steps run in order: the trim options, then the &amp;cp= case change, then the
        /// &amp;tm= mask, so the mask sees the recased text.
        /// </summary>
        public void FormatText(ref string returnstr, ref string _rawdata, ref string _formatstr)
        {
            _formatstr = _formatstr.ToLower();

            // &sl=1 removes leading spaces and &st=1 removes trailing spaces only. Tabs and other
            // whitespace stay.
            if (_formatstr.IndexOf("&sl=1") > -1)
            {
                returnstr = returnstr.TrimStart(new char[] { ' ' });
            }

            if (_formatstr.IndexOf("&st=1") > -1)
            {
                returnstr = returnstr.TrimEnd(new char[] { ' ' });
            }

            int iStart = _formatstr.IndexOf("&cp=");
            if (iStart > -1)
            {
                iStart += 4;
                // Reads the single character after "&cp=", which must be a digit for
                // Convert.ToInt64 to succeed. Digits other than 0 through 4 leave the text
                // unchanged.
                long l = Convert.ToInt64(_formatstr.Substring(iStart, 1));

                switch (l)
                {
                    case 0:	    //No Change
                        break;
                    case 1:	    //All CAPS
                        returnstr = returnstr.ToUpper();
                        break;
                    case 2:	    //all lower case
                        returnstr = returnstr.ToLower();
                        break;
                    // Lowercases everything, capitalizes the first letter, then capitalizes the
                    // first letter after each punctuation character. Example: "HELLO. big world"
                    // becomes "Hello. Big world".
                    case 3:	    //First Word Only
                        {
                            returnstr = returnstr.ToLower();
                            int iCounter = 0;
                            int iLength = returnstr.Length;
                            while ((iCounter < iLength) && !char.IsLetter(returnstr[iCounter]))
                                iCounter++;

                            if (iCounter < iLength)
                            {
                                char cTempChar = Convert.ToChar(returnstr[iCounter]);
                                returnstr = returnstr.Remove(iCounter, 1);
                                returnstr = returnstr.Insert(iCounter, cTempChar.ToString().ToUpper());
                                iCounter++;
                            }


                            while (iCounter < iLength)
                            {
                                if (Char.IsPunctuation(returnstr[iCounter]))
                                {
                                    iCounter++;
                                    while ((iCounter < iLength) && !char.IsLetter(returnstr[iCounter]))
                                        iCounter++;

                                    if (iCounter < iLength)
                                    {
                                        char newchar = Convert.ToChar(returnstr[iCounter]);
                                        returnstr = returnstr.Remove(iCounter, 1);
                                        returnstr = returnstr.Insert(iCounter, newchar.ToString().ToUpper());
                                    }
                                }

                                iCounter++;
                            }
                        }
                        break;
                    // Works the same way, but the trigger is whitespace, so every word starts with
                    // a capital. Example: "big-WORLD test" becomes "Big-world Test".
                    case 4:	    //first Word
                        {
                            returnstr = returnstr.ToLower();
                            int iCounter = 0;
                            int iLength = returnstr.Length;
                            while ((iCounter < iLength) && !char.IsLetter(returnstr[iCounter]))
                                iCounter++;

                            if (iCounter < iLength)
                            {
                                char cTempChar = Convert.ToChar(returnstr[iCounter]);
                                returnstr = returnstr.Remove(iCounter, 1);
                                returnstr = returnstr.Insert(iCounter, cTempChar.ToString().ToUpper());
                                iCounter++;
                            }

                            while (iCounter < iLength)
                            {
                                if (char.IsWhiteSpace(returnstr[iCounter]))
                                {
                                    iCounter++;
                                    while ((iCounter < iLength) && !char.IsLetter(returnstr[iCounter]))
                                        iCounter++;

                                    if (iCounter < iLength)
                                    {
                                        char newchar = Convert.ToChar(returnstr[iCounter]);
                                        returnstr = returnstr.Remove(iCounter, 1);
                                        returnstr = returnstr.Insert(iCounter, newchar.ToString().ToUpper());
                                    }
                                }

                                iCounter++;
                            }
                        }
                        break;
                    default:
                        break;
                }


            }

            int iTokLoc = _formatstr.IndexOf("&tm=");
            if (iTokLoc > -1)
            {
                iTokLoc += 4;
                // The mask is the rest of the lowercased format, so &tm= must come last and its
                // literal letters come out lowercase. 'O' and 'o' therefore behave the same.
                string Token = _formatstr.Substring(iTokLoc);
                if (Token.Length > 0)
                {
                    string retString = string.Empty;
                    int iRawLoc = 0;
                    int iRawLength = returnstr.Length;
                    int iTokenLength = Token.Length;

                    // Each 'o' copies the next value character. Holders past the end of the value
                    // add nothing, and value characters past the last holder are dropped. Example:
                    // "5551234567" with "(ooo) ooo-oooo" gives "(555) 123-4567".
                    for (int i = 0; i < iTokenLength; i++)
                    {
                        char c = Token[i];
                        switch (c)
                        {
                            case 'O':
                            case 'o':	//Character Holder
                                if (iRawLoc < iRawLength)
                                {
                                    retString += returnstr[iRawLoc].ToString();
                                    iRawLoc++;
                                }
                                break;
                            case '\\':	//Escape Sequence
                                // The character after a backslash is written literally, so "\o"
                                // writes 'o'. A backslash at the end of the mask writes itself.
                                i++;
                                if (i < iTokenLength)
                                {
                                    c = Token[i];
                                }
                                retString += c.ToString();
                                break;
                            case '^':	//Skip One
                                // Writes the next mask character and skips one value character.
                                // Example: the value "abc" with the mask "o^xo" gives "axc".
                                i++;
                                if (i < iTokenLength)
                                {
                                    c = Token[i];
                                }
                                retString += c.ToString();
                                iRawLoc++;
                                break;
                            default:
                                retString += c.ToString();
                                break;
                        }
                    }

                    returnstr = retString;
                }
            }
        }
    }
}
