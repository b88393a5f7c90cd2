/*
 * One segment of the radial action menu that tints its circle and optional image for enabled,
 * disabled or locked states. Locking wins over enabling: while locked, setting IsEnabled only
 * forces it false and leaves the locked color.
 */
using Assets.Board;
using CaldeLia.Math;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

[RequireComponent(typeof(UICircle))]
public class ArcAction : MonoBehaviour {
    UICircle circle;
    public Image Image;
    public ActionType Action;
    public Color InactiveColor;
    public Color ActiveColor;
    public Color LockedColor;

    void Awake() {
        circle = GetComponent<UICircle>();
    }

    bool isEnabled = false;
    bool isLocked = false;

    public bool IsEnabled {
        get { return isEnabled; }
        set {
            if(IsLocked) {
                isEnabled = false;
                return;
            }
            // Unchanged values return early, so the per-frame calls from the menu don't rewrite
            // colors.
            if(isEnabled == value)
                return;
            isEnabled = value;

            circle.color = value ? ActiveColor : InactiveColor;
            if(Image != null)
                Image.color = value ? ActiveColor : InactiveColor;
        }
    }

    public bool IsLocked {
        get { return isLocked; }
        set {
            if(isLocked == value)
                return;
            isLocked = value;
            if(value) {
                circle.color = LockedColor;
                if(Image != null)
                    Image.color = LockedColor;
            }
            else {
                // Locking already forced the flag false, so after unlocking the segment shows
                // InactiveColor and the reset below changes nothing.
                circle.color = IsEnabled ? ActiveColor : InactiveColor;
                if(Image != null)
                    Image.color = IsEnabled ? ActiveColor : InactiveColor;
            }
            // Whether locking or unlocking, the segment ends up disabled.
            IsEnabled = false;
        }
    }
}
