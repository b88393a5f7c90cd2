/*
 * Turns mouse input into board actions and camera movement. A left press that is not over UI
 * records the press point and raycasts for a selection marker. Releasing without a drag runs the
 * tile's default action; holding still over a marker for 0.5 s opens the action arc instead.
 * Dragging past a threshold scrolls the map. Holding the right button changes the camera's height
 * offset. Escape, or a left release after game over, loads the title scene.
 */
using Assets.Board.IslandTiles;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Assets.Board
{
	[RequireComponent(typeof(MapCamera))]
	[RequireComponent(typeof(Camera))]
	public partial class PointerInput : MonoBehaviour
	{
		readonly ActionType[] priority = { ActionType.Move, ActionType.Loot, ActionType.RaiseTile, ActionType.Special };
		Camera owncamera;
		MapCamera mapcamera;

		bool scroll;
		float delay = 0.5f;

		public ArcActions ActionArc;
		public Island Island;
		public Canvas Canvas;
		bool ispressed;
		bool arcopen;
		Vector2 pressposition;
		SelectionObject hitselection;

		void Awake()
		{
			owncamera = GetComponent<Camera>();
			mapcamera = GetComponent<MapCamera>();
		}

		void Update()
		{
			if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
			{
				scroll = false;
				ispressed = true;
				delay = 0.5f;

				// The press point is kept in canvas-local coordinates. It is the reference for the
				// drag threshold and the anchor for the action arc.
				RectTransformUtility.ScreenPointToLocalPointInRectangle(Canvas.transform as RectTransform, Input.mousePosition, Canvas.worldCamera, out pressposition);

				RaycastHit hitinfo;
				var mousepos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, owncamera.nearClipPlane);
				// The ray goes from the camera through the cursor's near-plane point, out to 50
				// units. A hit on a collider without a SelectionObject leaves hitselection null.
				if (Physics.Raycast(new Ray(transform.position, owncamera.ScreenToWorldPoint(mousepos) - transform.position), out hitinfo, 50))
					hitselection = hitinfo.collider.GetComponent<SelectionObject>();
			}
			if (Input.GetMouseButtonUp(0))
			{
				if(Island.Game.IsGameOver)
					SceneManager.LoadScene("TitleMenu");
				else if(!scroll && hitselection != null && !arcopen)
				{
					BoardTile tile = Island.GetTile(hitselection.X, hitselection.Y);
					ActionType action = GetDefaultAction(tile, hitselection.AvailableActions);
					if (action != ActionType.None)
						Island.ExecuteAction(action, hitselection.X, hitselection.Y);
				}

				// All press state is reset on every release, whether or not an action ran.
				ispressed = false;
				arcopen = false;
				hitselection = null;
			}

			if (Input.GetMouseButton(1))
			{
				if (!Mathf.Approximately(Input.GetAxis("Mouse Y"), 0))
				{
					// Vertical mouse motion moves the offset height by 0.3 per axis unit, clamped
					// to the range 1 to 8.
					mapcamera.SetOffset(new Vector3(mapcamera.Offset.x, Mathf.Clamp(mapcamera.Offset.y + Input.GetAxis("Mouse Y") * 0.3f, 1, 8), mapcamera.Offset.z));
				}
			}
			else if (ispressed)
			{
				Vector2 mousepos;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(Canvas.transform as RectTransform, Input.mousePosition, Canvas.worldCamera, out mousepos);

				if (!scroll)
				{
					float movedist = (mousepos - pressposition).sqrMagnitude;
					// 250 is a squared distance, so moving more than about 15.8 canvas units turns
					// the press into a scroll. The press stays a scroll until the next press.
					if (movedist > 250)
						scroll = true;
					if (hitselection != null && !arcopen)
					{
						// The 0.5 s hold timer runs only while the press has not become a scroll.
						// It is reset on each new press.
						delay -= Time.deltaTime;
						if (delay < 0)
						{
							ActionArc.OpenSelection(pressposition.x, pressposition.y, hitselection.X, hitselection.Y, hitselection.AvailableActions);
							arcopen = true;
						}
					}
				}
				else if (!arcopen)
				{
					// The map scrolls opposite to the drag at 0.007 world units per canvas unit.
					// pressposition is then moved up, so each frame applies only the new motion.
					mapcamera.Scroll((pressposition - mousepos) * 0.007f);
					pressposition = mousepos;
				}
			}

			if (Input.GetKeyUp(KeyCode.Escape))
				SceneManager.LoadScene("TitleMenu");
		}
	}
}
