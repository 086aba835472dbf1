/*
 * Marks the opening of a scope among join items. The class is sealed and has no fields, so any two
 * non-null instances are equal and share one hash. Instance offers a reusable object, while the
 * public constructor still allows new objects that compare equal to it. Accept routes it to a
 * scope visitor or to a general join-item visitor.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public sealed class JoinBeginScope : IJoinItemScope, IEquatable<IJoinItem>, IEquatable<JoinBeginScope>
    {
        internal static JoinBeginScope Instance { get; } = new JoinBeginScope();

        public JoinBeginScope()
        {
        }

        public void Accept(IJoinItemScopeVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IJoinItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public bool Equals(JoinBeginScope other)
        {
            if (other is null)
            {
                return false;
            }
            return true;
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinBeginScope);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinBeginScope);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(typeof(JoinBeginScope));
        }
    }
}
