/*
 * Holds the game's shared state and drives the hint display. Static fields carry the level table,
 * counters, localized strings and references to scene sprites and text labels, so other classes
 * read and write them directly. Start has to run first: it finds sprites and Text components by
 * scene path, fills the move and coin labels, subscribes onTouch to Element.onTouch and, on
 * Android or iPhone, lowers render settings and loads a bottom banner ad. After that, each touch
 * refreshes those labels and swaps the single hint image shown in the help square. readFileStt,
 * saveFileStt and clearStt keep progress in a small binary file under persistentDataPath, and
 * reading and writing use the same field order.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class main : MonoBehaviour {
	private const string idProgram = "ca-app-pub-0000000000000000~0000000000";
	private const string idBaner = "ca-app-pub-0000000000000000/0000000000";
	/// <summary>
	/// Created only on Android or iPhone in Start and stays null on other platforms, which is why
	/// hideBan and showBan check the platform before using it.
	/// </summary>
	private static BannerView myBan;
	private static AdRequest request;

	/// <summary>
	/// Read once when the class is initialized; every platform check in this class compares against
	/// this cached value.
	/// </summary>
	static RuntimePlatform platform = Application.platform;

	/// <summary>
	/// The byte values serve as the first index into levNames, generalText, begHelpText and
	/// helpDnText, and are saved to the file as a byte. Reordering them would swap the languages
	/// and misread existing saves.
	/// </summary>
	public enum GameLang : byte{RU=0,EN=1};

    public delegate void dNoParam ();
	/// <summary>
	/// Raised from onButton; subscribers live outside this class.
	/// </summary>
	public static event dNoParam OpenAll;

	public static bool fastGame = false;
	public static bool mustOpenFG = false;
	public static int TRY = 12;
	public static int BALL = 2;
	public static int coin = 0;
	public static int sumCoin = 0;
	public static int curLev = 0;
	public static int levSum = 300;
	public static int cnBall = 0;
	//======for test============
	public static int cnGame = 0;
	public static int cnFastGameCheat = 0;
	public static int cnCheat1 = 0;
	public static int cnCheat2 = 0;
	//valiables for Level mode-------
	static int cntry;
	/// <summary>
	/// Matches the 25 rows of levPar and the 25 names per language in levNames, and is the divisor
	/// shown in the level label, as in "Level 4 / 25".
	/// </summary>
	public static readonly int LEVELS = 25;
	public static readonly int REST_MULT = 10;
	/// <summary>
	/// The getter clamps negatives to zero while the setter stores the raw value. After cnTry = -2,
	/// for example, cnTry reads 0, yet the stored count stays -2 until it is set again.
	/// </summary>
	public static int cnTry {
		get {
			if (cntry<0) return 0;
			else return cntry;
		}
		set { cntry = value; }
	}

	public static GameLang Lang = GameLang.RU;
	public static float volume = 1f;
	public static float win1_pos = 1f;

	public static float DIFF = 0.05f;
	public static int N = 6;
	public static int M = 7;
	/// <summary>
	/// Size of each per-colour sprite array: slot 0 is the ball, 1 to 3 the row/column hints, 4 to
	/// 11 the eight arrows, 12 and 13 the diagonals, and 14 to 20 the distance numbers 1 to 7, as
	/// the Find paths in Start lay them out.
	/// </summary>
	public static readonly int COLOR_STT_SZ = 21;
	
	public static int baseMIN = 0;
	public static int baseMAX = 0;
	public static int whMIN = 0;
	public static int whMAX = 0;

	public static bool btnNextActive = false;
	public static bool btnNextActiveOld = true;
	public static bool beginHelp = false;
	public static bool levStartedYetFromStart = false;
	public static bool levStartWin = false;
	public static bool startTurnir = false;
	public static bool startFastGame = false;
	public static bool kuboktWin = false;
	public static bool regLight = false;
	public static bool mustHalfColor = false;
	public static int numBegHelp = 0;
	
	public enum sttBtnNext : int {None=0,Win=1,Lose=2,FinLev=3,StrLev=4,BegHelp=5};
	public static sttBtnNext sBtnNext = sttBtnNext.None;

	public static bool mustOpenStr = false;
	public static bool mustOpenStl = false;
	public static bool mustOpenCrs = false;


	/// <summary>
	/// Column order of levPar, used by casting a member to byte. M comes before N, so each row
	/// lists M first; clearStt reads both columns this way.
	/// </summary>
	public enum levParEnm : byte{Try=0, M, N, Ball, LevSum, baseMIN, baseMAX, 
		minusMIN, minusMAX, figMIN, figMAX, whMIN, whMAX, 
		plusMIN, plusMAX, coinMIN, coinMAX, x2MIN, x2MAX, smMIN, smMAX, Deduct};
	/// <summary>
	/// One row per level, indexed by curLev, with 22 columns in levParEnm order. Row 4, for
	/// example, gives 16 tries, M 7, N 7, 3 balls, LevSum 1000 and Deduct 10. Adding a column means
	/// adding a levParEnm member in the same place.
	/// </summary>
	public static int[,] levPar = new int[,] {
		{14, 7, 6, 2, 300,  5, 7,  0, 0,  0, 0, 0, 0,  2, 3, 0, 1,  0, 0, 0, 0, 0},
		{16, 7, 6, 3, 500,  4, 6,  0, 0,  0, 0, 0, 0,  2, 3, 1, 2,  0, 0, 0, 0, 0},
		{15, 7, 6, 3, 700,  4, 6,  0, 0,  2, 3, 0, 0,  2, 3, 1, 2,  0, 0, 0, 0, 0},
		{18, 7, 7, 3, 800,  4, 5,  0, 1,  1, 3, 0, 0,  1, 2, 1, 2,  0, 0, 0, 0, 0},
		{16, 7, 7, 3, 1000, 3, 5,  0, 1,  1, 3, 1, 4,  1, 2, 2, 3,  0, 0, 0, 0, 10},
		{14, 7, 7, 2, 1500, 3, 5,  0, 1,  1, 2, 0, 0,  2, 3, 7, 12, 2, 3, 0, 0, 10},
		{18, 7, 7, 3, 1000, 4, 5,  6, 10, 1, 2, 1, 2,  0, 0, 2, 3,  0, 1, 0, 0, 10},
		{16, 7, 7, 3, 1000, 0, 0,  1, 2,  2, 3, 7, 10, 1, 2, 1, 3,  0, 1, 0, 0, 10},
		{19, 7, 7, 4, 1200, 3, 5,  1, 2,  2, 3, 0, 2,  1, 2, 1, 3,  0, 1, 0, 1, 10},
		{22, 7, 7, 4, 1200, 0, 0,  1, 2,  6, 8, 0, 0,  3, 4, 2, 3,  0, 1, 0, 1, 20},
		{18, 8, 7, 3, 1200, 3, 5,  2, 3,  1, 3, 0, 3,  1, 2, 1, 3,  0, 1, 0, 1, 20},
		{14, 8, 7, 3, 1000, 3, 5,  0, 0,  1, 3, 0, 3,  4, 7, 1, 3,  0, 1, 0, 1, 20},
		{5,  8, 7, 1, 500,  7, 10, 0, 0,  4, 5, 0, 0,  3, 4, 3, 5,  2, 3, 0, 1, 10},
		{21, 8, 7, 4, 1000, 3, 5,  1, 2,  0, 0, 0, 0,  1, 2, 1, 3,  0, 1, 3, 4, 20},
		{21, 8, 7, 4, 1200, 0, 0,  1, 3,  0, 2, 8, 12, 1, 2, 1, 3,  1, 2, 0, 1, 30},
		{21, 8, 7, 4, 1500, 3, 5,  2, 3,  1, 3, 1, 3,  1, 2, 1, 3,  0, 2, 0, 1, 30},
		{26, 8, 7, 4, 1200, 0, 0,  1, 2,  7, 8, 0, 0,  4, 5, 2, 3,  0, 2, 0, 0, 30},
		{12, 8, 7, 2, 1000, 1, 2,  1, 2,  3, 5, 5, 6,  1, 2, 1, 3,  0, 2, 0, 0, 30},
		{22, 8, 7, 4, 2000, 3, 5,  2, 3,  1, 3, 1, 2,  1, 2, 6, 10, 2, 3, 0, 0, 30},
		{20, 8, 8, 3, 1200, 3, 4,  1, 2,  2, 3, 2, 3,  1, 2, 1, 2,  0, 2, 0, 1, 40},
		{22, 8, 8, 4, 1600, 4, 5,  2, 3,  2, 3, 3, 4,  1, 2, 1, 3,  0, 2, 0, 1, 40},
		{7,  8, 8, 1, 700,  5, 10, 0, 0,  5, 7, 0, 0,  3, 4, 5, 7,  2, 3, 0, 0, 20},
		{27, 9, 8, 4, 1600, 3, 4,  2, 3,  1, 3, 1, 3,  1, 2, 1, 3,  0, 2, 0, 1, 40},
		{26, 9, 8, 4, 1700, 3, 4,  8, 11, 1, 3, 2, 3,  0, 0, 2, 3,  0, 2, 0, 0, 40},
		{25, 9, 8, 4, 2500, 3, 4,  4, 5,  0, 1, 1, 3,  0, 1, 0, 1,  0, 0, 0, 0, 50}};

	/// <summary>
	/// Indexed as [language byte, level index], so each language row needs exactly LEVELS names in
	/// level order.
	/// </summary>
	public static string[,] levNames = new string[,] {{"Учись, студент!", "Больше шаров", "Открой фигуры", "Поле растет", "Белые ходоки", "Деньги-деньги!", "Вредные шары", "Только белые", "Еще больше шаров", "Только фигуры", "Перекати поле", "Мало ходов", "Одинокий волк", "Мистер Смайл", "Только белые 2", "Просто играй", "Только фигуры 2", "Сладкая парочка", "И снова деньги", "Меньше, но больше", "Просто играй 2", "Один в поле", "Шаромания", "Вредные шары 2", "Шарминатор"},
													  {"Study, student!", "More balls", "Open shapes", "Field is growing", "White Walkers", "Coins-coins!", "Wicked balls", "Only whites", "More balls", "Only shapes", "Rolling stone", "Short on moves", "Lone Wolf", "Mr. Smile", "Only whites 2", "Keep playing", "Only shapes 2", "Gruesome-twosome", "Coins again!", "Less but more", "Just keep going", "Lone warrior", "Ballpassion", "Wicked balls 2", "Ballminator"}};
	/// <summary>
	/// Indexed as [language byte, phrase]; onTouch uses phrase 0 as the hint text for any white
	/// cell.
	/// </summary>
	public static readonly string[,] generalText = new string[,] {{"цвет шара неизвестен",                                                       "Цель: ",      "Уровень ",                                                      "Режим \"Уровни\" открыт","НАЧАТЬ ТУРНИР ЗАНОВО?", "Да","Нет", "Уровни", "Новая игра","Ru", "ОЧКИ:", "СЧЕТ:"},
															  {"colour is unknown",                                                      "Goal: ",      "Level ",                                                        "You've opened the \"Levels\" mode","START THE NEW TOURNAMENT?", "Yes","No", "Level", "New game","En", "POINTS:", "SCORE:"}};
	
	public static readonly string[,] begHelpText = new string[,] {{"Ваша цель -\n найти цветные шары,\nоткрывая клетки","Здесь -\nчисло найденных\n шаров","Ваши попытки\nограничены","Вы получите\nочки, если найдете\nвсе шары",
															"Читайте подсказки!\nУдачи!",""},
															{"Your goal is to find\nthe colorful balls by\nclicking on cells", "This is\nthe number of\nballs found", "Your moves\nare limited",		 "If you find all balls\nyou'll get points",
															"Don't forget the hints\nGood luck!",""}};
	
	/// <summary>
	/// Indexed directly by (int) of Element.myState, so its order has to follow that enum's values.
	/// Unlike the other text tables it is an instance field, read only through this component's
	/// onTouch.
	/// </summary>
	private string[,] helpDnText = new string[,] {	{"шар найден","шар в этой строке или столбце","шар в этом столбце","шар в этой строке","шар спрятан\nпо стрелке","шар спрятан\nпо стрелке","шар спрятан\nпо стрелке","шар спрятан\nпо стрелке","шар спрятан\nпо стрелке","шар спрятан\nпо стрелке","шар спрятан\nпо стрелке","шар спрятан\nпо стрелке","шар спрятан\nпо диагонали","шар спрятан\nпо диагонали","число клеток\nдо шара","число клеток\nдо шара","число клеток\nдо шара","число клеток\nдо шара","число клеток\nдо шара","число клеток\nдо шара","число клеток\nдо шара","плюс ход","минус ход","открой фигуру","открой фигуру","открой фигуру",                                      "10 монет",                                     "монеты на 2","открывает строку\nили столбец","",""},
                                                	 {"Ball found","Ball in this row or column",   "ball in this column", "Ball in this line", "Check this direction", "Check this direction", "Check this direction", "Check this direction", "Check this direction", "Check this direction", "Arrow points at the ball's direction", "Check this direction", "Ball in this diagonal", "Ball in this diagonal", "Number of cells to the ball ", "Number of cells to the ball ", "Number of cells to the ball ", "Number of cells to the ball ", "Number of cells to the ball ", "Number of cells to the ball ", "Number of cells to the ball ", "Plus one move", "Minus one move", "Open a shape", "Open a shape", "Open a shape", "10 coins", "Coins x2", "Opens a row or column","",""}};

	public static GameObject blueSS;
	public static GameObject greenSS;
	public static GameObject redSS;
	public static GameObject pinkSS;

	public static GameObject[] redState;
	public static GameObject[] greenState;
	public static GameObject[] blueState;
	public static GameObject[] purpleState;
	public static GameObject[] whiteState;
	public static GameObject[] generalState;
	/// <summary>
	/// Assigned in the Inspector, not in Start; of these three arrays only whiteSS is used here, by
	/// hideWhiteStars.
	/// </summary>
	public GameObject[] point3G;
	public GameObject[] point4G;
	public GameObject[] whiteSS;

	/// <summary>
	/// The one hint sprite currently shown in the help square. Each touch parks it at (30,30,0)
	/// with sorting order 2 before a new one takes its place, so at most one hint is raised at a
	/// time.
	/// </summary>
	private static GameObject tmpHelp;
	private GameObject posHlpSqu;
	

	public static Text tryText;
	public static Text textCoin;
	public static Text textCoins;
	public static Text textCoins2;
	public static Text textLev;
	public static Text textLev2;
	public static Text textOchki;
	public static Text textSchet;
	public static Text textHlpDn;
	public static Text textOchkiLose;
	public static Text textSchetLose;
	public static Text TextEE;
	public static Text TextUr;
	public static Text TextUs;
	public static Text TextBegH;
	public static Text textDeb;

	/// <summary>
	/// Does nothing on platforms where Start did not create the banner.
	/// </summary>
	public static void hideBan() {
		if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
			myBan.Hide();
		}
	}
	public static void showBan() {
		if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
			myBan.Show();
		}
	}

	/// <summary>
	/// Unity calls this once before the first frame. Every GameObject.Find below returns null if
	/// the scene path is missing or inactive, and the GetComponent&lt;Text&gt; chains would then
	/// throw.
	/// </summary>
	void Start(){
		cnTry = TRY;
		redState    = new GameObject[COLOR_STT_SZ];
		greenState  = new GameObject[COLOR_STT_SZ];
		blueState   = new GameObject[COLOR_STT_SZ];
		purpleState = new GameObject[COLOR_STT_SZ];
		// White cells have no ball or number images, so they get only 14 slots. generalState gets
		// 19, but only slots 11 to 18 are filled, which matches the stt-10 index that onTouch uses
		// for bonus states.
		whiteState  = new GameObject[14];
		generalState = new GameObject[19];
		
		redSS    = GameObject.Find ("allImgHold/redSS");
		pinkSS   = GameObject.Find ("allImgHold/pinkSS");
		blueSS   = GameObject.Find ("allImgHold/blueSS");
		greenSS  = GameObject.Find ("allImgHold/greenSS");

		generalState[12] = GameObject.Find ("allImgHold/popitka_minus");
		generalState[11] = GameObject.Find ("allImgHold/popitka_plus");
		generalState[14] = GameObject.Find ("allImgHold/figure_2");
		generalState[13] = GameObject.Find ("allImgHold/figure_3");
		generalState[15] = GameObject.Find ("allImgHold/figure_1");
		generalState[17] = GameObject.Find ("allImgHold/x2");
		generalState[18] = GameObject.Find ("allImgHold/smile");
		generalState[16] = GameObject.Find ("allImgHold/coin");
		
		// Slot 0 stays empty on purpose, so indices 1 to 13 line up with the coloured arrays.
		whiteState[0]  = null;	
		whiteState[1]  = GameObject.Find ("allImgHold/white_podskazka_stroka_sto");
		whiteState[2]  = GameObject.Find ("allImgHold/white_podskazka_stol");
		whiteState[3]  = GameObject.Find ("allImgHold/white_podskazka_stroka");
		whiteState[4]  = GameObject.Find ("allImgHold/white_arrow_up");
		whiteState[5]  = GameObject.Find ("allImgHold/white_arrow_down");
		whiteState[6]  = GameObject.Find ("allImgHold/white_arrow_left");
		whiteState[7]  = GameObject.Find ("allImgHold/white_arrow_right");
		whiteState[8]  = GameObject.Find ("allImgHold/white_arrow_left_up");
		whiteState[9]  = GameObject.Find ("allImgHold/white_arrow_right_up");
		whiteState[10] = GameObject.Find ("allImgHold/white_arrow_right_down");
		whiteState[11] = GameObject.Find ("allImgHold/white_arrow_left_down");
		whiteState[12] = GameObject.Find ("allImgHold/white_podskazka_diagonal1");
		whiteState[13] = GameObject.Find ("allImgHold/white_podskazka_diagonal2");
		
		purpleState[0]  = GameObject.Find ("allImgHold/violet_ball");	
		purpleState[1]  = GameObject.Find ("allImgHold/violet_podskazka_stroka_sto");
		purpleState[2]  = GameObject.Find ("allImgHold/violet_podskazka_stol");
		purpleState[3]  = GameObject.Find ("allImgHold/violet_podskazka_stroka");
		purpleState[4]  = GameObject.Find ("allImgHold/violet_arrow_up");
		purpleState[5]  = GameObject.Find ("allImgHold/violet_arrow_down");
		purpleState[6]  = GameObject.Find ("allImgHold/violet_arrow_left");
		purpleState[7]  = GameObject.Find ("allImgHold/violet_arrow_right");
		purpleState[8]  = GameObject.Find ("allImgHold/violet_arrow_left_up");
		purpleState[9]  = GameObject.Find ("allImgHold/violet_arrow_right_up");
		purpleState[10] = GameObject.Find ("allImgHold/violet_arrow_right_down");
		purpleState[11] = GameObject.Find ("allImgHold/violet_arrow_left_down");
		purpleState[12] = GameObject.Find ("allImgHold/violet_podskazka_diagonal1");
		purpleState[13] = GameObject.Find ("allImgHold/violet_podskazka_diagonal2");
		purpleState[14] = GameObject.Find ("allImgHold/violet_1");
		purpleState[15] = GameObject.Find ("allImgHold/violet_2");
		purpleState[16] = GameObject.Find ("allImgHold/violet_3");
		purpleState[17] = GameObject.Find ("allImgHold/violet_4");
		purpleState[18] = GameObject.Find ("allImgHold/violet_5");
		purpleState[19] = GameObject.Find ("allImgHold/violet_6");
		purpleState[20] = GameObject.Find ("allImgHold/violet_7");
		
		redState[0]  = GameObject.Find ("allImgHold/orange_ball");	
		redState[1]  = GameObject.Find ("allImgHold/orange_podskazka_stroka_sto");
		redState[2]  = GameObject.Find ("allImgHold/orange_podskazka_stol");
		redState[3]  = GameObject.Find ("allImgHold/orange_podskazka_stroka");
		redState[4]  = GameObject.Find ("allImgHold/orange_arrow_up");
		redState[5]  = GameObject.Find ("allImgHold/orange_arrow_down");
		redState[6]  = GameObject.Find ("allImgHold/orange_arrow_left");
		redState[7]  = GameObject.Find ("allImgHold/orange_arrow_right");
		redState[8]  = GameObject.Find ("allImgHold/orange_arrow_left_up");
		redState[9]  = GameObject.Find ("allImgHold/orange_arrow_right_up");
		redState[10] = GameObject.Find ("allImgHold/orange_arrow_right_down");
		redState[11] = GameObject.Find ("allImgHold/orange_arrow_left_down");
		redState[12] = GameObject.Find ("allImgHold/orange_podskazka_diagonal1");
		redState[13] = GameObject.Find ("allImgHold/orange_podskazka_diagonal2");
		redState[14] = GameObject.Find ("allImgHold/orange_1");
		redState[15] = GameObject.Find ("allImgHold/orange_2");
		redState[16] = GameObject.Find ("allImgHold/orange_3");
		redState[17] = GameObject.Find ("allImgHold/orange_4");
		redState[18] = GameObject.Find ("allImgHold/orange_5");
		redState[19] = GameObject.Find ("allImgHold/orange_6");
		redState[20] = GameObject.Find ("allImgHold/orange_7");
		
		greenState[0]  = GameObject.Find ("allImgHold/green_ball");	
		greenState[1]  = GameObject.Find ("allImgHold/green_podskazka_stroka_sto");
		greenState[2]  = GameObject.Find ("allImgHold/green_podskazka_stol");
		greenState[3]  = GameObject.Find ("allImgHold/green_podskazka_stroka");
		greenState[4]  = GameObject.Find ("allImgHold/green_arrow_up");
		greenState[5]  = GameObject.Find ("allImgHold/green_arrow_down");
		greenState[6]  = GameObject.Find ("allImgHold/green_arrow_left");
		greenState[7]  = GameObject.Find ("allImgHold/green_arrow_right");
		greenState[8]  = GameObject.Find ("allImgHold/green_arrow_left_up");
		greenState[9]  = GameObject.Find ("allImgHold/green_arrow_right_up");
		greenState[10] = GameObject.Find ("allImgHold/green_arrow_right_down");
		greenState[11] = GameObject.Find ("allImgHold/green_arrow_left_down");
		greenState[12] = GameObject.Find ("allImgHold/green_podskazka_diagonal1");
		greenState[13] = GameObject.Find ("allImgHold/green_podskazka_diagonal2");
		greenState[14] = GameObject.Find ("allImgHold/green_1");
		greenState[15] = GameObject.Find ("allImgHold/green_2");
		greenState[16] = GameObject.Find ("allImgHold/green_3");
		greenState[17] = GameObject.Find ("allImgHold/green_4");
		greenState[18] = GameObject.Find ("allImgHold/green_5");
		greenState[19] = GameObject.Find ("allImgHold/green_6");
		greenState[20] = GameObject.Find ("allImgHold/green_7");
		
		blueState[0]  = GameObject.Find ("allImgHold/blue_ball");	
		blueState[1]  = GameObject.Find ("allImgHold/blue_podskazka_stroka_sto");
		blueState[2]  = GameObject.Find ("allImgHold/blue_podskazka_stol");
		blueState[3]  = GameObject.Find ("allImgHold/blue_podskazka_stroka");
		blueState[4]  = GameObject.Find ("allImgHold/blue_arrow_up");
		blueState[5]  = GameObject.Find ("allImgHold/blue_arrow_down");
		blueState[6]  = GameObject.Find ("allImgHold/blue_arrow_left");
		blueState[7]  = GameObject.Find ("allImgHold/blue_arrow_right");
		blueState[8]  = GameObject.Find ("allImgHold/blue_arrow_left_up");
		blueState[9]  = GameObject.Find ("allImgHold/blue_arrow_right_up");
		blueState[10] = GameObject.Find ("allImgHold/blue_arrow_right_down");
		blueState[11] = GameObject.Find ("allImgHold/blue_arrow_left_down");
		blueState[12] = GameObject.Find ("allImgHold/blue_podskazka_diagonal1");
		blueState[13] = GameObject.Find ("allImgHold/blue_podskazka_diagonal2");
		blueState[14] = GameObject.Find ("allImgHold/blue_1");
		blueState[15] = GameObject.Find ("allImgHold/blue_2");
		blueState[16] = GameObject.Find ("allImgHold/blue_3");
		blueState[17] = GameObject.Find ("allImgHold/blue_4");
		blueState[18] = GameObject.Find ("allImgHold/blue_5");
		blueState[19] = GameObject.Find ("allImgHold/blue_6");
		blueState[20] = GameObject.Find ("allImgHold/blue_7");
		// Gives tmpHelp a real object before the first touch, because onTouch and clearHlp move it
		// before replacing it.
		tmpHelp       = GameObject.Find ("allImgHold/blue_7");
		posHlpSqu   = GameObject.Find("posHlpSqu");

		tryText      = GameObject.Find ("TextTry").        GetComponent<Text>();
		textCoin     = GameObject.Find ("TextCoin").       GetComponent<Text>();
		textCoins    = GameObject.Find ("TextCoins").      GetComponent<Text>();
		textCoins2    = GameObject.Find ("TextCoins2").      GetComponent<Text>();
		TextBegH     = GameObject.Find ("TextBegH").       GetComponent<Text>();
		textDeb     = GameObject.Find ("TextDeb").        GetComponent<Text>();
		textOchki    = GameObject.Find ("TextOchki").      GetComponent<Text>();
		textSchet    = GameObject.Find ("TextSchet").      GetComponent<Text>();
		textOchkiLose= GameObject.Find ("TextOchkiLose").  GetComponent<Text>();
		textSchetLose= GameObject.Find ("TextSchetLose").  GetComponent<Text>();
		textLev2      = GameObject.Find ("TextLevels2").      GetComponent<Text>();
		textLev      = GameObject.Find ("TextLevels").      GetComponent<Text>();
		textHlpDn    = GameObject.Find ("TextHelpDn").     GetComponent<Text>();
		TextEE       = GameObject.Find ("TextEE").         GetComponent<Text>();
		TextUr       = GameObject.Find ("TextUr").         GetComponent<Text>();
		TextUs       = GameObject.Find ("TextUs").         GetComponent<Text>();

		// Shows the starting move count (TRY, 12 by default) and the coin count before any touch
		// happens.
		tryText.text = cnTry.ToString();
		textCoin.text = coin.ToString ();
		textCoins.text = "0";
		// Subscribes this instance's handler to a static event, so the event keeps a reference to
		// this component.
		Element.onTouch += onTouch;

		if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
			// vSyncCount is set to 0 right after, because Unity ignores targetFrameRate while
			// vSync is on. sleepTimeout is in seconds, so the screen may dim after 8 minutes
			// without input.
			Application.targetFrameRate = 20;
			QualitySettings.vSyncCount = 0;
			QualitySettings.antiAliasing = 0;
			QualitySettings.shadowCascades = 0;
			QualitySettings.shadowDistance = 5f;
			Screen.sleepTimeout = 480;
			
			// The banner is created, loaded and shown here once; afterwards only hideBan and
			// showBan toggle it.
			myBan = new BannerView(idBaner, AdSize.Banner, AdPosition.Bottom);
			request = new AdRequest.Builder().Build();
			myBan.LoadAd(request);
			myBan.Show();
		}

	}
	/// <summary>
	/// Loads saved progress, or on first run, with no file, sets first-run flags and picks the
	/// language from the system.
	/// </summary>
	public static void readFileStt() {
		string path = Path.Combine (Application.persistentDataPath, "fnbstt.dat");
		if (File.Exists (path)) {
			string curStr1;

			// Reads in the exact order saveFileStt writes: int sumCoin, int level, float volume,
			// language byte, fastGame bool. A shorter or reordered file makes the reader throw at
			// end of stream or misassign the fields.
			using (BinaryReader reader = new BinaryReader(File.Open (path, FileMode.Open))) {
				sumCoin = reader.ReadInt32();
				curLev  = reader.ReadInt32();
				volume  = reader.ReadSingle();
				Lang    = (GameLang)reader.ReadByte();
				fastGame= reader.ReadBoolean();
			}
			if(Lang==GameLang.RU) curStr1 = "Уровень ";
			else curStr1 = "Level ";
			// A save made after the last level holds LEVELS: taken as the last level, as toLevN does.
			if (curLev == LEVELS) curLev = LEVELS - 1;
			// Uses the current levSum, which this method does not change. With sumCoin 450 and
			// curLev 3 in English, the labels become "450 / 300" and "Level 4 / 25".
			textCoins.text = sumCoin.ToString()+" / "+levSum;
			textLev.text =curStr1+(curLev+1)+" / "+LEVELS;
			startTurnir=false;
			Debug.Log("Read S: "+sumCoin);
			Debug.Log("Read L: "+curLev);
			Debug.Log("fastgame: "+fastGame);
		}else {
			beginHelp = true;
			mustHalfColor = true;
			sumCoin = 0;
			curLev = 0;
			fastGame = false;
			startTurnir = true;

			setLangFromPhone();
		}
	}
	/// <summary>
	/// The level comes from the caller, not from curLev, so a caller can store the level to resume
	/// at. Volume, language and fastGame are taken from the current static fields.
	/// </summary>
	public static void saveFileStt(int lev) {
		string path = Path.Combine (Application.persistentDataPath, "fnbstt.dat");

		// File.Create truncates any existing save, so each call replaces the whole record.
		using (BinaryWriter writer = new BinaryWriter(File.Create (path))) {
			writer.Write(sumCoin);
			writer.Write(lev);
			writer.Write(volume);
			writer.Write((byte)Lang);
			writer.Write(fastGame);
		}
		Debug.Log("saved");
	}
	/// <summary>
	/// Deletes the save and resets progress to level 0 with first-run flags set. Unlike a missing
	/// file in readFileStt, it also sets levStartedYetFromStart and clears cnBall and coin.
	/// </summary>
	public static void clearStt() {
		string path = Path.Combine (Application.persistentDataPath, "fnbstt.dat");
		// File.Delete does not throw when the file does not exist, so calling this twice is
		// harmless.
		File.Delete (path);
		beginHelp = true;
		mustHalfColor = true;
		levStartedYetFromStart=true;
		cnBall = 0;
		coin = 0;
		sumCoin = 0;
		curLev = 0;
		// Takes the field size from row 0 of levPar, giving N 6 and M 7, the same as the field
		// defaults.
		N = levPar[curLev,(byte)levParEnm.N]; 
		M = levPar[curLev,(byte)levParEnm.M];
		fastGame = false;
		startTurnir = true;
	}
	/// <summary>
	/// Russian, Ukrainian or Belarusian system languages choose RU; any other chooses EN.
	/// </summary>
	static void setLangFromPhone() {
		if (Application.systemLanguage == SystemLanguage.Russian
		    || Application.systemLanguage == SystemLanguage.Ukrainian
		    || Application.systemLanguage == SystemLanguage.Belarusian) {
			Lang = GameLang.RU;
		} else Lang = GameLang.EN;
	}
	/// <summary>
	/// Raises OpenAll only once creator.Done is true, so presses before that are ignored.
	/// </summary>
	public void onButton() {
		if(creator.Done) OpenAll();
	}
	/// <summary>
	/// Parks the current hint sprite at (30,30,0) with sorting order 2 and blanks the hint text,
	/// the same parking steps onTouch performs before showing a new hint.
	/// </summary>
	public static void clearHlp() {
		tmpHelp.transform.position = new Vector3 (30,30,0);
		tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 2;
		textHlpDn.text = string.Empty;
	}
	/// <summary>
	/// Called through Element.onTouch with the touched cell's colour and state. It first refreshes
	/// the move and coin labels, because the touch may already have changed cnTry or coin.
	/// </summary>
	void onTouch(Element.myColor clr, Element.myState stt) {
		tryText.text  = cnTry.ToString ();
		textCoin.text = coin.ToString ();
		// Hint states take this branch and pick their image from the per-colour arrays. Bonus
		// states (plus, minus, the three shapes, smile, x2, coin) take the else branch and use
		// generalState. None shows nothing new.
		if(stt!=Element.myState.None
		   	&& stt!=Element.myState.Plus 
		   	&& stt!=Element.myState.Minus
			&& stt!=Element.myState.figStl 
			&& stt!=Element.myState.figStr 
			&& stt!=Element.myState.figCross
			&& stt!=Element.myState.smile
			&& stt!=Element.myState.x2
			&& stt!=Element.myState.coin) {
			
			// A white cell gets the generic text from generalText instead of the per-state
			// description.
			if(clr==Element.myColor.White) {
				textHlpDn.text = generalText[(byte)Lang,0];
			} else textHlpDn.text = helpDnText[(byte)Lang,(int)stt];
			// Each case parks the previous sprite, picks the new one from that colour's array by
			// the state's value, moves it onto posHlpSqu and raises its sorting order to 4 so it
			// draws above parked sprites. A colour not listed leaves the old sprite parked but
			// updates the text.
			switch(clr) {
				case Element.myColor.Blue:
					tmpHelp.transform.position = new Vector3 (30,30,0);
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 2;
					
					// N1 to N7 pick distance images 1 to 7, lower values the ball or the line,
					// arrow and diagonal hints, all from the same array.
					tmpHelp = blueState[(int)stt];
					tmpHelp.transform.position = posHlpSqu.transform.position;
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 4;
					break;
				case Element.myColor.Green:
					tmpHelp.transform.position = new Vector3 (30,30,0);
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 2;
					tmpHelp = greenState[(int)stt];
					tmpHelp.transform.position = posHlpSqu.transform.position;
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 4;
					break;
				case Element.myColor.Red:
					tmpHelp.transform.position = new Vector3 (30,30,0);
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 2;
					
					tmpHelp = redState[(int)stt];
					tmpHelp.transform.position = posHlpSqu.transform.position;
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 4;
					break;
				case Element.myColor.Violet: 
					tmpHelp.transform.position = new Vector3 (30,30,0);
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 2;
					
					tmpHelp = purpleState[(int)stt];
					tmpHelp.transform.position = posHlpSqu.transform.position;
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 4;
					break;
				case Element.myColor.White:
					tmpHelp.transform.position = new Vector3 (30,30,0);
					
					tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 2;					
					// whiteState has only 14 slots, so N1 to N7 are not indexed. In that
					// case tmpHelp keeps the previous image, which is then moved back into the
					// help square.
					if(stt<Element.myState.N1 || stt>Element.myState.N7)
						tmpHelp = whiteState[(int)stt];
					else 
						Debug.Log("white number!");
					tmpHelp.transform.position = posHlpSqu.transform.position;
					tmpHelp.GetComponent<SpriteRenderer> ().sortingOrder = 4;
					break;
			}
		} else if(stt!=Element.myState.None) {
			textHlpDn.text = helpDnText[(byte)Lang,(int)stt];
			tmpHelp.transform.position = new Vector3 (30,30,0);

			tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 2;
			// Shifts the state value down by 10, so the bonus states must have values 21 to 28 to
			// land on slots 11 to 18, the only generalState slots filled in Start.
			tmpHelp = generalState[(int)stt-10];
			tmpHelp.transform.position = posHlpSqu.transform.position;
			tmpHelp.GetComponent<SpriteRenderer>().sortingOrder = 4;
		}
	}
	/// <summary>
	/// Moves the four coloured star sprites to (-40,-40,0); nothing here moves them back.
	/// </summary>
	public static void hideAllStars() {
		blueSS.transform.position   = new Vector3 (-40,-40,0);
		greenSS.transform.position  = new Vector3 (-40,-40,0);
		redSS.transform.position    = new Vector3 (-40,-40,0);
		pinkSS.transform.position   = new Vector3 (-40,-40,0);
	}
	/// <summary>
	/// whiteSS comes from the Inspector, so every entry must be assigned or this loop throws on a
	/// null element.
	/// </summary>
	public void hideWhiteStars() {
		foreach(var tg in whiteSS) tg.transform.position = new Vector3 (-40,-40,0);
	}


	void Update () {
		
	}
}
