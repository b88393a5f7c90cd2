/*
 * Shows a text banner for a given time and fades its alpha over the final second. Calling Show
 * again while the banner is visible replaces the text, shows it at full alpha and resets the
 * remaining time, so the running coroutine continues and no second one starts.
 */
using System.Collections;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class FadeBanner : MonoBehaviour
{
    TextMeshProUGUI banner;

    void Awake()
    {
        banner = GetComponent<TextMeshProUGUI>();
    }

    float decay;

    public void Show(string text,float time) {
        gameObject.SetActive(true);
        banner.text = text;
        banner.color = new Color(banner.color.r, banner.color.g, banner.color.b, 1);
        if(decay<=0f) {
            decay = time;
            StartCoroutine(FadeOut());
        }
        else
            decay = time;
    }

    IEnumerator FadeOut() {
        while(decay > 0) {
            decay -= Time.deltaTime;
            // Alpha follows the remaining seconds, e.g. 0.4 seconds left gives alpha 0.4.
            if(decay < 1)
                banner.color = new Color(banner.color.r, banner.color.g, banner.color.b, decay);
            yield return new WaitForEndOfFrame();
        }
    }
}
