/*
 * Serializable snapshot of a keyset value: its keyword type ID plus a KeywordValueModel holding
 * the normalized string and currency format, with value equality over both fields so two snapshots
 * of the same data compare and hash alike.
 */
using System;

namespace Meldanix.Core
{
    [Serializable]
    public sealed class KeysetValueModel : IEquatable<KeysetValueModel> {
        public KeywordValueModel KeywordValue { get; set; }
        public long KeywordTypeID { get; set; }

        public KeysetValueModel()
        {
        }

        public KeysetValueModel( KeysetValue value )
        {
            if( value == null ) {
                throw new ArgumentNullException( nameof( value ) );
            }

            // A value without a currency format is stored as 0, so such values match on that
            // field.
            KeywordValue = new KeywordValueModel {
                NormalizedValue = value.GetNormalizedString(),
                CurrencyFormatID = value.HasCurrencyFormat ? value.CurrencyFormatID : 0
            };

            KeywordTypeID = value.KeywordType.ID;
        }

        public override bool Equals( object obj )
        {
            return Equals( obj as KeysetValueModel );
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal models give equal hashes.
            return (17 * 31 + KeywordValue.GetHashCode()) * 31 + KeywordTypeID.GetHashCode();
        }

        public bool Equals(KeysetValueModel other)
        {
	        if( other == null )
	        {
		        return false;
            }

            if( ReferenceEquals( this, other ) )
            {
                return true;
            }

            return KeywordTypeID == other.KeywordTypeID && KeywordValue.Equals( other.KeywordValue );
        }
    }
}
