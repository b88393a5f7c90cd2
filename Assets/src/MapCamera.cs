/*
 * Moves the camera around a focus point. Setting Focus or calling SetOffset starts a single Move
 * coroutine, guarded by IsMoving. The coroutine eases the camera toward focus plus Offset at 5
 * units per second and turns it toward the focus at 90 degrees per second until both settle. With
 * IgnoreOffset set, the camera only turns in place. Scroll shifts the focus and the camera
 * together.
 */
using System.Collections;
using Assets.Board;
using UnityEngine;

public class MapCamera : MonoBehaviour
{
	Vector3 focus;

	public Island Island;
	public Vector3 Offset = new Vector3(0, 8, -6);

	public Vector3 Focus
	{
		get { return focus; }
		set
		{
			focus = value;
			if (IsMoving)
				return;

			IsMoving = true;
			StartCoroutine(Move());
		}
	}

	public bool IgnoreOffset { get; set; }

	public bool IsMoving { get; private set; }

	public void Scroll(Vector2 delta)
	{
		// The focus is clamped to x from 0 to Width*1.5 and z from 0 to Height*0.4325. The camera
		// then moves by the same clamped delta, so the offset is kept.
		var pos = new Vector3(Mathf.Clamp(focus.x + delta.x, 0, Island.Width*1.5f), focus.y, Mathf.Clamp(focus.z + delta.y, 0, Island.Height*0.4325f));
		transform.localPosition += pos - focus;
		focus = pos;
	}

	public void SetOffset(Vector3 offset)
	{
		Offset = offset;
		if (IsMoving)
			return;

		IsMoving = true;
		StartCoroutine(Move());
	}

	IEnumerator Move()
	{
		while (IsMoving)
		{
			if (IgnoreOffset)
			{
				var targetrotation = Quaternion.LookRotation(focus - transform.position, Vector3.up);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, targetrotation, Time.deltaTime * 90);
				yield return new WaitForEndOfFrame();

				IsMoving = Quaternion.Angle(transform.rotation, targetrotation) > 1;
			}
			else
			{
				Vector3 target = focus + Offset;
				transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * 5);
				var targetrotation = Quaternion.LookRotation(focus - transform.position, Vector3.up);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, targetrotation, Time.deltaTime * 90);
				yield return new WaitForEndOfFrame();

				// The coroutine stops within about 0.03 units (squared 0.001) and under 1 degree.
				// Values set while it runs are picked up because focus and Offset are reread every
				// frame.
				IsMoving = (focus + Offset - transform.position).sqrMagnitude > 0.001f || Quaternion.Angle(transform.rotation, targetrotation) > 1;
			}
		}
	}
}
