/*
 * Orbits a camera around the target. Each frame the yaw advances with elapsed time, and the camera
 * eases toward a point a fixed distance back along that yaw, at a smoothed height. It then looks
 * at the target's position dropped to ground level.
 */
using UnityEngine;

[System.Serializable]
public class CarCamAround : MonoBehaviour
{
	public Transform target;
	private  float distance = 5.0f;
	private  float heightDamping = 2.0f;
	private float rotationDamping = 3.0f;
	private  Vector3 lastPos = Vector3.zero;
	private  Vector3 currentVelocity= Vector3.zero;
	private float wantedRotationAngle;
	public  float rot;

	public void LateUpdate()
	{
		if (!target) return;
		lastPos = target.position;
		rot += Time.deltaTime;
		// rot grows by one per second, so the yaw turns 30 degrees per second starting from -45;
		// after 2 s it is -105.
		wantedRotationAngle = -45-rot*30;

		float wantedHeight = 1.25f;
		float currentAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
	
		currentAngle = wantedRotationAngle;
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler (0, currentAngle, 0);
	
		Vector3 pos = target.position;
		pos -= currentRotation * Vector3.forward * distance;
		pos.y = currentHeight;
			
		transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 10);
			
		Vector3 lookPos=target.position;
		lookPos.y=0;
		transform.LookAt (lookPos);
	}
}
