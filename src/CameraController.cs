/*
 * Eases the camera each frame toward a point 1.7 above and 10 behind the target, with x held at 0.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    #region LESSONS

	public int speed;
	public Transform target;

    private Vector3 donePosition;

    #endregion

    void Update()
	{
		transform.position = Vector3.Lerp (transform.position, donePosition, speed * Time.deltaTime);

        donePosition = target.position;
        donePosition.z -= 10;
        donePosition.y += 1.7f;
        donePosition.x = 0;
    }
}
