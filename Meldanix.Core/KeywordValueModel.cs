using System;

namespace Meldanix.Core
{
    /// <summary>
    /// A model wrapper around a keyword value. The <see cref="NormalizedValue"/> should be set with
    /// the normalized value from the <see cref="Meldanix.IKeywordValue"/> implementation. 
    /// </summary>
    public sealed class KeywordValueModel : IEquatable<KeywordValueModel> {
        public long CurrencyFormatID { get; set; }
        public string NormalizedValue { get; set; }

        public override int GetHashCode()
        {
            // Assumes NormalizedValue is non-null, else a NullReferenceException; the hash matches
            // Equals, which uses ordinal-like invariant comparison of the same two fields.
            return ( 17 * 31 + NormalizedValue.GetHashCode() ) * 31 + CurrencyFormatID.GetHashCode();
        }

        public override bool Equals( object obj )
        {
            return Equals( obj as KeywordValueModel );
        }

        public bool Equals( KeywordValueModel other )
        {
            if( other == null )
            {
                return false;
            }

            if( ReferenceEquals( this, other ) )
            {
                return true;
            }

            return string.Equals( NormalizedValue, other.NormalizedValue, StringComparison.InvariantCulture )
                && CurrencyFormatID == other.CurrencyFormatID;
        }
    }
}
