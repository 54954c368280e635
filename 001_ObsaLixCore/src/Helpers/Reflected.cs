/*
 * Extension and static helpers that get property names and PropertyInfo objects from a lambda such
 * as () => Name, or from a name string. The name-string lookups search an object's public instance
 * properties and return null or default when no property matches.
 */
using System;
using System.Reflection;
using System.Linq.Expressions;
using MvvmCross.Platform;

namespace ObsaLix.Core.Helpers
{
	public static class Reflected
	{
		/// <summary>
		/// Gives the Name of the property for using in Reflection
		/// https://github.com/MvvmCross/MvvmCross/wiki/MvvmCross---Crazy-Tip-2
		/// </summary>
		/// <param name="exp">The property as a Lambda expression</param>
		/// <returns>Property name</returns>
		public static string PropertyName<T>(Expression<Func<T>> exp)
		{
			// When the lambda's return type differs from the property's, for example an int
			// property in a Func<object>, the body is a Convert UnaryExpression whose operand
			// holds the member.
			return (exp.Body is MemberExpression) ?
				((MemberExpression)exp.Body).Member.Name :
				((MemberExpression)((UnaryExpression)exp.Body).Operand).Member.Name;
		}

		public static bool IsSameProperty<T>(this string name, Expression<Func<T>> exp)
		{
			return name == PropertyName(exp);
		}

		public static T PropertyAttribute<T>(this object obj, string propertyName) where T : Attribute
		{
			var propInfo = obj.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
			return propInfo != null ? propInfo.GetCustomAttribute<T>() : default(T);
		}

		public static PropertyInfo PropertyInfo(this object obj, string propertyName)
		{
			var propInfo = obj.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
			return propInfo != null ? propInfo : null;
		}

		public static PropertyInfo PropertyInfo<T>(System.Linq.Expressions.Expression<System.Func<T>> getPropertyLambda)
		{
			MemberExpression expression = null;
			// Unwraps the lambda the same way as PropertyName, but a body of any other shape
			// raises ArgumentException instead of a cast error.
			if (getPropertyLambda.Body is UnaryExpression)
			{
				var unaryExpression = (UnaryExpression)getPropertyLambda.Body;
				if (unaryExpression.Operand is MemberExpression)
				{
					expression = (MemberExpression)unaryExpression.Operand;
				}
				else
				{
					throw new ArgumentException();
				}
			}
			else if (getPropertyLambda.Body is MemberExpression)
			{
				expression = (MemberExpression)getPropertyLambda.Body;
			}
			else
			{
				throw new ArgumentException();
			}

			// A field access passes the checks above and fails at this cast.
			return (PropertyInfo)expression.Member;
		}

		public static Type PropertyType(this object obj, string propertyName)
		{
			var propInfo = PropertyInfo(obj, propertyName);
			return propInfo != null ? propInfo.PropertyType : null;
		}
	}
}
