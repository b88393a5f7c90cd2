/*
 * Mutable pairing of a mesh string with a Material; the parameterless constructor leaves both
 * null.
 */
namespace CaldeLia.Math.Geometry.Materials {
  public class MeshMaterialConfiguration {
    public MeshMaterialConfiguration() {}

    public MeshMaterialConfiguration(string mesh,Material material) {
      Mesh=mesh;
      Material=material;
    }

    public string Mesh { get; set; }

    public Material Material { get; set; }
  }
}
