/*
 * Base for UI buttons: OnClick plays the optional sound at the main camera's position, then runs
 * the subclass's ClickAction.
 */
using UnityEngine;

namespace Assets.UI
{
    public abstract class Button : MonoBehaviour {
        public AudioClip Sound;
        protected abstract void ClickAction();

        public void OnClick() {
            if(Sound != null)
                AudioSource.PlayClipAtPoint(Sound, Camera.main.transform.position);
            ClickAction();
        }
    }
}
