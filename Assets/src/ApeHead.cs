/*
 * Animates a UI image that bounces in place. Each Jump call starts a coroutine that makes one hop
 * for every entry in Jumps and plays Sound at that entry's pitch. When the last hop lands, the
 * coroutine raises Jumped. Hit swaps the sprite to NegativeEmotion.
 */
using System;
using System.Collections;
using CaldeLia.Core.Random.RNG;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(AudioSource))]
public class ApeHead : MonoBehaviour
{
	public Sprite NegativeEmotion;
	public AudioClip Sound;

	public float JumpImpulse;
	public float Gravitation;
	public float[] Jumps;

	public event Action Jumped;

	Image image;
	RectTransform rect;
	AudioSource source;
	float velocity;
	/// <summary>
	/// The resting y of anchoredPosition, captured in Awake. Every hop is clamped so it never goes
	/// below this value, and a hop ends once it is back here.
	/// </summary>
	float baseheight;

	void Awake()
	{
		image = GetComponent<Image>();
		rect = GetComponent<RectTransform>();
		source = GetComponent<AudioSource>();
		baseheight = rect.anchoredPosition.y;
	}

	public void Jump()
	{
		StartCoroutine(JumpRoutine());
	}

	public void Hit()
	{
		image.sprite = NegativeEmotion;
	}

	IEnumerator JumpRoutine()
	{
		foreach (float pitch in Jumps)
		{
			if (Sound != null)
			{
				source.pitch = pitch;
				source.PlayOneShot(Sound);
			}

			// The start speed is JumpImpulse scaled by one plus a fifth of a random float.
			// Gravitation is added to it every frame, so Gravitation must work against JumpImpulse
			// or the do-while never exits.
			velocity = JumpImpulse * (1 + XORShift64.NextFloat()*0.2f);
			do
			{
				velocity += Gravitation * Time.deltaTime;
				// Max keeps the image from sinking under its rest height and lets the loop
				// condition end the hop exactly there.
				rect.anchoredPosition = new Vector2(0, Mathf.Max(baseheight, rect.anchoredPosition.y + velocity * Time.deltaTime));
				yield return new WaitForEndOfFrame();
			} while (rect.anchoredPosition.y > baseheight);
		}

		if (Jumped != null)
			Jumped();
	}
}
