/*
 * Runs the logo intro. Script fades the black Fadeout overlay away and then makes Ape jump. Ape's
 * Jumped event calls OnJumped, which plays the hit sound, shows SpankImage, makes the team name
 * opaque and starts FadeInTeamName. That coroutine waits for the logo sound plus three seconds,
 * fades back to black and loads TitleMenu.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogoScript : MonoBehaviour {

    public ApeHead Ape;
    public TextMeshProUGUI TeamName;
    public AudioClip SpankSound;
    public Image SpankImage;
    public AudioClip LogoSound;
    public Image Fadeout;

    private void Start() {
        // The handler is attached before Script starts, so it is already in place when Script
        // later calls Ape.Jump.
        Ape.Jumped += OnJumped;
        StartCoroutine(Script());
    }

    private void OnJumped() {
        if(SpankSound!=null)
            AudioSource.PlayClipAtPoint(SpankSound, Camera.main.transform.position);
        Ape.Hit();
        SpankImage.gameObject.SetActive(true);
        TeamName.color = new Color(1,1,1,1);
        StartCoroutine(FadeInTeamName());
    }

    IEnumerator Script() {
        float progress = 0;
        do {
            yield return new WaitForEndOfFrame();
            // At 0.75 per second, the fade-in takes about 1.33 seconds.
            progress += Time.deltaTime*0.75f;
            Fadeout.color = new Color(0, 0, 0, 1-progress);
        } while (progress < 1);
        Ape.Jump();
    }

    IEnumerator FadeInTeamName() {
        if(LogoSound!=null) {
            AudioSource.PlayClipAtPoint(LogoSound, Camera.main.transform.position);
            yield return new WaitForSeconds(LogoSound.length);
        }
        yield return new WaitForSeconds(3);
        float progress = 0;
        do {
            yield return new WaitForEndOfFrame();
            // At 0.5 per second, the screen reaches full black after about two seconds.
            progress += Time.deltaTime*0.5f;
            Fadeout.color = new Color(0, 0, 0, progress);
        } while (progress < 1);
        SceneManager.LoadScene("TitleMenu");
    }

}
