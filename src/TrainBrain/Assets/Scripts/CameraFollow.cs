/// <summary>
/// Runs a smooth follow camera: each LateUpdate it eases its yaw toward the target's yaw and its
/// height toward the target's height plus height, places itself distance units behind the target
/// along the eased yaw, and looks at the target.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Camera-Control/Smooth Follow")]
public class CameraFollow : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform target;
	public float distance;
	public float height;
	public float heightDamping;
	public float rotationDamping;
	public CameraFollow()
	{
		this.distance = 10.0f;
		this.height = 5.0f;
		this.heightDamping = 2.0f;
		this.rotationDamping = 3.0f;
	}
	public virtual void LateUpdate()
	{
		// With no target assigned the camera stays where it is.
		if (!this.target)
		{
			return;
		}
		var wantedRotationAngle = this.target.eulerAngles.y;
		var wantedHeight = this.target.position.y + this.height;
		var currentRotationAngle = this.transform.eulerAngles.y;
		var currentHeight = this.transform.position.y;
		// Damping times deltaTime is the lerp factor: rotationDamping 3 at deltaTime 0.02 closes
		// 6% of the angle gap each frame.
		currentRotationAngle = UnityEngine.Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * UnityEngine.Time.deltaTime);
		currentHeight = UnityEngine.Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * UnityEngine.Time.deltaTime);
		var currentRotation = UnityEngine.Quaternion.Euler(0, currentRotationAngle, 0);
		this.transform.position = this.target.position;
		this.transform.position -= currentRotation * UnityEngine.Vector3.forward * this.distance;
		this.transform.position = new UnityEngine.Vector3(this.transform.position.x, currentHeight, this.transform.position.z);
		this.transform.LookAt(this.target);
	}
	public virtual void Main()
	{
	}
}
