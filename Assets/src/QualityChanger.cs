/*
 * At quality level 2 or below, turns off antialiasing and ambient occlusion in the post-processing
 * profile. At level 0 it also switches the water to its simple mode.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityStandardAssets.Water;

public class QualityChanger : MonoBehaviour
{
	public PostProcessingBehaviour PostProcessing;
	public Water Water;
	void Awake()
	{
		if (QualitySettings.GetQualityLevel() <= 2)
		{
			if (Water != null)
			{
				if(QualitySettings.GetQualityLevel() == 0)
					Water.waterMode = Water.WaterMode.Simple;
			}
			if (PostProcessing != null)
			{
				PostProcessing.profile.antialiasing.enabled = false;
				PostProcessing.profile.ambientOcclusion.enabled = false;
			}
		}
	}
}
