/*
 * Plays one dialogue script once, StartTime seconds after the object starts, through the linked
 * Dialogue.
 */
using Assets.Title;
using UnityEngine;

public class DialogStarter : MonoBehaviour
{
    public Dialogue Dialogue;
    public TextAsset Script;
    public float StartTime;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartDialog());
    }

    System.Collections.IEnumerator StartDialog() {
        yield return new WaitForSeconds(StartTime);
        Dialogue.StartDialogue(Script);
    }
}
