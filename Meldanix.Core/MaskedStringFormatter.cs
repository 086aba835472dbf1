using System;
using System.Text;

namespace Meldanix.Core
{
   /// <summary>
   /// A masked string.  Used to hold and verify strings in a masked (formatted) manner.
   /// </summary>
   /// <remarks>
   /// Each character in the mask may be one of:
   /// 
   /// Character    Represents                                                      Examples of Valid Input
   /// A            Required Alpha or Space                                         char.IsLetter(ch) || ch == ' '
   /// X            Any Character                                                   
   /// 0            Required digit, left-to-right                                   char.IsDigit(ch)
   /// 9            Required digit or omitted                                       char.IsDigit(ch) || ch == '-' || ch == '.'
   /// S            Static character
   /// 
   /// The original string may be anywhere from zero length to its maximum length,
   /// but they will be validated from left to right.
   /// </remarks>
   [Obsolete("Consider using Meldanix.Core.MaskedString.")]
   public class MaskedStringFormatter
   {
      /// <summary>
      /// The MaskedStringFormatter constructor.
      /// </summary>
      /// <param name="maskString">The masked string.</param>
      /// <param name="staticString">The unmasked string.</param>
      public MaskedStringFormatter(string maskString, string staticString)
      {
         // A null for either argument throws NullReferenceException here instead of
         // ArgumentException.
         if (maskString.Length != staticString.Length)
         {
            throw new ArgumentException("Masked string and static string must be the same length");
         }

         this.maskString = maskString;
         this.staticString = staticString;
      }

      #region Properties

      /// <summary>
      /// Returns the mask string.
      /// </summary>
      public string Mask
      {
         get { return maskString; }
      }

      /// <summary>
      /// Returns the string containing static characters, a pattern of all "S"'s would
      /// have a staticString of all spaces.
      /// </summary>
      public string Static
      {
         get { return staticString; }
      }

      #endregion

      #region Methods

      /// <summary>
      /// Takes a string and returns a masked version of it.
      /// </summary>
      /// <param name="str">The string value.</param>
      /// <returns>Returns a string consisting of the masked version.</returns>
      public string GetMaskedValue(string str)
      {
         if (!ValidateString(str, false))
            throw new ArgumentException("Specified string is not valid for the configured mask", "str");

         // An empty mask accepts and returns any string unchanged.
         if (maskString.Length == 0)
            return str;

         // Create a StringBuilder the size of the maskString.
         StringBuilder builder = new StringBuilder(maskString.Length);

         // Run through the mask and pull from the str where needed
         for (int maskPos = 0, strPos = 0; maskPos < maskString.Length; maskPos++)
         {
            if (maskString[maskPos] == 'S')
            {
               // If the value in the maskString is an "S", then we want to replace the position in the
               // string with the equivalent value in the static string.
               builder.Append(staticString[maskPos]);
            }
            else
            {
               // If the value in the maskString is not an "S", then we want to replace the position
               // in the string with the equivalent value in the string.  If the position doesn't exist
               // in the input string, replace it with a space.
               if (strPos < str.Length)
               {
                  builder.Append(str[strPos++]);
               }
               else
               {
                  builder.Append(' ');
               }
            }
         }

         // Return the masked string.
         return builder.ToString();
      }


      /// <summary>
      /// Takes a string and returns an unmasked version of it.
      /// </summary>
      /// <param name="str">The string value.</param>
      /// <returns>Returns a string consisting of the unmasked version.</returns>
      public string GetUnmaskedValue(string str)
      {
         if (!ValidateString(str, true))
            throw new ArgumentException("Specified string is not valid for the configured mask", "str");

         if (maskString.Length == 0)
            return str;

         // Create a StringBuilder the size of the maskString.
         StringBuilder builder = new StringBuilder(maskString.Length);

         // Run through the mask and add the value to the builder wherever the mask is not an "S".
         for (int pos = 0; pos < maskString.Length && pos < str.Length; pos++)
         {
            if (maskString[pos] != 'S')
               builder.Append(str[pos]);
         }

         // Return the unmasked string.
         return builder.ToString();
      }

      /// <summary>
      /// Validate a masked string against the mask string.
      /// </summary>
      /// <param name="str">The string value to validate against the mask.</param>
      /// <returns>
      /// Returns true if all the characters in the specified string are valid for the
      /// configured mask string.
      /// </returns>
      /// <remarks>
      /// This method assumes the specified string is masked.
      /// </remarks>
      public bool ValidateString(string str)
      {
         return ValidateString(str, true);
      }

      /// <summary>
      /// Validate a masked or unmasked string against a mask string.
      /// </summary>
      /// <param name="str">The string value to validate against the mask.</param>
      /// <param name="masked">A value indicating whether the string is masked.</param>
      /// <returns>
      /// Returns true if all the characters in the specified string are valid for the
      /// configured mask string.
      /// </returns>
      public bool ValidateString(string str, bool masked)
      {
         bool retVal = true;

         // An empty string or an empty mask is always valid.
         if (str.Length > 0 && maskString.Length > 0)
         {
            if (str.Length > maskString.Length)
            {
               retVal = false;
            }
            else
            {
               if (masked)
               {
                  // Need to do a pure loop here since the position denotes
                  // the place in the mask where the string value resides.
                  int pos = 0;
                  // In masked form, each character lines up with the mask position of the same
                  // index, so static positions must match staticString.
                  foreach (char ch in str)
                  {
                     retVal = validateCharacter(ch, pos++);
                     if (!retVal)
                     {
                        break;
                     }
                  }
               }
               else
               {
                  int maskPos = 0;
                  int strPos = 0;
                  // In unmasked form, input characters fill only the non-S positions in order, and
                  // static positions are skipped.
                  foreach (char ch in maskString)
                  {
                     if (ch != 'S')
                     {
                        retVal = validateCharacter(str[strPos++], maskPos);
                        if (!retVal || strPos == str.Length)
                        {
                           break;
                        }
                     }
                     maskPos++;
                  }
                  if (strPos < str.Length)
                  {
                     retVal = false;
                  }
               }
            }
         }

         return retVal;
      }

      private bool validateCharacter(char ch, int index)
      {
         bool retVal = false;

         if (maskString.Length == 0)
         {
            retVal = true;
         }
         else if (maskString.Length <= index)
         {
            retVal = false;
         }
         else
         {
            char maskChar = maskString[index];

            switch (maskChar)
            {
               case 'A':
                  if (char.IsLetter(ch) || ch == ' ')
                  {
                     retVal = true;
                  }
                  else
                  {
                     retVal = false;
                  }
                  break;

               case 'X':
                  retVal = true;
                  break;

               case '0':
                  if (char.IsDigit(ch))
                  {
                     retVal = true;
                  }
                  else
                  {
                     retVal = false;
                  }
                  break;

               case '9':
                  if (char.IsDigit(ch) || ch == '-' || ch == '.')
                  {
                     retVal = true;
                  }
                  else
                  {
                     retVal = false;
                  }
                  break;

               case 'S':
                  // staticString has the same length as the mask, as the constructor ensures, so
                  // this index is in range.
                  if (ch == staticString[index])
                  {
                     retVal = true;
                  }
                  else
                  {
                     retVal = false;
                  }
                  break;

               default:
                  // The mask is checked only when validating, so a bad mask character surfaces
                  // only on the first input that reaches it.
                  throw new ApplicationException("Invalid character ('" + maskString[index] + "') in mask string");
            }
         }

         return retVal;
      }

      #endregion

      // Member variables
      private string maskString = "";
      private string staticString = "";
   }
}
