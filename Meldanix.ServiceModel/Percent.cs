using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Meldanix.ServiceModel
{
    /// <summary>
    /// Gets a value between 0 and 100
    /// </summary>
    [DataContract]
    public struct Percent
    {
        /// <summary>
        /// Gets the lower bound
        /// </summary>
        public const double MinValue = 0;

        /// <summary>
        /// Gets the upper bound
        /// </summary>
        public const double MaxValue = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="Percent"/> struct
        /// </summary>
        public Percent(double value)
        {
            // Zero is allowed and only values below it are rejected, so the range is inclusive at
            // both ends.
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
            if (value > MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
            Value = value;
        }

        /// <summary>
        /// Gets the percent value as a real number in the range [0, 100]
        /// </summary>
        [DataMember(IsRequired = true)]
        public double Value { get; private set; }

        /// <summary>
        /// Gets the percent value construed as a real number in the range [0, 1]
        /// </summary>
        public double FractionalValue
        {
            // Dividing by the upper bound maps 0 to 100 onto 0 to 1; for example, 25 becomes 0.25.
            get { return Value / Percent.MaxValue; }
        }

        /// <summary>
        /// Formats the value of the current instance as a percentage
        /// </summary>
        /// <returns>The value with a percent sign appended</returns>
        public override string ToString()
        {
            // The "P" format multiplies by 100 itself, so the fraction is passed rather than
            // Value. The culture sets the decimals and sign placement.
            return FractionalValue.ToString(
                "P", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Creates a new instance from a real number in the range [0, 1]
        /// </summary>
        public static Percent FromFractionalValue(double fractionalValue)
        {
            // The fraction is scaled and then range-checked by the constructor, so 0.5 gives 50
            // and 1.5 throws ArgumentOutOfRangeException.
            return new Percent(fractionalValue * Percent.MaxValue);
        }

        /// <summary>
        /// Provides an implicit conversion to <see cref="double"/>
        /// </summary>
        /// <param name="p">The Percent instance to be converted</param>
        /// <returns>The equivalent double-precision floating point 
        /// number</returns>
        public static implicit operator double(Percent p)
        {
            return p.Value;
        }

        /// <summary>
        /// Compares two Percent instances for equality
        /// </summary>
        /// <param name="left">The left side operand</param>
        /// <param name="right">The right side operand</param>
        /// <returns>True if both instances compare equal</returns>
        public static bool operator ==(Percent left, Percent right)
        {
            // This is exact floating-point equality, so results of different arithmetic can differ
            // in the last bit and compare unequal.
            return left.Value == right.Value;
        }

        /// <summary>
        /// Compares two Percent instances for inequality
        /// </summary>
        /// <param name="left">The left side operand</param>
        /// <param name="right">The right side operand</param>
        /// <returns>True if the instances do not compare equal</returns>
        public static bool operator !=(Percent left, Percent right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Compares the current object to another object of the same type
        /// </summary>
        /// <param name="other">The other object to compare against</param>
        /// <returns>True if both objects compare equal</returns>
        public override bool Equals(object other)
        {
            // A boxed double with the same Value never compares equal, since only Percent passes
            // the type test.
            return other is Percent && (this == (Percent)other);
        }

        /// <summary>
        /// Returns the hash code for this instance
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // This hashes the same field that == compares, so equal instances hash alike.
            return Value.GetHashCode();
        }
    }
}
