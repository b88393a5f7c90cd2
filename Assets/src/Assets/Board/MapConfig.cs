/*
 * Plain data for a map: its width, its height and rows of string data.
 */
namespace Assets.Board
{
	public class MapConfig
	{
		public int Width { get; set; }
		public int Height { get; set; }
		
		public string[] Data { get; set; }
	}
}
