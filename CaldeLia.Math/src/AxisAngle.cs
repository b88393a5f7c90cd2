using System;
using CaldeLia.Math.Data;

namespace CaldeLia.Math {

	/// <summary>
	/// rotation in axis angle notation
	/// </summary>
	public class AxisAngle {
		readonly Vector3f axis;
		readonly float angle;

		/// <summary>
		/// creates a new rotation in axis angle notation
		/// </summary>
		/// <param name="axisx">rotation axis x component</param>
		/// <param name="axisy">rotation axis y component</param>
		/// <param name="axisz">rotation axis z component</param>
		/// <param name="angle">rotation angle</param>
		public AxisAngle(float axisx, float axisy, float axisz, float angle):this(new Vector3f(axisx, axisy, axisz), angle) {
			
		}

		/// <summary>
		/// creates a new rotation in axis angle notation
		/// </summary>
		/// <param name="axis">rotation axis</param>
		/// <param name="angle">rotation angle</param>
		public AxisAngle(Vector3f axis, float angle) {
			this.axis = axis;
			this.angle = angle;
		}

		/// <summary>
		/// rotation axis
		/// </summary>
		public Vector3f Axis {
			get {
				return axis;
			}
		}

		/// <summary>
		/// rotation angle
		/// </summary>
		public float Angle {
			get {
				return angle;
			}
		}

		/// <summary>
		/// calculates the difference between two rotations
		/// </summary>
		public static AxisAngle operator -(AxisAngle lhs, AxisAngle rhs) {
			return new AxisAngle(lhs.axis.X - rhs.axis.X, lhs.axis.Y-rhs.axis.Y, lhs.axis.Z-rhs.axis.Z, lhs.angle-rhs.angle);
		}

		protected bool Equals(AxisAngle other) {
			if(MathCore.Equals(angle, 0, 0.002f) || MathCore.Equals(angle, 2*MathCore.PI, 0.002f)) {
				return MathCore.Equals(other.angle, 0, 0.002f) || MathCore.Equals(other.angle, 2 * MathCore.PI, 0.002f);
			}

			return Equals(axis, other.axis) && MathCore.Equals(angle, other.angle);
		}

		public override bool Equals(object obj) {
			if(ReferenceEquals(null, obj)) return false;
			if(ReferenceEquals(this, obj)) return true;
			if(obj.GetType() != GetType()) return false;
			return Equals((AxisAngle)obj);
		}

		public override int GetHashCode() {
			unchecked {
				return ((axis != null ? axis.GetHashCode() : 0) * 397) ^ angle.GetHashCode();
			}
		}

		public override string ToString() {
			return string.Format("{0}, {1}", axis, angle);
		}
	}
}
