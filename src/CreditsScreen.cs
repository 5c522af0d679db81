/*
 * Clicking anywhere on this element destroys the GameObject assigned to parent_root.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CreditsScreen : MonoBehaviour, IPointerClickHandler
{
	public GameObject parent_root;

	public void OnPointerClick(PointerEventData data)
	{
		Object.Destroy(parent_root);
	}
}
