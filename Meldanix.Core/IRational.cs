/*
 * Interfaces for rational numbers: a decimal value, plus typed numerator and denominator.
 */
namespace Meldanix.Core
{
    public interface IRational
    {
        decimal GetAsDecimal();
    }

    public interface IRational<T> : IRational
    {
        T Denominator { get; }
        T Numerator { get; }
    }
}
