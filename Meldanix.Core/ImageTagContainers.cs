namespace Meldanix.Core
{
    /// <summary>
    /// Represents a signed rational value.
    /// </summary>
    public class SignedRational : IRational<int>
    {
        /// <inheritdoc cref="IRational{TBacking}.Denominator"/>
        public int Denominator { get; private set; }
        /// <inheritdoc cref="IRational{TBacking}.Numerator"/>
        public int Numerator { get; private set; }

        /// <inheritdoc cref="IRational{TBacking}.GetAsDecimal()"/>
        public decimal GetAsDecimal()
        {
            // A zero denominator makes the decimal division throw DivideByZeroException. For
            // example, -3/4 gives -0.75.
            return (decimal)Numerator / (decimal)Denominator;
        }

        /// <summary>
        /// Creates a new <see cref="SignedRational"/> using the given parameters.
        /// </summary>
        /// <param name="numerator">The numerator to use.</param>
        /// <param name="denominator">The denominator to use.</param>
        public SignedRational( int numerator, int denominator )
        {
            // The values are stored exactly as given, so the fraction is not reduced and a zero
            // denominator is accepted here.
            Denominator = denominator;
            Numerator = numerator;
        }
    }

    /// <summary>
    /// Represents an unsigned rational value.
    /// </summary>
    public class UnsignedRational : IRational<uint>
    {
        /// <inheritdoc cref="IRational{TBacking}.Denominator"/>
        public uint Denominator { get; private set; }
        /// <inheritdoc cref="IRational{TBacking}.Numerator"/>
        public uint Numerator { get; private set; }

        /// <inheritdoc cref="IRational{TBacking}.GetAsDecimal()"/>
        public decimal GetAsDecimal()
        {
            // Both values are cast to decimal before dividing, so 1/3 gives a fraction rather than
            // integer 0. A zero denominator throws DivideByZeroException.
            return (decimal)Numerator / (decimal)Denominator;
        }

        /// <summary>
        /// Creates a new <see cref="UnsignedRational"/> using the given parameters.
        /// </summary>
        /// <param name="numerator">The numerator to use.</param>
        /// <param name="denominator">The denominator to use.</param>
        public UnsignedRational( uint numerator, uint denominator )
        {
            Denominator = denominator;
            Numerator = numerator;
        }
    }
}
