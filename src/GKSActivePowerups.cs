using UnityEngine;

/// <summary>
/// Row of icons of the powerups acting on a character. It follows the character at an offset.
/// </summary>
public class GKSActivePowerups : MonoBehaviour
{
    public Vector3 hero_offset = new Vector3(-120f, 0f, 0f);
    public Vector3 enemy_offset = new Vector3(0f, 200f, 0f);

    private Transform target;
    private Vector3 offset;

    public void SetOffset(GKSCharacterBase character, bool is_hero, float y_offset)
    {
        target = character.transform;
        offset = (is_hero ? hero_offset : enemy_offset) + new Vector3(0f, y_offset, 0f);
        LateUpdate();
    }

    void LateUpdate()
    {
        if (null != target)
        {
            transform.position = target.position + offset;
        }
    }

    public void SpawnPowerupView(TELROZOSpecialEffects effect)
    {
        TELROZOPowerupView view = Instantiate(Resources.Load<TELROZOPowerupView>("Prefabs/PowerupView"));
        view.transform.SetParent(transform, false);
        view.ShowIcon(effect);
        effect.powerup_view = view;
    }
}
