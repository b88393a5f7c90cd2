using System.Text.Json;

namespace CaldeLia.Japi.Json {

	/// <summary>
	/// reads json data
	/// </summary>
	public static class JSON {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {PropertyNameCaseInsensitive = true};

		/// <summary>
		/// reads an object from json, property names being matched regardless of case
		/// </summary>
		public static T Read<T>(string json) {
			return JsonSerializer.Deserialize<T>(json, options);
		}
	}
}
