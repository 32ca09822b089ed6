/*
 * Fits the camera viewport to a 1.75 target aspect when the scene starts. In the GamePlay scene,
 * screens narrower than the target get a full-width letterboxed view. Every other case gets a
 * full-height view whose width is scaled. Every CanvasScaler is then set to follow width or height
 * to match the viewport.
 */
using UnityEngine;

public class CameraAspectRatio : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		float targetAspect = 1.75f;

		float currentAspect = (float) Screen.width / Screen.height;

		// Example: 1024x768 gives 1.333 / 1.75 ≈ 0.762, and 1920x1080 gives 1.778 / 1.75 ≈ 1.016.
		float aspectRatio 	= currentAspect / targetAspect; // If its less than 1, we need to black it out

		
		Camera cam = GetComponent<Camera>();
		if (aspectRatio < 1)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("GamePlay"))
			{
				Rect cameraRect     = cam.rect;
				cameraRect.width    = 1;
				cameraRect.height   = aspectRatio;
				cameraRect.x        = 0f;
				// Centers the bars vertically: a height of 0.762 leaves 0.238, so y ≈ 0.119.
				cameraRect.y        = (1 - aspectRatio) / 2;
				cam.rect = cameraRect;
				var scalers = FindObjectsOfType<UnityEngine.UI.CanvasScaler>();
				if (scalers != null)
				{
					for (int i = 0; i < scalers.Length; i++)
					{
						// A value of 0 makes the UI scale by width, which fits the full-width
						// letterboxed view.
						scalers[i].matchWidthOrHeight = 0;
					}
				}
				return;
			}
		}

		// This is reached for ratios of 1 or more, and for narrow screens outside GamePlay. A
		// ratio of 1.016 gives width ≈ 0.984 and x ≈ 0.008. A ratio of 0.762 gives width ≈ 1.313
		// and x ≈ -0.156, so the viewport extends past both sides.
		float aspectRatioInverse = 1 / aspectRatio;

		Rect rect  = cam.rect;
		rect.width = aspectRatioInverse;
		rect.height = 1;
		rect.x = (1 - aspectRatioInverse) / 2;
		rect.y = 0;
		cam.rect = rect;
		var scaler = FindObjectsOfType<UnityEngine.UI.CanvasScaler>();
		if (scaler != null)
		{
			for (int i = 0; i < scaler.Length; i++)
			{
				scaler[i].matchWidthOrHeight = 1;
			}
		}
	}

	/// <summary>
	/// Lets the fit be rerun from the component's inspector menu, for example after changing the
	/// game view size.
	/// </summary>
	[ContextMenu("Calculate")]
	void Calculate()
	{
		Start();
	}
}
