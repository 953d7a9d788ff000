/*
 * Builds and runs one level of a grid puzzle in Unity. It creates an N×M field of Element tiles,
 * places coloured balls and hint tiles around them at random, turns touches into tile openings,
 * and shows or hides the win, lose, level-finish, level-start and tutorial panels by raising or
 * lowering their sorting orders. Restart rebuilds the field from main's N, M and DIFF;
 * updateBonuses then clears it and calls updColor once per ball, and updColor places hints through
 * setBase, setStt and resolvePosition, each marking used cells in activities. Once moveField
 * reports completion, Update copies tile bounds into coordElems, which checkTouch scans to map a
 * touch to a cell. main.btnNextActive with main.sBtnNext works as a modal state: while it is set,
 * field touches are ignored and onNextBtn decides which panel closes and what comes next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class creator : MonoBehaviour
{
	/// <summary>
	/// Read only by setBase. When true, setBase draws its hint count from whMIN..whMAX and turns on
	/// all three hint groups. updColor sets it just before one setBase call and clears it just
	/// after.
	/// </summary>
	public static bool White;

	/// <summary>
	/// Set to true only at the end of Restart, once the field exists. checkTouch maps touches to
	/// tiles only while it is true.
	/// </summary>
	public static bool Done = false;
	/// <summary>
	/// Set by MigBallCoroutine while the balls animate. checkTouch and onBtnPlay return early while
	/// it is set. It is static because the coroutine that sets it is static.
	/// </summary>
	private static bool blockTouch;

	static GameObject mainHold;
	public GameObject prefElem;
	static GameObject WorkFieldPos;
	static GameObject fieldCreator;


	/// <summary>
	/// Field width: the first index of objs, activities and coordElems, used as the x axis.
	/// createNM_Objs copies it from main.N.
	/// </summary>
	int N;
	/// <summary>
	/// Field height: the second index of those arrays, used as the y axis. createNM_Objs copies it
	/// from main.M.
	/// </summary>
	int M;

	/// <summary>
	/// Gap added to the unit tile step. createField places tile [i, j] at i*(1+DIFF), j*(1+DIFF)
	/// from this transform.
	/// </summary>
	float DIFF;

	/// <summary>
	/// Cell of the ball currently being placed. updColor sets it, and resolvePosition places each
	/// hint relative to it.
	/// </summary>
	Point posBall;
	/// <summary>
	/// Counts of vertical (hVQ) and horizontal (hGQ) hints placed for the current ball. setBase
	/// resets both, and the Point case of resolvePosition reads them to choose a direction.
	/// </summary>
	int hVQ = 0;
	int hGQ = 0;

	/// <summary>
	/// Occupancy map indexed [x, y], true where a ball or hint has been placed. Each placement path
	/// checks it so tiles do not overlap. updateBonuses reallocates it for every new layout.
	/// </summary>
	bool[,] activities;
	GameObject upDownPos;
	GameObject dnDownPos;
	GameObject upDown1;
	GameObject upDown2;
	GameObject upDown3;
	GameObject upDown4;
	public static GameObject toHelp;
	GameObject helpUpPos;
	GameObject helpDnPos;
	static GameObject pobeda;
	static GameObject proigr;
	static GameObject pomos;
	static GameObject levTCL;
	static GameObject levFinis;

	public Sprite winR;
	public Sprite loseR;

	public Sprite winE;
	public Sprite loseE;

	public Sprite helpE;
	public Sprite helpR;

	public Sprite levR;
	public Sprite levE;

	public Sprite finR;
	public Sprite finE;

	GameObject begHelpPointer;
	GameObject helpTouchBord;
	/// <summary>
	/// Tile objects indexed [x, y], filled by createField and walked by every open, clear and
	/// placement method.
	/// </summary>
	GameObject[,] objs;
	/// <summary>
	/// Ball tiles of the current layout. It is static so the static MigBallCoroutine can animate
	/// them. updateBonuses clears it and updColor adds to it.
	/// </summary>
	public static List<GameObject> balls;

	


	/// <summary>
	/// World bounds per cell, filled by onChangeNMnew. checkTouch reads only row 0 for column x
	/// ranges and column 0 for row y ranges, so the tiles are taken as an aligned grid.
	/// </summary>
	TwoPointLURD[,] coordElems;


	static GameObject btnNext;
	/// <summary>
	/// Keeps onChangeNMnew to one run per Restart, taken after the field finishes moving.
	/// updateBonuses also uses it to tell whether the stars can be placed yet.
	/// </summary>
	bool boundsTaken;

	private static Dictionary<string, int> clipIds;

	/// <summary>
	/// Read once when the component is created. playClip, Update and Quit branch on it.
	/// </summary>
	RuntimePlatform platform = Application.platform;




	//ball,empty,kub,level,minus,plus,smile,win,x2,hint

	int idball;
	/// <summary>
	/// These ids, like idball above, are the handles returned by AndroidNativeAudio.load. playClip
	/// maps a clip name to one of them.
	/// </summary>
	int idemp;
	int idkub;
	int idlbeg;
	int idwin;
	int idlose;
	int idmin;
	int idplus;
	int idx2;
	int idhint;
	int idsml;
	int idfig;
	int idlstr;
	int idlfin;


	/// <summary>
	/// s1 is the UI Image sprite for sound on and s2 for sound off. s11 and s12 are the matching
	/// SpriteRenderer sprites, picked in Start and onBtnSnd from main.volume.
	/// </summary>
	public Sprite s1;
	public Sprite s2;

	public Sprite s11;
	public Sprite s12;

	/// <summary>
	/// The two sound-button visuals, an Image on ButtonSnd and a SpriteRenderer on btnSnd, are kept
	/// in step.
	/// </summary>
	UnityEngine.UI.Image sndIm;
	SpriteRenderer sndRend;

	/// <summary>
	/// Creates a pool of 16 native audio players, then loads every clip before any Start runs, so
	/// playClip has ids from the first frame.
	/// </summary>
	void Awake()
	{
		AndroidNativeAudio.makePool(16);

		// An exception from one load skips all loads after it. Those ids keep their default of 0,
		// and the exception is dropped.
		try
		{
			idball = AndroidNativeAudio.load("Android Native Audio/ball.mp3");
			idemp = AndroidNativeAudio.load("Android Native Audio/empty.mp3");
			idfig = AndroidNativeAudio.load("Android Native Audio/fig.mp3");
			idhint = AndroidNativeAudio.load("Android Native Audio/hint.mp3");
			idkub = AndroidNativeAudio.load("Android Native Audio/kub.mp3");
			idlbeg = AndroidNativeAudio.load("Android Native Audio/levBeg.mp3");
			idlstr = AndroidNativeAudio.load("Android Native Audio/levStart.mp3");
			idlfin = AndroidNativeAudio.load("Android Native Audio/levFin.mp3");
			idlose = AndroidNativeAudio.load("Android Native Audio/losr.mp3");
			idmin = AndroidNativeAudio.load("Android Native Audio/minus.mp3");
			idplus = AndroidNativeAudio.load("Android Native Audio/plus.mp3");
			idsml = AndroidNativeAudio.load("Android Native Audio/smile.mp3");
			idwin = AndroidNativeAudio.load("Android Native Audio/win.mp3");
			idx2 = AndroidNativeAudio.load("Android Native Audio/x2.mp3");

		}
		catch (Exception)
		{
		}

	}
	// Use this for initialization
	void Start()
	{
		// posBall must exist before Restart, reached through toLevN below, calls updColor.
		posBall = new Point(0, 0);

		Done = false;
		sndIm = GameObject.Find("ButtonSnd").GetComponent <Image>();
		sndRend = GameObject.Find("btnSnd").GetComponent <SpriteRenderer>();

		mainHold = GameObject.Find("emp");
		btnNext = GameObject.Find("ButtonNext");

		upDownPos = GameObject.Find("upDownPos");
		dnDownPos = GameObject.Find("dnDownPos");

		upDown1 = GameObject.Find("upDown1");
		upDown2 = GameObject.Find("upDown2");
		upDown3 = GameObject.Find("upDown3");
		upDown4 = GameObject.Find("upDown4");

		//help
		helpTouchBord = GameObject.Find("helpTouchBord");
		helpDnPos = GameObject.Find("hlDnPos");


		//win
		pobeda = GameObject.Find("Pobeda");
		proigr = GameObject.Find("proigr");
		pomos = GameObject.Find("pomosh");


		levTCL = GameObject.Find("upTclPos/levelsTCL");
		levFinis = GameObject.Find("urProTitle");


		begHelpPointer = GameObject.Find("fff1");

		// Static event from Element. onSoundTouch plays the clip that matches the touched tile's
		// state.
		Element.onTouch += onSoundTouch;


		// Both panels start hidden. winLevFinishOff also puts toWin1 at main.win1_pos and clears
		// btnNextActive.
		winPobedaOff();
		winLevFinishOff();

		WorkFieldPos = GameObject.Find("WorkFieldPos");
		fieldCreator = GameObject.Find("fieldCreator");
		// Saved settings must be loaded before the help panel and level are chosen from main.Lang
		// and main.curLev.
		main.readFileStt();
		setHelpByLang();
		// A zero saved score marks a fresh start. winLevStrOn then skips reloading the level once,
		// since it is already built here.
		if (main.sumCoin == 0)
		{
			main.levStartedYetFromStart = true;
			Debug.Log("coin000");
		}

		// Volume is zeroed while toLevN builds the level, so playClip (which returns below 0.1)
		// stays silent. The saved volume is restored afterwards.
		float oldVolume = main.volume;
		main.volume = 0;
		mainHold.GetComponent < winScnManager > ().toLevN(main.curLev);
		// Read again after toLevN, so the values readFileStt loads are back to their saved values
		// before the sound button and start window use them.
		main.readFileStt();

		main.volume = oldVolume;
		// onBtnSnd only ever sets 0 or 1, so above 0.9 means sound on.
		if (main.volume > 0.9f)
		{
			sndIm.sprite = s1;
			sndRend.sprite = s11;
		}
		else
		{
			sndIm.sprite = s2;
			sndRend.sprite = s12;
		}
		setSpriteByLng();
		mainHold.GetComponent < winScnManager > ().openStartWin();

		// The start window is open, so the next button is cleared and the level-start clip plays.
		main.btnNextActive = false;
		playClip("levStart");

	}
	private void OnApplicationQuit()
	{
		
		// Releases the native pool made in Awake.
		AndroidNativeAudio.releasePool();
	}

	/// <summary>
	/// Plays a named clip. It returns silently when main.volume is below 0.1. Otherwise it pins
	/// main.volume to 0.51 for the call and scales by a per-clip factor: "lose" plays at 0.51 ×
	/// 0.85 ≈ 0.43 on both channels. An unknown name keeps id 1 and factor 1. Only Android plays
	/// sound; other platforms log the name and factor.
	/// </summary>
	void playClip(string s)
	{
		if (main.volume < 0.1f)
		{
			return;
		}

		float oldVolume = main.volume;
		// Any non-muted setting plays at the same 0.51 base. The caller's value is put back at the
		// end.
		main.volume = 0.51f;

		float realVl = 1f;

		// Default id when the name matches no case below.
		int idName = 1;

		switch (s)
		{
		case "ball":  realVl = 0.48f; idName = idball;    break;
		case "empty": realVl = 0.62f; idName = idemp;     break;
		case "kubok": realVl = 0.72f; idName = idkub;     break;
		case "levBeg":realVl = 0.55f; idName = idlbeg;    break;
		case "win":   realVl = 0.60f; idName = idwin;     break;
		case "lose":  realVl = 0.85f; idName = idlose;    break;
		case "minus": idName = idmin;  realVl = 0.30f;          break;
		case "plus":  realVl = 0.26f; idName = idplus;    break;
		case "x2":    realVl = 0.39f; idName = idx2;      break;
		case "hint":  realVl = 0.55f; idName = idhint;    break;
		case "smile": realVl = 0.48f; idName = idsml;     break;
		case "fig":   idName = idfig; realVl = 0.32f;           break;
		case "levStart": idName = idlstr; realVl = 0.55f;           break;
		case "levFin": realVl = 0.46f; idName = idlfin;           break;

		}

		// Only Android calls the native player. The editor and other platforms just log.
		if (platform == RuntimePlatform.Android)
		{
			AndroidNativeAudio.play(idName, main.volume * realVl, main.volume * realVl, 1, 0, 1f);
		}
		else
		{
			Debug.Log(s + " k=" + realVl);
		}

		main.volume = oldVolume;





	}

	/// <summary>
	/// Thin wrappers so other components and UI events can trigger these clips by method.
	/// </summary>
	public void soundLose()
	{
		playClip("lose");
	}
	public void soundWin()
	{
		playClip("win");
	}
	public void soundKub()
	{

		playClip("kubok");
	}



	public void emptySound()
	{
		playClip("empty");
	}


	/// <summary>
	/// Chooses the Russian or English help panel object for onBtnHelp to move. helpUpPos and
	/// helpDnPos are found under the same names in both branches.
	/// </summary>
	public void setHelpByLang()
	{
		if (main.Lang == main.GameLang.RU)
		{
			toHelp = GameObject.Find("toHelpRu");
			helpUpPos = GameObject.Find("helpUpPos");
			helpDnPos = GameObject.Find("hlDnPos");
		}
		else
		{
			toHelp = GameObject.Find("toHelpEn");
			helpUpPos = GameObject.Find("helpUpPos");
			helpDnPos = GameObject.Find("hlDnPos");
		}
	}

	/// <summary>
	/// Shows tutorial step n (0..4): it sets the next button to BegHelp, brings LevFin forward,
	/// shows the text for the current language, and moves the pointer. Step 0 points at tile [1,
	/// M-2]; steps 1–4 point at scene markers. Any other n leaves the pointer where it is.
	/// </summary>
	void begHelp(int n)
	{
		main.btnNextActive = true;
		main.sBtnNext = main.sttBtnNext.BegHelp;
		GameObject.Find("LevFin").GetComponent < SpriteRenderer > ().sortingOrder = 4;
		main.TextBegH.text = main.begHelpText[(int)main.Lang, n];

		switch (n)
		{
		// Needs the field built with N ≥ 2 and M ≥ 2, or the index is out of range.
		case 0:	begHelpPointer.transform.position = objs[1, main.M - 2].GetComponent < Element > ().getPosition(); break;

		case 1: begHelpPointer.transform.position = GameObject.Find("pointBH2").transform.position; break;
		case 2: begHelpPointer.transform.position = GameObject.Find("pointBH3").transform.position; break;
		case 3: begHelpPointer.transform.position = GameObject.Find("pointBH4").transform.position; break;

		case 4:	begHelpPointer.transform.position = GameObject.Find("pointBH5").transform.position; break;
		}
	}
	/// <summary>
	/// Rebuilds the field. The order matters: reset flags, unhook old tiles from main.OpenAll,
	/// destroy children, reallocate arrays, create tiles, then lay out balls. updateBonuses needs
	/// objs filled, and Done turns true only at the end so checkTouch ignores touches meanwhile.
	/// </summary>
	public void Restart()
	{
		string s;
		if (main.Lang == main.GameLang.RU)
		{
			s = "Уровень ";
		}
		else
		{
			s = "Level ";
		}

		Done = false;
		DIFF = main.DIFF;

		scaler.completed = false;
		scaler.completed1 = false;
		moveField.stopMove = false;
		moveField.completed = false;
		boundsTaken = false;

		// Unsubscribes before destroying, so main.OpenAll no longer calls justOpen on tiles that
		// are about to go.
		if (objs != null)
		{
			foreach (GameObject obj in objs)
			{
				main.OpenAll -= obj.GetComponent < Element > ().justOpen;
			}
		}
		else
		{
			Debug.Log("Err: cant delete");
		}
		// Destroy takes effect at the end of the frame, after the new tiles are instantiated under
		// the same transform.
		foreach (Transform t in transform)
		{
			Destroy(t.gameObject);
		}

		createNM_Objs();

		// onChangeNMnew writes into these entries, so each must exist before the bounds are taken.
		for (int i = 0; i < N; i++)
		{
			for (int j = 0; j < M; j++)
			{
				coordElems[i, j] = new TwoPointLURD();
			}
		}



		winPobedaOff();
		WorkFieldPos.transform.localScale = new Vector3(0.2721581f, 0.2721581f, 1);
		createField(N, M, DIFF);

		updateBonuses();
		// The label is 1-based: curLev 0 with 10 levels reads "Level 1 / 10".
		main.textLev.text = s + (main.curLev + 1) + " / " + main.LEVELS;
		main.textCoins.text = main.sumCoin.ToString() + " / " + main.levSum;

		// After a level change or in light mode, tiles are half-cleared. mustHalfColor is consumed
		// here so it fires once.
		if (main.mustHalfColor || main.regLight)
		{
			main.mustHalfColor = false;
			fieldCreator.GetComponent < creator > ().halfClearAll();

		}

		Done = true;
	}


	/// <summary>
	/// Sizes all per-field arrays from main.N and main.M. Every later loop relies on these sizes
	/// matching N and M.
	/// </summary>
	private void createNM_Objs()
	{
		N = main.N;
		M = main.M;

		Debug.Log("created pole " + M + "x" + N);


		activities = new bool[N, M];
		objs = new GameObject[N, M];


		// A new list per field. updateBonuses clears it between rounds.
		balls = new List<GameObject>();

		coordElems = new TwoPointLURD[N, M];

		mainHold.GetComponent < main > ().hideWhiteStars();
	}


	/// <summary>
	/// Runs once the field has stopped moving. It records each tile's bounds for touch mapping and
	/// places the white stars for the ball count: 1 or 3 balls use point3G, 2 or 4 use point4G.
	/// With 1 ball only star 1 moves; with 2 balls stars 1 and 2 move. It then places toWin1 at the
	/// top edge of tile [0, 0].
	/// </summary>
	void onChangeNMnew()
	{
		for (int i = 0; i < N; i++)
		{
			for (int j = 0; j < M; j++)
			{
				coordElems[i, j].lX = objs[i, j].GetComponent < Element > ().getLX();
				coordElems[i, j].rX = objs[i, j].GetComponent < Element > ().getRX();
				coordElems[i, j].uY = objs[i, j].GetComponent < Element > ().getUY();
				coordElems[i, j].dY = objs[i, j].GetComponent < Element > ().getDY();
			}
		}

		// Stars whose indices are not moved here keep their previous positions.
		if (main.BALL == 1)
		{
			mainHold.GetComponent < main > ().whiteSS[1].transform.position = mainHold.GetComponent < main > ().point3G[1].transform.position;
			main.hideAllStars();
		}
		else if (main.BALL == 3)
		{
			for (int i = 0; i < main.BALL; i++)
			{
				mainHold.GetComponent < main > ().whiteSS[i].transform.position = mainHold.GetComponent < main > ().point3G[i].transform.position;
			}
			main.hideAllStars();
		}

		if (main.BALL == 2)
		{
			mainHold.GetComponent < main > ().whiteSS[1].transform.position = mainHold.GetComponent < main > ().point4G[1].transform.position;
			mainHold.GetComponent < main > ().whiteSS[2].transform.position = mainHold.GetComponent < main > ().point4G[2].transform.position;
			main.hideAllStars();
		}
		else if (main.BALL == 4)
		{
			for (int i = 0; i < main.BALL; i++)
			{
				mainHold.GetComponent < main > ().whiteSS[i].transform.position = mainHold.GetComponent < main > ().point4G[i].transform.position;
			}
			main.hideAllStars();
		}

		//win1
		main.win1_pos = coordElems[0, 0].uY;
		GameObject.Find("toWin1").transform.position = new Vector3(0, main.win1_pos, 0);
	}


	/// <summary>
	/// Level-finish panel. It returns at once if a panel already holds the next button. Otherwise
	/// it clears sumCoin, advances curLev and saves, so the next level is remembered before the
	/// player presses next.
	/// </summary>
	void winLevFinishOn()
	{
		if (main.btnNextActive)
		{
			return;
		}

		//win1
		GameObject.Find("toWin1").transform.position = new Vector3(0, main.win1_pos + 0.5f, 0);

		main.btnNextActive = true;
		main.sBtnNext = main.sttBtnNext.FinLev;
		GameObject.Find("LevFin").GetComponent < SpriteRenderer > ().sortingOrder = 4;
		levFinis.GetComponent < SpriteRenderer > ().sortingOrder = 5;

		main.btnNextActive = true;
		playClip("levFin");
		//next level on
		main.sumCoin = 0;
		// curLev can reach main.LEVELS here. winLevStrOn checks for that value to enter fast-game
		// mode.
		main.curLev++;
		main.levStartedYetFromStart = false;
		main.saveFileStt(main.curLev);

	}
	void winLevFinishOff()
	{
		GameObject.Find("toWin1").transform.position = new Vector3(0, main.win1_pos, 0);

		GameObject.Find("LevFin").GetComponent < SpriteRenderer > ().sortingOrder = -2;
		levFinis.GetComponent < SpriteRenderer > ().sortingOrder = -2;
		main.btnNextActive = false;
	}

	/// <summary>
	/// Level-start panel. It first adds this round's score to sumCoin; that sum is then zeroed in
	/// both paths below, so it does not carry over.
	/// </summary>
	void winLevStrOn()
	{
		if (main.btnNextActive)
		{
			return;
		}

		main.btnNextActive = true;
		// Example: after the last level, with LEVELS 10, winLevFinishOn has raised curLev from 9
		// to 10. The check below then switches on fastGame, resets progress to level 0, saves and
		// opens the cup window instead of a start panel.
		main.sumCoin = main.sumCoin + main.coin + main.cnTry * main.REST_MULT;
		//next level on fast game
		if (!main.fastGame && main.curLev == main.LEVELS)
		{
			main.fastGame = true;
			main.coin = 0;
			main.sumCoin = 0;
			main.curLev = 0;

			main.saveFileStt(0);
			mainHold.GetComponent < winScnManager > ().openKuboktWin();
			return;
		}


		// Each level starts from zero coins and zero total.
		main.coin = 0;
		main.sumCoin = 0;
		main.sBtnNext = main.sttBtnNext.StrLev;
		GameObject.Find("strLev").GetComponent < SpriteRenderer > ().sortingOrder = 4;
		GameObject.Find("whSquWin").GetComponent < SpriteRenderer > ().sortingOrder = 5;
		GameObject.Find("CanvasLevF").GetComponent < Canvas > ().sortingOrder = 6;
		// Reloads the level with half colouring unless Start already built it.
		if (!main.levStartedYetFromStart)
		{
			main.mustHalfColor = true;
			mainHold.GetComponent < winScnManager > ().toLevN(main.curLev);
		}
		main.levStartedYetFromStart = false;

		// Texts are filled only outside fast-game mode. An index error in the level tables is
		// logged and the panel still shows.
		if (!main.fastGame)
		{
			try
			{
				main.TextEE.text = main.generalText[(int)main.Lang, 1] + main.levPar[main.curLev, (byte)main.levParEnm.LevSum]; //steps
				main.TextUr.text = main.generalText[(int)main.Lang, 2] + (main.curLev + 1); //уровень
				main.TextUs.text = main.levNames[(int)main.Lang, main.curLev]; //hard
				playClip("levStart");
			}
			catch (Exception e)
			{
				Debug.Log("exception " + e);
			}
		}
	}
	/// <summary>
	/// Shows the start panel for a given level without changing curLev or the scores. It always
	/// asks for half colouring.
	/// </summary>
	public void winLevStrtFG(int lev)
	{
		main.mustHalfColor = true;
		main.btnNextActive = true;
		main.sBtnNext = main.sttBtnNext.StrLev;
		GameObject.Find("strLev").GetComponent < SpriteRenderer > ().sortingOrder = 4;
		GameObject.Find("whSquWin").GetComponent < SpriteRenderer > ().sortingOrder = 5;
		GameObject.Find("CanvasLevF").GetComponent < Canvas > ().sortingOrder = 6;

		try
		{
			main.TextEE.text = main.generalText[(int)main.Lang, 1] + main.levPar[lev, (byte)main.levParEnm.LevSum]; //steps
			main.TextUr.text = main.generalText[(int)main.Lang, 2] + (lev + 1); //уровень
			main.TextUs.text = main.levNames[(int)main.Lang, lev]; //hard
			playClip("levStart");
		}
		catch (Exception e)
		{
			Debug.Log("exception " + e);
		}

	}
	/// <summary>
	/// Hides the start panel and rebuilds the field with Restart before releasing the next button.
	/// </summary>
	void winLevStrOff()
	{
		GameObject.Find("strLev").GetComponent < SpriteRenderer > ().sortingOrder = -2;
		GameObject.Find("whSquWin").GetComponent < SpriteRenderer > ().sortingOrder = -2;
		GameObject.Find("CanvasLevF").GetComponent < Canvas > ().sortingOrder = -2;

		// fieldCreator's creator component does the rebuild.
		fieldCreator.GetComponent < creator > ().Restart();
		main.btnNextActive = false;
	}


	//win
	public static void winPobedaOn()
	{
		// Static so the static MigBallCoroutine can call it. It returns at once if another panel
		// holds the next button.
		int i = 0;
		if (main.btnNextActive)
		{
			return;
		}
		main.btnNextActive = true;
		btnNext.SetActive(main.btnNextActive);

		while (!GameObject.Find("InterfDnPos").GetComponent < scaleUni > ().completed && i < 100)
		{
			i++;
		}



		// Counts finished rounds. winPorogOn increments it too.
		main.cnGame++;
		//coins
		int curScore = main.coin + main.cnTry * main.REST_MULT;
		int scoreSumm = main.sumCoin + main.coin + main.cnTry * main.REST_MULT;

		main.sBtnNext = main.sttBtnNext.Win;
		GameObject.Find("win1").GetComponent < SpriteRenderer > ().sortingOrder = 4;
		GameObject.Find("win3").GetComponent < SpriteRenderer > ().sortingOrder = 5;
		GameObject.Find("coin2").GetComponent < SpriteRenderer > ().sortingOrder = 6;

		GameObject.Find("winZvzd").GetComponent < SpriteRenderer > ().sortingOrder = 6;

		pobeda.GetComponent < SpriteRenderer > ().sortingOrder = 5;

		main.textCoins2.text = main.coin.ToString();
		main.textOchki.text = main.generalText[(int)main.Lang, 10] + " " + curScore;
		main.textSchet.text = main.generalText[(int)main.Lang, 11] + " " + scoreSumm;
		main.textLev2.text = main.cnTry.ToString();

		main.btnNextActive = true;

		// The total is kept and saved, so the next round on this level adds to it.
		main.sumCoin = scoreSumm;

		main.saveFileStt(main.curLev);

	}

	//win
	public static void winPobedaOff()
	{

		// Lowers each win element to order -2 and clears its texts. Start and Restart also call it
		// to reset the panel.
		GameObject.Find("win1").GetComponent < SpriteRenderer > ().sortingOrder = -2;
		GameObject.Find("win3").GetComponent < SpriteRenderer > ().sortingOrder = -2;
		GameObject.Find("coin2").GetComponent < SpriteRenderer > ().sortingOrder = -2;

		GameObject.Find("winZvzd").GetComponent < SpriteRenderer > ().sortingOrder = -2;

		pobeda.GetComponent < SpriteRenderer > ().sortingOrder = -2;

		main.textOchki.text = string.Empty;
		main.textSchet.text = string.Empty;
		main.textCoins2.text = string.Empty;
		main.textLev2.text = string.Empty;

	}


	/// <summary>
	/// Lose: the field's coins are dropped and levPar[lev, Deduct] points are taken from the total,
	/// never going below 0. Example: sumCoin 15 and a penalty of 20 gives 0.
	/// </summary>
	public static void winPorogOn()
	{
		int i = 0;
		if (main.btnNextActive)
		{
			return;
		}
		main.btnNextActive = true;
		btnNext.SetActive(main.btnNextActive);

		while (!GameObject.Find("InterfDnPos").GetComponent < scaleUni > ().completed && i < 100)
		{
			i++;
		}



		// Lose path: same guard and button handling as winPobedaOn.
		main.cnGame++;
		main.sBtnNext = main.sttBtnNext.Lose;

		GameObject.Find("loseWin").GetComponent < SpriteRenderer > ().sortingOrder = 4;
		GameObject.Find("win4").GetComponent < SpriteRenderer > ().sortingOrder = 5;
		proigr.GetComponent < SpriteRenderer > ().sortingOrder = 5;

		main.coin = 0;
		// A Deduct of 0 or less shows "0", but the subtraction below still uses the stored value.
		if (main.levPar[main.curLev, (byte)main.levParEnm.Deduct] > 0)
		{
			main.textOchkiLose.text = main.generalText[(int)main.Lang, 10] + " -" + main.levPar[main.curLev, (byte)main.levParEnm.Deduct];
		}
		else
		{
			main.textOchkiLose.text = main.generalText[(int)main.Lang, 10] + " 0";
		}
		main.sumCoin = main.sumCoin - main.levPar[main.curLev, (byte)main.levParEnm.Deduct];
		if (main.sumCoin < 0)
		{
			main.sumCoin = 0;
		}
		// coin was zeroed above, so this shows the clamped total.
		main.textSchetLose.text = main.generalText[(int)main.Lang, 11] + " " + (main.sumCoin + main.coin);

		main.btnNextActive = true;



	}

	/// <summary>
	/// English uses the E sprites. Any other language gets the R sprites.
	/// </summary>
	public void setSpriteByLng()
	{
		if (main.Lang == main.GameLang.EN)
		{
			proigr.GetComponent < SpriteRenderer > ().sprite = loseE;
			pobeda.GetComponent < SpriteRenderer > ().sprite = winE;
			pomos.GetComponent < SpriteRenderer > ().sprite = helpE;

			levTCL.GetComponent < SpriteRenderer > ().sprite = levE;
			levFinis.GetComponent < SpriteRenderer > ().sprite = finE;


		}
		else
		{
			proigr.GetComponent < SpriteRenderer > ().sprite = loseR;
			pobeda.GetComponent < SpriteRenderer > ().sprite = winR;
			pomos.GetComponent < SpriteRenderer > ().sprite = helpR;

			levTCL.GetComponent < SpriteRenderer > ().sprite = levR;
			levFinis.GetComponent < SpriteRenderer > ().sprite = finR;

		}
	}

	/// <summary>
	/// Hides the lose panel and clears its texts. coin4 is lowered here as well.
	/// </summary>
	public static void winPorogOff()
	{
		GameObject.Find("loseWin").GetComponent < SpriteRenderer > ().sortingOrder = -2;
		GameObject.Find("win4").GetComponent < SpriteRenderer > ().sortingOrder = -2;
		proigr.GetComponent < SpriteRenderer > ().sortingOrder = -2;

		GameObject.Find("coin4").GetComponent < SpriteRenderer > ().sortingOrder = -2;

		main.textOchkiLose.text = string.Empty;
		main.textSchetLose.text = string.Empty;
	}

	/// <summary>
	/// Direct setters for the modal flag. Update shows or hides btnNext when the flag changes.
	/// </summary>
	public void hideBtnNext()
	{
		main.btnNextActive = false;
	}

	public void openBtnNext()
	{
		main.btnNextActive = true;
	}

	/// <summary>
	/// Acts only while a panel holds the next button, and branches on sBtnNext. Win and Lose close
	/// the panel and lay out a fresh random round on the same field. FinLev and BegHelp return
	/// early, so the state their follow-up set is not cleared at the end. StrLev closes the start
	/// panel, which rebuilds the field.
	/// </summary>
	public void onNextBtn()
	{
		if (main.btnNextActive)
		{
			switch (main.sBtnNext)
			{
			// Win and Lose share one path and differ only in which panel is hidden.
			case main.sttBtnNext.Win:
			case main.sttBtnNext.Lose:
				{
					if (main.sBtnNext == main.sttBtnNext.Win)
					{
						winPobedaOff();
					}
					else
					{
						winPorogOff();
					}
					// A new random layout with the same tiles; no Restart happens.
					updateBonuses();
					main.textCoins.text = main.sumCoin.ToString() + " / " + main.levSum;
				}
				break;

			// Fast-game mode goes to level choice, with startFastGame set, instead of the next
			// level's start panel.
			case main.sttBtnNext.FinLev:
				{
					winLevFinishOff();
					// Must be cleared first, because winLevStrOn returns at once while
					// btnNextActive is true.
					main.btnNextActive = false;
					if (!main.fastGame)
					{
						winLevStrOn();
					}
					else
					{
						main.sBtnNext = main.sttBtnNext.None;
						main.startFastGame = true;
						mainHold.GetComponent < winScnManager > ().toChooseLevel();
					}
				}
				return;

			// winLevStrOff has already restarted the field. Both flags are reset so the next level
			// change starts clean.
			case main.sttBtnNext.StrLev:
				{
					winLevStrOff();


					main.mustHalfColor = false;
					main.levStartedYetFromStart = false;
				}
				break;

			// Each press plays a click and advances the tutorial step.
			case main.sttBtnNext.BegHelp:
				{
					emptySound();
					main.numBegHelp++;

					// Steps run 0..4, so the sixth press (numBegHelp 5) closes the tutorial. Only
					// level 0 then opens its start panel.
					if (main.numBegHelp > 4)
					{
						hideBegHelpWin();
						if (main.curLev == 0)
						{
							winLevStrOn();
						}
					}
					else
					{
						begHelp(main.numBegHelp);
					}
				}
				return;

			}

			main.btnNextActive = false;
			main.sBtnNext = main.sttBtnNext.None;

		}
	}

	/// <summary>
	/// Ends the tutorial. It resets its counters, clears the text and the modal state, and parks
	/// the pointer off-screen at (-20, -40, 10).
	/// </summary>
	void hideBegHelpWin()
	{
		main.numBegHelp = 0;
		main.beginHelp = false;
		GameObject.Find("LevFin").GetComponent < SpriteRenderer > ().sortingOrder = -2;
		begHelpPointer.transform.position = new Vector3(-20, -40, 10);
		main.TextBegH.text = string.Empty;
		main.sBtnNext = main.sttBtnNext.None;
		main.btnNextActive = false;
		begHelpPointer.transform.position = new Vector3(-20, -40, 10);
	}




	// Update is called once per frame
	void Update()
	{

		// btnNext.SetActive runs only when the flag differs from the copy stored last frame.
		if (main.btnNextActive != main.btnNextActiveOld)
		{
			btnNext.SetActive(main.btnNextActive);
			main.btnNextActiveOld = main.btnNextActive;
		}
		// Bounds are taken once per Restart, after moveField completes and while no level-start
		// panel is shown. In tutorial mode this also starts step 0 and makes the next button
		// active.
		if (moveField.completed && !boundsTaken)
		{
			if (main.beginHelp && !main.levStartWin)
			{
				onChangeNMnew();
				boundsTaken = true;
				main.numBegHelp = 0;
				begHelp(main.numBegHelp);
				main.btnNextActive = true;

			}
			else if (!main.levStartWin)
			{
				onChangeNMnew();
				boundsTaken = true;
			}

		}

		// Mobile input: the back key, else the first touch when it begins. The editor uses the
		// left mouse button. Other platforms get no input here.
		if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
		{


			//back
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				// Back-key priority: help page, TCL window, tournament, tutorial (skips to the
				// start panel), start window (quits), otherwise opens the start window.
				if (winScnManager.sttHelp)
				{
					mainHold.GetComponent < winScnManager > ().toBasePos();
				}
				else if (winScnManager.TCLWin)
				{
					mainHold.GetComponent < winScnManager > ().toStartWin();
				}
				else if (main.startTurnir)
				{
					mainHold.GetComponent < winScnManager > ().StartTour();

				}
				else if (main.beginHelp)
				{
					hideBegHelpWin();
					winLevStrOn();
				}
				else if (main.levStartWin)
				{
					Application.Quit();
				}
				else
				{
					onBtnPlay();
				}
			}
			//touch
			else if (Input.touchCount > 0)
			{
				// Only the first touch is read, and only in its Began phase, so holding or
				// dragging opens nothing more.
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					checkTouch(Input.GetTouch(0).position);
				}
			}
		}
		else if (platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetMouseButtonDown(0))
			{
				checkTouch(Input.mousePosition);
			}
		}
	}
	/// <summary>
	/// Saves progress on any platform. The application closes only on Android and iPhone.
	/// </summary>
	public void Quit()
	{
		emptySound();
		main.saveFileStt(main.curLev);
		if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Maps a screen point to an action. Touches are ignored while a panel holds the next button or
	/// the balls animate. The help view, the top button band and the grid are checked in that
	/// order, and each returns once handled.
	/// </summary>
	void checkTouch(Vector2 pos)
	{
		int tX = -1;
		int tY = -1;

		if (main.btnNextActive || blockTouch)
		{
			return;
		}

		// The touch is converted to world units to compare with scene markers and tile bounds.
		Vector2 touchPos = Camera.main.ScreenToWorldPoint(pos);


		//help
		if (winScnManager.sttHelp)
		{
			// In help, a touch above helpTouchBord turns the page 1→2→3→4→1. Any touch in help
			// ends here.
			if (helpTouchBord.transform.position.y < touchPos.y)
			{
				if (winScnManager.helpWin != 4)
				{
					winScnManager.helpWin++;
				}
				else
				{
					winScnManager.helpWin = 1;
				}
				mainHold.GetComponent < winScnManager > ().sethelpPage(winScnManager.helpWin);
			}
			return;
		}

		// Start, cup and tutorial windows take no field touches.
		if (main.levStartWin || main.kuboktWin || main.beginHelp)
		{
			return;
		}
		// The top band lies between dnDownPos and upDownPos in y. Its x ranges map to play, sound
		// and help. A touch in the band outside those ranges does nothing and still returns.
		if (upDownPos.transform.position.y > touchPos.y)
		{
			if (dnDownPos.transform.position.y < touchPos.y)
			{
				if (touchPos.x < upDown1.transform.position.x && touchPos.x > upDownPos.transform.position.x)
				{
					onBtnPlay();
				}
				else if (touchPos.x > upDown1.transform.position.x && touchPos.x < upDown2.transform.position.x)
				{
					onBtnSnd();
				}
				else if (touchPos.x > upDown3.transform.position.x && touchPos.x < upDown4.transform.position.x)
				{
					onBtnHelp();
				}

				return;
			}
		}

		// The grid is searched only after Restart has finished.
		if (Done)
		{
			// A column matches when x lies within the bounds of its row-0 tile. A touch in the gap
			// between tiles matches no column, tX stays -1 and nothing opens.
			for (int i = 0; i < N; i++)
			{
				if (coordElems[i, 0].lX <= touchPos.x && coordElems[i, 0].rX >= touchPos.x)
				{
					tX = i;
					break;
				}

			}

			// Rows are matched the same way, from the y bounds of column 0. The top edge uY must
			// be at or above the point and dY at or below it.
			for (int j = 0; j < M; j++)
			{
				if (coordElems[0, j].uY >= touchPos.y && coordElems[0, j].dY <= touchPos.y)
				{
					tY = j;
					break;
				}

			}

			// Open runs only on a closed tile, so a second tap opens nothing.
			if (tX >= 0 && tY >= 0)
			{
				if (!objs[tX, tY].GetComponent < Element > ().isOpend)
				{
					objs[tX, tY].GetComponent < Element > ().Open();
				}

				// Tapping one cell repeatedly shows a message through CheatText: the last cell on
				// level 0 after more than 6 taps, cell [N-2, M-2] on level 1 after more than 9.
				// The counter resets each time the message shows.
				if (main.curLev == 0 && tX == N - 1 && tY == M - 1)
				{
					main.cnCheat1++;
					if (main.cnCheat1 > 6)
					{
						StartCoroutine(CheatText("Ольга Смирнова - лучший тестер проекта!"));
						main.cnCheat1 = 0;
					}
				}
				else if (main.curLev == 1 && tX == N - 2 && tY == M - 2)
				{
					main.cnCheat2++;
					if (main.cnCheat2 > 9)
					{
						StartCoroutine(CheatText("Ivan Examplov is Superhero!"));
						main.cnCheat2 = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Handler for Element.onTouch. It plays the clip for the touched tile's state. It stays silent
	/// while a panel is open, once every ball is found (cnBall == BALL), or when no tries are left.
	/// </summary>
	void onSoundTouch(Element.myColor clr, Element.myState stt)
	{
		// cnTry ≤ 0 blocks sound after the last try, and cnBall == BALL after the round is won.
		if (main.btnNextActive || main.cnBall == main.BALL || main.cnTry <= 0)
		{
			return;
		}

		switch (stt)
		{
		case Element.myState.None:
			emptySound();
			break;
		case Element.myState.Ball:
			playClip("ball");
			break;

		case Element.myState.Point:
		case Element.myState.Col:
		case Element.myState.Str:
		case Element.myState.Up:
		case Element.myState.Down:
		case Element.myState.Left:
		case Element.myState.Right:
		case Element.myState.UpL:
		case Element.myState.UpR:
		case Element.myState.DownR:
		case Element.myState.DownL:
		case Element.myState.Dig1:
		case Element.myState.Dig2:
		case Element.myState.N1:
		case Element.myState.N2:
		case Element.myState.N3:
		case Element.myState.N4:
		case Element.myState.N5:
		case Element.myState.N6:
		case Element.myState.N7:
			playClip("hint");
			break;
		case Element.myState.Plus:
			playClip("plus");
			break;
		case Element.myState.Minus:
			playClip("minus");
			break;
		case Element.myState.coin:
		case Element.myState.x2:
			playClip("x2");
			break;
		case Element.myState.smile:
			playClip("smile");
			break;
		case Element.myState.figStr:
		case Element.myState.figStl:
		case Element.myState.figCross:
			playClip("fig");
			break;
		}

	}




	/// <summary>
	/// Calls halfClear on every tile. objs must be built, or the foreach throws.
	/// </summary>
	public void halfClearAll()
	{
		foreach (GameObject obj in objs)
		{
			obj.GetComponent < Element > ().halfClear();
		}

	}

	/// <summary>
	/// Calls halfClearClose on every tile. It needs objs built, as halfClearAll does.
	/// </summary>
	public void closeAll()
	{
		foreach (GameObject obj in objs)
		{
			obj.GetComponent < Element > ().halfClearClose();
		}

	}

	/// <summary>
	/// Opens the start window with a click. It does nothing while a panel is open or the balls
	/// animate.
	/// </summary>
	public void onBtnPlay()
	{
		if (main.btnNextActive || blockTouch)
		{
			return;
		}

		main.btnNextActive = false;

		playClip("empty");
		mainHold.GetComponent < winScnManager > ().openStartWin();
	}

	/// <summary>
	/// Toggles sound between 0 and 1, updates both button sprites and saves. Any volume other than
	/// exactly 1 becomes 1.
	/// </summary>
	public void onBtnSnd()
	{
		// Counts presses 0..6; the seventh press wraps it to 0. onBtnHelp also resets it.
		if (main.cnFastGameCheat < 6)
		{
			main.cnFastGameCheat++;
		}
		else
		{
			main.cnFastGameCheat = 0;
		}
		// The click plays only after the volume is set to 1, since playClip stays silent below
		// 0.1.
		if (main.volume == 1)
		{
			main.volume = 0;
			sndIm.sprite = s2;
			sndRend.sprite = s12;
		}
		else
		{
			main.volume = 1;
			playClip("empty");
			sndIm.sprite = s1;
			sndRend.sprite = s11;

		}

		main.saveFileStt(main.curLev);
	}

	/// <summary>
	/// Opens help on its current page. It resets the press counter that onBtnSnd keeps.
	/// </summary>
	public void onBtnHelp()
	{
		main.cnFastGameCheat = 0;
		playClip("empty");
		// The panel moves to y 0 and keeps its x. Both help markers take the same x, so checkTouch
		// and the help scaler measure against the shown panel.
		toHelp.transform.position = new Vector3(toHelp.transform.position.x, 0, 0);
		helpUpPos.transform.position = new Vector3(toHelp.transform.position.x, helpUpPos.transform.position.y, 0);
		helpDnPos.transform.position = new Vector3(toHelp.transform.position.x, helpDnPos.transform.position.y, 0);

		mainHold.GetComponent < winScnManager > ().toHelpWin();

		toHelp.GetComponent < scaleUni > ().enabled = true;
		mainHold.GetComponent < winScnManager > ().sethelpPage(winScnManager.helpWin);

	}

	//elems event
	public void OpenString(int strN)
	{
		if (strN >= M)
		{
			Debug.Log("Err OpenString " + strN);
		}


		// Opens every tile in row strN (the second index) across main.N columns. If every ball is
		// now found, the win sound plays and the all-balls animation starts; it ends in the win or
		// level-finish panel.
		for (int i = 0; i < main.N; i++)
		{
			objs[i, strN].GetComponent < Element > ().OpenHideFigures();
		}

		// This check follows each of the four open methods, so whichever action finds the last
		// ball ends the round.
		if (main.cnBall == main.BALL)
		{
			soundWin();
			StartCoroutine(MigBallCoroutine(true));
		}
	}

	/// <summary>
	/// Animates the balls in 4 phases 0.4 s apart, about 1.6 s, while blocking touches. With migAll
	/// every ball rises and falls. Otherwise only balls not yet opened move, and they are revealed
	/// on the down phase. Afterwards it opens the result panel.
	/// </summary>
	public static IEnumerator MigBallCoroutine(bool migAll)
	{

		blockTouch = true;
		// Even phases (0, 2) raise and odd phases (1, 3) lower, so each ball bobs twice.
		for (int cnt = 0; cnt < 4; ++cnt)
		{
			if (cnt % 2 == 0)
			{
				foreach (GameObject j in balls)
				{
					if (!j.GetComponent < Element > ().isOpend || migAll)
					{
						j.GetComponent < Element > ().phoneUp();
					}

				}
			}
			else
			{
				foreach (GameObject j in balls)
				{
					if (migAll)
					{
						j.GetComponent < Element > ().phoneDown();
					}
					else
					{
						// On a loss, unopened balls are revealed with justOpenFactBut before they
						// drop, so the player sees where they were.
						if (!j.GetComponent < Element > ().isOpend)
						{
							j.GetComponent < Element > ().justOpenFactBut();
							j.GetComponent < Element > ().phoneDown();
						}
					}
				}
			}
			yield return new WaitForSeconds(0.4f);
		}
		// Touches are released before the panel opens. The panel then sets btnNextActive, which
		// blocks the field again.
		blockTouch = false;
		if (migAll)
		{
			// If the running total reaches the level target, the level is finished; otherwise only
			// the round is won. Example: sumCoin 30 + coin 5 + cnTry 2 × REST_MULT 5 = 45 ≥ levSum
			// 40 gives the finish panel.
			if (main.sumCoin + main.coin + main.cnTry * main.REST_MULT >= main.levSum)
			{
				fieldCreator.GetComponent < creator > ().winLevFinishOn();
			}
			else
			{
				winPobedaOn();
			}
		}
		else
		{
			winPorogOn();
		}
	}

	/// <summary>
	/// Opens every tile in column stlM across main.M rows, then runs the same all-balls check as
	/// OpenString.
	/// </summary>
	public void OpenStolb(int stlM)
	{

		for (int i = 0; i < main.M; i++)
		{
			objs[stlM, i].GetComponent < Element > ().OpenHideFigures();
		}
		if (main.cnBall == main.BALL)
		{
			soundWin();
			StartCoroutine(MigBallCoroutine(true));
		}
	}

	/// <summary>
	/// Opens the left and right neighbours of [x, y], skipping those off the field. At x = 0 only
	/// [1, y] opens.
	/// </summary>
	public void OpenString(int x, int y)
	{

		if (x > 0)
		{
			objs[x - 1, y].GetComponent < Element > ().OpenHideFigures();
		}
		// N - 1 is the last column, so the right neighbour exists only below it.
		if (x < N - 1)
		{
			objs[x + 1, y].GetComponent < Element > ().OpenHideFigures();
		}

		if (main.cnBall == main.BALL)
		{
			soundWin();
			StartCoroutine(MigBallCoroutine(true));
		}
	}

	/// <summary>
	/// Opens the neighbours of [x, y] above and below in index, y - 1 and y + 1, bounded by 0 and M
	/// - 1.
	/// </summary>
	public void OpenStolb(int x, int y)
	{

		if (y > 0)
		{
			objs[x, y - 1].GetComponent < Element > ().OpenHideFigures();
		}
		if (y < M - 1)
		{
			objs[x, y + 1].GetComponent < Element > ().OpenHideFigures();
		}

		if (main.cnBall == main.BALL)
		{
			soundWin();
			StartCoroutine(MigBallCoroutine(true));
		}
	}

	/// <summary>
	/// Instantiates one tile per cell as a child of this transform and stores its grid coordinate
	/// in myXY.
	/// </summary>
	void createField(int n, int m, float diff)
	{
		for (int i = 0; i < n; i++)
		{
			for (int j = m - 1; j >= 0; j--)
			{
				// Tiles are spaced 1 + diff apart on both axes. With diff 0.1, tile [2, 3] sits at
				// +2.2, +3.3 from this transform.
				objs[i, j] = Instantiate(prefElem, new Vector3(transform.position.x + i * (1 + diff), transform.position.y + j * (1 + diff)), Quaternion.identity, transform);
				objs[i, j].GetComponent < Element > ().myXY = new Point(i, j);
			}
		}
	}

	/// <summary>
	/// Tile at the highest x and y indices. It needs objs built.
	/// </summary>
	public GameObject getLastElem()
	{
		return objs[N - 1, M - 1];
	}
	/// <summary>
	/// Destroys every active object with the given tag. updateBonuses uses it to remove leftovers
	/// tagged "toDestroy".
	/// </summary>
	public static void DestroyGameObjectsWithTag(string tag)
	{
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(tag);

		foreach (GameObject gObject in gameObjects)
		{
			Destroy(gObject);
		}
	}
	/// <summary>
	/// Lays out a fresh round on the built field. It clears occupancy, balls, tile states and
	/// tagged leftovers, places up to four balls with their hints, then resets tries, found balls
	/// and coins. Errors during the clearing are logged and the layout continues.
	/// </summary>
	public void updateBonuses()
	{
		// Stops field movement before the tiles are reset.
		moveField.needMove = false;
		try
		{
			activities = new bool[N, M];
			balls.Clear();
			for (int i = 0; i < N; i++)
			{
				for (int j = 0; j < M; j++)
				{
					activities[i, j] = false;
				}
			}
			foreach (GameObject obj in objs)
			{
				obj.GetComponent < Element > ().setNone();
			}

			// Objects tagged "toDestroy" are removed with the old layout.
			DestroyGameObjectsWithTag("toDestroy");
			main.clearHlp();
		}
		catch (Exception edd)
		{
			Debug.Log("exception cr1. " + edd);
		}
		// The start clip is skipped when a level change asked for half colouring.
		if (!main.mustHalfColor)
		{
			playClip("levBeg");
		}
		main.mustOpenStl = false;
		main.mustOpenStr = false;
		main.mustOpenCrs = false;
		//check prev
		if (boundsTaken)
		{
			// Stars are repositioned only after onChangeNMnew has run once, when the field
			// position is settled.
			if (main.BALL == 1)
			{
				mainHold.GetComponent < main > ().whiteSS[1].transform.position = mainHold.GetComponent < main > ().point3G[1].transform.position;

			}
			else if (main.BALL == 3)
			{
				for (int i = 0; i < main.BALL; i++)
				{
					mainHold.GetComponent < main > ().whiteSS[i].transform.position = mainHold.GetComponent < main > ().point3G[i].transform.position;
				}

			}

			if (main.BALL == 2)
			{
				mainHold.GetComponent < main > ().whiteSS[1].transform.position = mainHold.GetComponent < main > ().point4G[1].transform.position;
				mainHold.GetComponent < main > ().whiteSS[2].transform.position = mainHold.GetComponent < main > ().point4G[2].transform.position;

			}
			else if (main.BALL == 4)
			{
				for (int i = 0; i < main.BALL; i++)
				{
					mainHold.GetComponent < main > ().whiteSS[i].transform.position = mainHold.GetComponent < main > ().point4G[i].transform.position;
				}

			}
			main.hideAllStars();
		}

		// Picks one of four layouts, 0..3 (the integer upper bound is excluded). In each layout
		// the four colours take four different quadrants through rx and ry. The BALL checks stop
		// after 1, 2 or 3 balls, and Blue always goes first.
		switch(UnityEngine.Random.Range(0,4))
		{
		case 0:
			updColor(Element.myColor.Blue, true, true);
			if (main.BALL == 1)
			{
				break;
			}
			updColor(Element.myColor.Red, true, false);
			if (main.BALL == 2)
			{
				break;
			}
			updColor(Element.myColor.Green, false, true);
			if (main.BALL == 3)
			{
				break;
			}
			updColor(Element.myColor.Violet, false, false);
			break;
		case 1:
			updColor(Element.myColor.Blue, false, false);
			if (main.BALL == 1)
			{
				break;
			}
			updColor(Element.myColor.Red, false, true);
			if (main.BALL == 2)
			{
				break;
			}
			updColor(Element.myColor.Green, true, false);
			if (main.BALL == 3)
			{
				break;
			}
			updColor(Element.myColor.Violet, true, true);
			break;
		case 2:
			updColor(Element.myColor.Blue, true, false);
			if (main.BALL == 1)
			{
				break;
			}
			updColor(Element.myColor.Red, true, true);
			if (main.BALL == 2)
			{
				break;
			}
			updColor(Element.myColor.Green, false, false);
			if (main.BALL == 3)
			{
				break;
			}
			updColor(Element.myColor.Violet, false, true);
			break;
		case 3:
			updColor(Element.myColor.Blue, false, true);
			if (main.BALL == 1)
			{
				break;
			}
			updColor(Element.myColor.Red, false, false);
			if (main.BALL == 2)
			{
				break;
			}
			updColor(Element.myColor.Green, true, true);
			if (main.BALL == 3)
			{
				break;
			}
			updColor(Element.myColor.Violet, true, false);
			break;
		}

		// Each round starts with main.TRY tries, no balls found and no coins.
		main.cnTry = main.TRY;
		main.cnBall = 0;
		main.coin = 0;
		main.textCoin.text = main.coin.ToString();
		main.tryText.text = main.cnTry.ToString();
		try
		{
			// Light mode half-clears the new layout.
			if (main.regLight)
			{
				fieldCreator.GetComponent < creator > ().halfClearAll();
			}
		}
		catch (Exception exd)
		{
			Debug.Log(exd);

		}
	}

	/// <summary>
	/// Places hint tiles around posBall for one colour. It first picks a count br, then places in
	/// order: one straight hint, a diagonal pair, an optional cross-diagonal, up to three number
	/// hints, and fills what is left from a mixed pool. Each success lowers br, and a step that
	/// fails just leaves br for later steps.
	/// </summary>
	void setBase(Element.myColor clr)
	{
		bool bStr = false;
		bool bDig = false;
		bool bCross = false;
		hVQ = 0;
		hGQ = 0;

		// br is the number of hint tiles to place for this ball.
		int br;
		if (!White)
		{
			// In normal mode br is drawn from baseMIN..baseMAX inclusive, and the straight and
			// diagonal groups are always on.
			br = UnityEngine.Random.Range(main.baseMIN, main.baseMAX + 1);

			// Integer Range(0, br) excludes br, so > 3 needs br ≥ 5. With br 4 these draws cannot
			// switch on the cross, and only the > 2 draw below can, with chance 1/4.
			if (UnityEngine.Random.Range(0, br) > 3)
			{
				bCross = true;
			}

			bStr = true;

			if (UnityEngine.Random.Range(0, br) > 3)
			{
				bCross = true;
			}

			bDig = true;

			if (UnityEngine.Random.Range(0, br) > 2)
			{
				bCross = true;
			}
		}
		else
		{

			// In White mode, any br above 0 turns on all three groups.
			br = UnityEngine.Random.Range(main.whMIN, main.whMAX + 1);

			if (br > 0)
			{
				bStr = true;
				bDig = true;
				bCross = true;
			}
		}

		// Range(0.1, 1.1) < 0.55 holds with probability about 0.45. That picks a horizontal
		// straight hint; otherwise a vertical one is placed.
		if (bStr && UnityEngine.Random.Range(0.1f, 1.1f) < 0.55f)
		{
			bool placed = false;
			if (UnityEngine.Random.Range(0.1f, 1.1f) < 0.55f)
			{
				placed = setStt(clr, Element.myState.Str);
			}
			else if (posBall.x < N / 2)
			{
				// A ball in the left half (x < N/2) gets Left, which resolvePosition places in
				// columns ball.x..N-1; otherwise Right, placed in 0..ball.x-1.
				placed = setStt(clr, Element.myState.Left);
			}
			else
			{
				placed = setStt(clr, Element.myState.Right);
			}

			if (placed)
			{
				hGQ++;
				br--;
			}
		}
		else
		{
			bool placed = false;
			if (UnityEngine.Random.Range(0.1f, 1.1f) < 0.55f)
			{
				placed = setStt(clr, Element.myState.Col);
			}
			else if (posBall.y < M / 2)
			{
				// Up is placed in rows 0..ball.y-1 and Down in rows ball.y..M-1.
				placed = setStt(clr, Element.myState.Up);
			}
			else
			{
				placed = setStt(clr, Element.myState.Down);
			}

			if (placed)
			{
				hVQ++;
				br--;
			}
		}

		// br may already be spent after the first hint.
		if (br == 0)
		{
			return;
		}

		// The first diagonal tries DownR and falls back to DownL; the second tries UpR and falls
		// back to UpL.
		if (bDig)
		{

			if (setStt(clr, Element.myState.DownR))
			{
				br--;
			}
			else if (setStt(clr, Element.myState.DownL))
			{
				br--;
			}


			if (setStt(clr, Element.myState.UpR))
			{
				br--;
			}
			else if (setStt(clr, Element.myState.UpL))
			{
				br--;
			}

		}
		if (br == 0)
		{
			return;
		}

		// One cross-diagonal, Dig1 or Dig2 with even odds.
		if (bCross)
		{
			bool placed = false;
			if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f)
			{
				placed = setStt(clr, Element.myState.Dig2);
			}
			else
			{
				placed = setStt(clr, Element.myState.Dig1);
			}

			if (placed)
			{
				br--;
			}
		}

		// Number hints only when more than two remain and not in White mode. At most three are
		// placed, within br - 1 attempts. rnd 0..6 maps onto the N1..N7 states in order.
		if (br > 2 && !White)
		{
			int numbersLeft = 3;
			for (int i = 1; i < br; i++)
			{
				bool placed = false;

				// The chosen N state sets the distance in checkNumPermis: N1 is 1 cell away, N7 is
				// 7.
				int rnd = UnityEngine.Random.Range(0, 7);

				placed = setStt(clr, (Element.myState)(rnd + (int)Element.myState.N1));

				if (placed)
				{
					br--;
					numbersLeft--;
				}

				if (numbersLeft == 0)
				{
					break;
				}
			}
		}

		// At most 9 passes fill what is left. Any br still unplaced after that is dropped with a
		// log entry.
		int cnPr = 9;
		while (br > 0)
		{
			cnPr--;
			// With more than 3 left, or in White mode, the draws nest: cross-diagonal 0.3,
			// straight 0.7 × 0.3 = 0.21, edge diagonal 0.49 × 0.25 ≈ 0.12, Point the remaining ≈
			// 0.37. Otherwise only Point is tried.
			if (White || br > 3)
			{
				if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f)
				{
					if (setStt(clr, Element.myState.Dig2))
					{
						br--;
					}
					else if (setStt(clr, Element.myState.Dig1))
					{
						br--;
					}
				}
				else if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f)
				{
					if (bStr && UnityEngine.Random.Range(0.1f, 1.1f) < 0.55f)
					{
						bool placed = false;

						if (UnityEngine.Random.Range(0.1f, 1.1f) < 0.55f)
						{
							placed = setStt(clr, Element.myState.Str);
						}
						else if (posBall.x < N / 2)
						{
							placed = setStt(clr, Element.myState.Left);
						}
						else
						{
							placed = setStt(clr, Element.myState.Right);
						}

						if (placed)
						{
							hGQ++;
							br--;
						}
					}
					else
					{
						bool placed = false;
						if (UnityEngine.Random.Range(0.1f, 1.1f) < 0.55f)
						{
							placed = setStt(clr, Element.myState.Col);
						}
						else if (posBall.y < M / 2)
						{
							placed = setStt(clr, Element.myState.Up);
						}
						else
						{
							placed = setStt(clr, Element.myState.Down);
						}

						if (placed)
						{
							hVQ++;
							br--;
						}
					}
				}
				else if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.75f)
				{
					// The edge checks run in order: left border, right border, top rows, bottom
					// rows. The first border close to the ball decides the diagonal.
					bool placed = false;

					// Edge diagonals are chosen only when the ball is within distMin cells of a
					// border. Otherwise placed stays false and the pass places nothing.
					int distMin = 3;

					if (posBall.x < distMin)
					{
						if (posBall.y < M / 2)
						{
							placed = setStt(clr, Element.myState.UpL);
						}
						else
						{
							placed = setStt(clr, Element.myState.DownL);
						}
					}
					else if (posBall.x > N - distMin)
					{
						if (posBall.y < M / 2)
						{
							placed = setStt(clr, Element.myState.UpR);
						}
						else
						{
							placed = setStt(clr, Element.myState.DownR);
						}
					}
					else if (posBall.y < distMin)
					{
						if (posBall.x < N / 2)
						{
							placed = setStt(clr, Element.myState.UpL);
						}
						else
						{
							placed = setStt(clr, Element.myState.UpR);
						}
					}
					else if (posBall.y > M - distMin)
					{
						if (posBall.x < N / 2)
						{
							placed = setStt(clr, Element.myState.DownL);
						}
						else
						{
							placed = setStt(clr, Element.myState.DownR);
						}
					}

					if (placed)
					{
						br--;
					}
				}
				else
				{
					// Point places a row or column hint, chosen in resolvePosition from hVQ and
					// hGQ.
					if (setStt(clr, Element.myState.Point))
					{
						br--;
					}
				}
			}
			else
			{
				if (setStt(clr, Element.myState.Point))
				{
					br--;
				}
			}

			// The cap counts passes, not placements, so failed placements also use it up.
			if (cnPr == 0)
			{
				Debug.Log("HANG PROTECT");
				break;
			}
		}
	}

	/// <summary>
	/// Places one ball of the given colour in the quadrant chosen by rx and ry, then its hints. rx
	/// true draws x from N/2..N-1, otherwise 0..N/2-1; with N = 7 that is 3..6 or 0..2. ry does the
	/// same for y with M. The draw repeats until it lands on a free cell.
	/// </summary>
	void updColor(Element.myColor clr, bool rx, bool ry)
	{
		try
		{
			do
			{
				// Integer division splits odd sizes unevenly. The upper half gets the extra cell.
				posBall.x = rx ? UnityEngine.Random.Range(N / 2, N) : UnityEngine.Random.Range(0, N / 2);
				posBall.y = ry ? UnityEngine.Random.Range(M / 2, M) : UnityEngine.Random.Range(0, M / 2);

			} while (activities[posBall.x, posBall.y]);
		}
		catch (Exception e)
		{
			Debug.Log("Ewception caught place BALL!!!. " + e);
		}
		try
		{

			objs[posBall.x, posBall.y].GetComponent < Element > ().setState(clr, Element.myState.Ball);
			balls.Add(objs[posBall.x, posBall.y]);
			activities[posBall.x, posBall.y] = true;
		}
		catch (Exception edd)
		{
			Debug.Log("E obj!!!. " + edd);
		}
		// Only the Blue ball brings the level's bonus tiles. Each type is placed MIN..MAX times
		// (inclusive) anywhere free on the field. A type with MAX 0 is skipped.
		if (clr == Element.myColor.Blue)
		{

			// The bonuses use the setStt overload without a colour, so those tiles take no ball
			// colour.
			if (main.levPar[main.curLev, (byte)main.levParEnm.plusMAX] > 0)
			{
				int br = UnityEngine.Random.Range(main.levPar[main.curLev, (byte)main.levParEnm.plusMIN], main.levPar[main.curLev, (byte)main.levParEnm.plusMAX] + 1);
				for (int i = 0; i < br; i++)
				{
					setStt(Element.myState.Plus);
				}
			}

			if (main.levPar[main.curLev, (byte)main.levParEnm.minusMAX] > 0)
			{
				int br = UnityEngine.Random.Range(main.levPar[main.curLev, (byte)main.levParEnm.minusMIN], main.levPar[main.curLev, (byte)main.levParEnm.minusMAX] + 1);
				for (int i = 0; i < br; i++)
				{
					setStt(Element.myState.Minus);
				}
			}

			if (main.levPar[main.curLev, (byte)main.levParEnm.coinMAX] > 0)
			{
				int br = UnityEngine.Random.Range(main.levPar[main.curLev, (byte)main.levParEnm.coinMIN], main.levPar[main.curLev, (byte)main.levParEnm.coinMAX] + 1);
				for (int i = 0; i < br; i++)
				{
					setStt(Element.myState.coin);
				}
			}

			if (main.levPar[main.curLev, (byte)main.levParEnm.smMAX] > 0)
			{
				int br = UnityEngine.Random.Range(main.levPar[main.curLev, (byte)main.levParEnm.smMIN], main.levPar[main.curLev, (byte)main.levParEnm.smMAX] + 1);
				for (int i = 0; i < br; i++)
				{
					setStt(Element.myState.smile);
				}
			}

			if (main.levPar[main.curLev, (byte)main.levParEnm.x2MAX] > 0)
			{
				int br = UnityEngine.Random.Range(main.levPar[main.curLev, (byte)main.levParEnm.x2MIN], main.levPar[main.curLev, (byte)main.levParEnm.x2MAX] + 1);
				for (int i = 0; i < br; i++)
				{
					setStt(Element.myState.x2);
				}
			}

			// Figure tiles take one of three shapes per draw.
			if (main.levPar[main.curLev, (byte)main.levParEnm.figMAX] > 0)
			{
				int br = UnityEngine.Random.Range(main.levPar[main.curLev, (byte)main.levParEnm.figMIN], main.levPar[main.curLev, (byte)main.levParEnm.figMAX] + 1);
				for (int i = 0; i < br; i++)
				{
					// Odds per draw: figStl 0.4; figStr 0.6 × 0.45 = 0.27; figCross about 0.33.
					if (UnityEngine.Random.Range(0.1f, 1.1f) < 0.5f)
					{
						setStt(Element.myState.figStl);
					}
					else if (UnityEngine.Random.Range(0.1f, 1.1f) > 0.65f)
					{
						setStt(Element.myState.figStr);
					}
					else
					{
						setStt(Element.myState.figCross);
					}

				}
			}
		}

		// levPar[lev, baseMAX] turns on the normal hint set and levPar[lev, whMAX] the extra "White" set.
		// White is a static flag read by setBase, so it must be reset right after the call.
		if (main.levPar[main.curLev, (byte)main.levParEnm.baseMAX] > 0)
		{
			setBase(clr);
		}

		if (main.levPar[main.curLev, (byte)main.levParEnm.whMAX] > 0)
		{
			White = true;
			setBase(clr);
			White = false;
		}
	}

	/// <summary>
	/// Sets a colourless state at the cell resolvePosition picks and marks it occupied. A position
	/// off the field, including (-1, -1), places nothing and returns false.
	/// </summary>
	bool setStt(Element.myState stt)
	{
		Point res = resolvePosition(posBall, stt);
		if (res.x >= 0 && res.y >= 0 && res.x < N && res.y < M)
		{


			objs[res.x, res.y].GetComponent < Element > ().setState(stt);
			activities[res.x, res.y] = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same as above, but the tile takes the ball's colour. setBase counts its hints from the
	/// returned flag.
	/// </summary>
	bool setStt(Element.myColor clr, Element.myState stt)
	{
		Point res = resolvePosition(posBall, stt);
		if (res.x >= 0 && res.y >= 0 && res.x < N && res.y < M)
		{
			objs[res.x, res.y].GetComponent < Element > ().setState(clr, stt);
			activities[res.x, res.y] = true;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Moves (x0, y0) by dist on both axes: bx true adds to x and by true adds to y; false
	/// subtracts. resolvePosition uses it for the four edge diagonals.
	/// </summary>
	void toDir(bool bx, bool by, int dist, ref int x0, ref int y0)
	{
		try
		{
			int i = bx ? 1 : -1;
			int j = by ? 1 : -1;

			x0 = x0 + i * dist;
			y0 = y0 + j * dist;
		}
		catch
		{
			x0 = 0;
			y0 = 0;
		}
	}

	/// <summary>
	/// Picks a free cell for a state relative to ball. Random cases retry until a free cell is
	/// found or the counter runs out: N + 1 tries for most cases, N + 4 for the edge diagonals. A
	/// result with x or y below 0 means none was found, and setStt then places nothing.
	/// </summary>
	Point resolvePosition(Point ball, Element.myState s)
	{
		int r;
		int count = 0;

		// (-1, -1) is the "none" result. Several cases set only x to -1, which setStt rejects in
		// the same way.
		Point P = new Point(-1, -1);

		switch (s)
		{
		// Str: any column in the ball's row.
		case Element.myState.Str:
			do
			{
				P.x = UnityEngine.Random.Range(0, N);
				P.y = ball.y;
				if (!activities[P.x, P.y])
				{
					break;
				}

			} while (count++ < N);
			break;

		case Element.myState.Col:
			do
			{
				P.y = UnityEngine.Random.Range(0, M);
				P.x = ball.x;

				if (!activities[P.x, P.y])
				{
					break;
				}
			} while (count++ < N);
			break;

		// Down needs the ball above the last row. Its range ball.y..M-1 includes the ball's own
		// cell, which is occupied, so a draw there is retried.
		case Element.myState.Down:
			if (ball.y < M - 1)
			{
				do
				{
					P.y = UnityEngine.Random.Range(ball.y, M);
					P.x = ball.x;

					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N);
			}
			else
			{
				P.x = -1;
			}
			break;

		// Up needs ball.y > 0 and draws from rows 0..ball.y-1.
		case Element.myState.Up:
			if (ball.y > 0)
			{
				do
				{
					P.y = UnityEngine.Random.Range(0, ball.y);
					P.x = ball.x;

					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N);
			}
			else
			{
				P.x = -1;
			}
			break;

		// Right draws a column left of the ball in index, 0..ball.x-1. Left below draws from
		// ball.x..N-1.
		case Element.myState.Right:
			if (ball.x > 0)
			{
				do
				{
					P.x = UnityEngine.Random.Range(0, ball.x);
					P.y = ball.y;

					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N);
			}
			else
			{
				P.x = -1;
			}
			break;

		case Element.myState.Left:
			if (ball.x < N - 1)
			{
				do
				{
					P.x = UnityEngine.Random.Range(ball.x, N);
					P.y = ball.y;

					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N);
			}
			else
			{
				P.x = -1;
			}
			break;

		// Dig1 uses the main diagonal. It tries (-r, -r) first, then (+r, +r), with r in 1..N-1.
		// If both fall off the field it returns "none" at once, without retrying.
		case Element.myState.Dig1:
			int pX = 0, pY = 0;

			do
			{
				r = UnityEngine.Random.Range(1, N);

				pX = ball.x - r;
				pY = ball.y - r;
				// Example: ball (1, 4), r = 2. (-1, 2) is off the field, so (3, 6) is tried; on a
				// 5-row field (M = 5) it is off too and the case returns none.
				if (pX < 0 || pX > N - 1 || pY < 0 || pY > M - 1)
				{
					pX = ball.x + r;
					pY = ball.y + r;

					if (pX < 0 || pX > N - 1 || pY < 0 || pY > M - 1)
					{
						P.x = -1;
						return P;
					}
				}

				P.x = pX;
				P.y = pY;



				if (!activities[P.x, P.y])
				{
					break;
				}
			} while (count++ < N);
			break;

		// Dig2 uses the other diagonal, (-r, +r) first and then (+r, -r), with the same early
		// return.
		case Element.myState.Dig2:

			pX = 0;
			pY = 0;

			do
			{
				r = UnityEngine.Random.Range(1, N);

				pX = ball.x - r;
				pY = ball.y + r;
				if (pX < 0 || pX > N - 1 || pY < 0 || pY > M - 1)
				{
					pX = ball.x + r;
					pY = ball.y - r;

					if (pX < 0 || pX > N - 1 || pY < 0 || pY > M - 1)
					{
						P.x = -1;
						return P;
					}
				}

				P.x = pX;
				P.y = pY;

				if (!activities[P.x, P.y])
				{
					break;
				}
			} while (count++ < N);
			break;



		// The edge diagonals step r cells, r starting at 1 or 2: DownL (+x, +y), DownR (-x, +y),
		// UpL (+x, -y), UpR (-x, -y). A step off the field ends the loop with an off-field P,
		// which setStt rejects.
		case Element.myState.DownL:


			if (ball.x < N - 1 && ball.y < M - 1)
			{
				do
				{
					// minr 1 or 2 sometimes rules out the adjacent cell.
					int minr = UnityEngine.Random.Range(1, 3);
					r = UnityEngine.Random.Range(minr, N);
					P.x = ball.x;
					P.y = ball.y;
					toDir(true, true, r, ref P.x, ref P.y);
					if (P.x < 0 || P.x >= N || P.y < 0 || P.y >= M)
					{
						break;
					}

					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N + 3);
			}
			else
			{
				P.x = -1;
			}
			break;

		case Element.myState.DownR:
			if (ball.x > 0 && ball.y < M - 1)
			{
				do
				{
					int minr = UnityEngine.Random.Range(1, 3);
					r = UnityEngine.Random.Range(minr, N);
					P.x = ball.x;
					P.y = ball.y;
					toDir(false, true, r, ref P.x, ref P.y);
					if (P.x < 0 || P.x >= N || P.y < 0 || P.y >= M)
					{
						break;
					}
					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N + 3);
			}
			else
			{
				P.x = -1;
			}
			break;

		case Element.myState.UpL:
			if (ball.y > 0 && ball.x < N - 1)
			{
				do
				{
					int minr = UnityEngine.Random.Range(1, 3);
					r = UnityEngine.Random.Range(minr, N);
					P.x = ball.x;
					P.y = ball.y;
					toDir(true, false, r, ref P.x, ref P.y);
					if (P.x < 0 || P.x >= N || P.y < 0 || P.y >= M)
					{
						break;
					}
					if (!activities[P.x, P.y])
					{
						break;
					}

				} while (count++ < N + 3);
			}
			else
			{
				P.x = -1;
			}
			break;

		case Element.myState.UpR:
			if (ball.y > 0 && ball.x > 0)
			{
				do
				{
					int minr = UnityEngine.Random.Range(1, 3);
					r = UnityEngine.Random.Range(minr, N);
					P.x = ball.x;
					P.y = ball.y;
					toDir(false, false, r, ref P.x, ref P.y);
					// Here the off-field case also sets x to -1 explicitly.
					if (P.x < 0 || P.x >= N || P.y < 0 || P.y >= M)
					{
						P.x = -1;
						break;
					}
					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N + 3);
			}
			else
			{
				P.x = -1;
			}
			break;

		case Element.myState.N1:
		case Element.myState.N2:
		case Element.myState.N3:
		case Element.myState.N4:
		case Element.myState.N5:
		case Element.myState.N6:
		case Element.myState.N7:
			r = UnityEngine.Random.Range(1, 5);
			// Distance is the N state's place in order: N3 gives 3. r chooses one of four
			// directions.
			P = checkNumPermis((int)s - ((int)Element.myState.N1 - 1), r, ball.x, ball.y);
			break;
		// Point: after more than one vertical hint it uses the row (b = 2); after more than one
		// horizontal hint, the column (b = 1); otherwise it picks at random. The matching counter
		// rises only when the loop broke early (count ≤ N); after N + 1 failed tries count is N +
		// 1.
		case Element.myState.Point:

			int b = 0;
			if (hVQ > 1)
			{
				b = 2;
			}
			else if (hGQ > 1)
			{
				b = 1;
			}
			else
			{
				b = UnityEngine.Random.Range(1, 3);
			}

			if (b == 1)
			{
				do
				{

					P.y = UnityEngine.Random.Range(0, M);
					P.x = ball.x;

					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N);
				if (count <= N)
				{
					hVQ++;
				}
			}
			else
			{
				do
				{
					P.x = UnityEngine.Random.Range(0, N);
					P.y = ball.y;
					if (!activities[P.x, P.y])
					{
						break;
					}
				} while (count++ < N);
				if (count <= N)
				{
					hGQ++;
				}
			}

			break;
		// Bonus tiles can go on any free cell.
		case Element.myState.Plus:
		case Element.myState.Minus:
		case Element.myState.coin:
		case Element.myState.x2:
		case Element.myState.smile:

			do
			{
				P.x = UnityEngine.Random.Range(0, N);
				P.y = UnityEngine.Random.Range(0, M);
				if (!activities[P.x, P.y])
				{
					break;
				}
			} while (count++ < N);

			break;

		// Figures avoid edges: figCross keeps both x and y inside the border, figStl only y,
		// figStr only x.
		case Element.myState.figCross:
			do
			{
				P.x = UnityEngine.Random.Range(1, N - 1);
				P.y = UnityEngine.Random.Range(1, M - 1);

				if (!activities[P.x, P.y])
				{
					break;
				}

			} while (count++ < N);
			break;
		case Element.myState.figStl:
			do
			{
				P.x = UnityEngine.Random.Range(0, N);
				P.y = UnityEngine.Random.Range(1, M - 1);

				if (!activities[P.x, P.y])
				{
					break;
				}
			} while (count++ < N);
			break;
		case Element.myState.figStr:
			do
			{
				P.x = UnityEngine.Random.Range(1, N - 1);
				P.y = UnityEngine.Random.Range(0, M);

				if (!activities[P.x, P.y])
				{
					break;
				}
			} while (count++ < N);
			break;
		default:
			P.x = -1;
			P.y = -1;
			break;
		}

		// When every try hit an occupied cell, the last candidate is still taken. It is dropped so
		// no tile is written over another.
		if (P.x >= 0 && P.y >= 0 && P.x < N && P.y < M && activities[P.x, P.y])
		{
			P.x = -1;
			P.y = -1;
		}
		return P;
	}

	/// <summary>
	/// Returns the cell dist steps from (x0, y0) in direction startVar, or (-1, -1) if that cell is
	/// off the field or occupied. No retry is made.
	/// </summary>
	Point checkNumPermis(int dist, int startVar, int x0, int y0)
	{
		Point P = new Point(-1, -1);

		// 1 decreases y, 2 increases x, 3 increases y, 4 decreases x. Example: ball (2, 5), dist
		// 3, startVar 1 gives (2, 2) if it is free.
		switch (startVar)
		{
		case 1:

			y0 = y0 - dist;
			if (y0 >= 0 && !activities[x0, y0])
			{
				P.x = x0;
				P.y = y0;
			}
			break;
		case 2:

			x0 = x0 + dist;
			if (x0 < N && !activities[x0, y0])
			{
				P.x = x0;
				P.y = y0;
			}
			break;
		case 3:

			y0 = y0 + dist;
			if (y0 < M && !activities[x0, y0])
			{
				P.x = x0;
				P.y = y0;
			}
			break;
		case 4:

			x0 = x0 - dist;
			if (x0 >= 0 && !activities[x0, y0])
			{
				P.x = x0;
				P.y = y0;
			}
			break;

		}
		return P;
	}

	/// <summary>
	/// Shows a message in main.textDeb at full alpha for 2.4 s, then fades it.
	/// </summary>
	public static IEnumerator CheatText(string s)
	{
		byte cnt = 255;
		main.textDeb.text = s;
		main.textDeb.color = new Color32(253, 87, 137, cnt);
		yield return new WaitForSeconds(2.4f);

		// 40 steps of 5 alpha, 0.05 s apart, take alpha from 255 to 55 in about 2 s.
		for (int i = 0; i < 40; ++i)
		{
			cnt -= 5;
			main.textDeb.color = new Color32(253, 87, 137, cnt);
			yield return new WaitForSeconds(0.05f);
		}

		// Then fully transparent and cleared.
		main.textDeb.color = new Color32(253, 87, 137, 0);
		main.textDeb.text = string.Empty;
	}

}
