namespace CaldeLia.Math {

	/// <summary>
	/// planes spanned by two coordinate axes
	/// </summary>
	public enum OrthogonalPlane {
		XY,
		XZ,
		YZ
	}
}
