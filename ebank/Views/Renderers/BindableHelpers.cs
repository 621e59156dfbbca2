/*
 * Returns a property's name from a lambda such as () => Text.
 */
using System;
using System.Linq.Expressions;

namespace ebank.Views.Renderers
{
    public static class BindableHelpers
    {
        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            // A conversion node, as when T differs from the property's type, is unwrapped first.
            // Any body that is not a member access throws.
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }
            throw new ArgumentException("La expresión no es una propiedad", nameof(property));
        }
    }
}
