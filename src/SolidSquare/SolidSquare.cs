using System;
using System.Text;

// The Solid Square Puzzle + its data model -- stand alone utility classes, not specifically designed for UnityEngine interation.

namespace SolidSquare
{
	// Session plus the data, which is defined as internal to the DLL.

	// In this version, Square always has rows equal to cols.

	public class Session {
		public delegate void SSEvent();
		public event SSEvent BoardDone;
		public event SSEvent BoardReady;
		public event SSEvent GameOver;
		public const int ticksPerCycle = 120;
		public const int tickBonusLevels = 3;
		public const int ticksPerBonusLevel = 60;	// half ticksPerCycle
		public static int[] scoresPerColor = {0, 1, 2, 4, 7};

		int score;
		int nPerfect;
		bool isDone, victory;
		bool paused;
		bool between = true; // <!-- to start and between boards

		int board; // 0-29

		public int Sides {
			get {
				return sides;
			}
		}
		int sides;

		public int Board {
			get {
				return board;
			}
			set {
				board = value;
			}
		}

		int[,] colors;
		int[,] ticks; // == flash periods till flip to next color

		public int Score {
			get {
				return score;
			}
		}

		public int NumberPerfect {
			get {
				return nPerfect;
			}
		}

		int nBoardColors;
		int [] boardTicks;
		int boardTicksLeft;

		public int TicksLeft {
			get {
				return boardTicksLeft;
			}
		}

		public int BoardTicks {
			get {
				return tickBonusLevels * ticksPerBonusLevel;
			}
		}

		// yeah I know why not -- this is to make it read more like intuition . . .
		public int NumberColors {
			get {
				return nBoardColors;
			}
		}

		public bool Done {
			get {
				return this.isDone;
			}
		}

		public bool Victory {
			get {
				return this.victory;
			}
		}

		public bool Active {
			get {
				return !(paused || between);
			}
		}

		public bool Paused {
			get {
				return paused;
			}
		}

		public bool Between {
			get {
				return between;
			}
		}

		int lastBaseScoreChange;		// all at once color wins
		int lastSpeedScoreChange;	// each bonus level, last board
		int lastColorScoreChange;		// for each color changed, last board
		bool wasPerfect;
		bool wasGood;

		public int LastBaseScoreChange {
			get {
				return lastBaseScoreChange;
			}
		}
		public int LastSpeedScoreChange {
			get {
				return lastSpeedScoreChange;
			}
		}
		public int LastColorScoreChange {
			get {
				return lastColorScoreChange;
			}
		}
		public int LastScoreChange {
			get {
				return this.LastBaseScoreChange + this.LastSpeedScoreChange + this.LastColorScoreChange;
			}
		}
		public bool WasPerfect {
			get {
				return wasPerfect;
			}
		}

		public bool WasGood {
			get {
				return wasGood;
			}
		}

		public void Tick() {
			if (paused || between) {
				return;
			}
			for (int row = 0; row < sides; row++) {
				for (int col = 0; col < sides; col++) {
					this.ticks[row, col]--;
					if (this.ticks[row, col] == 0) {
						ChangeColor(row, col);
					}
				}
			}
			if (ColorsOnBoardNow() == 1) {
				BoardWon();
			} else {
				// ticks counted for game clock
				boardTicksLeft--;
				if (boardTicksLeft <= 0) {
					GameLost();
				}
			}
		}

		public void Touch(int row, int col) {
			if (paused || between) {
				return;
			}
			ChangeColor(row, col);
			if (ColorsOnBoardNow() == 1) {
				BoardWon();
			}
		}

		public void WinNow() {
			var last = this.nBoardColors - 1;
			for (int row = 0; row < this.sides; row++) {
				for (int col = 0; col < this.sides; col++) {
					while (this.colors[row, col] != last) {
						this.ChangeColor(row, col);
					}
				}
			}
			this.BoardWon();
		}

		public void Pause() {
			paused = true;
		}

		public void Play() {
			paused = false;
		}

		private void BoardWon() {
			between = true;
			ScoreBoard();
			if (board + 1 == SessionData.nBoards) { // --> victory
				GameWon();
			}
			if (BoardDone != null) {
				BoardDone();
			}
			board++;
		}

		private void GameLost() {
			isDone = true;
			between = true;
			if (this.GameOver != null) {
				this.GameOver();
			}
		}
		private void GameWon() {
			isDone = true;
			between = true;
			victory = true;
		}

		// in case the client code wants Session to design the first board
		public void Start() {
			between = false;
			InitializeBoard();
		}


		// scoring in low numbers chosen, stars balance (assume won)
		// base level of 1 star. colors 2, perfect scores &
		// speeding: 2

		//
		// Full Score Board record state, and calculate it to the score
		//
		private void ScoreBoard() {
			var allStars = true;
			var noSlackers = true;
			lastBaseScoreChange = (sides - 1); score += lastBaseScoreChange;
			this.lastSpeedScoreChange = TickBonusLevel() - 1; score += this.lastSpeedScoreChange;
			if (this.lastSpeedScoreChange != 2) {
				allStars = false;
			}
			if (this.lastSpeedScoreChange <= 1) {
				noSlackers = false;
			}
			int boardColor = colors[0, 0];
			this.lastColorScoreChange = scoresPerColor[boardColor];
			score += lastColorScoreChange;
			if (boardColor != this.nBoardColors - 1) {
				allStars = false;
			}
			if (boardColor < this.nBoardColors - 2) {
				noSlackers = false;
			}

			if (allStars) {
				nPerfect++;
			}
			this.wasPerfect = allStars;
			this.wasGood = noSlackers;
		}

		private void ChangeColor(int row, int col) {
			int newColor = NextColorAt(row, col);
			this.colors[row, col] = newColor;
			this.ticks[row, col] = boardTicks[newColor];
		}

		public int ColorAt(int row, int col) {
			return colors[row, col];
		}

		public int NextColorAt(int row, int col) {
			return (colors[row, col] + 1) % nBoardColors;
		}

		public int TicksLeftAt(int row, int col) {
			return ticks[row, col];
		}

		public int TicksForColor(int color) {
			return this.boardTicks[color];
		}

		public int[] TicksPerColor() {
			int[] tpc = new int[this.NumberColors];
			for (int color = 0; color < tpc.Length; color++) {
				tpc[color] = this.TicksForColor(color);
			}
			return tpc;
		}

		public int TicksForColorAt(int row, int col) {
			return boardTicks[colors[row, col]];
		}
		// figure out the ticks per color for the board, then lay out its colors
		private void InitializeBoard() {
			sides = SessionData.sides[board];
			colors = new int[sides, sides];
			ticks = new int[sides, sides];
			nBoardColors = SessionData.nColors[board];
			this.boardTicks = this.BoardTimings();
			boardTicksLeft = BoardTicks;
			Scramble();
			if (BoardReady != null) {
				BoardReady();
			}
		}
		// call each tick, take the Ceil() of the ticks left by the ticks per bonus level.
		public int TickBonusLevel() {
			if (boardTicksLeft <= 0) { // between boards + time up
				return 0;
			}
			if (boardTicksLeft % ticksPerBonusLevel == 0) {
				return boardTicksLeft / ticksPerBonusLevel;
			}
			return 1 + boardTicksLeft / ticksPerBonusLevel;
		}

		//
		// base it off the board number, so each board always starts the same way
		//
		private void Scramble() {
			int n = board;
			for (int row = 0; row < sides; row++) {
				for (int col = 0; col < sides; col++) {
					var color = n % this.nBoardColors;
					colors[row, col] = color;
					ticks[row, col] = this.boardTicks[color];
					n++;
				}
			}
		}

		//
		// counts the distinct colors on the board via a bit set
		//
		public int ColorsOnBoardNow() {
			int colorBits = 0;
			for (int row = 0; row < sides; row++) {
				for (int col = 0; col < sides; col++) {
					colorBits |= 1 << colors[row, col];
				}
			}

			int nColorsUp = 0;
			for (int i = 0; i < SessionData.maxNColors; i++) {
				nColorsUp += (colorBits & (1 << i)) > 0 ? 1 : 0;
			}

			return nColorsUp;
		}

		private int[] BoardTimings() {
			int[] timings = SessionData.timings[this.board];
			int sum = 0;
			foreach (var t in timings) {
				sum += t;
			}

			int mult = Session.ticksPerCycle / sum;
			for (int i = 0 ; i < this.nBoardColors; i++) {
				timings[i] *= mult;
			}
			Array.Sort(timings);
			Array.Reverse(timings);

			return timings;
		}

		//
		// Take it you can run it in the debugger, or we can port the idea of building the image graphically . . .
		//
		public override string ToString() {
			var sb = new StringBuilder();
			for (int row = 0; row < sides; row++) {
				for (int col = 0; col < sides; col++) {
					sb.Append(colors[row, col]);
				}
				sb.AppendLine();
			}
			return sb.ToString();
		}
	}

	static class SessionData {
		public const int maxNColors = 5;
		public const int nBoards = 30;
		internal static int[] sides = {
			2, 2, 2,
			3, 3, 3, 3, 3, 3,
			4, 4, 4, 4, 4, 4, 4,
			5, 5, 5, 5, 5, 5, 5,
			6, 6, 6, 6, 6, 6, 6
		};
		// best case == 1 turn = 1 color solved
		internal static int[] nColors= {
			2, 3, 3,
			2, 3, 3, 4, 4, 4,
			2, 3, 3, 4, 4, 4, 5,
			2, 3, 3, 4, 4, 4, 5,
			2, 3, 3, 4, 4, 4, 5
		};
		// same as a unit measure relative to other same-board colors's periods
		internal static int[][] timings = {
			new int[]{1, 2},                    new int[]{1, 2, 3},       new int[]{1, 2, 5},
			new int[]{1, 2},                    new int[]{1, 2, 3},       new int[]{1, 2, 5},
			new int[]{1, 2, 3, 4},              new int[]{1, 2, 3, 6}, 		new int[]{1, 2, 4, 8},
			new int[]{1, 2},                    new int[]{1, 2, 3},       new int[]{1, 2, 5},
			new int[]{1, 2, 3, 4},              new int[]{1, 2, 3, 6}, 		new int[]{1, 2, 4, 8},
			new int[]{1, 2, 3, 4, 5},           new int[]{1, 2},          new int[]{1, 2, 3},
			new int[]{1, 2, 5},                 new int[]{1, 2, 3, 4},    new int[]{1, 2, 3, 6},
			new int[]{1, 2, 4, 8}, 							new int[]{1, 2, 3, 4, 5},  new int[]{1, 2},
			new int[]{1, 2, 3},                 new int[]{1, 2, 5},       new int[]{1, 2, 3, 4},
			new int[]{1, 2, 3, 6},              new int[]{1, 2, 4, 8},    new int[]{1, 2, 3, 4, 5}
		};
	}
}
