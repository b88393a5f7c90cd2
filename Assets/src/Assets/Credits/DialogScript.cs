/*
 * An ordered list of dialog lines that forms one script.
 */
namespace Assets.Credits
{
	public class DialogScript
	{
		public DialogLine[] Lines { get; set; }
	}
}
