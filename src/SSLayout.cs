using UnityEngine;

//
// "SSL": SolidSquareLayout, where we have a camera-based concept of the game display,
// while model (Session) and view (MonoBehaviors) are independent of that.
//
// Portrait (and square) are used interchangeably, as the current display is a square.
// We may in time use this code relative to other screen shapes.
//
// Note Square is a class in Unity.
//
// 'SS layout and color code' might make for a better class name . . .
//

public static class SSLayout {

	private const float NSegs = 14f;
	private const float BorderFraction = 0.07f;

	public static Color[] ColorChoices = new[]{ Color.blue, Color.yellow, Color.red, Color.cyan, Color.magenta };
	public static Color[] BonusColors = new[] { Color.green, Color.yellow, Color.red, Color.black };

	//
	// LL <-> Lower Left, TR <-> Top Right -- also, World Space.
	//
	public static Vector3 LL = Vector3.zero;
	public static Vector3 TR = Vector3.zero;
	public static float W = 0f;		// World -- Width, Height
	public static float H = 0f;
	public static float Border = 0f;

	// our project is square -- UnityWidth, UnityHeight -->
	public static float UX = 0f;	// X:'s 0 is origin, UWidth m is to right or left
	public static float UW = 0f;
	public static float UY = 0f;	// similarly for Y, UHeight m is above or below.
	public static float UH = 0f;

	// in terms of 'segments' -- internally consistent split of our area
	//
	// originally idea was that Spacer applied to all, but then never made
	// sense out for square spacer...
	public static float SegW = 0f;
	public static float SegH = 0f;
	public static float Spacer = 0f;
	public static float SqrSpacer = 0f;

	public static bool Ready = false;

	// can be used after the camera is refreshed too, to update layed out items, if needed
	public static void Calculate(Camera camera) {
		LL = camera.ViewportToWorldPoint(Vector3.zero);
		TR = camera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		W = TR.x - LL.x; // technically redundant but we'll roll with it, having chosen ViewportToWorldPoint above
		H = TR.y - LL.y;
		var smaller = Mathf.Min(W, H);

		Border = SSLayout.BorderFraction * smaller;
		UH = smaller - 2 * Border; // in U's
		UY = UH / 2f;

		// In World Unit terms we split the "H's" x into 14 segments.
		SegH = UH / NSegs;
		Spacer = SegH / 2f;
		SqrSpacer = SegH * 6f / 7f;

		float maxUX = TR.x - Border;

		UX = ((4 * smaller) / 3) / 2 - Border;
		UX = Mathf.Min(UX, maxUX);
		UW = UX * 2;

		SegW = UW / NSegs;

		Ready = true;
	}

	static float SideSpace() {
		return UW - UH;
	}

	static float InfoItemWidth() {
		var infoSpace = SideSpace() + UH - UpperAreaHW(); // widths -- UH == height
		infoSpace /= 2f;
		infoSpace -= Spacer;
		return Mathf.Min(SegW, infoSpace);
	}

	private static float UpperAreaHW() {
		return 10.0f * SegH;
	}

	private static float UpperAreaCenterY() {
		return 0f;
	}

	public static Rect ColorChangesRect() {
		float w = InfoItemWidth();
		return new Rect(-UX + w /2, UpperAreaCenterY(), w, UpperAreaHW() );
	}

	public static Rect TimeLeftRect() {
		float w = InfoItemWidth();
		return new Rect(UX - w/2, UpperAreaCenterY(), w, UpperAreaHW() );
	}

	public static Rect BoardRect() {
		float y = UpperAreaCenterY();
		float hw = UpperAreaHW();
		return new Rect(0, y, hw, hw);
	}

	public static Rect LLSquareRect(int sides) { // Lower Left Square Rect
		var boardRect =  BoardRect();
		float sideL = boardRect.width / sides;
		sideL -= ((sides - 1) * SSLayout.SqrSpacer) / sides;
		float offset = sideL / 2.0f;
		float x = offset + boardRect.x - boardRect.width/ 2;
		float y = offset + boardRect.y - boardRect.height/ 2;
		return new Rect(x, y, sideL, sideL);
	}

	public static Rect SettingsButtonRect() {
		return new Rect(UX-SegH, -UY + SegH, SegH * 2, SegH * 2);
	}

	private static float ScoreH() {
		return 2 * SegH - Spacer;
	}

	public static Rect ScoreRect() {
		float hw = ScoreH();
		var h = UY;
		h -= hw / 2;
		h+= Spacer;
		return new Rect(UX/2, h, UW/2, hw);
	}

	private static float BoardNumberH () {
		return ScoreH() / 2;
	}

	public static Rect Of30Rect() {
		float hw = BoardNumberH();
		var h = UY;
		h -= hw / 2;
		h+= Spacer;
		var x = -UX;
		x += 4 * hw;
		return new Rect(x, h, 4 * hw, hw);
	}

	public static Rect BoardNumberRect () {
		var r = Of30Rect();
		var w = 4 * r.height; // > enough to handle 100 & more
		var hw = r.height;
		return new Rect(r.x-2*hw, r.y, w, hw);
	}

	//
	// Rect for an extra button at the lower left.
	//
	public static Rect ExtraRect() {
		float w = InfoItemWidth();
		return new Rect(-UX + w /2, -UY + w / 2, w, w);
	}
}
