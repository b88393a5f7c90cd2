/*
 * Speech bubble whose background is resized to fit its text. Setting Text starts a coroutine that
 * waits for the end of the frame, measures the rendered text, sizes the background to that plus
 * Margin, and makes both visible. Hide makes both transparent and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : MonoBehaviour {
    public Image Background;
    public TextMeshProUGUI TextObject;
    public Vector2 Margin;

    void ResizeBox() {
        StartCoroutine(LateSizeUpdate());
    }

    IEnumerator LateSizeUpdate() {
        // Measuring after the frame ends lets the new text be laid out first.
        yield return new WaitForEndOfFrame();
        Vector2 textsize = TextObject.GetRenderedValues();
        if(Background!=null) {
            Background.rectTransform.sizeDelta = textsize + Margin;
            Background.color = new Color(1, 1, 1, 0.7f);
        }
        TextObject.color = new Color(TextObject.color.r, TextObject.color.g, TextObject.color.b, 1);
    }

    public string Text {
        get => TextObject.text;
        set {
            TextObject.text = value;
            ResizeBox();
        }
    }

    public void Show(string text) {
        // Activated before setting the text, because a coroutine can't start on an inactive
        // object.
        this.gameObject.SetActive(true);
        Text = text;
    }

    public void Hide() {
        if(Background != null)
            Background.color = new Color(1, 1, 1, 0);
        if(TextObject != null)
            TextObject.color = new Color(TextObject.color.r, TextObject.color.g, TextObject.color.b, 0);
        this.gameObject.SetActive(false);
    }
}
