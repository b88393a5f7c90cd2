/*
 * Keeps the day count from 1 and the game's end: StartRound increments and announces the day, then
 * starts the island's round; EndGame sets IsGameOver and shows its text.
 */
using TMPro;
using UnityEngine;

namespace Assets.Board
{
	/// <summary>
	/// counts the days and ends the game
	/// </summary>
	public class GameLogic : MonoBehaviour
	{
		public Island Island;
		public FadeBanner Banner;
		public TextMeshProUGUI GameOverText;

		int day = 1;

		public bool IsGameOver { get; private set; }

		void Start()
		{
			Banner.Show("Day " + day, 3);
		}

		public void StartRound()
		{
			day++;
			Banner.Show("Day " + day, 3);
			Island.StartRound();
		}

		public void EndGame(string text)
		{
			IsGameOver = true;
			GameOverText.text = text;
			GameOverText.gameObject.SetActive(true);
		}
	}
}
