/*
 * Holds four public integer tallies for a board, with no behaviour of its own.
 */
namespace Match3Board
{
	public class BoardStatistics
	{
	
		public int Gold;
		public int Matchs;
		public int Movements;
		public int Score;
	}
}
