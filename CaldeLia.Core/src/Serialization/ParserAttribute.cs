using System;

namespace CaldeLia.Core.Serialization {

	/// <summary>
	/// names the static method which reads a type from a string
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class ParserAttribute : Attribute {

		/// <summary>
		/// creates a parser attribute
		/// </summary>
		/// <param name="method">name of a public static method taking a string</param>
		public ParserAttribute(string method) {
			Method = method;
		}

		/// <summary>
		/// name of the parse method
		/// </summary>
		public string Method { get; }
	}
}
