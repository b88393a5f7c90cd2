/*
 * Defines a field attribute that carries the name of a field to expose as a property in the
 * editor, plus a dirty flag that asks for the effect to render again right after a change. Since
 * dirty is a public writable field, it is set as a named argument, for example [GetSet("x", dirty
 * = true)].
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// This attribute makes it possible to set a custom getter/setter to an existing field
    /// through a class to use it as a property in the editor.
    /// </summary>
    public sealed class GetSetAttribute : PropertyAttribute
    {
        /// <summary>
        /// The name of the field to use.
        /// </summary>
        public readonly string name;

        /// <summary>
        /// Set to true if you want the effect to be immediately rendered after changing the value.
        /// Don't use this feature for real-time parameters.
        /// </summary>
        public bool dirty;

        /// <summary>
        /// The constructor for the attribute.
        /// </summary>
        /// <param name="name">The name of the field to find and use as a property.</param>
        public GetSetAttribute(string name)
        {
            // Because name is readonly, this constructor is the only place it can be given.
            this.name = name;
        }
    }
}
