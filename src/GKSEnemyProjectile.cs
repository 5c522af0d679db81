/*
 * An enemy special-attack projectile that arcs from its spawn point to a random eligible board
 * tile and infects that tile on arrival. Start raises a static counter, which NoProjectilesFlying
 * reads and OnDestroy lowers. It then plays the attack animation, moves under OverlayCanvas offset
 * by start_offset, picks the target and resets the horizontal speed. Each Update eases x toward
 * the target, lets the vertical step fall and tilts the graphic along the path. TargetReached then
 * infects the tile and destroys the projectile.
 */
using UnityEngine;
using UnityEngine.UI;

public class GKSEnemyProjectile : MonoBehaviour
{
    public       DBTypes.ENEMIES.eSpecialAttacks attack_type;
    public Animator                     animator;
    public Image                      graphic;
    public float oldx;
    private      Vector2                target_position;
    private      float x_movement_velocity;
    private      float angle;
    public GKSTile target_tile;
    private RectTransform projectile;
    private int allowable_distance_to_target = 70;
    public float max_height = 250;
    public float travel_time = .5f;
    public float velocity = 5;
    private static int projectile_count;

    public static bool NoProjectilesFlying => projectile_count == 0;

    public static GKSEnemyProjectile SpawnInstance()
    {
        GKSEnemyProjectile spawned = Instantiate(Resources.Load<GKSEnemyProjectile>("EnemyProjectile"));
        return spawned;
    }

    public Vector2 start_offset { get; set; }

    void Start()
    {
        Renderer[] children = this.GetComponentsInChildren<Renderer>(true);
        if (children != null) {
            foreach (Renderer child in children) {
                child.sortingLayerName = "Board";
            }
        }

        // The increment comes before the early Destroy, so the decrement in OnDestroy always has a
        // matching increment.
        projectile_count++;
        projectile = GetComponent<RectTransform>();
        if (attack_type == DBTypes.ENEMIES.eSpecialAttacks.NONE)
        {
            Destroy(gameObject);
            return;
        }

        if (null != animator)
        {
            animator.Play(attack_type.ToString());
        }

        transform.SetParent(GameObject.Find("OverlayCanvas").transform);

        var position = projectile.position;
        position.x        += start_offset.x;
        position.y        += start_offset.y;
        projectile.position =  position;
        CalculateTargetTile();
        LaunchProjectile();
    }

    private void OnDestroy() { projectile_count--; }

    void Update() { MoveToTarget(); }

    private void CalculateTargetTile()
    {
        var list = new System.Collections.Generic.List<GKSTile>();
        GKSTile  t;
        var      tiles  = GKSJewelsPanel.grid;
        var      width  = tiles.GetLength(0);
        var      height = tiles.GetLength(1);

        for (var x = 0; x < width; x++)
        {
            for (var y = 0; y < height; y++)
            {
                t = tiles[x, y];
                // Only NORMAL, uninfected tiles can be targets.
                if (null == t || t.tile_type.TileType != DBTypes.TILES.eTileType.NORMAL || t.isInfected)
                {
                    continue;
                }

                // Tiles matching the attack's own element are skipped: fire skips fire, ice skips
                // ice, slime skips poison and stone skips lightning.
                switch (attack_type)
                {
                    case DBTypes.ENEMIES.eSpecialAttacks.FIRE when t.tile_type == DB.TILES.FIRE:
                    case DBTypes.ENEMIES.eSpecialAttacks.ICE when t.tile_type == DB.TILES.ICE:
                    case DBTypes.ENEMIES.eSpecialAttacks.SLIME when t.tile_type == DB.TILES.POISON:
                    case DBTypes.ENEMIES.eSpecialAttacks.STONE when t.tile_type == DB.TILES.LIGHTNING:
                        continue;
                }

                list.Add(t);
            }
        }

        // With no candidate tile, the projectile destroys itself without choosing a target.
        if(list.Count==0)
        {
            Destroy(gameObject);
            return;
        }
        target_tile = list[Random.Range(0,list.Count)];
        // A temporary child at the tile's origin gives the tile's world position; SetParent keeps
        // world position by default, so moving it under OverlayCanvas leaves that position
        // unchanged.
        var target = new GameObject("target");
        target.transform.SetParent(target_tile.transform);
        target.transform.localPosition = Vector3.zero;
        target.transform.SetParent(GameObject.Find("OverlayCanvas").transform);
        target_position = new Vector2(target.transform.position.x, target.transform.position.y);

        // The horizontal gap divided by 100 is used only for the tilt angle; a projectile 300
        // units right of the target gets 3.
        oldx = (projectile.position.x - target_position.x) / 100;
        graphic.rectTransform.pivot = new Vector2(0.5f, 0.2f);
        Destroy(target);
    }


    private void LaunchProjectile()
    {
        x_movement_velocity = 0;
    }

    private void MoveToTarget()
    {
        // SmoothDamp with smooth time 1 eases x over roughly a second, and x_movement_velocity
        // carries its state between frames.
        var x = Mathf.SmoothDamp(projectile.anchoredPosition.x, target_position.x, ref x_movement_velocity, 1);
        // Starting from 5 per frame and losing 15 per second, the vertical step turns downward
        // after about a third of a second.
        velocity += -15 * Time.deltaTime;
        projectile.anchoredPosition = new Vector2(x, projectile.anchoredPosition.y + velocity);
        // The projectile arrives within 70 units of the target, or as soon as it drops below the
        // target's height.
        if (Vector2.Distance(projectile.anchoredPosition, target_position) < allowable_distance_to_target || projectile.anchoredPosition.y < target_position.y)
        {
            TargetReached();
        }

        // With velocity 0 and oldx 3, atan2(0, -3) gives 180, so the graphic is set to 270
        // degrees.
        angle = Mathf.Atan2(velocity, -oldx) * Mathf.Rad2Deg + 90;

        graphic.transform.eulerAngles = new Vector3(0,0, angle);
    }

    private void TargetReached()
    {
        // Stone gives 4, fire 3 and slime 1; ice gives 1 below map 10, 2 below map 20 (e.g. map
        // 15) and 3 otherwise.
        int infection_length = 1;
        switch (attack_type)
        {


            case DBTypes.ENEMIES.eSpecialAttacks.STONE:
                infection_length = 4;
                break;
            case DBTypes.ENEMIES.eSpecialAttacks.FIRE:
                infection_length = 3;
                break;
            case DBTypes.ENEMIES.eSpecialAttacks.SLIME:
                infection_length = 1;
                break;
            case DBTypes.ENEMIES.eSpecialAttacks.ICE:
                infection_length = GKSLevel.selected_map < 10 ? 1 : GKSLevel.selected_map < 20 ? 2 : 3;
                break;
        }
        // The infection is applied and OnNewInfection is raised before the projectile destroys
        // itself.
        target_tile.BecomeInfected(attack_type,infection_length);
        GKSEvents.OnNewInfection();

        Destroy(gameObject);
    }
}
