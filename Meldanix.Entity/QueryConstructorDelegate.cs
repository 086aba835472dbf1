/*
 * Signature for building a Query from a repository, session and entity type.
 */
namespace Meldanix.Entity
{
    internal delegate Query QueryConstructorDelegate(TypeRepository tr, Meldanix.Core.Session session, EntityType type);
}
