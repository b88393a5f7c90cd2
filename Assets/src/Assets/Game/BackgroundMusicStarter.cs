/*
 * On start, asks the shared music player to play Track, unless a clip with the same name is
 * already set. It plays looped between loopstart and loopend when either one is positive. It then
 * starts the fade if Track was started, or skips the fade otherwise, and destroys itself.
 */
using Assets.Title;
using UnityEngine;

namespace Assets.Game
{
	public class BackgroundMusicStarter : MonoBehaviour
	{
		public AudioClip Track;
		public float loopstart = 0;
		public float loopend = 0;
		public float fade = 0.5f;
		public FadeIn Fade;

		void Start()
		{
			MusicPlayer player = MusicPlayer.Player;
			if (Track != null && (player.Clip == null || player.Clip.name != Track.name))
			{
				if (loopstart <= 0 && loopend <= 0)
					player.Play(Track);
				else
					player.PlayIntroLooped(Track, fade, loopstart, loopend);

				if(Fade != null)
					Fade.StartFade();
			}
			else
			{
				if(Fade != null)
					Fade.SkipFade();
			}

			Destroy(gameObject);
		}
	}
}
