using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Core.CoreServices
{
  /// <summary>
  /// Supports tracking and indexing of Enumerated types by allowing manipulation of an individual element bit state
  /// in the same way that a set of bits can be manipluated by bit operations. BOTH are native to programming,
  /// an 'Enum' allows indexing by a user-defined name, and the 'bit' operations allow an entire construct to be
  /// configured quickly via numbered bitwise bitmask.
  /// </summary>
  /// <typeparam name="T">Must be an 'Enum'.</typeparam>
  /// <remarks>
  /// If you cannot do simple arithmetic math according to the decimal value of each 'flags' entry in that Enum,
  /// use a simple Dictionary{enum,bool} or similar object - this object has OVERHEAD and will NEVER be performant.
  /// In C#, see [System.FlagsAttribute]
  /// </remarks>
  /// <example>
  /// Wherein 'enum Name{ Matthew, Mark, Luke, John };'
  /// <code>
  ///   var myBitwise = new Bitwise{Name}('Matthew','Mark');
  ///   if (myBitwise['Luke'])                     // false, no action taken
  ///   {
  ///     bool itWasLuke = myBitwise.match(new Bitwise{Name}('Luke'));                  // == false
  ///     byte tryMatthewAgain = myBitwise.squishSelectedBits('Matthew', 'Mark');       // == 0x3
  ///   }
  ///   if (myBitwise.match(new Bitwise{Name}('Matthew','Mark'))                        // == true
  ///   {
  ///     myBitwise.set['John'] = true;             // now it has all 4 Gospels!
  ///     // this next call is a 'long way around the mulberry bush' way to call the same match(..)
  ///     // there is no good reason NOT to use the direct match(Bitwise) method, it's what it's there for!
  ///     if (myBitwise.matches('Matthew','Mark','Luke','John'))
  ///     {
  ///       return "Thank God for the Holy Bible!";
  ///     }
  ///   }
  /// </code>
  /// </example>
  public class Bitwise<T> where T : struct, IComparable
  {
    /// <summary>
    /// Bit positions are the enum's underlying values, so the enum must number its members 0..N-1
    /// with no gaps; a member whose value is N or more throws on indexing.
    /// </summary>
    private BitArray _backing;
    private string[] _names;

    /// <summary>
    /// Rebuilds a set from asDictionary() output, looking up the enum type by its full name across
    /// the loaded assemblies; every key must be a member name or Enum.Parse throws.
    /// </summary>
    public Bitwise(Dictionary<string, bool> serialized, string nameOfEnum)
    {
      var asType = whatAmI(nameOfEnum);
      _names = Enum.GetNames(asType);
      _backing = new BitArray(_names.Length);
      foreach (var item in serialized)
      {
        // Set by name, so keys set to false still clear their bit, and the dictionary's order does
        // not matter.
        this[item.Key] = item.Value;
      }
    }

    /// <summary>
    /// Members listed more than once simply set the same bit again; an empty list gives a set with
    /// every bit off.
    /// </summary>
    public Bitwise(params T[] enums)
    {
      if (!typeof(T).IsEnum)
      {
        // 3: Must be an enumeration
        throw new CoreServicesException(
                $"The Bitwise type specifier MUST be an enumeration, was {typeof(T)}.",
                Common.Core.MeldanixErrorCodes.GetHRESULT(Common.Core.MeldanixErrorCodeIndexes.ParameriiErrDerivationValidation));
      }

      _names = Enum.GetNames(typeof(T));
      _backing = new BitArray(_names.Length);
      foreach (var item in enums)
        _backing[Convert.ToInt32(item)] = true;
    }

    public bool this[T index]
    {
      get
      {
        return _backing[asIndex(index)];
      }
      set
      {
        _backing[asIndex(index)] = value;
      }
    }

    public bool this[string indexName]
    {
      get
      {
        return _backing[asIndex(indexName)];
      }
      set
      {
        _backing[asIndex(indexName)] = value;
      }
    }

    /// <summary>
    /// With matching null every member is returned; with true or false, only the members whose bit
    /// has that state.
    /// </summary>
    public Dictionary<string, bool> asDictionary(bool? matching = null)
    {
      var result = new Dictionary<string, bool>();
      for (var x = 0; x < _names.Length; ++x)
      {
        if (null == matching || matching.Value == _backing[x])
        {
          result[_names[x]] = _backing[x];
        }
      }
      return result;
    }

    /// <summary>
    /// Engage the bitwise &lt;&lt;(left-shift) operator on the stored value to squish() the bit representation,
    /// left bit first to right bit last, of the named elements passed in. Useful for logging what bits are set.
    /// </summary>
    /// <param name="named">
    /// The named elements of the Enum type for this bitwise.
    /// </param>
    /// <returns>
    /// Left bit first &gt; right bit last of named.
    /// </returns>
    public ulong squishSelectedBits(params T[] named)
    {
      // Each name shifts the result left before adding its bit, so the first name ends up as the
      // highest bit. Example: bits (on, off, on) give 0b101 = 5. More than 64 names push the
      // earliest bits out.
      ulong result = 0;
      foreach (var e in named)
      {
        result <<= 1;
        if (this[e])
        {
          result |=(ulong)0x1;
        }
      }
      return result;
    }

    /// <summary>
    /// Useful for building bitmasked fields from network or database import, for one example.
    /// Return the bit representation of 'named' according to 'combined'. Preserves off/0 bits if not 'skipZeros'.
    /// </summary>
    /// <param name="skipZeros">
    /// Leave any off/0 bits off in '[this]'.
    /// </param>
    /// <param name="combined">
    /// The full bit representation of the Enums at 'named' to be [and'd] with [this] sequentially.
    /// </param>
    /// <param name="named">
    /// The named elements of the Enum type for this bitwise.
    /// </param>
    /// <returns>
    /// Left bit first > right bit last of named.
    /// </returns>
    public Bitwise<T> absorbNumberIntoBitwise(bool skipZeros, ulong combined, params T[] named)
    {
      // With no names nothing changes, and the shift below would otherwise use a negative count.
      if (1 > named.Length)
      {
        return this;
      }
      // The mask starts at the highest of named.Length bits so the first name reads the top bit,
      // mirroring squishSelectedBits. Example: 3 names and combined 0b110 set the first two and
      // clear the third.
      ulong mask = (ulong)0x1 << (named.Length - 1);
      foreach (var e in named)
      {
        if (0 != (combined & mask))
        {
          with(e);
        }
        else if (!skipZeros)
        {
          with(e, false);
        }
        mask >>= 1;
      }
      return this;
    }

    /// <summary>
    /// Find as much overlap as there is ON between 'this' and him.
    /// </summary>
    /// <param name="what">
    /// The Bitwise to match against [this].
    /// </param>
    /// <param name="anyNotAll">
    /// If TRUE then return true if ANY of the TRUE bits in 'what' match [this]. Else all TRUE bits in 'what' must match.
    /// </param>
    /// <returns>
    /// True if number of overlaps in bit state is non-zero, else false.
    /// </returns>
    public bool match(Bitwise<T> what, bool anyNotAll = true)
    {
      bool he, me;
      // The out values are bound by position, so 'he' gets the count of bits set here but not in
      // 'what'. With anyNotAll false the result is true only when every set bit of 'what' also
      // appears here.
      return (someOverlap(what, out he, out me) && (anyNotAll || !me /* == him not matched */));
    }

    /// <summary>
    /// The inverse signature of match(Bitwise), since often you're testing a 'mask' of options.
    /// </summary>
    /// <param name="candidates">
    /// The candidates for an 'AND' match.
    /// </param>
    /// <returns>
    /// True if this is an 'AND' match, else false.
    /// </returns>
    public bool matches(params T[] candidates)
    {
      // Builds a temporary set and requires all of its bits to be set here.
      return match(new Bitwise<T>(candidates), false);
    }

    public string ToString(bool everyone = false)
    {
      var result = new StringBuilder("{");
      bool didOne = false; int x = 0;
      foreach (string n in _names)
      {
        // The index moves forward only when 'everyone' is false, because || skips the bit read
        // when 'everyone' is true.
        didOne = addNameOfTRUEvalue(n, result, didOne, ref x, everyone);
      }
      result.Append("}");
      return result.ToString();
    }

    public Bitwise<T> with(T index, bool newValue = true)
    {
      _backing[asIndex(index)] = newValue;
      return this;
    }

    // private utility methods here

    private bool addNameOfTRUEvalue(string name, StringBuilder builder, bool didOne, ref int index, bool everyone)
    {
      if (everyone || _backing[index++])
      {
        if (didOne)
        {
          builder.Append("|");
        }
        builder.Append(name);
        didOne = true;
      }
      return didOne;
    }

    private bool someOverlap(Bitwise<T> him, out bool meNotHim, out bool himNotMe)
    {
      // The intersection is built as a copy, so neither operand's bits change.
      var intersection = intersect(him._backing, _backing);
      var count = countTrueValues(intersection);
      meNotHim = countTrueValues(_backing) > count;
      himNotMe = countTrueValues(him._backing) > count;
      return count > 0;
    }

    private static int asIndex(T enumVal)
    {
      // Parses the member's name back to the enum so the index is its underlying value.
      return Convert.ToInt32((Enum.Parse(typeof(T), enumVal.ToString()) as Enum));
    }
    private static int asIndex(string enumValName)
    {
      return Convert.ToInt32((Enum.Parse(typeof(T), enumValName) as Enum));
    }

    private static int countTrueValues(BitArray bits)
    {
      int count = 0;
      foreach (bool b in bits)
      {
        if (b) ++count;
      }
      return count;
    }

    private static Type whatAmI(string nameOfEnum)
    {
      // Takes the first loaded assembly that defines the name; nameOfEnum must be a
      // namespace-qualified type name.
      var assembly = AppDomain.CurrentDomain.GetAssemblies()
        .FirstOrDefault(asm => asm.GetType(nameOfEnum) != null);
      if (null == assembly)
      {
        throw new CoreServicesException("The Enumeration name '" + nameOfEnum + "' could not be found.",
            Common.Core.MeldanixErrorCodes.GetHRESULT(Common.Core.MeldanixErrorCodeIndexes.ParameriiErrDerivationValidation));
      }
      Type result = assembly.GetType(nameOfEnum);
      if (!result.IsEnum)
      {
        // 5: Must be an enumeration
        throw new CoreServicesException(
                $"The Bitwise type specifier MUST be an enumeration, was {result}.",
                Common.Core.MeldanixErrorCodes.GetHRESULT(Common.Core.MeldanixErrorCodeIndexes.ParameriiErrTypeValidation));
      }
      return result;
    }

    private static BitArray intersect(BitArray first, BitArray second)
    {
      // BitArray.And throws when the two arrays differ in length.
      return new BitArray(first).And(second);
    }
  }
}
