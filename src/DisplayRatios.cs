using UnityEngine;
using System.Collections;

/// <summary>
/// Display ratios.
/// This class sets the Camera FOV for the UGUI camera to make sure the game looks the same on every aspect ratio.
/// The FOVs are based on a screen resolution of 540*960, and need to be adjusted if that resolution is changed.
/// The effect of the change is to show more vertical area on displays with taller aspect ratios, and to remove
/// vertical area on displays with wider aspect ratios.
/// 
/// To add a new aspect ratio:
/// ***NOTE: DisplayRatios only handles Portrait screen mode.***
/// 1) Find the aspect ratio (divide the dimensions by around four, then make sure the resulting ratio is a ratio of whole numbers)
/// 2) Add the screen resolution to the screenSizes array
/// 3) Add the aspect to the aspectRatios array. Be sure the text representation corresponds directly to the screenSize.
/// 4) Add the float for FOV in the aspect position of the FOVs array
/// </summary>
public class DisplayRatios : MonoBehaviour {


	

	public Camera ugui_cam;
	public bool ShowResolutionButtons = false;

	/// <summary>
	/// Short-side / long-side ratio cut to three decimals, e.g. 540/960 = 0.5625, formatted 0.5625
	/// and cut to 0.562. The entries line up index by index with screenSizes, FOVs and
	/// camera_y_offset.
	/// </summary>
	readonly string[] aspectRatios = {"0.562", "0.563", "0.585", "0.640", "0.657", "0.666", "0.750", "0.625", "0.600" } ;
	readonly string[] screenSizes = {"540x960", "640x1136", "600x1024", "768x1200", "1200x1824","640x960", "768x1024", "800x1280", "480x800" };

	public float[] FOVs = { 70, 70, 70, 70, 70, 64, 70, 70, 70 };

	public float[] camera_y_offset = new float[9];

	public int CurrentAspect
	{
		get {
			float w = Screen.width;
			float h = Screen.height;
			// Ratio is always at most 1, so landscape and portrait match the same entry.
			float temp = w < h ? w / h : h / w;
			int temp_aspect = -1;
			string temp_string = string.Format("{0:0.0000}", temp);
			temp_string = temp_string.Remove(temp_string.Length - 1);
			for (int i = 0; i < aspectRatios.Length; i++) {
				if (aspectRatios [i] == temp_string) {
					temp_aspect = i;
					break;
				}
			}
			// -1 for an unlisted ratio; the camera is then left unchanged.
			return temp_aspect;
		}
	}

	int aspect = -1;
	void Start () 
	{
		if (null == ugui_cam) {
			ugui_cam = GetComponent<Camera> ();
		}
		if (null == ugui_cam) {
			enabled = false;
			return;
		}
		StartCoroutine( ConfigureForAspectRatio ());

	}

	IEnumerator ConfigureForAspectRatio()
	{
		// Waits a frame before reading the screen size.
		yield return 100;
		aspect = CurrentAspect;
		if (aspect >= 0) {
			ugui_cam.fieldOfView = FOVs [aspect];
			ugui_cam.transform.position = new Vector3 (0f, camera_y_offset[aspect], -849.99f);
		}
	}
}
