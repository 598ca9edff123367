/*
 * The board's states and kinds. MatchMode values are the match-mode buttons' indices
 * (0 swap, 1 chain, 2 pop), with mmToChoose while the player has not picked one.
 */
namespace Match3Board
{
	public enum TipoToken { Token, Bomb, Box, Rock }

	public enum MatchMode { mmToChoose = -1, mmSwap = 0, mmChain = 1, mmPop = 2 }

	/// <summary>bsWaiting until the level starts, bsPlaying while it runs, bsCompleted once its tasks are done.</summary>
	public enum BoardStatus { bsWaiting, bsPlaying, bsCompleted }

	public enum RotatingStatus { NoRotate, RotateLeft, RotateRight }
}
