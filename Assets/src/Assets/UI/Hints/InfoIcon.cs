/*
 * Hint in the UI that follows a point of the world on screen, with an image and a text. It is
 * hidden while what it tells is not relevant or its point is behind the camera.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UI.Hints
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class InfoIcon : MonoBehaviour {
        public Image Image;
        public TextMeshProUGUI Text;

        protected abstract Vector3 Position { get; }

        protected abstract bool IsRelevant { get; }

        void Update() {
            Vector3 screen = Camera.main.WorldToScreenPoint(Position);
            bool visible = IsRelevant && screen.z > 0;
            Image.gameObject.SetActive(visible);
            Text.gameObject.SetActive(visible);
            if(!visible)
                return;
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, screen, null, out local);
            ((RectTransform)transform).anchoredPosition = local;
        }
    }
}
