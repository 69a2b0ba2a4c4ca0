/*
 * Turns a tap on this object's collider, or a shake of the device, into Touched(), which runs the
 * per-turn cycle. It starts a throw animation and uses up a throw, or on a second press resets the
 * throw and zooms out to throw again, or starts a new round when no throws remain. OnGUI reads the
 * flags set by Touched, ZoomIn and ShowPointButtons to draw the hide/show buttons, a live score
 * sheet and, at game end, a read-only sheet for each player. On the live sheet, open cells are
 * buttons whose values come from GetButtonPointsOfType. touchEnabled gates Touched and stays off
 * while a sheet waits for a choice. Shared game state lives in static members of Game.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Becher : MonoBehaviour  
{	
	/// <summary>
	/// True once a throw has been started. Touched uses it to choose between starting a throw and
	/// resetting the current one. PlayOnZoomOut sets it again after a reset.
	/// </summary>
	public bool hasPressed;
	/// <summary>
	/// Checked at the top of Touched, so while false, both taps and shakes do nothing.
	/// </summary>
	public bool touchEnabled = true;
	/// <summary>
	/// Set by ZoomIn one second after zooming, and by the locked-dice branch of Touched. Cleared
	/// whenever a new round or throw begins.
	/// </summary>
	public bool showPointsGUI;
	/// <summary>
	/// Keeps the live sheet drawn after all dice are locked, and switches the sheet button to its
	/// close text.
	/// </summary>
	public bool showPointsOnLockedDicesGUI;
	public bool showTakeDicesGUI;
	public bool showHideButtonGUI = true;
	public bool pointsGUIOpen;
	public bool endDialogGUIOpen;
	/// <summary>
	/// Starts false, so the first ZoomIn plays the camera animation even when Game.cameraZoom is
	/// off.
	/// </summary>
	public bool firstZoom;
	
	public AudioClip audioTakeDices;
	public AudioClip audioRollDices1;
	public AudioClip audioRollDices2;
	
	//accelerometer
	public float accelerometerUpdateInterval= 1.0f /60.0f;
	/// <summary>
	/// With the defaults, the filter factor is (1/60) / 1 ≈ 0.0167, so each Update moves the
	/// smoothed value about 1.7% toward the new reading.
	/// </summary>
	public float lowPassKernelWidthInSeconds= 1.0f;
	/// <summary>
	/// Squared in Start so it can be compared with sqrMagnitude: the default 2 becomes 4.
	/// </summary>
	public float shakeDetectionThreshold = 2.0f;
	private float lowPassFilterFactor;
	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 acceleration;
	private Vector3 deltaAcceleration;
	
	/// <summary>
	/// Time before which a detected shake is ignored.
	/// </summary>
	public float timer;
	
	/// <summary>
	/// Index of the player whose end-of-game sheet is shown. The next-player button cycles it
	/// through 0..playerSize-1.
	/// </summary>
	public int currentPlayerShown;
	/// <summary>
	/// Filled only after the 0.3 s wait in Start, so it is 0 until then.
	/// </summary>
	public int playerSize;
	
	/// <summary>
	/// The factor is computed once here from the field initializer values, so later changes to the
	/// two interval fields do not affect it.
	/// </summary>
	public Becher()
	{
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
	}
	
	/// <summary>
	/// Runs once per object. Squaring the threshold here means running Start a second time would
	/// square it again.
	/// </summary>
	public IEnumerator Start ()
	{
		shakeDetectionThreshold  *= shakeDetectionThreshold;
		// Seeding with the current reading keeps the first frames from seeing a jump from zero as
		// a shake.
		lowPassValue = Input.acceleration;
		
		yield return new WaitForSeconds(0.3f);
		audio.PlayOneShot(audioTakeDices);
		
		playerSize = Game.GetPlayerSize();
	}
	
	public void Update () 
	{
		// Only single-finger touches count; any multi-touch frame is ignored.
		if(Input.touchCount == 1) 
		{
			// 0 = Touch.phase: Touch just began.
			if (Input.GetTouch(0).phase == TouchPhase.Began) 
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit= new RaycastHit();
				// collider.Raycast tests only this object's collider, out to 100 units, so taps
				// elsewhere on screen do not roll.
				if (collider && collider.Raycast(ray, out hit, 100.0f))  
					Touched();
			}
		}
		
		//shake get data every tick
		acceleration = Input.acceleration;
		// Lerp with the small factor gives a slowly moving average. Subtracting it next leaves
		// only sudden changes. Example: the average is near (0,0,-1) and a reading of (2,0,-1)
		// arrives, giving a delta of about (2,0,0). Its sqrMagnitude is 4, which meets the squared
		// threshold of 4.
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		deltaAcceleration = acceleration - lowPassValue;
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
		{
			if(Game.rollOnShake)
			{
				if(timer < Time.time) //prevent shake multiple
				{
					Touched();
				}
				// The timer moves forward on every frame over the threshold, even ignored ones. A
				// second shake fires only when more than one second has passed since the last
				// strong frame.
				timer = Time.time + 1; //do not shake for 1 sec
			}
		}
	}

	/// <summary>
	/// Immediate-mode GUI that may run several times per frame. The state changes made here, such
	/// as forcing the sheet open or disabling touch at game end, repeat on every call.
	/// </summary>
	public void OnGUI ()
	{
		if(showTakeDicesGUI)
		{
			GUIStyle styleTakeDices = new GUIStyle();
			styleTakeDices.fontSize = (int)Game.PixelFromDp(22);
			styleTakeDices.normal.textColor = Color.white;
			styleTakeDices.alignment = TextAnchor.MiddleCenter;
			
			GUI.Label(new Rect(Screen.width/2 - Game.PixelFromDp(26), Game.PixelFromDp(25), Game.PixelFromDp(75), Game.PixelFromDp(75)), Game.GetDicesText() , styleTakeDices);
		}
		
		if(showPointsGUI)
		{		
			// The small hide button at the bottom right and the large centred show button replace
			// each other, switched by showHideButtonGUI.
			if(Game.hideAllowed)
			{
				GUIStyle styleShowHide = new GUIStyle(GUI.skin.button);
				styleShowHide.fontSize = (int)Game.PixelFromDp(20);
				
				//Button to hide dice
				if(showHideButtonGUI == true)
				{
					GUI.backgroundColor = Color.green;
					if(GUI.Button(new Rect(Screen.width - Game.PixelFromDp(125), Screen.height - Game.PixelFromDp(175),
					Game.PixelFromDp(125), Game.PixelFromDp(50)), Game.hideText, styleShowHide))
					{
						Game.HideDices();
						showHideButtonGUI = false;	
					}		
				}	
				//Button to show dice
				else
				{
					GUI.backgroundColor = Color.red;
					// 175/2 and 150/2 are integer divisions (87 and 75) done before PixelFromDp is
					// applied.
					if(GUI.Button(new Rect(Screen.width/2 - Game.PixelFromDp(175/2), Screen.height/2 - Game.PixelFromDp(150/2), 
					Game.PixelFromDp(175), Game.PixelFromDp(150)), Game.showText, styleShowHide))
					{
						Game.ShowDices();
						showHideButtonGUI = true;
					}
				}
			}
			
			//Show lock points
			if(!Game.classicMode && Game.numberOfThrows != 0)
			{
				GUIStyle styleLockPoints = new GUIStyle(GUI.skin.button);
				styleLockPoints.fontSize = (int)Game.PixelFromDp(15);
				
				//Point management button
				GUI.backgroundColor = Color.grey;
				string textBlock = Game.blockButtonTextOpen;
				// The label shows the close text whenever a sheet is currently displayed.
				if(pointsGUIOpen || showPointsOnLockedDicesGUI) textBlock = Game.blockButtonTextClose;
				if(GUI.Button(new Rect(Screen.width - Game.PixelFromDp(112), Game.PixelFromDp(475), Game.PixelFromDp(100),Game.PixelFromDp(50)),
					textBlock, styleLockPoints))
				{			
					// Closing re-enables touch. Opening disables it so a tap on the cup cannot
					// roll while the player reads or scores.
					if(pointsGUIOpen || showPointsOnLockedDicesGUI) 
					{
						pointsGUIOpen = false; 
						
						//re-enable touch since we are coming from the locked dice gui
						EnableTouch();
					}
					else 
					{
						pointsGUIOpen = true; 
						DisableTouch();
					}
					// Cleared on every press, so after this only pointsGUIOpen decides whether the
					// live sheet stays open.
					showPointsOnLockedDicesGUI = false;	
				}
			}
			else if(!Game.classicMode)
			{
				// With no throws left in non-classic mode, the sheet is forced open and touch is
				// disabled on every call. The turn can then only end through a score button in
				// ShowPointButtons, which re-enables touch.
				pointsGUIOpen = true;
				DisableTouch();
			}			
		}
		
		//End of text table
		if(!Game.classicMode && Game.GameEndReached()) //points on EndOfGame
		{
			// Repeats on each call while the game end is reached, hiding the live sheet and
			// keeping touch off.
			showPointsGUI = false;
			
			DisableTouch();
			endDialogGUIOpen = true;
			
			GUIStyle styleRestart  = new GUIStyle(GUI.skin.button);
			styleRestart.fontSize = (int)Game.PixelFromDp(15);
			
			//restart Button
			GUI.backgroundColor = Color.grey;
			if(GUI.Button(new Rect(Screen.width - Game.PixelFromDp(112), Game.PixelFromDp(475), Game.PixelFromDp(100),Game.PixelFromDp(50)),
				Game.restartText, styleRestart))
			{			
				Game.ClearPoints();
				showPointsGUI = false;
				showHideButtonGUI = true;
				pointsGUIOpen = false;
				Game.numberOfThrows = 0;
				EnableTouch();
				endDialogGUIOpen = false;
				
				// numberOfThrows was just set to 0, so Touched takes its new-round branch: it
				// calls ResetRound, and also ZoomOut when Game.roundReset is set.
				Touched();
			}
			
			//show next user end of game
			if(Game.GetPlayerSize() > 1)
			{
				//point button end of game
				if(GUI.Button(new Rect(Screen.width - Game.PixelFromDp(225), Game.PixelFromDp(475), Game.PixelFromDp(100),Game.PixelFromDp(50)),
					Game.nextPlayerText, styleRestart))
				{			
					// Wraps around. Example: with 3 players, pressing at index 2 goes back to 0.
					if(currentPlayerShown+1 == playerSize)
					{
						currentPlayerShown = 0;	
					}
					else
					{							
						currentPlayerShown = currentPlayerShown + 1;
					}
				}
			}
			
			//up-point messes
			float yPos = Game.PixelFromDp(125);
			float xPos = Game.PixelFromDp(25);
			float cubeWidth  = Game.PixelFromDp(112);
			float heightOffset = Game.PixelFromDp(40);
			
			GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(25), 
			Screen.width/2, Game.PixelFromDp(365)), string.Empty);
			
			GUIStyle styleTextTable = new GUIStyle();
			styleTextTable.fontSize = (int)Game.PixelFromDp(19);
			styleTextTable.normal.textColor = Color.white;
			styleTextTable.alignment = TextAnchor.MiddleLeft;
			
			int bonusPoints = 0;
			// 35 bonus points when the upper section reaches 63. Example: upper 63 and lower 150
			// give a total of 248.
			if(Game.GetPlayerPointsAbove(currentPlayerShown) >= 63) bonusPoints = 35;
			
			int pointsTotal = Game.GetPlayerPointsDown(currentPlayerShown) + Game.GetPlayerPointsAbove(currentPlayerShown) + bonusPoints;
			
			//text
			GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(50), 
			Screen.width, Game.PixelFromDp(25)), string.Empty);
			
			GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(50), 
			Screen.width, Game.PixelFromDp(25)), string.Empty);
			
			// The player name (left-aligned) and the total (right-aligned, in red) share the same
			// header strip.
			GUI.Label(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(50), 
			Screen.width, Game.PixelFromDp(25)), Game.GetPlayerName(currentPlayerShown), styleTextTable);
			
			//points Total
			styleTextTable.alignment = TextAnchor.MiddleRight;
			styleTextTable.normal.textColor = Color.red;
			
			GUI.Label(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(50),
			Screen.width, Game.PixelFromDp(25)), Game.pointsTotalText + pointsTotal , styleTextTable);
			
			//reset up text style
			styleTextTable.alignment = TextAnchor.UpperLeft;
			styleTextTable.fontSize = (int)Game.PixelFromDp(16);
			styleTextTable.normal.textColor = Color.white;
			
			//text and points
			for(int i = 1; i < 7; i++)
			{
				styleTextTable.alignment = TextAnchor.MiddleLeft;
				// Rows 1–6 form the upper section in the left half; rows 7–13 are drawn later in
				// the right half.
				GUI.Label(new Rect(xPos , yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), Game.GetPointName(i) , styleTextTable);
				
				styleTextTable.alignment = TextAnchor.UpperLeft;
				ShowEndPoints(currentPlayerShown, i, (int)(xPos+cubeWidth), (int)yPos, styleTextTable);
				
				yPos += heightOffset;
			}
			
			yPos += Game.PixelFromDp(25);
			//box
			GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(12), 
			Screen.width/2, Game.PixelFromDp(365) - (7 * heightOffset)), string.Empty);
			
			//points total row
			int nPoints = Game.GetPlayerPointsAbove(currentPlayerShown);
			
			//text
			GUI.Label(new Rect(xPos, yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), Game.pointsAboveText , styleTextTable);
			
			//number of points total!
			styleTextTable.alignment = TextAnchor.UpperCenter;
			// The shared style is set back to white after each coloured label, because every row
			// reuses it.
			if(nPoints > 0) styleTextTable.normal.textColor = Color.red;
			GUI.Label(new Rect(xPos + cubeWidth + Game.PixelFromDp(6), yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "" + nPoints , styleTextTable);
			
			styleTextTable.alignment = TextAnchor.UpperLeft;
			styleTextTable.normal.textColor = Color.white;
			
			//bonus points row
			yPos += heightOffset;
			GUI.Label(new Rect(xPos, yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "Bonus:" , styleTextTable);
			//num of points
			styleTextTable.alignment = TextAnchor.UpperCenter;
			if(nPoints >= 63)
			{
				styleTextTable.normal.textColor = Color.green;
				GUI.Label(new Rect(xPos + cubeWidth + 12, yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "35" , styleTextTable);
			}
			else
			{
				GUI.Label(new Rect(xPos + cubeWidth + 12, yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "0" , styleTextTable);
			}
			styleTextTable.alignment = TextAnchor.UpperLeft;
			styleTextTable.normal.textColor = Color.white;
			
			//down-table points
			yPos = Game.PixelFromDp(125);
			// Moves the drawing origin to the right half of the screen for the lower section.
			xPos = (Screen.width/2) + Game.PixelFromDp(25);
			
			GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(25), 
			Screen.width, Game.PixelFromDp(365)), string.Empty);
			
			//text and points
			for(int i = 7; i < 14; i++)
			{
				styleTextTable.alignment = TextAnchor.MiddleLeft;
				GUI.Label(new Rect(xPos , yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), Game.GetPointName(i) , styleTextTable);
				ShowEndPoints(currentPlayerShown, i, (int)(xPos+cubeWidth), (int)yPos, styleTextTable);
				styleTextTable.alignment = TextAnchor.UpperLeft;
				
				yPos += heightOffset;
			}
			
			//points total
			yPos += Game.PixelFromDp(25);
			//box
			GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(12), 
			Screen.width, Game.PixelFromDp(365) - 8 * heightOffset), string.Empty);
			
			//points total row
			nPoints = Game.GetPlayerPointsDown(currentPlayerShown);
			
			//text
			GUI.Label(new Rect(xPos, yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), Game.pointsDownText , styleTextTable);
			
			//number of points total!
			styleTextTable.alignment = TextAnchor.UpperCenter;
			if(nPoints > 0) styleTextTable.normal.textColor = Color.red;
			GUI.Label(new Rect(xPos +cubeWidth + Game.PixelFromDp(6), yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "" + nPoints , styleTextTable);
			
			styleTextTable.alignment = TextAnchor.UpperLeft;
			styleTextTable.normal.textColor = Color.white;
			
			yPos += heightOffset;
		}
		else if(!Game.classicMode) //show points on the go
		{
			// && binds tighter than ||, so the sheet shows when it is open, when throws are 0 and
			// the points flag is set, or when the locked-dice flag is set.
			if(pointsGUIOpen || (Game.numberOfThrows == 0 && showPointsGUI || showPointsOnLockedDicesGUI)) 
			{
				//up-point messes
				float yPos = Game.PixelFromDp(125);
				float xPos = Game.PixelFromDp(25);
				float cubeWidth  = Game.PixelFromDp(112);
				float heightOffset = Game.PixelFromDp(40);
				
				GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(25), 
				Screen.width/2, Game.PixelFromDp(365)), string.Empty);
				
				GUIStyle styleTextTable = new GUIStyle();
				styleTextTable.fontSize = (int)Game.PixelFromDp(16);
				styleTextTable.normal.textColor = Color.white;
				
				//text and points
				for(int i = 1; i < 7; i++)
				{
					styleTextTable.alignment = TextAnchor.MiddleLeft;
					GUI.Label(new Rect(xPos , yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), Game.GetPointName(i) , styleTextTable);
					styleTextTable.alignment = TextAnchor.UpperLeft;
					ShowPointButtons(i, (int)(xPos+cubeWidth), (int)yPos, styleTextTable);
					
					yPos += heightOffset;
				}
				
				yPos += Game.PixelFromDp(25);
				//box
				GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(12), 
				Screen.width/2, Game.PixelFromDp(365) - (7 * heightOffset)), string.Empty);
				
				//points total row
				int nPoints = Game.GetGamePointsAbove();
				
				//text
				GUI.Label(new Rect(xPos, yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), Game.pointsAboveText , styleTextTable);
				
				//number of points total!
				styleTextTable.alignment = TextAnchor.UpperCenter;
				if(nPoints > 0) styleTextTable.normal.textColor = Color.red;
				GUI.Label(new Rect(xPos + cubeWidth + Game.PixelFromDp(6), yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "" + nPoints , styleTextTable);
				
				styleTextTable.alignment = TextAnchor.UpperLeft;
				styleTextTable.normal.textColor = Color.white;
				
				//bonus points row
				yPos += heightOffset;
				GUI.Label(new Rect(xPos, yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "Bonus:" , styleTextTable);
				//num of points
				styleTextTable.alignment = TextAnchor.UpperCenter;
				if(nPoints >= 63)
				{
					styleTextTable.normal.textColor = Color.green;
					GUI.Label(new Rect(xPos + cubeWidth + Game.PixelFromDp(6), yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "35" , styleTextTable);
				}
				else
				{
					GUI.Label(new Rect(xPos + cubeWidth + Game.PixelFromDp(6), yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "0" , styleTextTable);
				}
				styleTextTable.alignment = TextAnchor.UpperLeft;
				styleTextTable.normal.textColor = Color.white;
				
				//down-points
				yPos = Game.PixelFromDp(125);
				xPos = (Screen.width/2) + Game.PixelFromDp(25);
				
				GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(25), 
				Screen.width, Game.PixelFromDp(365)), string.Empty);
				
				//text and points
				for(int i = 7; i < 14; i++)
				{
					styleTextTable.alignment = TextAnchor.MiddleLeft;
					GUI.Label(new Rect(xPos , yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), Game.GetPointName(i) , styleTextTable);
					ShowPointButtons(i, (int)(xPos+cubeWidth), (int)yPos, styleTextTable);
					styleTextTable.alignment = TextAnchor.UpperLeft;
					
					yPos += heightOffset;
				}
				
				//points total
				yPos += Game.PixelFromDp(25);
				//box
				GUI.Box(new Rect(xPos - Game.PixelFromDp(25), yPos - Game.PixelFromDp(12), 
				Screen.width, Game.PixelFromDp(365) - 8 * heightOffset), string.Empty);
				
				//points total row
				nPoints = Game.GetGamePointsDown();
				
				//text
				GUI.Label(new Rect(xPos, yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), Game.pointsDownText , styleTextTable);
				
				//number of points total!
				styleTextTable.alignment = TextAnchor.UpperCenter;
				if(nPoints > 0) {styleTextTable.normal.textColor = Color.red;}
				GUI.Label(new Rect(xPos + cubeWidth + Game.PixelFromDp(6), yPos, Game.PixelFromDp(25), Game.PixelFromDp(25)), "" + nPoints , styleTextTable);
				
				styleTextTable.alignment = TextAnchor.UpperLeft;
				styleTextTable.normal.textColor = Color.white;
				
				yPos += heightOffset;
			}
		}
	}
	
	/// <summary>
	/// Returns the score the current dice would earn in category type, built from
	/// Game.GetFaceCount(face) for faces 1..6. A category that is not met, or a type outside 1..13,
	/// returns 0.
	/// </summary>
	public int GetButtonPointsOfType(int type)
	{
		//low numbers 1-6
		if(0 < type && type < 7)
		{
			// Example: three 4s for type 4 give 3 × 4 = 12.
			return Game.GetFaceCount(type) * type;
		}
		else if((type == 7 || type == 8)) //three or four of kind
		{
			int faceCount = 0;
			// Type 7 needs 3 of a kind and type 8 needs 4. When any face reaches that count, the
			// result is the sum of all dice. Example: 5,5,5,2,1 for type 7 gives 18.
			int diceCount = type-4;
			bool success = false;
			
			for(int i = 1; i <= 6; i++)
			{
				faceCount = Game.GetFaceCount(i);
				if(faceCount >= diceCount)
				{
					success = true;
				}
			}
			
			if(success)
			{
				int pointCount = 0;
				
				for(int i = 1; i <= 6; i++) pointCount = pointCount + (Game.GetFaceCount(i) * i);
				
				return pointCount;
			}
		}
		else if(type == 9) //full house
		{
			int faceCount = 0;
			bool success = false;
			
			for(int i = 1; i <= 6; i++)
			{
				faceCount = Game.GetFaceCount(i);
				// Full house needs one face exactly 3 times and another exactly 2 times. Five of a
				// kind has neither count, so it scores 0.
				if(faceCount == 3) success = true;
			}
			
			if(success)
			{
				faceCount = 0;
				for(int i = 1; i <= 6; i++)
				{
					faceCount = Game.GetFaceCount(i);
					if(faceCount == 2) return 25;
				}
			}
		}
		else if(type == 10 || type == 11) //small or long straight
		{
			bool state = false;
			int faceCount = 0;
			
			for(int i = 1; i <= 6; i++)
			{
				// Counts consecutive present faces from 1 to 6. A gap resets the run only while it
				// is below the target, so an earlier run that reached the target is kept.
				if(Game.GetFaceCount(i) > 0) state = true;
				else state = false;
				
				if(state) faceCount = faceCount + 1;
				else if((type == 10 && faceCount < 4) || (type == 11 && faceCount != 5)) faceCount = 0;
			}
			
			// Example with 1,2,3,4,6: faces 1–4 make 4, the gap at 5 keeps 4 for type 10, and 6
			// raises it to 5, giving 30. For type 11 the gap resets 4 to 0 and 6 gives 1, so no
			// 40.
			if(faceCount >= 4 && type == 10) return 30;
			if(faceCount == 5 && type == 11) return 40;
		}
		else if(type == 12) //Yacht
		{
			for(int i = 1; i <= 6; i++)
			{
				// Five dice showing one face; no other count qualifies.
				if(Game.GetFaceCount(i) == 5) return 50;
			}
		}
		else if(type == 13) //chance
		{
			int pointCount = 0;
			
			for(int i = 1; i <= 6; i++) pointCount = pointCount + (Game.GetFaceCount(i) * i);
			
			return pointCount;
		}
		
		return 0;
	}
	
	/// <summary>
	/// A cell greater than 0 is already filled and shown as text. A cell of exactly 0 is open and
	/// becomes a button with the possible score, or "--" to take a zero. Negative values go to the
	/// last branch and are also drawn as "--".
	/// </summary>
	public void ShowPointButtons(int type, int xPos, int yPos, GUIStyle style)
	{
		float buttonWidth = Game.PixelFromDp(37);
		float buttonHeight = Game.PixelFromDp(37);
		
		int nPoints = Game.GetGamePoints(type);
		if(nPoints > 0)
		{
			style.alignment = TextAnchor.MiddleCenter;
			
			GUI.Label(new Rect(xPos + Game.PixelFromDp(6), yPos + Game.PixelFromDp(6), Game.PixelFromDp(25), Game.PixelFromDp(25)), "" + nPoints , style);
		}
		else if(nPoints == 0)
		{
			nPoints = GetButtonPointsOfType(type);
			
			style.normal.textColor = Color.red;
			
			GUIStyle styleSetPoints = new GUIStyle(GUI.skin.button);
			styleSetPoints.fontSize = (int)Game.PixelFromDp(16);
			
			GUI.backgroundColor = Color.grey;
			if(nPoints > 0)
			{
				if(GUI.Button(new Rect(xPos, yPos, buttonWidth, buttonHeight), ""+nPoints, styleSetPoints ))
				{			
					// Choosing a score ends the turn. It moves to the next player, clears every
					// sheet flag, resets throws, re-enables touch and resets the round.
					Game.AddGamePoints(type, nPoints);
					Game.NextPlayer();
					
					//begin new round
					showPointsGUI = false;
					showHideButtonGUI = true;
					pointsGUIOpen = false;	
					showPointsOnLockedDicesGUI = false;
					
					Game.numberOfThrows = 0;
					
					audio.PlayOneShot(audioTakeDices);
					EnableTouch();
					Game.ResetRound();
				}
			}
			else //0 possible
			{
				if(GUI.Button(new Rect(xPos, yPos, buttonWidth, buttonHeight), "--", styleSetPoints))
				{	
					// -1 is recorded instead of 0 for a crossed-out cell.
					Game.AddGamePoints(type, -1);
					Game.NextPlayer();
					
					//begin new round
					showPointsGUI = false;
					showHideButtonGUI = true;
					showPointsOnLockedDicesGUI = false;
					pointsGUIOpen = false;
					
					Game.numberOfThrows = 0;
					
					audio.PlayOneShot(audioTakeDices);
					EnableTouch();
					Game.ResetRound();
				}
			}
		}
		else
		{
			//textStyle
			style.alignment = TextAnchor.MiddleCenter;
			style.normal.textColor = Color.white;
			
			GUI.Label(new Rect(xPos + Game.PixelFromDp(6), yPos + Game.PixelFromDp(6), Game.PixelFromDp(25), Game.PixelFromDp(25)), "--" , style);
		}
		
		// The caller reuses this style for the next row, so alignment and colour are restored
		// here.
		style.alignment = TextAnchor.UpperLeft;
		style.normal.textColor = Color.white;
	}
	
	public void ShowEndPoints(int player, int type, int xPos, int yPos, GUIStyle style)
	{
		// Read-only version of the cell for the end sheet: only values greater than 0 are shown as
		// numbers.
		int nPoints = Game.GetPlayerPoints(currentPlayerShown, type);
		if(nPoints > 0)
		{
			style.alignment = TextAnchor.MiddleCenter;
			
			GUI.Label(new Rect(xPos + Game.PixelFromDp(6), yPos + Game.PixelFromDp(6), Game.PixelFromDp(25), Game.PixelFromDp(25)), "" + nPoints , style);
		}
		else
		{		
			//textStyle
			style.alignment = TextAnchor.MiddleCenter;
			style.normal.textColor = Color.white;
			
			GUI.Label(new Rect(xPos + Game.PixelFromDp(6), yPos + Game.PixelFromDp(6), Game.PixelFromDp(25), Game.PixelFromDp(25)), "--" , style);
		}
		
		style.alignment = TextAnchor.UpperLeft;
		style.normal.textColor = Color.white;
	}
	
	public void EnableTouch() 
	{
		touchEnabled = true;
	}
	
	public void DisableTouch()
	{
		touchEnabled = false;
	}
	
	/// <summary>
	/// Coroutine. The zoom animation runs on the first call, and after that only when
	/// Game.cameraZoom is set. The sheet and the take-dice label appear one second later, after
	/// dice touch is enabled.
	/// </summary>
	public IEnumerator ZoomIn ()
	{
		Game.cameraZoomedIn = true;
		
		if(Game.cameraZoom || !firstZoom)
		{
			// Time 0 at speed 1 plays the clip forward. ZoomOut plays the same clip backward from
			// time 1 at speed -1.
			Camera.main.animation["CamZoomIn"].normalizedTime = 0; 
			Camera.main.animation["CamZoomIn"].speed = 1; 
			Camera.main.animation.Play("CamZoomIn");
			
			firstZoom = true;
		}
		
		Game.EnableDiceTouch();
			
		yield return new WaitForSeconds(1.0f); 
		showPointsGUI = true;
		showTakeDicesGUI = true;
	}

	public void ZoomOut()
	{
		Game.cameraZoomedIn = false;
		// Camera and dice-face state are reset before the throw that PlayOnZoomOut starts after
		// its delay.
		Game.HideDiceFace();
		
		if(Game.cameraZoom)
		{
			Camera.main.animation["CamZoomIn"].normalizedTime = 1;
			Camera.main.animation["CamZoomIn"].speed = -1; 
			Camera.main.animation.Play("CamZoomIn");
		}
		
		showTakeDicesGUI = false;
		
		StartCoroutine(PlayOnZoomOut());
	}
	
	public void PlayRandomRollSound()
	{
		// Random.value lies in [0,1], so each clip is picked about half the time.
		if(Random.value > 0.5f)
		{
			audio.PlayOneShot(audioRollDices1);
		}
		else
		{
			audio.PlayOneShot(audioRollDices2);
		}
	}
	
	public IEnumerator PlayOnZoomOut()
	{
		// Waits 1 s when the zoom animation plays and 0.6 s when it does not, before throwing.
		if(Game.cameraZoom) yield return new WaitForSeconds(1.0f);
		else yield return new WaitForSeconds(0.6f);
		
		animation.Play("throwNew2");
			
		// Has the same effect as the direct-throw branch of Touched.
		Game.DecreaseNumberOfThrows();
		hasPressed = true;
	}
	
	/// <summary>
	/// Turns off touch first, then takes the first matching branch. Branch order matters: a new
	/// round is checked before the locked-dice sheet, the throw and the reset.
	/// </summary>
	public void Touched()
	{
		if(touchEnabled)
		{
			DisableTouch();
			
			//player can take points
			if(Game.numberOfThrows == 0 || (Game.AllDicesLocked() && Game.classicMode))
			{ 
				//begin new round
				showPointsGUI = false;
				showHideButtonGUI = true;
				
				// When roundReset is set, touch stays off and ZoomOut starts the throw after its
				// delay. Otherwise touch is re-enabled at once, so the next tap can throw.
				if(Game.roundReset)
				{
					ZoomOut();
				}
				else
				{
					audio.PlayOneShot(audioTakeDices);
					EnableTouch();
				}
				
				Game.ResetRound();
			}
			//show points done
			else if(Game.numberOfThrows == 0 || (Game.AllDicesLocked() && !Game.classicMode))
			{ 
				// Reached only when all dice are locked in non-classic mode, because throws of 0
				// were already handled above. Touch stays off until the sheet button closes the
				// sheet or a score is chosen.
				showPointsGUI = true;
				showPointsOnLockedDicesGUI = true;
			}
			//hide points gui and start rolling
			else if(!hasPressed)
			{	
				showPointsGUI = false;
				Game.cameraZoomedIn = true;
				
				animation.Play("throwNew2");
				
				Game.DecreaseNumberOfThrows();
				hasPressed = true;
			}
			//already pressed - reset throw and zoom out
			else
			{
				// Second press: the throw is reset and a new one follows the zoom-out. hasPressed
				// is false right away, and PlayOnZoomOut sets it back to true 0.6–1 s later.
				showPointsGUI = false;
	
				Game.ResetThrow();
				
				audio.PlayOneShot(audioTakeDices);
				
				ZoomOut();
				hasPressed = false;
			}
		}//end touch enabled
	}
}
