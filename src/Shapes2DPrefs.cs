/*
 * Asset holding a pixels-per-unit setting, 100 unless changed in the asset.
 */
using UnityEngine;

public class Shapes2DPrefs : ScriptableObject
{
	public float pixelsPerUnit = 100;
}
