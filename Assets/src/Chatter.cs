/*
 * Keeps the screen awake and, after StartTime, plays dialogue scripts forever. The first is the
 * one at NextScript unless it is -1, and later ones are random picks, each waiting for the
 * previous to finish plus 8 to 16 seconds.
 */
using Assets.Title;
using Assets.Credits;
using CaldeLia.Core.Random;
using UnityEngine;

public class Chatter : MonoBehaviour
{
    public TextAsset[] Scripts;
    public Dialogue Dialogue;
    public float StartTime;
    public int NextScript;

    void Awake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    
    // Start is called before the first frame update
    void Start() {
        // An empty array leaves nothing to index, so the loop is never started.
        if(Scripts.Length>0)
            StartCoroutine(Chat());
    }

    System.Collections.IEnumerator Chat() {
        yield return new WaitForSeconds(StartTime);
        while(true) {
            if(NextScript!=-1) {
                Dialogue.StartDialogue(Scripts[NextScript]);
                // Used once; reset to -1 so later rounds pick randomly.
                NextScript = -1;
            }
            else
                Dialogue.StartDialogue(Scripts[CaldeLia.Core.Random.RNG.XORShift64.NextInt(Scripts.Length)]);

            // Polls every frame until Dialogue clears Talking at the end of playback.
            while (Dialogue.Talking)
                yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(8f + CaldeLia.Core.Random.RNG.XORShift64.NextFloat()*8f);
        }
    }
}
