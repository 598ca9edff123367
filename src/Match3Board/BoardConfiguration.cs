/*
 * Serializable board settings holding two integers, with defaults of 5 and 400.
 */
using System;
using UnityEngine;

namespace Match3Board
{
	[Serializable]
	public class BoardConfiguration
	{
		public int FadeOutSpeed = 5;
		public int QuedaSpeed = 400;
	}
}
