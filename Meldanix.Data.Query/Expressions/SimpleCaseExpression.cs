using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;
using System.Collections.Generic;

namespace Meldanix.Data.Query.Expressions
{
    /// <summary>
    /// Represents a case expression "When ... Then ..." within a simple case statement
    /// </summary>
    public sealed class SimpleCaseExpression : IEquatable<SimpleCaseExpression>
    {
        /// <summary>
        /// Holds one WHEN/THEN pair of a simple CASE. The raw columns stay internal so aliasing and
        /// constant substitution can replace them.
        /// </summary>
        internal SimpleCaseExpression(DatabaseColumn when, DatabaseColumn then)
        {
            WhenDatabaseColumn = when;
            ThenDatabaseColumn = then;
        }

        internal DatabaseColumn WhenDatabaseColumn { get; set; }
        internal DatabaseColumn ThenDatabaseColumn { get; set; }

        /// <summary>
        /// The "WHEN" column
        /// </summary>
        public ICaseColumn When
        {
            get { return Guard.CastDatabaseColumnTo<ICaseColumn>(WhenDatabaseColumn, "WHEN Column"); }
        }

        /// <summary>
        /// The "THEN" column
        /// </summary>
        public ICaseColumn Then
        {
            get { return Guard.CastDatabaseColumnTo<ICaseColumn>(ThenDatabaseColumn, "THEN Column"); }
        }

        /// <summary>
        /// Determines whether the specified <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/> is equal to the current <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/>; otherwise, <c>false</c>.</returns>
        /// <param name="other">The <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/> to compare with the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/>.</param>
        /// <filterpriority>2</filterpriority>
        public bool Equals(SimpleCaseExpression other)
        {
            if (other == null) return false;
            // Compares through the public When/Then getters, so both sides go through the same
            // Guard cast.
            return (When.Equals(other.When)) && (Then.Equals(other.Then));
        }

        /// <summary>
        /// <para>
        /// Determines whether the specified <see cref="object"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/>.
        /// </para>
        /// </summary>
        /// <returns><para><c>true</c> if the specified <see cref="object"/> is equal to the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/>; otherwise, <c>false</c>.</para></returns>
        /// <param name="obj">The <see cref="object"/> to compare with the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/>.</param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            return Equals(obj as SimpleCaseExpression);
        }

        /// <summary>
        /// <para>Serves as a hash function for a particular type</para>
        /// </summary>
        /// <remarks>
        /// This method is compatible with the <see cref="M:Meldanix.Data.Query.Expressions.SimpleCaseExpression.Equals(System.Object)"/>
        /// </remarks>
        /// <returns><para>A hash code for the current
        /// <see cref="Meldanix.Data.Query.Expressions.SimpleCaseExpression"/>.</para></returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Hashes the same two values that Equals compares, which keeps equal expressions in
            // the same hash bucket.
            return HashCodeHelper.Combine(When, Then);
        }

        /// <summary>
        /// Replaces the THEN column with a literal built from the next queued value, and leaves the
        /// original expression unchanged. The caller must make sure the queue is not empty, because
        /// Queue.Dequeue throws InvalidOperationException when it is.
        /// </summary>
        internal SimpleCaseExpression CopyWithConstantValues(Queue<object> dynamicParameters)
        {
            // A shallow copy, so the WHEN column is the same instance as in the original.
            SimpleCaseExpression copy = (SimpleCaseExpression)MemberwiseClone();

            // The THEN literal takes its value's own type, as a constant THEN does; a null value
            // takes the WHEN column's type.
            var value = dynamicParameters.Dequeue();
            var literalColumn = LiteralColumn<object>.CreateWithConstantValue(
                value == null ? WhenDatabaseColumn.DataType : LiteralColumn<object>.GetDataTypeFromType(value.GetType()), value);
            copy.ThenDatabaseColumn = literalColumn;

            return copy;

        }
        
    }
}
