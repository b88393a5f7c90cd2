namespace CaldeLia.Math {

	/// <summary>
	/// angle in radians
	/// </summary>
	/// <remarks>angle is always limited between 0 and PI * 2</remarks>
	public class Angle {
		float radians;

		/// <summary>
		/// angle in radians
		/// </summary>
		public float Radians {
			get {
				return radians;
			}
			set {
				radians = MathCore.AbsoluteModulo(value, MathCore.TwoTimesPI);
			}
		}

		/// <summary>
		/// angle in degrees
		/// </summary>
		public float Degrees {
			get {
				return Radians / MathCore.PI * 180;
			}
			set {
				Radians = value / 180 * MathCore.PI;
			}
		}

		/// <summary>
		/// difference to other angle
		/// </summary>
		public float Difference(Angle other) {
			return Difference(other.Radians);
		}

		/// <summary>
		/// difference to other angle
		/// </summary>
		public float Difference(float radians) {
			float difference = radians - this.radians;

			if(difference < -MathCore.PI)
				difference += MathCore.TwoTimesPI;
			if(difference > MathCore.PI)
				difference -= MathCore.TwoTimesPI;

			return difference;
		}

		/// <summary>
		/// creates a new angle
		/// </summary>
		public static Angle FromRadians(float radians) {
			return new Angle {Radians = radians};
		}

		/// <summary>
		/// creates a new angle
		/// </summary>
		public static Angle FromDegrees(float degrees) {
			return new Angle {Degrees = degrees};
		}
	}
}
