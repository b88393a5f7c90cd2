using System;

namespace CaldeLia.Core.Logs {

	/// <summary>
	/// writes log messages to standard error
	/// </summary>
	public static class Logger {

		/// <summary>
		/// logs an error as one line
		/// </summary>
		/// <param name="sender">object reporting the error</param>
		/// <param name="message">what went wrong</param>
		/// <param name="e">exception which caused the error</param>
		public static void Error(object sender, string message, Exception e) {
			string exception = e == null ? "" : $" ({e.GetType().Name}: {e.Message.ReplaceLineEndings(" ")})";
			Console.Error.WriteLine($"ERROR {sender?.GetType().Name}: {message}{exception}");
		}
	}
}
