/*
 * Data for one dialog step: the target box, the boxes to clear, the time, the text, an optional
 * command and whether to wait.
 */
namespace Assets.Credits
{
	public class DialogLine
	{
		public int[] ClearBoxes { get; set; }
		public bool DontWait { get; set; }
		public int Box { get; set; }
		public float Time { get; set; }
		public string Text { get; set; }
		public string Command { get; set; }
	}
}
