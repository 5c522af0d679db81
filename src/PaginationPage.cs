/*
 * Shows one pagination dot as active or inactive, and asks its parents to select its page when
 * clicked.
 */
using UnityEngine;

public class PaginationPage : MonoBehaviour
{
	public GameObject active_button;
	public GameObject inactive_button;
	public int page_number;

	public void SetThisAsActive()
	{
		SendMessageUpwards("SelectPage", page_number);
	}

	public void SetActive(bool active)
	{
		active_button.SetActive(active);
		inactive_button.SetActive(!active);
	}
}
