/*
 * Makes a found item rise and spin for LifeTime seconds, playing Sound once at the start. With one
 * second left, it calls Island.OnActionFinished and clears Island so the call happens only once.
 * It destroys itself when LifeTime reaches zero.
 */
using UnityEngine;

namespace Assets.Board.Items
{
	public class Loot : MonoBehaviour
	{
		public AudioClip Sound;
		public float LifeTime = 3;
		public float Velocity = 0.5f;
		public float Rotation = 10;

		public Island Island;

		void Start()
		{
			if (Sound != null)
				AudioSource.PlayClipAtPoint(Sound, transform.position);
		}

		void Update()
		{
			LifeTime -= Time.deltaTime;
			transform.position += Vector3.up * Velocity * Time.deltaTime;
			transform.RotateAround(transform.position, Vector3.up, Rotation * Time.deltaTime);

			if (LifeTime < 1 && Island != null)
			{
				Island.OnActionFinished();
				Island = null;
			}

			if (LifeTime <= 0)
				Destroy(gameObject);
		}
	}
}
