/*
 * Scrolls the material's main texture vertically; the offset climbs from 0 toward 1.5 and wraps
 * back every 1.5 seconds.
 */
using UnityEngine;

[System.Serializable]
public class Nextwaypoint : MonoBehaviour {

	// Smooth texture movement script
	public float scrollSpeed = 0.5F;

	public void Update () {
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, Mathf.Repeat(Time.time, 1.5f)));
	}
}
