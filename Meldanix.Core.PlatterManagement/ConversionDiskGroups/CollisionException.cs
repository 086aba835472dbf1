/*
 * Exception naming the item number whose table row already exists, with the underlying error kept
 * as the inner exception.
 */
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class CollisionException : Exception
    {
        internal CollisionException( long itemNum, Exception innerException )
            : base( string.Format( "A Collision has occurred for {0}, a row already exists in the table for this value", itemNum ), innerException ) {
        }
    }
}
