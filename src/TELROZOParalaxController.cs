/*
 * Scrolls RawImage layers sideways by shifting their uvRect. Each layer moves at its own speed
 * times a shared factor that ramps between 0 and 1. The TELROZOEvents run-to-wave event starts the
 * ramp up, and the completion and stop events start it down. Each frame the floor layer's movement
 * is also written to the static amount_moved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;




/// <summary>
/// One scrolling layer: bytes is the name of a PNG TextAsset under Resources/GafTextures, and speed
/// is its UV shift per second at full speed.
/// </summary>
[System.Serializable]
public class ParalaxLayer
{
    public string bytes;
    public RawImage img;
    public float speed;
}

public class TELROZOParalaxController : MonoBehaviour {

    [SerializeField]
    public ParalaxLayer[] layers;

    bool playing = false;

    /// <summary>
    /// Floor movement for the current frame; it is recomputed every Update and is zero when
    /// stopped.
    /// </summary>
    public static float amount_moved = 0;

    float _speed = 0;

    bool IphoneXMode = false;

    // Use this for initialization
    void Awake () {
        if (null != TELROZOEvents.Instance)
        {
            TELROZOEvents.Instance.onRunToWaveCommense += StartWalking;
            TELROZOEvents.Instance.onRunToWaveComplete += StopWalking;
            TELROZOEvents.Instance.onStopMoving += StopWalking;
        }

        foreach (ParalaxLayer pl in layers)
        {
            pl.img.texture = LoadPNG(pl.bytes);
            if (null != pl.img.texture)
            {
                // Repeat wrapping makes the growing uvRect.x tile the texture instead of
                // stretching its edge pixels.
                pl.img.texture.wrapMode = TextureWrapMode.Repeat;
            }
        }
    }

    void Start()
    {
        // The last layer is treated as the floor: it is moved under the GAFFloor object and its
        // speed drives amount_moved.
        this.layers[this.layers.Length - 1].img.transform.SetParent(GameObject.Find("GAFFloor").transform);

        if (UIUtilities.CheckIphoneX())
        {
            layers[this.layers.Length - 1].speed *= 0.85f;
            IphoneXMode = true;
        }
    }

    void OnDestroy()
    {
        if (null == TELROZOEvents.Instance)
            return;

        TELROZOEvents.Instance.onRunToWaveCommense -= StartWalking;
        TELROZOEvents.Instance.onRunToWaveComplete -= StopWalking;
        TELROZOEvents.Instance.onStopMoving -= StopWalking;
    }

    // Update is called once per frame
    void Update () {
        if (playing && (_speed < 1.0f))
        {
            // At 3.5 per second the factor reaches full speed in about 0.29 s and coasts to rest
            // in the same time.
            _speed += Time.deltaTime * m_acceleration;
        }
        if (!playing && (_speed > 0.0f))
        {
            _speed -= Time.deltaTime * m_acceleration;
            if (_speed < 0.0f)
            {
                _speed = 0.0f;
            }
        }

        if (_speed > 0.0f)
        {
            foreach (ParalaxLayer pl in layers)
            {
                Rect _uvrect = pl.img.uvRect;
                _uvrect.x += Time.deltaTime * (pl.speed * _speed);
                pl.img.uvRect = _uvrect;
            }

            // The floor's UV shift for this frame is scaled by 552 (1380 / 2.5) on iPhone X and by
            // 384 (960 / 2.5) otherwise. Example: speed 0.5, factor 1 and a 0.02 s frame give 0.01
            // × 384 = 3.84.
            if (IphoneXMode)
            {
                amount_moved = Time.deltaTime * (layers[this.layers.Length - 1].speed * _speed) * 1380 / 2.5f;
            }
            else
            {  
                amount_moved = Time.deltaTime * (layers[this.layers.Length - 1].speed * _speed) * 960 / 2.5f;
            }
        }
        else
        {
            amount_moved = 0;
        }
    }

    float m_acceleration = 3.5f;

    public void StartWalking()
    {
        // Resetting the factor makes each run ramp up from rest, even if the previous stop was
        // still coasting.
        _speed = 0;
        playing = true;
    }

    public void StopWalking()
    {
        playing = false;
    }

	Texture2D LoadPNG( string texture_path )
    {
        texture_path = "GafTextures/" + texture_path;
        TextAsset bytes = Resources.Load(texture_path, typeof(TextAsset)) as TextAsset;

        try
        {
            Texture2D tex = new Texture2D(0, 0, TextureFormat.ARGB32, /*MipMaps=*/false);
            // LoadImage resizes the 0×0 texture to the PNG's size. If the asset is missing, bytes
            // is null and the resulting exception is caught below, so the layer gets a null
            // texture.
            tex.LoadImage(bytes.bytes);
            tex.Apply();
            return tex;
        }
        catch
        {
            Debug.LogError("Unable to load " + texture_path + " . Check texture name spelling");
        }
        return null;
    }
}
