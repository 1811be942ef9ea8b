/*
 * Static helpers that format a lambda's member name and value, and wrap numbers into a range.
 */
using System;
using System.Linq.Expressions;

namespace BradaNo.Tools
{
	public static class PDUtility
	{
		public static string GetMemberString<T>(Expression<Func<T>> expression)
		{
			return $"{GetMemberName(expression)}: {GetMemberValue(expression)}";
		}

		public static string GetMemberValue<T>(Expression<Func<T>> expression)
		{
			object value = expression.Compile()();
			return value.NullSafeToString();
		}

		public static string GetMemberName<T>(this Expression<Func<T>> expression)
		{
			if (expression.Body is MemberExpression memberExpression)
			{
				return memberExpression.Member.Name;
			}

			return "Expression is not a MemberExpression";
		}
		
		/// <summary>
		/// Both ends of the range are inclusive. For example, Wrap(-1, 1, 3) shifts -1 to -2 and
		/// the span to 3, so (-2 % 3 + 3) % 3 = 1, which gives 2.
		/// </summary>
		public static int Wrap(int value, int min, int max) {
			value -= min;
			max -= min - 1;
			value = (value % max + max) % max;
			value += min;
			return value;
		}

		/// <summary>
		/// The maximum is exclusive. For example, Wrap(370, 0, 360) gives 10, and Wrap(360, 0, 360)
		/// gives 0.
		/// </summary>
		public static float Wrap(float value, float min, float max) {
			value -= min;
			max -= min;
			value = (value % max + max) % max;
			value += min;
			return value;
		}
	}
}
