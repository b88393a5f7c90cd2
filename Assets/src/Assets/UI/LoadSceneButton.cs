/*
 * Loads Scene when clicked; a Difficulty above 0 is stored in the game settings first.
 */
using UnityEngine.SceneManagement;

namespace Assets.UI
{
    public class LoadSceneButton : Button {
        public string Scene;
        public int Difficulty;

        protected override void ClickAction() {
            if(Difficulty > 0)
                GameSettings.Get().Difficulty = Difficulty;
            SceneManager.LoadScene(Scene);
        }
    }
}
