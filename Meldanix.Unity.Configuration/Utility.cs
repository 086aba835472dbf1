/*
 * Static helpers for testing and changing bit flags on long, ulong or convertible values such as
 * enums, plus simple word wrapping at a fixed width.
 */
using System;
using System.Text;

namespace Meldanix.Unity.Configuration
{
  public static class Utility
  {
    public static bool IsFlagSet<T>(long bitField, T flag) where T : struct, IConvertible
    {
      return IsFlagSet(bitField, flag.ToInt64(null));
    }

    public static bool IsFlagSet<T>(ulong bitField, T flag) where T : struct, IConvertible
    {
      return IsFlagSet(bitField, flag.ToUInt64(null));
    }

    public static bool IsFlagSet(ulong bitField, ulong flag)
    {
      return ((bitField & flag) == flag);
    }

    public static bool IsFlagSet<T>(T bitField, T flag) where T : struct, IConvertible
    {
      return IsFlagSet(bitField.ToInt64(null), flag.ToInt64(null));
    }

    /// <summary>
    /// True only when every bit of flag is set. For 6 (binary 110), flag 4 gives true, flag 5 gives
    /// false, and flag 0 always gives true.
    /// </summary>
    public static bool IsFlagSet(long bitField, long flag)
    {
      return ((bitField & flag) == flag);
    }

    /// <summary>
    /// Sets or clears the flag bits: 6 with flag 2 gives 6 when on and 4 when off.
    /// </summary>
    public static long SetFlag<T>(long bitField, T flag, bool on) where T : struct, IConvertible
    {
      if (on)
      {
        return (bitField | flag.ToInt64(null));
      }
      return (bitField & ~flag.ToInt64(null));
    }

    public static long SetFlag<T>(T bitField, T flag, bool on) where T : struct, IConvertible
    {
      return SetFlag(bitField.ToInt64(null), flag, on);
    }

    public delegate void BeginBackgroundActivityDelegate();
    public delegate void EndBackgroundActivityDelegate();

    /// <summary>
    /// Within each width-sized window, breaks after the last space, or failing that the last
    /// newline. If the window has neither, the rest is written as one line. "aaa bbb ccc" at width
    /// 5 gives the lines "aaa ", "bbb " and "ccc", each ending in a newline.
    /// </summary>
    public static string WordWrap(string stringToFormat, int width)
    {
      StringBuilder theString = new StringBuilder();

      while (stringToFormat.Length > 0)
      {
        if (width > stringToFormat.Length)
        {
          // Case if the width is greater than the string itself.
          theString.AppendLine(stringToFormat);
          break;
        }

        string substr = stringToFormat.Substring(0, width);
        //Find last occurrence
        int y = substr.LastIndexOf(' ') + 1;
        if (y == 0)
        {
          //Case for not found
          y = substr.LastIndexOf('\n') + 1;
        }
        if ((y == 0))
        {
          // Case it doesn't find space to cut off.
          theString.AppendLine(stringToFormat);
          break;
        }
        theString.AppendLine(stringToFormat.Substring(0, y).TrimEnd('\n'));
        // Last removed
        stringToFormat = stringToFormat.Substring(y, stringToFormat.Length - y);
      }
      return theString.ToString();
    }
  }
}
