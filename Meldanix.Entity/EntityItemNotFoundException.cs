/*
 * Exception whose message names the entity type and numeric ID of an item that could not be found.
 */
using System;

namespace Meldanix.Entity
{
    public class EntityItemNotFoundException : Exception
    {
        public EntityItemNotFoundException(string type, long id)
          : base(string.Format("Unable to find the specified item (Type: {0} - ID: {1}).", type, id))
        {
        }
    }
}
