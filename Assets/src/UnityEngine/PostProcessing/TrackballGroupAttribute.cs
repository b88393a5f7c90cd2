using UnityEngine;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// This attribute groups trackballs altogether on the next row (up to four per row).
    /// </summary>
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
        /// <summary>
        /// The constructor for the attribute.
        /// </summary>
        public TrackballGroupAttribute()
        {
        }
    }
}
