/*
 * Each LateUpdate sets this object height above and distance behind the player bike, looking
 * TransformPosZ ahead of it.
 */
using UnityEngine;

[System.Serializable]
public class CameraSmoothFollow : MonoBehaviour
{
	public float height = 5, distance = 10, TransformPosZ = 0;

	public virtual void LateUpdate()
	{
		Vector3 target = GameObject.Find(GameControl.PlayerBike).transform.position;
		transform.position = target + new Vector3(0, height, -distance);
		transform.LookAt(target + new Vector3(0, 0, TransformPosZ));
	}
}
