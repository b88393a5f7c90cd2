namespace CaldeLia.Math.Geometry.Materials {

    /// <summary>
    /// material of a mesh
    /// </summary>
    public class Material {
    }
}
