/*
 * Plays background music on a persistent AudioSource, either as a plain loop or as a track whose
 * tail jumps back to a loop start, fading out the current track before switching. Play and
 * PlayIntroLooped start at once when no clip is loaded and do nothing when the same clip name is
 * loaded. Otherwise they run Fadeout, which then starts the new clip in the chosen mode. Update
 * enforces the loop jump only in mode 1, and Player finds or creates the shared root object.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Title
{
    [RequireComponent(typeof(AudioSource))]
    public class MusicPlayer : MonoBehaviour {
        AudioSource audiosource;
        float loopstart;
        float loopend;
        /// <summary>
        /// -1 before any clip, 0 for the AudioSource's own looping, 1 for the manual loop between
        /// loopstart and loopend.
        /// </summary>
        int looptype = -1;

        void Awake() {
            audiosource = GetComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);
        }

        void Update() {
            if(looptype < 1)
                return;
            // Jumps back once loopend is reached and keeps the overshoot: with loopstart 10 and
            // loopend 60, time 60.2 becomes 10 + (60.2 - 60) = 10.2.
            if(audiosource.time >= loopend)
                audiosource.time = loopstart + (audiosource.time - loopend);
        }

        public AudioClip Clip => audiosource.clip;
        public float Position => audiosource.time;

        public void Play(AudioClip clip) {
            if(audiosource.clip == null)
                PlaySimpleLoop(clip);
            else if(audiosource.clip.name != clip.name)
                StartCoroutine(Fadeout(clip, 0,0,0));
        }

        public void PlayIntroLooped(AudioClip clip, float fade, float loopstart, float loopend) {
            // A negative loopend means the loop ends at the clip's end.
            if(loopend < 0)
                loopend = clip.length;
            if(audiosource.clip == null)
                PlayImmediately(clip, loopstart, loopend);
            else if(audiosource.clip.name != clip.name)
                StartCoroutine(Fadeout(clip, 1, loopstart, loopend));
        }

        void PlaySimpleLoop(AudioClip clip) {
            audiosource.loop = true;
            audiosource.clip = clip;
            audiosource.time = 0;
            audiosource.volume = 1;
            audiosource.Play();

            looptype = 0;
        }
        
        void PlayImmediately(AudioClip clip, float loopstart, float loopend) {
            audiosource.clip = clip;
            this.loopstart = loopstart;
            this.loopend = loopend;
            audiosource.time = 0;
            audiosource.volume = 1;
            audiosource.Play();

            looptype = 1;
        }

        IEnumerator Fadeout(AudioClip nextclip, int looptype, float loopstart, float loopend) {
            while(audiosource.volume > 0) {
                // Volume drops by elapsed time, so a fade from full volume takes about one second.
                audiosource.volume = Mathf.Max(0, audiosource.volume - Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }

            audiosource.Stop();

            if(looptype==0)
                PlaySimpleLoop(nextclip);
            else
                PlayImmediately(nextclip, loopstart, loopend);
        }

        public static MusicPlayer Player {
            get {
                // The leading slash matches only a root object, which is what the created object
                // is; DontDestroyOnLoad in Awake keeps it across scenes.
                GameObject o = GameObject.Find("/MusicPlayer");
                if(o!=null)
                    return o.GetComponent<MusicPlayer>();
                o = new GameObject("MusicPlayer");
                return o.AddComponent<MusicPlayer>();
            }
        }


    }
}
