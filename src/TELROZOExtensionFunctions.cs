/*
 * Stateless extension helpers: writing one coordinate back into a transform, setting sorting
 * layers or destroying meshes across a child hierarchy, formatting integers as timers and
 * currency, mapping tile IDs to indices and indices to elements, clamping alpha and filtering
 * string arrays. TileIndex and TileEnum chain: the first yields 0 to 7, and the second names an
 * element only for 0 to 3.
 */
using System;
using System.Collections.Generic;
using DBTypes;
using UnityEngine;
using MBS;
using UnityEngine.UI;
using GAF.Core;

public static class TELROZOExtensionFunctions {

	//--added this to destroy a gameobject in code (from its parent probably) since gameobjects otherwise can only be destroyed from within themselves.
	public static void Annihilate (this GameObject source) {
		// Inactive children are included. Each object with a MeshFilter is destroyed along with
		// its mesh instance, and Unity carries out these destructions at the end of the frame.
		MeshFilter[] mesh_filters = source.GetComponentsInChildren<MeshFilter>(true);
		
		for (int i = 0; i < mesh_filters.Length; i++) {
			Mesh m = mesh_filters[i].mesh;
			UnityEngine.Object.Destroy(m);
			UnityEngine.Object.Destroy (mesh_filters[i].gameObject);
		}	
	}
	
	public static void SetAnchoredX (this RectTransform source, float x) {
		// The position is a struct copy, so it is edited locally and then assigned back.
		Vector2 pos = source.anchoredPosition;
		pos.x = x;
		source.anchoredPosition = pos;
	}
	
	public static void SetX (this Transform source, float x) {
		Vector3 pos = source.position;
		pos.x = x;
		source.position = pos;
	}
	
	public static void SetY (this Transform source, float y) {
		Vector2 pos = source.position;
		pos.y = y;
		source.position = pos;
	}
	
	public static void SetSortingLayer (this GameObject source, string layer_name, bool print_layer = false) {
		Renderer[] renderers = source.GetComponentsInChildren<Renderer>(true);
		if (null == renderers)
			return;
		
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].sortingLayerName = layer_name;
            if (print_layer) {
                Debug.Log (renderers[i].name + ": " + renderers[i].sortingLayerName);
            }
		}
	}
	
	public static void SetAnchoredLocation (this Transform source, float x, float y) {
		Vector2 pos = source.position;
		pos.x = x;
		pos.y = y;
		source.position = pos;
	}
	
	public static string ConvertToTimer(this int amount) {
        // Converts seconds to hh:mm:ss without wrapping the hours: 3725 gives 01:02:05 and 90000
        // gives 25:00:00.
        return String.Format("{0:00}:{1:00}:{2:00}", amount / 3600, (amount / 60) % 60, amount % 60);
    }
	
	public static bool EmptyOrNone (this string source) {
		return string.IsNullOrEmpty (source) || source == "NONE";
	}
	
	public static string FormattedCurrency (this int val, bool cutoff = false) {
        String s = val.ToString();
        
        // Above 9999 the last three digits are dropped without rounding, so 12999 becomes 12K.
        if (cutoff && val > 9999) {
            s = s.Remove(s.Length-3);
            return s + "K";
        }
        
        // Commas go in every three digits from the right. For negatives the loop stops before
        // index 1, so no comma follows the minus sign: 1234567 gives 1,234,567 and -1234 gives
        // -1,234.
        for (int i = s.Length - 3; i > (val < 0 ? 1 : 0); i -= 3) {
            s = s.Insert(i, ",");
        }
        return (s);
    }
	
	public static int TileIndex (this TILES tile) {
		if (null == tile)
			return -1;
		
		switch (tile.ID) {
		case "FIRE":
			return 0;
		case "ICE":
			return 1;
		case "LIGHTNING":
			return 2;
		case "POISON":
			return 3;
		case "HEALTH":
			return 4;
		case "SHIELD":
			return 5;
		case "GEM":
			return 6;
		case "NUKE":
			return 7;
		default:
			return -1;
		}
	}
	
	/// <summary>
	/// The HEALTH, SHIELD, GEM and NUKE indices (4 to 7) and -1 all come back as NONE.
	/// </summary>
	public static ENEMIES.eElement TileEnum (this int source) {
		switch (source) {
		case 0:
			return ENEMIES.eElement.FIRE;
		case 1:
			return ENEMIES.eElement.ICE;
		case 2:
			return ENEMIES.eElement.LIGHTNING;
		case 3:
			return ENEMIES.eElement.POISON;
		default:
			return ENEMIES.eElement.NONE;
		}
	}
    
    public static Color UpdatedAlpha (this Color source, float amt) {
        Color temp = source;
        if (amt > 1)
            amt = 1;
        if (amt < 0)
            amt = 0;
        temp.a = amt;
        return (temp);
    }
    
    /// <summary>
    /// Drops null and empty entries into a new array; an empty input is returned as the same array.
    /// </summary>
    public static string[] RemoveEmptyStrings (this string[] source) {
        if (source.Length > 0) {
            List<string> list = new List<string>();
            foreach (string s in source) {
            	// added null check for ios bug #948
            	if(s != null){
                	if (s.Length > 0) {
                    	list.Add(s);
                	}
            	}
            }
            string[] result = new string[list.Count];
            list.CopyTo(result);
            return result;
        }
        return (source);
    }
}
