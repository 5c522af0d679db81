/*
 * Brings this object to the front of its siblings when a scene matching its name is selected.
 */
using UnityEngine;

public class GKSTavernMask : MonoBehaviour 
{
	private void Start()
	{
		GKSEvents.Instance.onSelectScene += ShowScene;
	}

	private void ShowScene(eGKSLevelNames level) {
		if (name == level.ToString()) {
			transform.SetAsLastSibling();
		}
	}
}
