/*
 * Represents the AND connector between join items. It holds no data, so every non-null instance
 * compares equal and all instances share one hash. The shared Instance gives callers one reusable
 * object, and the two Accept overloads route it to either a connector visitor or a general
 * join-item visitor.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinAndConnector : IJoinItemConnector, IEquatable<IJoinItem>, IEquatable<JoinAndConnector>
    {
        internal static JoinAndConnector Instance { get; } = new JoinAndConnector();

        public void Accept(IJoinItemConnectorVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IJoinItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public bool Equals(JoinAndConnector other)
        {
            if (other is null)
            {
                return false;
            }
            return true;
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinAndConnector);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinAndConnector);
        }

        public override int GetHashCode()
        {
            // Only the type feeds the hash, which matches Equals ignoring instance identity.
            return HashCodeHelper.Combine(typeof(JoinAndConnector));
        }
    }
}
