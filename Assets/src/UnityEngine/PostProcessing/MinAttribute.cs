/*
 * Defines a field attribute that holds a lower bound for a float or int field. The bound is stored
 * as a float, and because min is readonly it is fixed once through the constructor.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// This attribute allows to override the minimum value for a float or int field.
    /// </summary>
    public sealed class MinAttribute : PropertyAttribute
    {
        /// <summary>
        /// The minimum value for the field.
        /// </summary>
        public readonly float min;

        /// <summary>
        /// The constructor for the minimum attribute.
        /// </summary>
        /// <param name="min">The minimum value you want the field to have.</param>
        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
