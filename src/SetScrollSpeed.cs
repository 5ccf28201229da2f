/*
 * Accumulates time scaled by speed, negated when flipDirection is set, and passes it to the
 * material's _EnvTimer property every frame.
 */
using UnityEngine;

[System.Serializable]
public class SetScrollSpeed : MonoBehaviour {

	public bool flipDirection = false;
	public float speed;
	private float timer;

	public void Update () {

		timer += !flipDirection ? Time.deltaTime * speed : Time.deltaTime * -speed;
		renderer.material.SetFloat("_EnvTimer", timer);
	}
}
