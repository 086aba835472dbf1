/*
 * Table constraint kinds; the zero default, None, means no constraint.
 */
namespace Meldanix.Data.Database
{
	internal enum TableConstraint
    {
        None = 0,
        PK_CLUSTERED = 1
    }
}
