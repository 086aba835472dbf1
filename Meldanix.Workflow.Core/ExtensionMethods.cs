using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Common;
using Meldanix.Core;

// ****NOTE:*****
// Please organize extension methods refences in alphasorted files under the appropriate folder...
//      ie: StringExtensionMethods for class System.String extension methods, etc
// ****NOTE ****

namespace Meldanix.Workflow.Core
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Extension method for IEnumerable<IKeyword> that returns only keywords matching the specified id.
        /// </summary>
        /// <param name="list">The list of keywords to filter.</param>
        /// <param name="keyTypeID">Keyword type id we are interested in.</param>
        /// <returns>List containing the keywords of the specified type.</returns>
        public static ICoreObjectList<IKeyword> GetKeywordsOfType(this IEnumerable<IKeyword> list,
                                                                                    long keyTypeID)
        {
            Guard.VerifyArgumentNotNull(list, "list");
            Guard.DoNotVerify(keyTypeID);

            CoreObjectList<IKeyword> typedKeywords = new CoreObjectList<IKeyword>();

            foreach (IKeyword meldanixKeyword in list)
            {
                // Loop through the Meldanix keywords, adding those that match keyTypeID to the list
                if (meldanixKeyword.KeywordType.ID == keyTypeID)
                {
                    typedKeywords.Add(meldanixKeyword);
                }
            }

            return typedKeywords;
        }



        /// <summary>
        /// Method that will determine whether a supplied object is numeric.
        /// </summary>
        /// <param name="objVal">The object being evaluated</param>
        /// <returns>True if the object is a numeric type (.Byte, .Int16, .Int32, .Int64, 
        /// .SByte, .UInt16, .UInt32, .UInt64, .Single, .Double, and .Decimal) or False to indicate
        /// objVal is not a numeric type.</returns>
        /// <remarks>http://stackoverflow.com/questions/1749966/c-sharp-how-to-determine-whether-a-type-is-a-number/1749968#1749968</remarks>
        internal static bool? IsObjectNumeric(this object objVal)
        {
            Guard.DoNotVerify(objVal);
            Type objType = null;
            bool? objIsNumeric = null;

            if (objVal != null)
            {
                objType = objVal.GetType();
                // Primitive types minus bool and char, plus decimal, count as numeric; null gives
                // null rather than false.
                objIsNumeric = (objType.IsPrimitive || objVal is decimal) && !(objVal is bool) && !(objVal is char);
            }

            return objIsNumeric;
        }

        /// <summary>
        /// Type codes not listed, such as String or Object, give null.
        /// </summary>
        public static Type GetNullableType(this TypeCode typeCode)
        {
            Type nullableType = null;
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    nullableType = typeof (bool?);
                    break;
                case TypeCode.Byte:
                    nullableType = typeof (byte?);
                    break;
                case TypeCode.Char:
                    nullableType = typeof (char?);
                    break;
                case TypeCode.Decimal:
                    nullableType = typeof (decimal?);
                    break;
                case TypeCode.Double:
                    nullableType = typeof (double?);
                    break;
                case TypeCode.Int16:
                    nullableType = typeof (short?);
                    break;
                case TypeCode.Int32:
                    nullableType = typeof (int?);
                    break;
                case TypeCode.Int64:
                    nullableType = typeof (long?);
                    break;
                case TypeCode.SByte:
                    nullableType = typeof (sbyte?);
                    break;
                case TypeCode.Single:
                    nullableType = typeof (float?);
                    break;
                case TypeCode.UInt16:
                    nullableType = typeof (ushort?);
                    break;
                case TypeCode.UInt32:
                    nullableType = typeof (uint?);
                    break;
                case TypeCode.UInt64:
                    nullableType = typeof (ulong?);
                    break;
                case TypeCode.DateTime:
                    nullableType = typeof (DateTime?);
                    break;
            }
            return nullableType;
        }

        public static bool IsNullable(this Type type)
        {
            Guard.VerifyArgumentNotNull(type, "type");
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        public static object ChangeDataType(this object value, Type type)
        {
            Guard.VerifyArgumentNotNull(value, "value");
            Guard.VerifyArgumentNotNull(type, "type");

            try
            {
                if (type.IsEnum)
                    return Enum.Parse(type, value.ToString()).ToString();
                if (type.IsNullable())
                {
                    // We're starting with a string and want it converted to our target nullable type
                    if (value is string)
                    {
                        string strvalue = (string)value;

                        // Check for incoming empty strings.
                        if (string.IsNullOrWhiteSpace(strvalue)
                            || strvalue.Equals("null", StringComparison.Ordinal))
                            value = null;

                    }
                    return TypeDescriptor.GetConverter(type).ConvertFrom(value);
                }

                return Convert.ChangeType(value, type);
            }
            catch (Exception e)
            {
                string error = string.Format("Failed to convert value '{0}' to type {1}\r\n\r\n{2}", value, type.FullName, e.Message);
                // Any failure is wrapped in a plain Exception holding the value, target type and
                // inner message.
                throw new Exception(error, e);
            }
        }

        /// <summary>
        /// Given the passed in base name string, attempts to generate and append
        /// a string of the format: (number) to the end, constrained by the
        /// maximum length requirements specified.  If the base name string will
        /// fit comfortably within the maximum length requirements, it simply
        /// appends the number being used and returns the string.  If the base
        /// name will not fit nicely within the maximum length requirements,
        /// it will pare down the length of the base name to make room for the
        /// number string and then append the number string at the end.
        /// </summary>
        /// <param name="baseName">Base string that needs the number appended to it.</param>
        /// <param name="maxLength">Maximum length of the combined string, base string + number string</param>
        /// <param name="number">Integer number to convert to a string (will be enclosed in parentheses)and 
        /// appended to the base string.</param>
        /// <returns>String with the (#) appended to the end with a possible snip of the 
        /// beginning of the string if unable to fit nicely within the passed in maximum length limitations.</returns>
        /// <remarks>If the supplied number string is longer than the maximum length, this method returns
        /// null.  The original implementation appended a tilde and increased the size of the
        /// string therefore being longer than the maximum specified length.</remarks>
        public static string AppendNumberInBracketsToString(string baseName, int maxLength, int number)
        {
            Guard.DoNotVerify(baseName);
            Guard.DoNotVerify(maxLength);
            Guard.DoNotVerify(number);

            string numberString = string.Format("({0})", number);

            // Returns null when the bracketed number alone is longer than maxLength.
            if (maxLength - numberString.Length < 0)
                return null;

            // Base name length is short enough to fit nicely within maximum length, just
            // append it and be done.
            if (baseName.Length < (maxLength - numberString.Length))
            {
                return string.Format("{0}{1}", baseName, numberString);
            }

            // Base name length is too long to fit nicely within maximum length, snip the
            // base name so it will fit and then append the number. Dropping the ~ because this wound
            // up exceeding maxLength and the workflow table couldn't store it.
            return string.Format("{0}{1}", baseName.Substring(0, maxLength - numberString.Length), numberString);
        }

        /// <summary>
        /// ICoreObjectList extension method that returns the IDIndexOf the first item with the specifed id.
        /// </summary>
        /// <typeparam name="T">The ICoreObject derived type within the list.</typeparam>
        /// <param name="list">The list of ICoreObjects</param>
        /// <param name="id">the id of the object to get the index of.</param>
        /// <returns>The index of the first item with the specified id.  -1 if not found.</returns>
        public static int IDIndexOf<T>(this ICoreObjectList<T> list, long id) where T : ICoreObjectIndexedById
        {
            Guard.VerifyArgumentNotNull(list, "list");
            Guard.DoNotVerify(id);

            // Position counts enumeration order, so it matches indexes only if the list enumerates
            // in index order.
            int i = 0;

            foreach (T obj in list)
            {
                // Return list index of first item with the matching id.
                if (obj.ID == id)
                {
                    return i;
                }

                i++;
            }

            return -1;
        }
    }
}
