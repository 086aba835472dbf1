using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// The 'OR' operator joining other items within a join
    /// </summary>
    public class JoinOrConnector : IJoinItemConnector
    {
        /// <summary>
        /// Shared instance for internal use. The public constructor still allows other instances,
        /// and all of them compare equal.
        /// </summary>
        internal static JoinOrConnector Instance { get; } = new JoinOrConnector();

        /// <summary>
        /// Construct the singleton operator
        /// </summary>
        public JoinOrConnector()
        {
        }

        /// <summary>
        /// Dispatch the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemConnectorVisitor visitor)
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
        public bool Equals(JoinOrConnector other)
        {
            if (other == null)
            {
                return false;
            }
            // The connector carries no state, so any non-null JoinOrConnector equals any other,
            // including an instance of a subclass that passes the cast.
            return true;
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinOrConnector);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as JoinOrConnector);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash depends only on the type, so every instance gives the same value, as Equals
            // requires.
            return HashCodeHelper.Combine(
                   typeof(JoinOrConnector)
               );
        }
    }
}
