/*
 * Radial menu opened at a screen point for a board tile. It highlights the segment under the
 * pointer and runs the chosen action when the button is released. OpenSelection stores the tile,
 * places and shows the menu, and locks every segment whose action isn't allowed. Update then maps
 * the pointer to a segment each frame. Once the left button is up, it calls Island.ExecuteAction
 * with the enabled segment, if any, and hides the menu, so the menu must be opened while the
 * button is held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Board;
using CaldeLia.Math;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(RectTransform))]
public class ArcActions : MonoBehaviour {
    public ArcAction MainAction;
    public ArcAction[] SideActions;
    public Island Island;
    public Canvas Canvas;

    public AudioClip Sound_Open;

    RectTransform rect;
    AudioSource audiosource;

    void Awake() {
        audiosource = GetComponent<AudioSource>();
        rect = GetComponent<RectTransform>();
    }

    public void OpenSelection(float screenx, float screeny, int x, int y, params ActionType[] allowedactions) {
        this.x = x;
        this.y = y;
        gameObject.SetActive(true);
        rect.anchoredPosition = new Vector2(screenx, screeny);
        // A segment stays usable only if its action appears in allowedactions; an empty list locks
        // them all.
        MainAction.IsLocked = allowedactions.All(a=>a!=MainAction.Action);
        foreach(ArcAction action in SideActions)
            action.IsLocked = allowedactions.All(a => a != action.Action);
        if(Sound_Open!=null)
            audiosource.PlayOneShot(Sound_Open);
    }

    IEnumerable<ArcAction> Actions {
        get {
            if(MainAction != null)
                yield return MainAction;
            foreach(ArcAction action in SideActions)
                yield return action;
        }
    }

    /// <summary>
    /// Tile coordinates from OpenSelection, passed to ExecuteAction on release.
    /// </summary>
    int x;
    int y;

    // Update is called once per frame
    void Update() {
        Vector2 mousepos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Canvas.transform as RectTransform, Input.mousePosition,
            Canvas.worldCamera, out mousepos);

        Vector2 relativepos = mousepos - rect.anchoredPosition;
        // Within 50 units of the centre picks the main action, beyond 125 picks nothing, and the
        // ring between is split among the side actions.
        if(relativepos.sqrMagnitude < 50 * 50) {
            foreach(ArcAction action in SideActions)
                action.IsEnabled = false;
            MainAction.IsEnabled = true;
        }
        else if(relativepos.sqrMagnitude > 125*125) {
            MainAction.IsEnabled = false;
            foreach(ArcAction action in SideActions)
                action.IsEnabled = false;
        }
        else if(SideActions.Length > 0) {
            MainAction.IsEnabled = false;
            // Vector2.Angle gives 0 to 180 on either side of up, so the left half is mirrored into
            // a clockwise 0 to 360 angle. With four side actions, straight right gives 90 and
            // index 1; straight left gives 270 and index 3.
            float angle = Vector2.Angle(Vector2.up, relativepos);
            if(mousepos.x < rect.anchoredPosition.x)
                angle = 360 - angle;
            int index = (int)(angle / (360f / SideActions.Length));
            for(int i = 0; i < SideActions.Length; ++i)
                SideActions[i].IsEnabled = i == index;
        }

        if(!Input.GetMouseButton(0)) {
            // Locked segments never qualify, since locking forces IsEnabled false.
            ArcAction action = Actions.FirstOrDefault(a=>a.IsEnabled);
            if(action != null) {
                action.IsEnabled = false;
                Island.ExecuteAction(action.Action, x, y);
            }

            gameObject.SetActive(false);
        }
    }
}
