namespace CaldeLia.Math {

	/// <summary>
	/// contains mathematical constants
	/// </summary>
	public class Constants {

		/// <summary>
		/// ratio of circle's circumference to its diameter
		/// </summary>
		public static double PI {
			get {
				return System.Math.PI;
			}
		}

		/// <summary>
		/// one divided by three
		/// </summary>
		public static double OneThird {
			get {
				return 1.0 / 3.0;
			}
		}

		/// <summary>
		/// two divided by three
		/// </summary>
		public static double TwoThirds {
			get {
				return 2.0 / 3.0;
			}
		}
	}
}
