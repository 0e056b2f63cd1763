using System.Collections.Generic;
using UnityEngine;

// SSI: Solid Square Interface -- implemented within a GameObject (entity) to Unity.

public abstract class SSI : MonoBehaviour {

	#region calculated-and-set-in-Unity-inspector

	public GameObject SquareProto;
	public GameObject SquareProgressBarProto;
	public GameObject StarProto;
	public GameObject HeartProto;

	#endregion

	#region from-SolidSquare-code

	private SolidSquare.Session session; // <-- the model

	private const int touchMidi = 63;
	private const int boardDoneMidi = 66;

	// times below are in seconds

	public float TickTime = .15f;

	private float bonusLevelTime;

	#endregion

	#region SSI-instance-ivars

	protected Camera cam;

	private ColorChanges colorChanges;
	private ProgressBar timeLeft;
	private GameObject timeLeftPoints;
	private GameObject solidSquare;

	private GameObject Of30;
	private GameObject[] score;

	protected GameObject settings;
	protected GameObject finger;

	private Notes notes;
	private Songs timeSongs;

	// the Unity-world squares structure
	private GameObject[,] squares;
	protected ProgressBar[,] sqrBars;
	// 	sinceLastTick also belongs with sqrBars --> is about time-keeping, and ProgressBar keep track of the time since their beginning for this reason.
	private float sinceLastTick; // <-- bar time indep.

	//
	// below applies to displaying the Board Done, and beyond that if there's no further response.
	//
	private List<GameObject> stars = new List<GameObject>(16);

	private bool isBoardDone;
	private float boardDoneTime;
	public float fingerPressHintDelay = 5f;
	private bool boardDoneAdded;

	private float fingerSoFar;
	private int starsSoFar;
	private float lastStarTime;

	#endregion


	#region // --- SSI Instance Methods et alia ---

	protected delegate void RowCol(int row, int col);

	protected SSI() {}

	protected SolidSquare.Session TheSession {
		get {
			return session;
		}
	}

	public bool IsBoardDone {
		get {
			return isBoardDone;
		}
	}

	//
	// Game isn't interactive after board determined to be won -- its action is what
	// shows for a while. Derived classes may override this.
	//
	virtual public bool IsInteractive(){
		return true;
	}

	protected void SSIStart() {

		Init.Initialize();

		this.session = Only<SolidSquare.Session>.The;
		this.session.BoardDone += BoardDone;
		boardDoneAdded = true;

		// Note: layout uses its own instance state, calculating it dynamically based on camera dimensions.
		this.colorChanges = this.GetComponentInChildren<ColorChanges>();
		this.colorChanges.SetBoundingRect(SSLayout.ColorChangesRect());
		this.colorChanges.SetColors(SSLayout.ColorChoices);

		this.timeLeft = this.GetComponentInChildren<ProgressBar>();
		this.timeLeft.SetBoundingRect(SSLayout.TimeLeftRect());

		this.UpdateScore(); // This only sets 0 -- later it changes on BoardDone()

		this.Of30 = GameObject.Find("Of30");

		this.UpdateBoardNumber();

		this.solidSquare = GameObject.Find("Solid");
		this.solidSquare.renderer.enabled = false;

		this.settings = GameObject.Find("Gear");
		Rect b = SSLayout.SettingsButtonRect();
		this.settings.transform.localScale = new Vector3(b.width, b.height);
		this.settings.transform.position = new Vector3(b.x, b.y);

		this.InitFinger();

		this.cam = FindObjectOfType<Camera>();
		this.notes = FindObjectOfType<Notes>();
		this.timeSongs = FindObjectOfType<Songs>();

		this.session.Start();
		this.InitializeLevel();

		this.UpdateTimeLeftPoints();
	}

	protected void InitFinger() {
		if (this.finger == null) {
			this.finger = GameObject.Find("FingerPrint");
			this.finger.renderer.enabled = false;
			this.finger.renderer.material.color = Color.gray;
		}
	}

	protected bool SSIUpdate() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Utility.Quit("Pause");
			return true;
		}
		//
		// Show successive stars if not shown.
		//
		if (this.isBoardDone && !this.StarsDone()) {
			if (Time.time > lastStarTime && IsInteractive() && Input.GetMouseButtonDown(0)) {
				while (!this.StarsDone()) {
					this.ShowNextStar();
				}
				return true;
			}
			float nextShowTime = this.lastStarTime + this.TickTime * 2f;
			if (Time.time >= nextShowTime) {
				this.ShowNextStar();
				this.lastStarTime = nextShowTime;
			}

			// After waiting a while without a response, show a finger -> tap here. If response they move on.
			if (Time.time >= this.boardDoneTime + this.fingerPressHintDelay) {
				this.PressFingerHint();
			}
		}

		if (!this.session.Active) {
			return false;
		}

		float dt = Mathf.Min(Time.deltaTime, TickTime);
		this.sinceLastTick += dt;
		if (this.sinceLastTick >= this.TickTime) {
			this.session.Tick();
			this.sinceLastTick -= this.TickTime;
		}

		UpdateBonusLevel(dt);

		ForEachRowCol(this.UpdateSquare);

		return false;
	}

	public void SSIOnDestroy() {
		if (this.boardDoneAdded) {
			this.session.BoardDone -= this.BoardDone;
			this.boardDoneAdded = false;
		}
	}

	//
	// Returns true if it was the settings button
	//
	public bool CheckSettings() {
		if (Input.GetMouseButtonDown(0)) {
			var go = Utility.Hit(this.cam, Input.mousePosition);
			if (go == this.settings) {
				// Go to Settings then back to here . . .
				Settings.BackTo = Application.loadedLevelName;
				Application.LoadLevel("Settings");
				return true;
			}
		}
		return false;
	}

	private void UpdateScore() {

		if (this.score != null) { // initial condition
			foreach (GameObject go in this.score) {
				Destroy(go);
			}
		}
		var r = SSLayout.ScoreRect();
		var digits = Utility.CreateNumber(Color.white, this.session.Score);
		this.score = new GameObject[digits.Length + 1];
		this.score[0] = Instantiate(StarProto) as GameObject;
		for (int offset = 1; offset < this.score.Length; offset++) {
			this.score[offset] = digits[offset - 1];
		}
		this.score = Utility.ScaleMany(new Vector3(r.height, r.height), this.score);
		var spacing = 3f * r.height / 64f;
		this.score = Utility.ArrangeHRight(new Vector3(r.x + r.width / 2f, r.y), this.score, spacing);
	}

	private void UpdateBoardNumber() {
		var ofR = SSLayout.Of30Rect();
		this.Of30.transform.position = new Vector3(ofR.x, ofR.y);
		this.Of30.transform.localScale = new Vector3(ofR.height, ofR.height);

		var r = SSLayout.BoardNumberRect();
		Utility.ShowNumberRight( new Vector3(r.x, r.y), new Vector3(r.height, r.height), Color.white,
		                        1 + session.Board);
	}

	virtual protected void BoardDone() {
		this.notes.PlayMidiOffset(touchMidi, session.ColorAt(0, 0));
		timeSongs.Stop();
		this.isBoardDone = true;
		this.boardDoneTime = Time.time;
		stars.Clear();
		this.starsSoFar = 0;

		Rect b = SSLayout.BoardRect();
		this.solidSquare.transform.localScale = new Vector3(b.width, b.height);
		this.solidSquare.transform.position = new Vector3(b.x, b.y, -2f);

		this.solidSquare.renderer.enabled = true;
		int color = this.session.ColorAt(0, 0);
		this.solidSquare.renderer.material.color = SSLayout.ColorChoices[color];

		// Musical timing for the Board Done display events.
		float delay = TickTime * 2.0f;
		// just the note of the color of the board won now
		this.notes.PlayMidiLater(boardDoneMidi, delay);
		// notes played, in turn, down the scale before they start jumping the scale
		this.notes.PlayMidiOffsetLater(boardDoneMidi, -2, 2.0f * delay);
		this.notes.PlayMidiOffsetLater(boardDoneMidi, -1, 3.0f * delay);
		this.notes.PlayMidiOffsetLater(boardDoneMidi, 1, 4.0f * delay);
		// each star moves the scale progression two notes.
		var starNotes = this.session.LastScoreChange - 5;
		if (this.session.WasPerfect) {
			starNotes++;
		}
		int star = 0;
		for (; star < starNotes; star++) {
			this.notes.PlayMidiOffsetLater(boardDoneMidi, 2 + star, (5 + star) * delay);
		}

		timeSongs.BoardWon(this.session.Board);

		Rect ccr = SSLayout.ColorChangesRect(); // we treat the color squares as a vertical line of segments
		float rowh = 2f * ccr.width;
		var rowScale = new Vector3(rowh, rowh);

		if (this.session.LastColorScoreChange == 7 && ccr.height < rowh * 7f) {
			// fit the seven stars into the height available
			var fitScale = new Vector3(ccr.height / 7f, ccr.height / 7f);
			var colorStars = this.MakeStars(this.StarProto, this.session.LastColorScoreChange, fitScale);
			var bottom = this.colorChanges.BottomOfColor(color);
			bottom.z = -3f;
			colorStars = Utility.ArrangeVUp(bottom, colorStars);
		} else if (this.session.LastColorScoreChange > 0) {
			var colorStars = this.MakeStars(this.StarProto, this.session.LastColorScoreChange, rowScale);
			var bottom = this.colorChanges.BottomOfColor(color);
			bottom.z = -3f;
			colorStars = Utility.ArrangeVUp(bottom, colorStars);
		}

		// Speed -- putting bonus stars for high point level under the time left tracker
		Rect lr = SSLayout.TimeLeftRect();
		if (this.session.LastSpeedScoreChange > 0) {
			var speedStars = this.MakeStars(this.StarProto, this.session.LastSpeedScoreChange, rowScale);
			var bottom = new Vector3(lr.x, lr.y - lr.height / 2f, -3f);
			speedStars = Utility.ArrangeVUp(bottom, speedStars);
		}

		if (this.session.LastBaseScoreChange > 0) {
			float size = b.width / this.session.LastBaseScoreChange;
			var boardScale = new Vector3(size, size);
			// for this the above sets color at depth -1 -- below by moving star to -3 depth
			if (this.session.WasPerfect) {
				var boardStars = this.MakeStars(this.StarProto, this.session.LastBaseScoreChange, boardScale);
				var center = new Vector3(b.x, b.y - b.width / 2f + size / 2f, -3f);
				boardStars = Utility.ArrangeHCentered(center, boardStars);
				var heart = this.MakeStars(this.HeartProto, 1, new Vector3(b.width, b.width));
				heart = Utility.ChangeColor(Color.black, heart);
				heart = Utility.ArrangeHCentered(new Vector3(b.x, b.y, -4f), heart);
			} else if (session.WasGood) {
				var boardStars = this.MakeStars(this.StarProto, this.session.LastBaseScoreChange, boardScale);
				var center = new Vector3(b.x, b.y, -3f);
				boardStars = Utility.ArrangeHCentered(center, boardStars);
			} else { // show -- though without a dark bounder -- that the board was done within the time
				var boardStars = this.MakeStars(this.StarProto, this.session.LastBaseScoreChange, rowScale);
				var center = new Vector3(b.x, b.y, -3f);
				boardStars = Utility.ArrangeHCentered(center, boardStars);
			}
		}

		this.ShowNextStar();			// first star
		this.lastStarTime = Time.time;

		this.UpdateScore();
	}

	//
	// Clones n disabled, scaled copies of proto and queues them to be shown one after the other.
	//
	private GameObject[] MakeStars(GameObject proto, int n, Vector3 scale) {
		GameObject[] quad = Utility.CloneNTimes(proto, n);
		quad = Utility.DisableMany(quad);
		quad = Utility.ScaleMany( scale, quad);
		this.stars.AddRange(quad);
		return quad;
	}

	private void ShowNextStar() {
		if (!this.StarsDone()) {
			Utility.Enable(stars[this.starsSoFar]);
			starsSoFar++;
		}
	}

	private bool StarsDone() {
		return starsSoFar >= stars.Count;
	}

	private void PressFingerHint() {
		if (!this.finger.renderer.enabled) {
			// start with the finger really big at the starting position for this effect . . .
			this.finger.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
			float z = this.finger.transform.position.z;
			this.finger.transform.position = new Vector3(0f, 0f, z);
			this.finger.renderer.enabled = true;
			fingerSoFar = 0f; // to sequence the finger animation
		} else if (this.finger.transform.localScale.x <= 1f) {
			fingerSoFar += Time.deltaTime;
			if (fingerSoFar >= .7f) {
				this.finger.renderer.enabled = false;
			}
		} else {
			fingerSoFar += Time.deltaTime;
			// the change to make over time, shrinking the finger.
			var chg = Mathf.Min(1f, fingerSoFar / .4f);
			this.finger.transform.localScale = Vector3.Lerp(new Vector3(1.4f, 1.4f, 1f), Vector3.one, chg);
		}
	}

	private void UpdateBonusLevel(float dt) {
		timeLeft.UpdateBy(dt);
		float off = timeLeft.Duration - timeLeft.SoFar;
		if (off <= 0) {
			var newLevel = this.session.TickBonusLevel();
			if (newLevel == 0) { // Between -- set by end board time up.
				return;
			}
			int ndx = 3 - newLevel;
			timeLeft.Set(bonusLevelTime, SSLayout.BonusColors[ndx], SSLayout.BonusColors[ndx + 1]);
			// Below to even up in the case where the Session TickTime and our Bar TickTime not the same
			timeLeft.UpdateBy(-off);
			this.timeSongs.Next();
			UpdateTimeLeftPoints();
		}
	}

	private void UpdateTimeLeftPoints() {
		if (this.timeLeftPoints != null) {
			Destroy(this.timeLeftPoints);
		}
		Rect lr = SSLayout.TimeLeftRect();
		var points = this.session.TickBonusLevel() - 1;
		var size = 5f * lr.width / 12f;
		var scale = new Vector3(size, size);
		var position = new Vector3(lr.x, lr.y - lr.height / 2f + size / 2f + size / 32f, -1f);
		GameObject[] digits = Utility.ShowNumber( position, scale, points == 0 ? Color.gray : Color.black, points);
		this.timeLeftPoints = digits[0];
	}

	private void UpdateSquare(int row, int col) {
		this.SetSquareColor(row, col);
		ProgressBar bar = this.sqrBars[row, col];
		bar.UpdateBy(Mathf.Min(Time.deltaTime, this.TickTime));
		float off = bar.Duration - bar.SoFar;
		if (off <= 0) {
			notes.PlayMidiOffset(touchMidi, session.ColorAt(row, col));
			bar.Set(TickTime * session.TicksForColorAt(row, col),
				SSLayout.ColorChoices[this.session.ColorAt(row, col)],
				SSLayout.ColorChoices[this.session.NextColorAt(row, col)]);
			bar.UpdateBy(-off);
		}
	}

	private void InitializeLevel() {

		int sides = this.session.Sides;
		this.squares = new GameObject[sides, sides];
		this.sqrBars = new ProgressBar[sides,sides];

		this.ForEachRowCol(this.InitializeSquare);
		
		this.timeSongs.SetSong(this.session.Board);
		this.colorChanges.SetTicksPerColor(session.TicksPerColor());
		this.bonusLevelTime = TickTime * SolidSquare.Session.ticksPerBonusLevel;
		timeLeft.Set(bonusLevelTime, SSLayout.BonusColors[0], SSLayout.BonusColors[1]);

		ForEachRowCol(this.SetSquareColor);
		this.sinceLastTick = 0f;
	}

	private void InitializeSquare(int row, int col) {

		var r = SSLayout.LLSquareRect(this.session.Sides);
		float x = r.x + col * (r.width + SSLayout.SqrSpacer);
		float y = r.y + row * (r.height + SSLayout.SqrSpacer);
		GameObject go = Instantiate(SquareProto, new Vector3(x, y), Quaternion.identity) as GameObject;
		go.transform.localScale = new Vector3(r.width, r.height);

		Square sqr = go.GetComponent<Square>();
		sqr.row = row;
		sqr.col = col;
		this.squares[row, col] = go;

		GameObject barGO = Instantiate(this.SquareProgressBarProto) as GameObject;
		ProgressBar bar = barGO.GetComponent<ProgressBar>();
		bar.SetBoundingRect(new Rect(x + 2 * r.width / 5, y, r.width / 5, r.height));
		barGO.transform.position = new Vector3(barGO.transform.position.x, barGO.transform.position.y, -1);
		bar.Set(TickTime * this.session.TicksForColorAt(row, col),
			SSLayout.ColorChoices[this.session.ColorAt(row, col)],
			SSLayout.ColorChoices[this.session.NextColorAt(row, col)]);
		this.sqrBars[row, col] = bar;
	}

	//
	// Colors the square from the model, gray once the game is done.
	//
	protected void SetSquareColor(int row, int col) {
		this.squares[row, col].renderer.material.color =  this.session.Done ? Color.gray : SSLayout.ColorChoices[this.session.ColorAt(row, col)];
	}

	//
	// Always need to get the sides count via our ivars, so it's good to have this utility.
	// Derived classes may use this to for the most part avoid the detailed structure of the data modeling.
	//
	protected void ForEachRowCol(RowCol func) {
		int sides = this.session.Sides;
		for (int row = 0; row < sides; row++) {
			for (int col = 0; col < sides; col++) {
				func(row, col);
			}
		}
	}



	//
	// supporting Touch -- common infrastructure for derived classes . . .
	//
	public void Touch(int row, int col) {
		this.TheSession.Touch(row, col);
		this.SetSquareColor(row, col);
		notes.PlayMidiOffset(touchMidi, session.ColorAt(row, col));
		this.sqrBars[row, col].Set(TickTime * session.TicksForColorAt(row, col),
			SSLayout.ColorChoices[this.session.ColorAt(row, col)],
			SSLayout.ColorChoices[this.session.NextColorAt(row, col)]);
	}

	#endregion
}
