using System;
using System.Globalization;
using System.Reflection;
using CaldeLia.Core.Serialization;

namespace CaldeLia.Core.Conversion {

	/// <summary>
	/// converts values to other types
	/// </summary>
	public static class Converter {

		/// <summary>
		/// converts a value to a type, strings being read in the invariant culture
		/// </summary>
		/// <param name="value">value to convert</param>
		/// <param name="allownull">whether null or an empty string gives the type's default instead of an error</param>
		public static T Convert<T>(object value, bool allownull) {
			if(value == null || value as string == "") {
				if(!allownull)
					throw new ArgumentException($"No value to convert to {typeof(T).Name}", nameof(value));
				return default(T);
			}

			if(value is T same)
				return same;

			ParserAttribute parser = typeof(T).GetCustomAttribute<ParserAttribute>();
			if(parser != null) {
				MethodInfo method = typeof(T).GetMethod(parser.Method, BindingFlags.Public | BindingFlags.Static, new[] {typeof(string)});
				if(method == null)
					throw new MissingMethodException(typeof(T).Name, parser.Method);
				return (T)method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, new object[] {System.Convert.ToString(value, CultureInfo.InvariantCulture)}, null);
			}

			return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
