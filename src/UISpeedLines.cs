using UnityEngine;

/// <summary>
/// Speed lines drawn over one grid cell of the board; they start hidden.
/// </summary>
public class UISpeedLines : MonoBehaviour
{
    public int col;
    public int row;

    public static UISpeedLines SpawnInstance(Transform parent, int col, int row)
    {
        UISpeedLines lines = Instantiate(Resources.Load<UISpeedLines>("Prefabs/SpeedLines"));
        lines.col = col;
        lines.row = row;
        lines.name = "SpeedLines_" + col + "_" + row;
        lines.transform.SetParent(parent);
        lines.GetComponent<RectTransform>().anchoredPosition = TELROZOJewelsPanel.getPositionOfGridLocation(col, row);
        lines.gameObject.SetActive(false);
        return lines;
    }
}
