using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Indicates the end of a grouping or scope within a join
    /// </summary>
    public sealed class JoinEndScope : IJoinItemScope
    {
        /// <summary>
        /// Shared instance for internal use. The public constructor still allows other instances,
        /// and all of them compare equal.
        /// </summary>
        internal static JoinEndScope Instance { get; } = new JoinEndScope();

        /// <summary>
        /// Construct the singleton operator
        /// </summary>
        public JoinEndScope()
        {
        }

        /// <summary>
        /// Dispatch the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemScopeVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Dispatch the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(JoinEndScope other)
        {
            if (other == null)
            {
                return false;
            }
            // The marker carries no state, so any non-null JoinEndScope equals any other. The
            // class is sealed, so no subclass can pass the cast.
            return true;
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinEndScope);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as JoinEndScope);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash depends only on the type, so every instance gives the same value, as Equals
            // requires.
            return HashCodeHelper.Combine(
                   typeof(JoinEndScope)
               );
        }
    }
}
