/*
 * Tracks a level's goals. Each BoardObjectiveUpdate keeps a needed count, a true Value, and a
 * ValueAnim that catches up to Value frame by frame and drives a task button's display.
 * BoardObjectives.Start must run once the board has its tokens and task buttons, and gives every
 * goal with a positive Needed a free button. Update must then be called each frame to animate all
 * eleven goals and to rescan the board every three seconds.
 */
using System;
using UnityEngine;

namespace Match3Board
{
	[Serializable]
	public class BoardObjectiveUpdate {
		public int Value;
		public float ValueAnim;
		public int _Needed;
		public Task _Task;
		public int Needed {
			get { return _Needed; }
			// Setting a new target restarts progress, so set Needed before any Value for the
			// level.
			set {
				_Needed = value;
				Value = 0;
				ValueAnim = 0;
			}
		}
		public Task Task {
			get { return _Task; }
			// Links both ways so the button's Objective points back here; Unity's bool conversion
			// skips the link when value is null or destroyed.
			set {
				_Task = value;
				if (value)
					_Task.Objective = this;
			}
		}

		/// <summary>
		/// Raises ValueAnim toward Value at 5 units per second, clamped so it never passes Value;
		/// e.g. ValueAnim 1, Value 3, deltaTime 0.1 gives 1.5. Once ValueAnim reaches Needed the
		/// outer test fails, so Task.Completed fires once. Goals with no task or Needed 0 never
		/// animate.
		/// </summary>
		public void Update() {
			if (Task != null && ValueAnim < Needed) {
				if (ValueAnim < Value) {
					ValueAnim = Mathf.Clamp (ValueAnim + Time.deltaTime * 5f, 0, Value);
					if (ValueAnim >= Needed) {
						Task.Completed ();
					}
				}
				Task.Value = ValueAnim;
				Task.MaxValue = Needed;
			}
		}

		/// <summary>
		/// Uses the animated value, so a goal counts as done only after its bar has caught up.
		/// </summary>
		public bool Completed() {
			return ValueAnim >= Needed;
		}
	}
	[Serializable]
	public class BoardObjectives {
		public BoardObjectiveUpdate Token1;
		public BoardObjectiveUpdate Token2;
		public BoardObjectiveUpdate Token3;
		public BoardObjectiveUpdate Metal;
		public BoardObjectiveUpdate GoldTile;
		public BoardObjectiveUpdate Chests;
		public BoardObjectiveUpdate Box;
		public BoardObjectiveUpdate Rock;
		public BoardObjectiveUpdate Ice;
		public BoardObjectiveUpdate Wood;
		public BoardObjectiveUpdate Chain;

		/// <summary>
		/// Seconds left until the next board rescan; reset to 3 after each scan.
		/// </summary>
		public float NeedCheckValidObjetives = 3;

		public string Token1SpriteName;
		public string Token2SpriteName;
		public string Token3SpriteName;

		public void Update() {
			Token1.Update ();
			Token2.Update ();
			Token3.Update ();
			Metal.Update ();
			GoldTile.Update ();
			Chests.Update ();
			Box.Update ();
			Rock.Update ();
			Ice.Update ();
			Wood.Update ();
			Chain.Update ();

			NeedCheckValidObjetives -= Time.deltaTime;

			// Marks a goal fully met when fewer visible tiles of its kind remain than it still
			// needs; e.g. Wood Needed 10, Value 4, five visible wood tiles: 6 > 5, so Value
			// becomes 10.
			if (NeedCheckValidObjetives <= 0) {
				NeedCheckValidObjetives = 3;
				int wood = 0;
				int metal = 0;
				int gold = 0;
				BoardTab[,] tabs = Board.board.Tabs;
				int lenTabs = tabs.GetLength (0);
				int lenvTabs = tabs.GetLength (1);
				for (int i = 0; i < lenTabs; i++) {
					for (int j = 0; j < lenvTabs; j++) {
						BoardTab tab = tabs [i, j];
						if (tab.Wood && tab.Visible)
							wood++;
						if (tab.MetalTile > 0 && tab.Visible)
							metal++;
						if (tab.GoldTile > 0 && tab.Visible)
							gold++;
					}
				}
				if (Wood.Needed - Wood.Value > wood)
					Wood.Value = Wood.Needed;
				if (Metal.Needed - Metal.Value > metal)
					Metal.Value = Metal.Needed;
				if (GoldTile.Needed - GoldTile.Value > gold)
					GoldTile.Value = GoldTile.Needed;
			}
		}

		/// <summary>
		/// Unused goals with Needed 0 pass at once, since ValueAnim 0 &gt;= 0.
		/// </summary>
		public bool Completed() {
			return Token1.Completed () && Token2.Completed () && Token3.Completed () && Metal.Completed () && GoldTile.Completed () && Chests.Completed () && Box.Completed () && Rock.Completed () && Ice.Completed () && Wood.Completed () && Chain.Completed ();
		}

		/// <summary>
		/// Returns the first button, in array order, whose Task has no Objective yet, or null when
		/// every button is taken.
		/// </summary>
		public Task EmptyTask(GameObject[] taskButtons) {
			foreach (var item in taskButtons) {
				if (item.GetComponent<Task> ().Objective == null)
					return item.GetComponent<Task>();
			}
			return null;
		}

		/// <summary>
		/// Needs at least three AvailableTokens. Clearing every Objective first lets EmptyTask see
		/// all slots free; goals then claim buttons in the order below, so that order sets button
		/// order.
		/// </summary>
		public void Start() {
			Token1SpriteName = Board.board.AvailableTokens [0];
			Token2SpriteName = Board.board.AvailableTokens [1];
			Token3SpriteName = Board.board.AvailableTokens [2];
			GameObject[] taskButtons = Board.board.taskButtons;
			foreach (var item in taskButtons) {
				item.GetComponent<Task> ().Objective = null;
			}
			if(Token1.Needed > 0) {

				Token1.Task = EmptyTask (taskButtons);
				Token1.Task.taskSprite.SetSprite (Token1SpriteName);
				// A token's localized term is its sprite name plus "name", with Needed filling the
				// {0} slot.
				Token1.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation (Token1SpriteName+"name"), Token1.Needed);
			}
			if(Token2.Needed > 0) {
				Token2.Task = EmptyTask (taskButtons);
				Token2.Task.taskSprite.SetSprite (Token2SpriteName);
				Token2.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation (Token2SpriteName+"name"), Token2.Needed);
			}
			if(Token3.Needed > 0) {
				Token3.Task = EmptyTask (taskButtons);
				Token3.Task.taskSprite.SetSprite (Token3SpriteName);
				Token3.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation (Token3SpriteName + "name"), Token3.Needed);
			}
			if(Metal.Needed > 0) {
				Metal.Task = EmptyTask (taskButtons);
				Metal.Task.taskSprite.SetSprite ("metal1");
				Metal.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("taskmetaltile"), Metal.Needed);
			}
			if (GoldTile.Needed > 0) {
				GoldTile.Task = EmptyTask (taskButtons);
				GoldTile.Task.taskSprite.SetSprite ("gold_tile");
				GoldTile.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("taskgoldtile"), GoldTile.Needed);
			}
			if(Chests.Needed > 0) {
				Chests.Task = EmptyTask (taskButtons);
				Chests.Task.taskSprite.SetSprite ("chests");
				// Picks the singular or plural term by whether exactly one chest is needed.
				if(Chests.Needed == 1)
					Chests.Task.TaskText = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("taskchest"), Chests.Needed);
				else 
					Chests.Task.TaskText = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("taskchests"), Chests.Needed);
			}
			if(Box.Needed > 0) {
				Box.Task = EmptyTask (taskButtons);
				Box.Task.taskSprite.SetSprite ("box1");
				Box.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("taskbox"), Box.Needed);
			}
			if(Rock.Needed > 0) {
				Rock.Task = EmptyTask (taskButtons);
				Rock.Task.taskSprite.SetSprite ("rock1");
				Rock.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("taskrock"), Rock.Needed);
			}
			if(Ice.Needed > 0) {
				Ice.Task = EmptyTask (taskButtons);
				Ice.Task.taskSprite.SetSprite ("ice1");
				Ice.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("taskice"), Ice.Needed);
			}
			if(Wood.Needed > 0) {
				Wood.Task = EmptyTask (taskButtons);
				Wood.Task.taskSprite.SetSprite ("wood");
				Wood.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("taskwood"), Wood.Needed);
			}
			if(Chain.Needed > 0) {
				Chain.Task = EmptyTask (taskButtons);
				Chain.Task.taskSprite.SetSprite ("chain1");
				Chain.Task.TaskText = string.Format (I2.Loc.LocalizationManager.GetTermTranslation ("taskchain"), Chain.Needed);
			}
		}

		/// <summary>
		/// Sets each Value to its target; Update then animates the bars up and fires Completed on
		/// each assigned task.
		/// </summary>
		public void Skip() {
			Token1.Value = Token1.Needed;
			Token2.Value = Token2.Needed;
			Token3.Value = Token3.Needed;
			Metal.Value = Metal.Needed;
			GoldTile.Value = GoldTile.Needed;
			Chests.Value = Chests.Needed;
			Box.Value = Box.Needed;
			Rock.Value = Rock.Needed;
			Ice.Value = Ice.Needed;
			Wood.Value = Wood.Needed;
			Chain.Value = Chain.Needed;
		}
	}
}
