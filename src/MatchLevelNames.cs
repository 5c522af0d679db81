/*
 * On Start, even in the editor, renames the object Level_ plus map_area.level.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MatchLevelNames : MonoBehaviour
{
	public WMapArea map_area;

	private void Start()
	{
		base.name = "Level_" + map_area.level;
	}
}
