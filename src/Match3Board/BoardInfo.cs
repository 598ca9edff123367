/*
 * Serializable plain record of board layout numbers: two offsets, tab height and width, and three
 * totals.
 */
using System;

namespace Match3Board
{

	[Serializable]
	public class BoardInfo
	{
	
		public int Offsetx;
		public int Offsety;
		public int TabHeight;
		public int TabWidth;
		public int TotalColunas;
		public int TotalLinhas;
		public int TotalMovimentos;
	}
}
