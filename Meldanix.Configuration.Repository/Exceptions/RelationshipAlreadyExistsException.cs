/*
 * Exception signalling that a child relationship being added already exists; every instance
 * carries the same fixed message.
 */
using System;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Exceptions
{
    public class RelationshipAlreadyExistsException : Exception
    {
        public RelationshipAlreadyExistsException()
            : base("Failed to add child relationship, the relationship already exists")
        {
        }
    }
}
