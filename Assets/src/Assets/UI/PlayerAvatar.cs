/*
 * Portrait of one player in the UI: shows whether it is selected, its health, action points and
 * items, and selects its player when clicked.
 */
using System.Linq;
using Assets.Board;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UI
{
    public class PlayerAvatar : MonoBehaviour {
        public Island Island;
        public GameObject Selection;
        public TextMeshProUGUI Health;
        public TextMeshProUGUI ActionPoints;
        public Image[] Items;

        Player player;
        bool isSelected;

        /// <summary>
        /// Redraws after any player move or selection change on the island; this first Refresh does
        /// nothing until Player is set.
        /// </summary>
        void Start() {
            Island.PlayerMoved += Refresh;
            Island.SelectedPlayerChanged += Refresh;
            Refresh();
        }

        public Player Player {
            get => player;
            // Assigning a player redraws at once rather than waiting for an island event.
            set {
                player = value;
                Refresh();
            }
        }

        public bool IsSelected {
            get => isSelected;
            // Only shows or hides the Selection object; Refresh never changes it.
            set {
                isSelected = value;
                Selection.SetActive(value);
            }
        }

        public void OnClick() {
            if(player != null)
                Island.SelectPlayer(player.Type);
        }

        void Refresh() {
            if(player == null)
                return;
            // Negative health reads as 0.
            Health.text = Mathf.Max(player.Health, 0).ToString();
            ActionPoints.text = player.ActionPoints.ToString();
            var items = player.Inventory.ToArray();
            // Slots past the item count are hidden: 2 items on 4 slots fill slots 0 and 1 and hide
            // 2 and 3; items beyond the last slot are not drawn.
            for(int i = 0; i < Items.Length; i++) {
                Items[i].gameObject.SetActive(i < items.Length);
                if(i < items.Length)
                    Items[i].sprite = Island.KeySprites[(int)items[i]];
            }
        }
    }
}
