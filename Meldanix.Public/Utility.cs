using System;
using System.Globalization;
using System.Collections.Specialized;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.Collections;
using System.IO;
using System.Collections.Generic;

namespace Meldanix.Public
{
   /// <summary>
   /// A class for miscellaneous utility methods.
   /// </summary>
   public static class Utility
   {

      /// <summary>
      /// Indexed by the numeric value of ArchivalTokenAction, so each slot must match its enum
      /// member and the array must have one slot per action.
      /// </summary>
      private static string[] _archivalTokenToString;

      static Utility()
      {
         // Twelve slots cover actions 0 through 11; an action added to the enum needs a larger
         // array and a new entry here, or the lookup throws.
         _archivalTokenToString = new string[12];

         _archivalTokenToString[0] = "None";
         _archivalTokenToString[1] = "NewDocument";
         _archivalTokenToString[2] = "NewRevision";
         _archivalTokenToString[3] = "NewRendition";
         _archivalTokenToString[4] = "ReindexDocument";
         _archivalTokenToString[(int)ArchivalTokenAction.StoreElectronicForm] = "StoreElectronicForm";
         _archivalTokenToString[(int)ArchivalTokenAction.RedactDocument] = "RedactDocument";
         _archivalTokenToString[(int)ArchivalTokenAction.CreateDocumentFromPages] = "CreateDocumentFromPages";
         _archivalTokenToString[(int)ArchivalTokenAction.CheckInDocument] = "CheckInDocument";
         _archivalTokenToString[(int)ArchivalTokenAction.ModifyKeywords] = "ModifyKeywords";
         _archivalTokenToString[(int)ArchivalTokenAction.UpdateDocument] = "UpdateDocument";
         _archivalTokenToString[(int)ArchivalTokenAction.AddPageToDocument] = "AddPageToDocument";
      }

      /// <summary>
      /// Specifies all possible values of an ArchivalToken Action.
      /// </summary>
      /// <param name="action">The action to convert</param>
      /// <returns>String representing the Action</returns>
      public static string ArchivalTokenActionToString(ArchivalTokenAction action)
      {
         // An action value outside the array throws IndexOutOfRangeException, and a slot left
         // unset returns null.
         return _archivalTokenToString[(int)action];
      }


      /// <summary>
      /// Compares the end of two strings for case insensitive comparison
      /// </summary>
      /// <param name="val">The string to compare the ending of</param>
      /// <param name="ending">The ending string to compare</param>
      /// <returns>True if the given ending string is the end of the val string</returns>
      public static bool CaseInsensitiveEndsWith(this string val, string ending)
      {
         // Both arguments must be non-null; a null throws NullReferenceException here.
         int valLength = val.Length;
         int endingLength = ending.Length;
         if (endingLength > valLength)
         {
            // Can't possibly be a match if the ending string is longer than the value, so exit early
            return false;
         }

         // Only compare the ending of the string so get the start of the end section
         return CultureInfo.InvariantCulture.CompareInfo.Compare(val, valLength - endingLength, endingLength, ending, 0, endingLength, CompareOptions.IgnoreCase) == 0;
      }

      /// <summary>
      /// Compares the beginning of two strings for case insensitive comparison
      /// </summary>
      /// <param name="val">The string to compare the start of</param>
      /// <param name="start">The starting string to compare</param>
      /// <returns>True if the given start string matches the beginning of the val string</returns>
      public static bool CaseInsensitiveStartsWith(this string val, string start)
      {
         int valLength = val.Length;
         int startLength = start.Length;
         if (startLength > valLength)
         {
            // Can't possibly be a match if the start string is longer than the value, so exit early
            return false;
         }

         // Only the beginning of the string so start from 0
         return CultureInfo.InvariantCulture.CompareInfo.Compare(val, 0, startLength, start, 0, startLength, CompareOptions.IgnoreCase) == 0;
      }

      /// <summary>
      /// Gets the index of the last appearance of the given string
      /// </summary>
      public static int CaseInsensitiveLastIndexOf(this string val, string ending)
      {
         // Searches backwards from the last character over the whole string. An empty val makes
         // the start index -1 with length 0.
         return CultureInfo.InvariantCulture.CompareInfo.LastIndexOf(val, ending, val.Length - 1, val.Length, CompareOptions.IgnoreCase);
      }

      /// <summary>
      /// Rejects null and any object that is not a ServiceObject, then serializes with an empty
      /// context.
      /// </summary>
      [Obsolete("ServiceObjects should have SerializationContexts")]
      public static string ServiceObjectToXml(ISupportCustomXmlFormat serviceObject)
      {
         if (serviceObject == null)
         {
            throw new ArgumentException("ServiceObject cannot be null.");
         }
         ServiceObject so = serviceObject as ServiceObject;
         if (!(serviceObject is ServiceObject))
            throw new ArgumentException("Argument is not a ServiceObject");
         return ServiceObjectToXml(so, Meldanix.Types.SerializationContext.Empty);
      }

      public static string ServiceObjectToXml(this ServiceObject serviceObject, Meldanix.Types.SerializationContext context)
      {
         if (serviceObject == null)
         {
            throw new ArgumentException("ServiceObject cannot be null.");
         }
         // The StringBuilder starts at 1024 characters; longer output just grows it.
         using (StringWriter stringWriter = new StringWriter(new StringBuilder(1024)))
         {
            using (XmlTextWriter writer = new XmlTextWriter(stringWriter))
            {
               // The string is read while the writer is still open, so only what WriteXml has
               // already pushed to the StringWriter is returned.
               serviceObject.WriteXml((XmlWriter)writer, context);
               return stringWriter.ToString();
            }
         }
      }

      /// <summary>
      /// Writes text raw, so markup characters in it are not escaped and the output can be
      /// malformed XML.
      /// </summary>
      private sealed class XmlRawTextWriter : XmlTextWriter
      {
         public XmlRawTextWriter(TextWriter tw)
             : base(tw)
         {
         }

         public override void WriteString(string text)
            // This differs from base behavior because we should not perform character checks because 
            // WebBind insists on pumping microsoft reserved chars into the data...
         {
            base.WriteRaw(text);
         }
      }

      public static Meldanix.Types.ElementList ToElementList(NameValueCollection collection)
      {
         Meldanix.Types.ElementList list = new Meldanix.Types.ElementList("SerializedNVC");
         // Each value of a multi-valued key becomes its own element carrying the same name.
         for (int i = 0; i < collection.Count; ++i)
         {
            string key = collection.Keys[i];
            // GetValues returns null for a key with no values, which then gives one element with an
            // empty value.
            string[] values = collection.GetValues(key);
            foreach (string value in values ?? new string[] { string.Empty })
            {
               Meldanix.Types.Element element = new Meldanix.Types.Element();
               element.Properties.Add("name", key);
               element.Properties.Add("value", value);
               list.Add(element);
            }
         }
         return list;
      }

      public static Meldanix.Types.ElementList ToElementList(StringDictionary dictionary)
      {
         Meldanix.Types.ElementList list = new Meldanix.Types.ElementList("SerializedSD");
         foreach (DictionaryEntry entry in dictionary)
         {
            Meldanix.Types.Element element = new Meldanix.Types.Element();
            element.Properties.Add("name", entry.Key.ToString());
            // A null value in the dictionary is written as an empty string.
            element.Properties.Add("value", Convert.ToString(entry.Value));
            list.Add(element);
         }
         return list;
      }

      public static StringDictionary ElementToStringDictionary(IElementList elem)
      {
         StringDictionary dictionary = new StringDictionary();
         foreach (Meldanix.Types.Element element in elem)
         {
            // StringDictionary.Add throws on a duplicate name. StringDictionary also lowercases
            // its keys, so the original key case is lost.
            dictionary.Add(Convert.ToString(element.Properties["name"]),
                Convert.ToString(element.Properties["value"]));
         }
         return dictionary;
      }

      public static NameValueCollection ElementToNameValueCollection(IElementList elem)
      {
         NameValueCollection collection = new NameValueCollection();
         foreach (Meldanix.Types.Element element in elem)
         {
            // NameValueCollection.Add merges duplicate names into one key that holds several
            // values.
            collection.Add(Convert.ToString(element.Properties["name"]),
                Convert.ToString(element.Properties["value"]));
         }
         return collection;
      }

      [Obsolete("Use string.IsNullOrEmpty")]
      public static bool StringIsNullOrEmpty(string str)
      {
         return (str == null || str.Length == 0);
      }

      public static int ReleaseComObject(object COMObject)
      {
         if (COMObject != null && Marshal.IsComObject(COMObject))
         {
            // Returns the remaining reference count; -1 means the argument was null or not a COM
            // object.
            return Marshal.ReleaseComObject(COMObject);
         }
         return -1;
      }

      public static int FinalReleaseComObject(object COMObject)
      {
         if (COMObject != null && Marshal.IsComObject(COMObject))
         {
            return Marshal.FinalReleaseComObject(COMObject);
         }
         return -1;
      }

      public static Dictionary<string, object> CreateParameterDictionary(IParameterList list)
      {
         // Names are matched ignoring case, so "ID" and "id" are duplicates and Add throws.
         Dictionary<string, object> dictionary = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
         foreach (IParameter parameter in list)
         {
            dictionary.Add(parameter.Name, parameter.Value);
         }
         return dictionary;
      }

      public static Hashtable CreateParameterHash(IParameterList list)
      {
         Hashtable hash = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
         foreach (IParameter parameter in list)
         {
            hash.Add(parameter.Name, parameter.Value);
         }
         return hash;
      }

      public static void SaveFile(string filename, Stream stream)
      {
         // FileMode.Create truncates any existing file.
         using (FileStream fs = new FileStream(filename, FileMode.Create))
         {
            int bytesTransferred = 0;
            byte[] buf = new byte[4096];
            // Copies from the stream's current position until Read returns 0.
            while ((bytesTransferred = stream.Read(buf, 0, buf.Length)) > 0)
            {
               fs.Write(buf, 0, bytesTransferred);
            }
         }
      }

      public static void SaveFile(string filename, byte[] data)
      {
         using (FileStream fs = new FileStream(filename, FileMode.Create))
         {
            fs.Write(data, 0, data.Length);
         }
      }

      public static byte[] ReadFile(string filename)
      {
         using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
         {
            // The cast limits files to int.MaxValue bytes. The loop keeps reading because a single
            // Read may return fewer bytes than asked for.
            int len = (int)fs.Length;
            int offset = 0;
            byte[] data = new byte[len];
            while (len > 0)
            {
               // If the file shrinks while being read, Read returns 0 and this loop never ends.
               int read = fs.Read(data, offset, len);
               len -= read;
               offset += read;
            }
            return data;
         }
      }

      /// <summary>
      /// Converts a byte[] to a Base16 String
      /// </summary>
      /// <param name="inArray">The byte[]</param>
      /// <returns>The Base16 string</returns>
      public static string ConvertToBase16String(byte[] inArray)
      {
         return ConvertToBase16String(inArray, false);
      }

      /// <summary>
      /// Converts a byte[] to a Base16 String
      /// </summary>
      /// <param name="inArray">The byte[]</param>
      /// <param name="createLowercaseHex">Whether or not to use lowercase hex characters (a-f)</param>
      /// <returns>The Base16 string</returns>
      [Obsolete("This method is pending removal. Use Meldanix.Common.Converters.ConvertToBase16String() instead.", false)]
      public static string ConvertToBase16String(byte[] inArray, bool createLowercaseHex)
      {
         // Two digits per byte, so 0x0A becomes "0A" (or "0a" in lowercase), never "A".
         string format = "{0:X2}";
         if (createLowercaseHex)
         {
            format = "{0:x2}";
         }
         StringBuilder sb = new StringBuilder(inArray.Length*2);
         for (int i = 0; i < inArray.Length; i++)
         {
            sb.AppendFormat(format, inArray[i]);
         }

         return sb.ToString();
      }

      /// <summary>
      /// Converts a Base16 String a byte[]
      /// </summary>
      /// <param name="s">The string</param>
      /// <returns>The byte[]</returns>
      [Obsolete("This method is pending removal. Use Meldanix.Common.Converters.ConvertFromBase16String() instead.", false)]
      public static byte[] ConvertFromBase16String (string s)
      {
         // An odd-length string throws in Substring on the last character. Non-hex characters
         // throw FormatException.
         byte[] retVal = new byte[s.Length/2];
         for (int i = 0; i < s.Length; i += 2)
         {
            retVal[i/2] = Convert.ToByte(s.Substring(i, 2), 16);
         }
         return retVal;
      }

      /// <summary>
      /// This method returns one character code for the boolData (used by the DocumentData).
      /// </summary>
      public static string ConvertBoolToSingleCharacter(bool boolValue)
      {
         return boolValue ? "T" : "F";
      }

      /// <summary>
      /// Converts a string to a Boolean value according to the Web services standard.
      /// They are:
      /// value    equivalent literal
      /// true     t, 1
      /// false    f, 0
      /// </summary>
      /// <param name="s">String containing a Boolean value.</param>
      /// <returns>Boolean value representing the string</returns>
      public static bool ConvertToBool(string s)
      {
         // Matching ignores case, so "TRUE" and "T" both parse. A null s throws
         // NullReferenceException.
         switch (s.ToLowerInvariant())
         {
            case "true": case "t": case "1":
               return true;
            case "false": case "f": case "0":
               return false;
            default:
               throw new ArgumentException("Unable to convert string: '" + s + "' to Boolean.");
         }
      }

      /// <summary>
      /// Converts an Epoch value into a DateTime.
      /// </summary>
      /// <param name="epoch">Number of seconds since Epoch.</param>
      /// <returns>A DateTime value.</returns>
      public static DateTime EpochToDateTime(long epoch)
      {
         // The constant is the tick count of 1970-01-01, so epoch 0 gives that instant labelled as
         // Local time with no offset applied. For example, epoch 86400 gives 1970-01-02.
         return new DateTime(epoch * TimeSpan.TicksPerSecond + 621355968000000000L, DateTimeKind.Local);
      }

      /// <summary>
      /// Converts a DateTime into an Epoch representation in seconds.
      /// </summary>
      public static long DateTimeToEpoch(DateTime dt)
      {
         // The DateTime Kind is ignored, and integer division truncates toward zero, so sub-second
         // ticks are dropped.
         return (dt.Ticks - 621355968000000000L) / TimeSpan.TicksPerSecond;
      }

      /// <summary>
      /// Converts a String to a DateTimeOffset value
      /// </summary>
      /// <param name="dtoString">The DateTimeOffset String to convert</param>
      /// <returns>A DateTimeOffset object</returns>
      /// <exception cref="ArgumentException">If the string can not be converted to a DateTimeOffset value</exception>
      public static DateTimeOffset ParseDateTimeOffset(string dtoString)
      {
         DateTimeOffset dto;
         // A string without an offset is taken as UTC rather than local time.
         if (DateTimeOffset.TryParse(dtoString, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal, out dto))
         {
            return dto;
         }
         throw new ArgumentException("Could not convert string '" + dtoString + "' to DateTimeOffset.");
      }

      /// <summary>
      /// Removes any new items from a string.  If an empty string or null is passed in then an empty sting will be returned.
      /// </summary>
      /// <param name="oldValue">The string to remove new lines from</param>
      /// <returns>oldValue string without any occurances of new lines in it</returns>
      public static string RemoveNewLineFromTheString(string oldValue)
      {
         if (!string.IsNullOrEmpty(oldValue))
         {
            // These are U+2028 (line separator) and U+2029 (paragraph separator). They are
            // removed, whereas CR and LF are replaced with a space.
            string delimiterCharacterLineSeparator = ((char)8232).ToString();
            string delimiterCharacterParagraphSeparator = ((char)8233).ToString();

            // After "\r" is replaced, no "\r\n" remains, so CRLF becomes two spaces. The final
            // Replace matches the literal text "\s+", not whitespace.
            return oldValue.Replace("\n", " ")
                .Replace("\r", " ")
                .Replace("\r\n", " ")
                .Replace(delimiterCharacterLineSeparator, string.Empty)
                .Replace(delimiterCharacterParagraphSeparator, string.Empty)
                .Replace(@"\s+", " ");
         }

         return string.Empty;
      }
   }
}
