/*
 * Full-screen image over the scene: StartFade fades it out and then hides it, SkipFade hides it
 * at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Title
{
    [RequireComponent(typeof(Image))]
    public class FadeIn : MonoBehaviour {
        public float Duration = 1f;

        public void StartFade() {
            StartCoroutine(Fade());
        }

        public void SkipFade() {
            gameObject.SetActive(false);
        }

        IEnumerator Fade() {
            Image image = GetComponent<Image>();
            for(float alpha = 1; alpha > 0; alpha -= Time.deltaTime / Duration) {
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
                yield return new WaitForEndOfFrame();
            }
            gameObject.SetActive(false);
        }
    }
}
