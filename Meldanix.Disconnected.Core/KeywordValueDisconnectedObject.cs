/*
 * Base for disconnected rows that store a keyword value as a type ID, a raw string and a currency
 * ID. On first access these are turned into a keyword value object, which is then cached. The
 * normalized and localized properties read and write through that cached object, and equality
 * compares the type ID and the stored string.
 */
using System.ComponentModel;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core {
  public abstract class KeywordValueDisconnectedObject<T> : GenericDisconnectedObject<T>, System.IEquatable<KeywordValueDisconnectedObject<T>> where T : DisconnectedObject, new() {
    private IKeywordValue _keywordValue;

    protected abstract long TypeID { get; set; }
    internal abstract string StringValue { get; set; }
    protected abstract long CurrencyID { get; set; }

    [Category("Keyword Value Information")]
    public string NormalizedValue {
      get {
        return KeywordValue.GetNormalizedString();
      }
      set {
        // FailureOptions.ThrowException makes a value that cannot be parsed raise an exception
        // instead of being ignored.
        KeywordValue.TrySetNormalizedValue(value, FailureOptions.ThrowException);
      }
    }

    [Category("Keyword Value Information")]
    public string LocalizedValue {
      get {
        return KeywordValue.GetLocalizedString();
      }
      set {
        KeywordValue.TrySetLocalizedValue(value, FailureOptions.ThrowException);
      }
    }

    [Category("Keyword Value Information")]
    internal KeywordType KeywordType {
      get {
        // The keyword type is looked up by TypeID on every read; it is not cached here.
        return OnBaseDataContext.GetItemByID<KeywordTypeDataObject>(TypeID).ToKeywordType();
      }
    }

    /// <summary>
    /// Built once and kept: the keyword type is resolved from TypeID, currency types also look up a
    /// format by CurrencyID, and the new value is seeded from StringValue. Later changes to TypeID
    /// or StringValue do not rebuild it.
    /// </summary>
    [Category("Keyword Value Information")]
    internal IKeywordValue KeywordValue {
      get {
        if (_keywordValue == null) {
          if (KeywordType.DataType == KeywordDataType.CurrencyType) {
            OnBaseDataContext.Current.FromID<CurrencyFormat>(CurrencyID);
          }
          _keywordValue = KeywordValueUtility.CreateKeywordValue(DisconnectedSession.Current, KeywordType);
          _keywordValue.TrySetNormalizedValue(StringValue);
        }
        return _keywordValue;
      }
    }
    /// <summary>
    /// Both TypeID and the stored string must match; string.Equals here is ordinal and
    /// case-sensitive.
    /// </summary>
    public bool Equals(KeywordValueDisconnectedObject<T> other) {
      return TypeID == other.TypeID && StringValue.Equals(other.StringValue);
    }

    public override bool Equals(object obj) {
      return CompareUtils.CompareEquals(this, obj);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }
  }
}
