/*
 * PropertyHelper turns a lambda such as o => o.Name into the member name, so property-change
 * arguments are built from checked member references rather than typed strings.
 * RepositoryItemBindingEventArgs uses it to build the Name and IsDirty argument objects once, as
 * static fields shared by all callers.
 */
using System;
using System.Linq.Expressions;
using System.Text;
using System.ComponentModel;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public static class PropertyHelper
    {
        /// <summary>
        /// The item types of OnBase Apps components and their properties, for the attributes of the
        /// component classes that import this class.
        /// </summary>
        public const RepositoryItemType OBAComponentRepositoryItemType = RepositoryItemType.OBAComponent;

        public const RepositoryItemType OBAComponentPropertyRepositoryItemType = RepositoryItemType.OBAComponentProperty;

        public static string GetName<T, TValue>(Expression<Func<T, TValue>> propertySelector)
        {
            MemberExpression memberExpression = null;
            // A Convert node appears when the member's value is boxed or cast to TValue, for
            // example a bool property selected through Func<T, object>. In that case the member
            // access sits inside the unary operand.
            if (propertySelector.Body.NodeType == ExpressionType.Convert)
            {
                memberExpression = ((UnaryExpression)propertySelector.Body).Operand as MemberExpression;
            }
            else if (propertySelector.Body.NodeType == ExpressionType.MemberAccess)
            {
                memberExpression = propertySelector.Body as MemberExpression;
            }

            if (memberExpression == null)
            {
                // Any other body, such as a method call, a constant or a cast that wraps something
                // other than a member, is rejected.
                throw new ArgumentException("Parameter expression does not represent a member access lambda expression");
            }

            // Only the outermost member's name comes back, so o => o.A.B yields "B".
            return memberExpression.Member.Name;
        }

        public static PropertyChangedEventArgs CreateEventArg<T, TValue>(Expression<Func<T, TValue>> propertySelector)
        {
            return new PropertyChangedEventArgs(PropertyHelper.GetName(propertySelector));
        }
    }

    public class RepositoryItemBindingEventArgs
    {
        /// <summary>
        /// Static readonly fields are created once when the type initializes, and the same
        /// instances are reused for every notification.
        /// </summary>
        public static readonly PropertyChangedEventArgs Name = PropertyHelper.CreateEventArg<RepositoryItem, string>(o => o.Name);
        public static readonly PropertyChangedEventArgs IsDirty = PropertyHelper.CreateEventArg<RepositoryItem, bool>(o => o.IsDirty);
    }
}
