/*
 * Runs the game's menu screens: the start window, the cup window, the confirm dialog, the
 * tournament start screen, four help pages, the level chooser and the language switch, and it
 * starts levels. A screen is shown either by moving the main camera to a marker object or by
 * raising its sprites and canvases to a positive sorting order, and hidden by moving it away or
 * lowering the order below zero. Start caches scene objects by name, so those objects must be
 * active when it runs. Screens share state through static fields on main (Lang, startTurnir,
 * startFastGame, fastGame, cnFastGameCheat, levStartWin) and through sttHelp, TCLWin and toTour
 * here. A level starts through toLevN, which calls setLevPar, then creator.Restart, then
 * hideStartWin.
 */
using UnityEngine;
using UnityEngine.UI;

public class winScnManager : MonoBehaviour {

	public static int helpWin = 1;
	/// <summary>
	/// Set true by toHelpWin and cleared by toBasePos while the camera sits on the help screen.
	/// </summary>
	public static bool sttHelp = false;
	/// <summary>
	/// True while the level chooser is on screen: set by toChooseLevel, cleared by toStartWin and
	/// toLevN.
	/// </summary>
	public static bool TCLWin = false;

	/// <summary>
	/// Assigned in the Inspector. toChooseLev is the camera target for the level chooser, and the
	/// green and grey indicators are the four page markers that sethelpPage swaps.
	/// </summary>
	public GameObject toChooseLev, indGreen1, indGreen2, indGreen3, indGreen4, indGrey1, indGrey2, indGrey3, indGrey4;
	/// <summary>
	/// Found in Start under the name "toStartT". startTourWin enables its scalerVerticUni
	/// component.
	/// </summary>
	public static GameObject toTour;
	/// <summary>
	/// The _a and _p pairs for the Ret and Lev buttons are picked by setStartLangE from the mode
	/// flags in main.
	/// </summary>
	public Sprite rus, eng, rusRes, engRes, engBLev_a, engBRet_a, engBLev_p, engBRet_p, rusBLev_p, rusBRet_p, rusBLev_a, rusBRet_a;
	public Sprite urv, dobro, pridy, viigr, kubok, en_urv, en_dobro, en_pridy, en_viigr, en_kubok;

	/// <summary>
	/// Static references found by name in Start. setStartLangE swaps their sprites for the current
	/// language.
	/// </summary>
	private static GameObject ur, db, pr, vi, kb;
	/// <summary>
	/// cnv1–cnv4 are paired with cnv5–cnv8 (1 with 5, 2 with 6, and so on), and sethelpPage always
	/// raises or lowers a pair together.
	/// </summary>
	private GameObject posLng, cnv1, cnv2, cnv3, cnv4,cnv5, cnv6, cnv7, cnv8;
	private GameObject bSnd, bRet, bHlp, bExit, bLng, bRes, bLev;
	private Text tY, tN;
	/// <summary>
	/// Becomes true once, in Update, after the arrangUni on posLng reports Done. openStartWin reads
	/// it to decide whether the language button may appear.
	/// </summary>
	private bool canShowBtnLng = false;
	/// <summary>
	/// Read when the component is created. openStartWin shows the language button right away when
	/// this is WindowsEditor.
	/// </summary>
	RuntimePlatform platform = Application.platform;
	private Camera mainCmr;
	private GameObject fieldCreator;

	/// <summary>
	/// GameObject.Find only returns active objects, so every object looked up here must be active
	/// in the scene at Start. bLng is cached before it is deactivated below, because a later Find
	/// would no longer locate it.
	/// </summary>
	void Start () {
		ur = GameObject.Find("ru_urovni");
		db = GameObject.Find("ru_dobro");
		pr = GameObject.Find("ru_proydi");
		vi = GameObject.Find("ru_viigray");
		kb = GameObject.Find("ru_kubok");
		mainCmr = Camera.main;
		fieldCreator = GameObject.Find("fieldCreator");

		toTour = GameObject.Find("toStartT");

		//---help
		cnv1 = GameObject.Find("CanvasWinLelp1");
		cnv2 = GameObject.Find("CanvasWinLelp2");
		cnv3 = GameObject.Find("CanvasWinLelp3");
		cnv4 = GameObject.Find("CanvasWinLelp4");
		cnv5 = GameObject.Find("CanvasWinLelp1e");
		cnv6 = GameObject.Find("CanvasWinLelp2e");
		cnv7 = GameObject.Find("CanvasWinLelp3e");
		cnv8 = GameObject.Find("CanvasWinLelp4e");
		//---start
		bSnd = GameObject.Find("CanvasStartE/ButtonSnd");
		bRet = GameObject.Find("CanvasStartE/ButtonRet");
		bHlp = GameObject.Find("CanvasStartE/ButtonHlp");
		bExit = GameObject.Find("CanvasStartE/ButtonExit");
		bLng = GameObject.Find("CanvasStartE/ButLang");
		bRes = GameObject.Find("CanvasStartE/ButReset");
		bLev = GameObject.Find("CanvasStartE/ButLevel");
		//---
		tY = GameObject.Find("ButAysY/Text").GetComponent<Text>();
		tN = GameObject.Find("ButAysN/Text").GetComponent<Text>();
		posLng = GameObject.Find("lnpos0");
		// Kept hidden until Update sees the layout finished, or openStartWin finds the editor
		// platform.
		bLng.SetActive(false);
        // The cup canvas starts disabled. openKuboktWin enables it.
        GameObject.Find("CanvasKubokE").GetComponent<Canvas>().enabled = false;
    }

    /// <summary>
    /// A one-shot check. Once canShowBtnLng is true, the short-circuit skips the GetComponent call
    /// on every later frame. The button is moved to langPos either way, but it is activated only if
    /// the start window is open. Otherwise the next openStartWin shows it.
    /// </summary>
    void Update() {
		if ((!canShowBtnLng) && posLng.GetComponent<arrangUni>().Done) {
			canShowBtnLng = true;
			bLng.transform.position = GameObject.Find("langPos").transform.position;
			if (main.levStartWin) {
				bLng.SetActive(true);
			}
		}
    }

    /// <summary>
    /// Opens the cup window and marks a fast-game start as pending. It resets cnFastGameCheat to 0
    /// and clears the begin-help state. Each element is centred at x = 0 and given the y of its
    /// marker object (toBd, toBu, toTour, toYWin, toText1, toBtn), so the layout follows where
    /// those markers sit in the scene.
    /// </summary>
    public void openKuboktWin() {
		main.kuboktWin = true;
        //1---startFG
        main.startFastGame = true;
        main.cnFastGameCheat = 0;
        Debug.Log("startFG");

        main.hideBan();
        main.numBegHelp = 0;
		main.beginHelp = false;
		fieldCreator.GetComponent<creator>().hideBtnNext();
		fieldCreator.GetComponent<creator>().soundKub();
		GameObject.Find("KubokE").GetComponent<SpriteRenderer>().sortingOrder = 7;
		GameObject.Find("cup").GetComponent<Transform>().position = new Vector3(0f, 0.8f, 0f);
		GameObject.Find("cup").GetComponent<SpriteRenderer>().sortingOrder = 8;
		// Sprites go to order 8 and the canvas to 9, the same layers openStartWin uses for the
		// start window.
		GameObject.Find("blocks_down").GetComponent<Transform>().position = new Vector3(0f, GameObject.Find("toBd").GetComponent<Transform>().position.y, 0f);
		GameObject.Find("blocks_down").GetComponent<SpriteRenderer>().sortingOrder = 8;
		GameObject.Find("blocks_up").GetComponent<Transform>().position = new Vector3(0f, GameObject.Find("toBu").GetComponent<Transform>().position.y, 0f);
		GameObject.Find("blocks_up").GetComponent<SpriteRenderer>().sortingOrder = 8;
		// Only the variant for the current main.Lang is moved and raised; the other one stays
		// where it is.
		if (main.Lang == main.GameLang.EN) {
			// The "toTour" looked up here by name is a separate object from the static toTour
			// field, which Start found under the name "toStartT".
			GameObject.Find("eng_tournament").GetComponent<Transform>().position = new Vector3(0f, GameObject.Find("toTour").GetComponent<Transform>().position.y, 0f);
			GameObject.Find("eng_tournament").GetComponent<SpriteRenderer>().sortingOrder = 8;
			GameObject.Find("eng_you_win").GetComponent<Transform>().position = new Vector3(0f, GameObject.Find("toYWin").GetComponent<Transform>().position.y, 0f);
			GameObject.Find("eng_you_win").GetComponent<SpriteRenderer>().sortingOrder = 8;
		}
		else {
			GameObject.Find("ru_tournament").GetComponent<Transform>().position = new Vector3(0f, GameObject.Find("toTour").GetComponent<Transform>().position.y, 0f);
			GameObject.Find("ru_tournament").GetComponent<SpriteRenderer>().sortingOrder = 8;
			GameObject.Find("ru_you_win").GetComponent<Transform>().position = new Vector3(0f, GameObject.Find("toYWin").GetComponent<Transform>().position.y, 0f);
			GameObject.Find("ru_you_win").GetComponent<SpriteRenderer>().sortingOrder = 8;
		}
        GameObject.Find("TextKubok").GetComponent<RectTransform>().position = new Vector3(0f, GameObject.Find("toText1").GetComponent<Transform>().position.y, 0f);
        GameObject.Find("ButtonKubE").GetComponent<RectTransform>().position = new Vector3(0f, GameObject.Find("toBtn").GetComponent<Transform>().position.y, 0f);

        GameObject.Find("CanvasKubokE").GetComponent<Canvas>().enabled = true;
		GameObject.Find("CanvasKubokE").GetComponent<Canvas>().sortingOrder = 9;

        // Takes column 3 of generalText, using the row given by main.Lang cast to int. openAYS
        // uses columns 4–6 of the same row.
        GameObject.Find("CanvasKubokE/TextKubok").GetComponent<Text>().text = main.generalText[(int)main.Lang, 3];
    }

	/// <summary>
	/// Lowers every cup-window layer to -3 and then hands over to toChooseLevel. Only the
	/// tournament and you-win sprites for the current main.Lang are lowered. These match the ones
	/// openKuboktWin raised as long as the language has not changed in between.
	/// </summary>
	public void hideKuboktWin() {
		main.kuboktWin = false;

        GameObject.Find("CanvasKubokE").GetComponent<Canvas>().sortingOrder = -3;
        GameObject.Find("CanvasKubokE").GetComponent<Canvas>().enabled = false;

        GameObject.Find("KubokE").GetComponent<SpriteRenderer>().sortingOrder = -3;
		GameObject.Find("cup").GetComponent<SpriteRenderer>().sortingOrder = -3;
		GameObject.Find("blocks_down").GetComponent<SpriteRenderer>().sortingOrder = -3;
		GameObject.Find("blocks_up").GetComponent<SpriteRenderer>().sortingOrder = -3;
		if (main.Lang == main.GameLang.EN) {
			GameObject.Find("eng_tournament").GetComponent<SpriteRenderer>().sortingOrder = -3;
			GameObject.Find("eng_you_win").GetComponent<SpriteRenderer>().sortingOrder = -3;
		}
		else {
			GameObject.Find("ru_tournament").GetComponent<SpriteRenderer>().sortingOrder = -3;
			GameObject.Find("ru_you_win").GetComponent<SpriteRenderer>().sortingOrder = -3;
		}
        GameObject.Find("CanvasKubokE").GetComponent<Canvas>().enabled = false;
        GameObject.Find("CanvasKubokE").GetComponent<Canvas>().sortingOrder = -3;
        // When fast-game mode is on, this leads into the level chooser. When it is off,
        // toChooseLevel runs its counter logic and may return without changing the screen.
        toChooseLevel();//или уровень
	}

	/// <summary>
	/// Resets the counter. In tournament mode it shows the tournament start screen instead of the
	/// confirm dialog.
	/// </summary>
	public void onNewGame() {
        main.cnFastGameCheat = 0;
        if (main.startTurnir) {
			startTourWin();
		}
		else {
			openAYS();
		}
	}

	/// <summary>
	/// startTurnir is cleared before hideStartWin because that method returns early while
	/// startTurnir or startFastGame is set and the counter is not 14. toLevN(0) then loads the
	/// first level and calls hideStartWin again after it clears startFastGame.
	/// </summary>
	public void StartTour() {
		main.startTurnir = false;
		hideStartWin();
		mainCmr.transform.position = new Vector3(0f, 0f, -10f);
		toLevN(0);
	}

	/// <summary>
	/// Shows the tournament start screen by moving the camera to the toStartTur marker, not by
	/// changing sorting orders.
	/// </summary>
	void startTourWin() {
		fieldCreator.GetComponent<creator>().soundWin();
		mainCmr.transform.position = GameObject.Find("toStartTur").transform.position;
		toTour.GetComponent<scalerVerticUni>().enabled = true;
	}

	/// <summary>
	/// The dialog root moves to (0, 0, -10) to appear and to y = -15 in hideAYS to leave the view.
	/// Its texts come from columns 4, 5 and 6 of the generalText row for main.Lang.
	/// </summary>
	public void openAYS() {
		GameObject.Find("toAYSwin").transform.position = new Vector3(0f, 0f, -10f);
		GameObject.Find("TextAYS").GetComponent<Text>().text = main.generalText[(int)main.Lang, 4];
		tY.text = main.generalText[(int)main.Lang, 5];
		tN.text = main.generalText[(int)main.Lang, 6];
	}

	public void hideAYS() {
		GameObject.Find("toAYSwin").transform.position = new Vector3(0f, -15f, -10f);
	}

	/// <summary>
	/// Resets state through clearAll, which also closes the dialog, then reopens the tournament
	/// start screen.
	/// </summary>
	public void restartTour() {
		clearAll();
		startTourWin();
	}

	public void clearAll() {
		main.clearStt();
		hideAYS();
	}

	//lng--------------------- 
	public void switchLang() {
		if (main.Lang == main.GameLang.EN) {
			main.Lang = main.GameLang.RU;
		}
		else {
			main.Lang = main.GameLang.EN;
		}
		setStartLangE();
        setMainLang();
		fieldCreator.GetComponent<creator>().setHelpByLang();
		fieldCreator.GetComponent<creator>().setSpriteByLng();
	}

    /// <summary>
    /// Ret gets the _p sprite while a tournament or fast-game start is pending and _a otherwise.
    /// Lev gets _a when fastGame is on and _p otherwise. Both rules are the same for each language.
    /// </summary>
    void setStartLangE() {
		if (main.Lang == main.GameLang.EN) {
			if (main.startTurnir || main.startFastGame) {
				bRet.GetComponent<Image>().sprite = engBRet_p;
			}
			else {
				bRet.GetComponent<Image>().sprite = engBRet_a;
			}
			if (main.fastGame) {
				bLev.GetComponent<Image>().sprite = engBLev_a;
			}
			else {
				bLev.GetComponent<Image>().sprite = engBLev_p;
			}
			bLng.GetComponent<Image>().sprite = eng;
			bRes.GetComponent<Image>().sprite = engRes;
			//--------utv
			ur.GetComponent<SpriteRenderer>().sprite = en_urv;
			db.GetComponent<SpriteRenderer>().sprite = en_dobro;
			pr.GetComponent<SpriteRenderer>().sprite = en_pridy;
			vi.GetComponent<SpriteRenderer>().sprite = en_viigr;
			kb.GetComponent<SpriteRenderer>().sprite = en_kubok;
		}
		else {
			if (main.startTurnir || main.startFastGame) {
				bRet.GetComponent<Image>().sprite = rusBRet_p;
			}
			else {
				bRet.GetComponent<Image>().sprite = rusBRet_a;
			}
			if (main.fastGame) {
				bLev.GetComponent<Image>().sprite = rusBLev_a;
			}
			else {
				bLev.GetComponent<Image>().sprite = rusBLev_p;
			}
			bLng.GetComponent<Image>().sprite = rus;
			bRes.GetComponent<Image>().sprite = rusRes;
			//--------utv
			ur.GetComponent<SpriteRenderer>().sprite = urv;
			db.GetComponent<SpriteRenderer>().sprite = dobro;
			pr.GetComponent<SpriteRenderer>().sprite = pridy;
			vi.GetComponent<SpriteRenderer>().sprite = viigr;
			kb.GetComponent<SpriteRenderer>().sprite = kubok;
		}
	}
	/// <summary>
	/// Rebuilds the level label from the zero-based main.curLev and main.LEVELS, with a prefix
	/// chosen by main.Lang. switchLang calls it so the label follows a language change.
	/// </summary>
	public void setMainLang() {
        string LevStr;
        // RU gets the Russian label. For example, curLev 0 with LEVELS 25 reads
        // "Level 1 / 25".
        if (main.Lang == main.GameLang.RU)
        {
            LevStr = "Уровень ";
        }
        else
        {
            LevStr = "Level ";
        }
        main.textLev.text = LevStr + (main.curLev + 1) + " / " + main.LEVELS;
    }
    //-------------------- open --------------
    public void openStartWin() {
		// levStartWin is set first, so if Update later finds the layout done, it will activate the
		// language button while this window is open.
		main.levStartWin = true;
		main.hideBan();
		// Refreshes the button sprites for the current mode flags before the window becomes
		// visible.
		setStartLangE();
		GameObject[] objs = GameObject.FindGameObjectsWithTag("startE");
		foreach (GameObject go in objs)
			go.GetComponent<SpriteRenderer>().sortingOrder = 8;
		GameObject.Find("CanvasStartE").GetComponent<Canvas>().sortingOrder = 9;

		bSnd.SetActive(true);
		bRet.SetActive(true);
		bHlp.SetActive(true);
		bExit.SetActive(true);
		bRes.SetActive(true);
		bLev.SetActive(true);

		fieldCreator.GetComponent<creator>().hideBtnNext();

		// In the editor the button shows at once. Elsewhere it waits for Update's layout check,
		// and Update activates it later because levStartWin is now true.
		if ((platform == RuntimePlatform.WindowsEditor) || canShowBtnLng) {
			bLng.SetActive(true);
		}
	}

	public void hideStartWin() {
        // While a tournament or fast-game start is pending, nothing is hidden unless the counter
        // is exactly 14. toChooseLevel calls this at counter 14, before openKuboktWin resets the
        // counter, so that call passes. Later calls return early until toLevN clears
        // startFastGame.
        if ((main.startTurnir || main.startFastGame) && (main.cnFastGameCheat != 14))
        {
            return;
        }
        // On every pass, the counter and the tournament flag are cleared before the window is
        // taken down.
        main.cnFastGameCheat = 0;
        main.startTurnir = false;

        bSnd.SetActive(false);
        bRet.SetActive(false);
        bHlp.SetActive(false);
        bExit.SetActive(false);
        bLng.SetActive(false);
        bRes.SetActive(false);
        bLev.SetActive(false);

        GameObject[] objs = GameObject.FindGameObjectsWithTag("startE");
        foreach (GameObject go in objs)
            go.GetComponent<SpriteRenderer>().sortingOrder = -2;
        GameObject.Find("CanvasStartE").GetComponent<Canvas>().sortingOrder = -2;

        // The banner comes back and levStartWin is cleared last, after all layers are lowered.
        main.showBan();
        main.levStartWin = false;
    }

    //---
    public void sethelpPage(int n) {
		if (1 <= n && n <= 4) {
			switch (n) {
				case 1:
					indGreen1.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGreen2.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen3.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen4.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGrey1.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGrey2.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey3.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey4.GetComponent<SpriteRenderer>().sortingOrder = 4;
					GameObject[] elms4 = GameObject.FindGameObjectsWithTag("help4");
					foreach (var elm in elms4) {
						elm.GetComponent<SpriteRenderer>().color = new Color(elm.GetComponent<SpriteRenderer>().color.r,
							elm.GetComponent<SpriteRenderer>().color.g, elm.GetComponent<SpriteRenderer>().color.b, 0f);
					}
					GameObject[] elms = GameObject.FindGameObjectsWithTag("help1");
					foreach (var elm in elms) {
						elm.GetComponent<SpriteRenderer>().sortingOrder = 2;
					}
					cnv4.GetComponent<Canvas>().sortingOrder = -2;
					cnv8.GetComponent<Canvas>().sortingOrder = -2;
					cnv1.GetComponent<Canvas>().sortingOrder = 3;
					cnv5.GetComponent<Canvas>().sortingOrder = 3;
					break;
				case 2:
					indGreen1.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen2.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGreen3.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen4.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGrey1.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey2.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGrey3.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey4.GetComponent<SpriteRenderer>().sortingOrder = 4;
					GameObject[] elms1 = GameObject.FindGameObjectsWithTag("help1");
					foreach (var elm in elms1) {
						elm.GetComponent<SpriteRenderer>().sortingOrder = -2;
					}
					GameObject[] elms2 = GameObject.FindGameObjectsWithTag("help2");
					foreach (var elm in elms2) {
						elm.GetComponent<SpriteRenderer>().sortingOrder = 2;
					}
					cnv2.GetComponent<Canvas>().sortingOrder = 3;
					cnv1.GetComponent<Canvas>().sortingOrder = -2;
					cnv6.GetComponent<Canvas>().sortingOrder = 3;
					cnv5.GetComponent<Canvas>().sortingOrder = -2;
					break;
				case 3:
					indGreen1.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen2.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen3.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGreen4.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGrey1.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey2.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey3.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGrey4.GetComponent<SpriteRenderer>().sortingOrder = 4;
					GameObject[] elms22 = GameObject.FindGameObjectsWithTag("help2");
					foreach (var elm in elms22) {
						elm.GetComponent<SpriteRenderer>().sortingOrder = -2;
					}
					GameObject[] elms3 = GameObject.FindGameObjectsWithTag("help3");
					foreach (var elm in elms3) {
						elm.GetComponent<SpriteRenderer>().sortingOrder = 2;
					}
					cnv3.GetComponent<Canvas>().sortingOrder = 3;
					cnv2.GetComponent<Canvas>().sortingOrder = -2;
					cnv7.GetComponent<Canvas>().sortingOrder = 3;
					cnv6.GetComponent<Canvas>().sortingOrder = -2;
					break;
				case 4:
					indGreen1.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen2.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen3.GetComponent<SpriteRenderer>().sortingOrder = -3;
					indGreen4.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey1.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey2.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey3.GetComponent<SpriteRenderer>().sortingOrder = 4;
					indGrey4.GetComponent<SpriteRenderer>().sortingOrder = -3;
					cnv4.GetComponent<Canvas>().sortingOrder = 6;
					cnv3.GetComponent<Canvas>().sortingOrder = -2;
					cnv8.GetComponent<Canvas>().sortingOrder = 6;
					cnv7.GetComponent<Canvas>().sortingOrder = -2;
					GameObject[] elms33 = GameObject.FindGameObjectsWithTag("help3");
					foreach (var elm in elms33) {
						elm.GetComponent<SpriteRenderer>().sortingOrder = -2;
					}
					GameObject[] elms4r = GameObject.FindGameObjectsWithTag("help4");
					foreach (var elm in elms4r) {
						elm.GetComponent<SpriteRenderer>().color = new Color(elm.GetComponent<SpriteRenderer>().color.r,
							elm.GetComponent<SpriteRenderer>().color.g, elm.GetComponent<SpriteRenderer>().color.b, 1f);
					}
					break;
			}
		}
		else {
			Debug.Log("err n page" + n);
		}
	}

	/// <summary>
	/// When fastGame is off, the counter works like this. Below 6 it resets to 0. From 6 to 13 each
	/// call adds 1. At exactly 14 it unlocks fast-game mode, zeroes coins and curLev, saves, closes
	/// the start window and opens the cup window. Example: from 6, eight calls reach 14 and the
	/// ninth unlocks. A counter above 14 matches no branch and stays as it is.
	/// </summary>
	public void toChooseLevel() {
        //1---fastGameCheat(levStT+)
        if (!main.fastGame) {
			if (main.cnFastGameCheat < 6) {
				main.cnFastGameCheat = 0;
			}
			else if (main.cnFastGameCheat < 14) {
				main.cnFastGameCheat++;
			}
			else if (main.cnFastGameCheat == 14) {
				main.fastGame = true;
				main.coin = 0;
				main.sumCoin = 0;
				main.curLev = 0;
				main.saveFileStt(0);
				hideStartWin();
				openKuboktWin();
				return;
			}
		}
		else {
            main.cnFastGameCheat = 0;
		}
		//1---
		if (!main.fastGame) {
			return;
		}
		main.hideBan();
        fieldCreator.GetComponent<creator>().emptySound();
		TCLWin = true;
		mainCmr.transform.position = toChooseLev.transform.position;
		// upTclPos goes to the screen's top edge.
        GameObject.Find("upTclPos").transform.position = new Vector3(GameObject.Find("upTclPos").transform.position.x,
                 mainCmr.ScreenToWorldPoint(new Vector3(0f, Screen.height, 0f)).y, 0f);
       
            // The cup is placed halfway between the two marker heights; for example, y values 4
            // and 2 put it at 3. Its z is set to 10.
            float pnt1 = GameObject.Find("TCLUpDnPos").transform.position.y;
        float pnt2 = GameObject.Find("TCLBtnUpPos").transform.position.y;
       
        GameObject.Find("kubokTCL").transform.position = new Vector3(GameObject.Find("kubokTCL").transform.position.x,
            (pnt1 + pnt2) / 2f, 10f);
          
    }

    /// <summary>
    /// The help screen lives at creator.toHelp's position, so showing it is only a camera move.
    /// </summary>
    public void toHelpWin() {
		main.hideBan();
		mainCmr.transform.position = creator.toHelp.transform.position;
		sttHelp = true;
	}


	/// <summary>
	/// TCLWin is cleared because the camera leaves the level chooser here.
	/// </summary>
	public void toStartWin() {
		TCLWin = false;
		openStartWin();
		mainCmr.transform.position = new Vector3(0f, 0f, -10f);
	}


	/// <summary>
	/// Brings the camera back home from help or another screen. The banner returns only if the
	/// start window is closed, since hideStartWin shows it itself later.
	/// </summary>
	public void toBasePos() {
		mainCmr.transform.position = new Vector3(0f, 0f, -10f);
		sttHelp = false;
        fieldCreator.GetComponent<creator>().emptySound();
        if (!main.levStartWin) {
			main.showBan();
		}
	}


	/// <summary>
	/// Copies one row of levPar into the game state and resets coins.
	/// </summary>
	private void setLevPar(int i) {
		// i must be a valid row of main.levPar. Each column is addressed by casting a levParEnm
		// member to byte.
		main.N = main.levPar[i, (byte)main.levParEnm.N];
		main.M = main.levPar[i, (byte)main.levParEnm.M];
		main.curLev = i;
		main.sumCoin = 0;
		main.coin = 0;
		main.TRY = main.levPar[i, (byte)main.levParEnm.Try];
		main.BALL = main.levPar[i, (byte)main.levParEnm.Ball];
		main.levSum = main.levPar[i, (byte)main.levParEnm.LevSum];

		main.baseMIN = main.levPar[i, (byte)main.levParEnm.baseMIN];
		main.baseMAX = main.levPar[i, (byte)main.levParEnm.baseMAX];

		main.whMIN = main.levPar[i, (byte)main.levParEnm.whMIN];
		main.whMAX = main.levPar[i, (byte)main.levParEnm.whMAX];
	}



	/// <summary>
	/// i equal to LEVELS is clamped to the last row (LEVELS 25, i 25 → 24); no other value is
	/// clamped. winLevStrtFG runs only in fast-game mode when a level button set mustOpenFG.
	/// startFastGame is cleared before hideStartWin so its guard lets the window close, unless
	/// startTurnir is still set.
	/// </summary>
	public void toLevN(int i) {
		if (i == main.LEVELS) { 
			i = main.LEVELS - 1; 
		}
		if (main.fastGame && main.mustOpenFG) {
			fieldCreator.GetComponent<creator>().winLevStrtFG(i); 
		}
		main.mustOpenFG = false;
		main.startFastGame = false;
		TCLWin = false;
		setLevPar(i);
		fieldCreator.GetComponent<creator>().Restart();
		mainCmr.transform.position = new Vector3(0f, 0f, -10f);
		hideStartWin();
	}

	/// <summary>
	/// Button handlers: toLevK sets mustOpenFG and then loads the zero-based level K−1, so toLevN
	/// calls winLevStrtFG when fast-game mode is on.
	/// </summary>
	public void toLev1() {
		main.mustOpenFG = true;
		toLevN(0);
	}
	public void toLev2() {
		main.mustOpenFG = true;
		toLevN(1);
	}
	public void toLev3() {
		main.mustOpenFG = true;
		toLevN(2);
	}
	public void toLev4() {
		main.mustOpenFG = true;
		toLevN(3);
	}
	public void toLev5() {
		main.mustOpenFG = true;
		toLevN(4);
	}
	public void toLev6() {
		main.mustOpenFG = true;
		toLevN(5);
	}
	public void toLev7() {
		main.mustOpenFG = true;
		toLevN(6);
	}
	public void toLev8() {
		main.mustOpenFG = true;
		toLevN(7);
	}
	public void toLev9() {
		main.mustOpenFG = true;
		toLevN(8);
	}
	public void toLev10() {
		main.mustOpenFG = true;
		toLevN(9);
	}
	public void toLev11() {
		main.mustOpenFG = true;
		toLevN(10);
	}
	public void toLev12() {
		main.mustOpenFG = true;
		toLevN(11);
	}
	public void toLev13() {
		main.mustOpenFG = true;
		toLevN(12);
	}
	public void toLev14() {
		main.mustOpenFG = true;
		toLevN(13);
	}
	public void toLev15() {
		main.mustOpenFG = true;
		toLevN(14);
	}
	public void toLev16() {
		main.mustOpenFG = true;
		toLevN(15);
	}
	public void toLev17() {
		main.mustOpenFG = true;
		toLevN(16);
	}
	public void toLev18() {
		main.mustOpenFG = true;
		toLevN(17);
	}
	public void toLev19() {
		main.mustOpenFG = true;
		toLevN(18);
	}
	public void toLev20() {
		main.mustOpenFG = true;
		toLevN(19);
	}
	public void toLev21() {
		main.mustOpenFG = true;
		toLevN(20);
	}
	public void toLev22() {
		main.mustOpenFG = true;
		toLevN(21);
	}
	public void toLev23() {
		main.mustOpenFG = true;
		toLevN(22);
	}
	public void toLev24() {
		main.mustOpenFG = true;
		toLevN(23);
	}
	public void toLev25() {
		main.mustOpenFG = true;
		toLevN(24);
	}


    /// <summary>
    /// Flips main.regLight. Turning it on calls creator.halfClearAll, and turning it off calls
    /// creator.closeAll.
    /// </summary>
    public void onLight() {
        main.regLight = !main.regLight;
        if (main.regLight) {
            fieldCreator.GetComponent<creator>().halfClearAll();
        }
        else {
            fieldCreator.GetComponent<creator>().closeAll();
        }
    }


}
