// Stand-in for the post-processing stack and Standard Assets' water: plain holders.
using UnityEngine;

namespace UnityEngine.PostProcessing
{
	/// <summary>
	/// Derives from MonoBehaviour like the real component, but this stub exposes only the profile.
	/// </summary>
	public class PostProcessingBehaviour : MonoBehaviour
	{
		public PostProcessingProfile profile;
	}

	/// <summary>
	/// A plain Object here, unlike the post-processing stack, where the profile is a
	/// ScriptableObject.
	/// </summary>
	public class PostProcessingProfile : Object
	{
		public AntialiasingModel antialiasing = new AntialiasingModel();
		public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
	}

	public abstract class PostProcessingModel
	{
		public bool enabled { get; set; }
	}

	public class AntialiasingModel : PostProcessingModel
	{
	}

	public class AmbientOcclusionModel : PostProcessingModel
	{
	}

	public static class GraphicsUtils
	{
		/// <summary>Destroys at once (null is ignored).</summary>
		public static void Destroy(Object obj) => Object.DestroyImmediate(obj);
	}
}

namespace UnityStandardAssets.Water
{
	public class Water : MonoBehaviour
	{
		public enum WaterMode
		{
			Simple = 0,
			Reflective = 1,
			Refractive = 2
		}

		public WaterMode waterMode = WaterMode.Refractive;
	}
}
