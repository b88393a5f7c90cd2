namespace CaldeLia.Core.ComponentModel {

	/// <summary>
	/// type which can create a copy of itself
	/// </summary>
	public interface ICloneable<T> {

		/// <summary>
		/// creates a copy of this instance
		/// </summary>
		T Clone();
	}
}
