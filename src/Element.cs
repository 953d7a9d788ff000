/*
 * Each instance is one covered square on a board, hiding a state and a colour until it is opened.
 * setState places the content: the one-argument overload raises the sorting order of a child
 * sprite in general, and the colour overload instantiates a prefab from main's per-colour arrays
 * and tags it "toDestroy". Open reveals the square and updates main's static counters for tries,
 * balls and coins. It also fires pending row and column openings through creator, starts the win
 * or lose coroutine, and finally raises onTouch. OpenHideFigures reveals with scoring but without
 * the try cost, the end check or the event, while justOpen, wired to main.OpenAll in Start, only
 * uncovers the square.
 */
using UnityEngine;


/// <summary>
/// Four edge coordinates of a square: left and right x, up and down y.
/// </summary>
internal class TwoPointLURD
{
	public float lX;
	public float rX;
	public float uY;
	public float dY;
}

/// <summary>
/// Integer grid coordinate; Open passes myXY.x to creator.OpenStolb and myXY.y to
/// creator.OpenString.
/// </summary>
public class Point
{
	public int x;
	public int y;

	public Point(int x1, int y1)
	{
		x=x1;
		y=y1;
	}
}

public class Element : MonoBehaviour {


	/// <summary>
	/// Object named "emp"; its main component supplies the whiteSS, point3G and point4G arrays that
	/// setStarSign moves markers with.
	/// </summary>
	private GameObject mainHold; 

	public enum myColor { Red, Green, Blue, Violet, White}
	public enum myState { None=-1, Ball, Point, Col, Str, Up, Down, Left, Right, 
		UpL, UpR, DownR, DownL,Dig1, Dig2, N1,N2,N3,N4,N5,N6,N7, Plus, Minus,
		figStr, figStl,figCross, coin,x2, smile }

	private GameObject cover;

	private GameObject blPhone;

	private GameObject LfUp;
	private GameObject RhDn;

	private GameObject fieldCreator;

	public delegate void dTouch(myColor c, myState s);
	/// <summary>
	/// Open invokes this without a null check, so a handler must be subscribed before any square is
	/// opened.
	/// </summary>
	public static event dTouch onTouch;
	/// <summary>
	/// May differ from the colour passed to setState: it becomes White when the white prefab is
	/// used.
	/// </summary>
	private myColor color;
	public Point myXY;


	private GameObject tmpCurrent;

	/// <summary>
	/// Guards Open and OpenHideFigures so each acts only once; Close resets it to false.
	/// </summary>
	public bool isOpend = false;

	/// <summary>
	/// None means empty; both setState overloads return early unless this is None, so a square
	/// takes content once until setNone clears it.
	/// </summary>
	private myState stt = myState.None;

	// Use this for initialization
	void Start () {

		// Transform.Find returns null when a child is missing, so each named child must exist or
		// the .gameObject access throws.
		fieldCreator =  GameObject.Find("fieldCreator");
		blPhone = transform.Find("block_phone").gameObject;
		cover = transform.Find("sqCover").gameObject;

		LfUp = transform.Find("LU").gameObject;
		RhDn = transform.Find("RD").gameObject;

		mainHold = GameObject.Find("emp");
		// Lets one main.OpenAll broadcast uncover every square without scoring.
		main.OpenAll += justOpen;
	} 

	// Update is called once per frame
	void Update () {

	}

	public Vector3 getPosition()
	{
		return transform.position;
	}


	public GameObject getRightDown()
	{
		return RhDn;
	}

	public GameObject getLeftUp()
	{
		return LfUp;
	}

	/// <summary>
	/// Indexed by state: 0 Plus, 1 Minus, 2 figCross, 3 figStl, 4 figStr, 5 x2, 6 coin, 7 smile;
	/// setState raises one to sorting order 2, and setNone and the reveal methods put it back to 0.
	/// </summary>
	public GameObject[] general;
	/// <summary>
	/// States without a case here are only recorded in stt and get no sprite change.
	/// </summary>
	public void setState(myState s)
	{
		if(stt != myState.None)
		return;

		stt = s;
		
		
		switch (s)
		{
		case myState.Plus:
			general[0].GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;
		case myState.Minus:
			general[1].GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;
		case myState.figCross:
			general[2].GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;
		case myState.figStl:
			general[3].GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;
		case myState.figStr:
			general[4].GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;

		case myState.x2:
			general[5].GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;
		case myState.coin:
			general[6].GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;


		case myState.smile:
			general[7].GetComponent<SpriteRenderer>().sortingOrder = 2;
			break;


		}
		



	}


	/// <summary>
	/// The prefab index is the enum value, counting from Ball at 0, so N1 (14) takes
	/// main.blueState[14] for a blue square. A White colour matches no case and spawns nothing.
	/// </summary>
	public void setState(myColor c, myState s)
	{
		
		if(stt != myState.None)
			return;
		
		color=c;
		stt = s;
		// Reached false only when s is None, since stt was None on entry; setNone then resets the
		// visuals.
		if (stt != myState.None)
		{
			// N1 to N7 always keep their own colour. Every other state except
			// Ball switches to the white prefab, and to White as its colour, while creator.White
			// is set.
			if (stt >= myState.N1 && stt <= myState.N7)
			{
				switch (color)
				{
				case myColor.Blue:
					tmpCurrent=Instantiate(main.blueState[(int) stt], transform.position,transform.rotation, transform);
					tmpCurrent.tag = "toDestroy";
					break;
				case myColor.Green:
					tmpCurrent=Instantiate(main.greenState[(int) stt], transform.position,transform.rotation, transform);
					tmpCurrent.tag = "toDestroy";
					break;
				case (myColor.Red):
					tmpCurrent=Instantiate(main.redState[(int) stt], transform.position,transform.rotation, transform);
					tmpCurrent.tag = "toDestroy";
					break;
				case (myColor.Violet):
					tmpCurrent=Instantiate(main.purpleState[(int) stt], transform.position,transform.rotation, transform);
					tmpCurrent.tag = "toDestroy";
					break;
				}
			}
			else
			{
				switch (color)
				{
				case myColor.Blue:
					// Ball is excluded so its real colour survives for setStarSign when it is
					// opened; a white square reports White through onTouch.
					if ((stt != myState.Ball) && creator.White)
					{
						color = myColor.White;
						tmpCurrent=Instantiate(main.whiteState[(int) stt], transform.position,transform.rotation, transform);
						
					}
					else
					{
						tmpCurrent=Instantiate(main.blueState[(int) stt], transform.position,transform.rotation, transform);
						
					}
					tmpCurrent.tag = "toDestroy";
					break;
				case myColor.Green:
					if ((stt != myState.Ball) && creator.White)
					{
						color = myColor.White;
						tmpCurrent=Instantiate(main.whiteState[(int) stt], transform.position,transform.rotation, transform);
						
						
					}
					else
					{
						tmpCurrent=Instantiate(main.greenState[(int) stt], transform.position,transform.rotation, transform);
					}
					tmpCurrent.tag = "toDestroy";
					break;
				case (myColor.Red):
					if ((stt != myState.Ball) && creator.White)
					{
						color = myColor.White;
						tmpCurrent=Instantiate(main.whiteState[(int) stt], transform.position,transform.rotation, transform);
						
					}
					else
					{
						tmpCurrent=Instantiate(main.redState[(int) stt], transform.position,transform.rotation, transform);
						
					}
					tmpCurrent.tag = "toDestroy";
					break;
				case (myColor.Violet):
					if ((stt != myState.Ball) && creator.White)
					{
						color = myColor.White;
						tmpCurrent=Instantiate(main.whiteState[(int) stt], transform.position,transform.rotation, transform);
						
					}
					else
					{
						tmpCurrent=Instantiate(main.purpleState[(int) stt], transform.position,transform.rotation, transform);
					}
					tmpCurrent.tag = "toDestroy";
					break;
				}
			}
		
		}
		else
			setNone();

	}

	/// <summary>
	/// Skips null slots in general, destroys the spawned prefab and recloses, so the square can
	/// take a new setState.
	/// </summary>
	public void setNone()
	{
		stt = myState.None;

		foreach(GameObject gameobj in general)
		{
			if(gameobj!=null)
			gameobj.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}

		if (tmpCurrent != null)
			Destroy(tmpCurrent);

		Close();

	}


	public myColor getColor()
	{
		return color;
	}

	/// <summary>
	/// Both callers increment main.cnBall first. With main.BALL 3 or 4 the slot index is cnBall-1,
	/// so the first ball (cnBall 1) uses slot 0. With BALL 1 or 2 it is cnBall, so the first ball
	/// uses slot 1. The white marker at that slot is parked at (-40, -40) and the colour's marker
	/// takes the slot position, from point3G for BALL 1 or 3 and from point4G for BALL 2 or 4.
	/// White, or a BALL outside 1 to 4, moves no coloured marker.
	/// </summary>
	private void setStarSign(myColor color)
	{
	
		if (color == myColor.Blue)
		{

			if (main.BALL == 4 || main.BALL == 3)
			{
				mainHold.GetComponent<main>().whiteSS[main.cnBall - 1].transform.position = new Vector3(-40f, -40f, 0f);
			}
			else
				mainHold.GetComponent<main>().whiteSS[main.cnBall].transform.position = new Vector3(-40f, -40f, 0f);
			if (main.BALL == 3)
			{
				main.blueSS.transform.position = mainHold.GetComponent<main>().point3G[main.cnBall - 1].transform.position;
			}
			else if (main.BALL == 1)
			{
				main.blueSS.transform.position = mainHold.GetComponent<main>().point3G[main.cnBall].transform.position;
			}
			else if (main.BALL == 4)
			{
				main.blueSS.transform.position = mainHold.GetComponent<main>().point4G[main.cnBall - 1].transform.position;
			}
			else if (main.BALL == 2)
			{
				main.blueSS.transform.position = mainHold.GetComponent<main>().point4G[main.cnBall].transform.position;
			}
		}
		else if (color == myColor.Green)
		{

			if (main.BALL == 4 || main.BALL == 3)
			{
				mainHold.GetComponent<main>().whiteSS[main.cnBall - 1].transform.position = new Vector3(-40f, -40f, 0f);
			}
			else
				mainHold.GetComponent<main>().whiteSS[main.cnBall].transform.position = new Vector3(-40f, -40f, 0f);
			if (main.BALL == 3)
			{
				main.greenSS.transform.position = mainHold.GetComponent<main>().point3G[main.cnBall - 1].transform.position;
			}
			else if (main.BALL == 1)
			{
				main.greenSS.transform.position = mainHold.GetComponent<main>().point3G[main.cnBall].transform.position;
			}
			else if (main.BALL == 4)
			{
				main.greenSS.transform.position = mainHold.GetComponent<main>().point4G[main.cnBall - 1].transform.position;
			}
			else if (main.BALL == 2)
			{
				main.greenSS.transform.position = mainHold.GetComponent<main>().point4G[main.cnBall].transform.position;
			}
		
		}

		else if (color == myColor.Red)
		{

			if (main.BALL == 4 || main.BALL == 3)
			{
				mainHold.GetComponent<main>().whiteSS[main.cnBall - 1].transform.position = new Vector3(-40f, -40f, 0f);
			}
			else
				mainHold.GetComponent<main>().whiteSS[main.cnBall].transform.position = new Vector3(-40f, -40f, 0f);
			if (main.BALL == 3)
			{
				main.redSS.transform.position = mainHold.GetComponent<main>().point3G[main.cnBall - 1].transform.position;
			}
			else if (main.BALL == 1)
			{
				main.redSS.transform.position = mainHold.GetComponent<main>().point3G[main.cnBall].transform.position;
			}
			else if (main.BALL == 4)
			{
				main.redSS.transform.position = mainHold.GetComponent<main>().point4G[main.cnBall - 1].transform.position;
			}
			else if (main.BALL == 2)
			{
				main.redSS.transform.position = mainHold.GetComponent<main>().point4G[main.cnBall].transform.position;
			}
		}

		else if (color == myColor.Violet)
		{

			if (main.BALL == 4 || main.BALL == 3)
			{
				mainHold.GetComponent<main>().whiteSS[main.cnBall - 1].transform.position = new Vector3(-40f, -40f, 0f);
			}
			else
				mainHold.GetComponent<main>().whiteSS[main.cnBall].transform.position = new Vector3(-40f, -40f, 0f);
			if (main.BALL == 3)
			{
				main.pinkSS.transform.position = mainHold.GetComponent<main>().point3G[main.cnBall - 1].transform.position;
			}
			else if (main.BALL == 1)
			{
				main.pinkSS.transform.position = mainHold.GetComponent<main>().point3G[main.cnBall].transform.position;
			}
			else if (main.BALL == 4)
			{
				main.pinkSS.transform.position = mainHold.GetComponent<main>().point4G[main.cnBall - 1].transform.position;
			}
			else if (main.BALL == 2)
			{
				main.pinkSS.transform.position = mainHold.GetComponent<main>().point4G[main.cnBall].transform.position;
			}

		}

	}
	

	/// <summary>
	/// Scores the hidden content: a ball adds one to cnBall and 10 coins, Plus adds two tries,
	/// Minus takes one, coin adds 10, and x2 doubles coins (30 becomes 60).
	/// </summary>
	public void OpenHideFigures()
	{
		if (isOpend)
		{
			return;
		}

		isOpend = true;

		if (stt == myState.Ball)
		{
			main.cnBall++;
			setStarSign(color);
			main.coin += 10;
		}
		if (stt == myState.Plus)
		{
			main.cnTry += 2;
	
		
		}
		if (stt == myState.Minus)
		{
			main.cnTry--;
		
		}
		if (stt == myState.coin)
		{
			main.coin += 10;
			

		}
		if (stt == myState.x2)
		{
			main.coin *= 2;
			

		}
		if (stt == myState.smile)
		{
			general[7].GetComponent<SpriteRenderer>().sortingOrder = 0;
			
		}


		// Figures only have their sprite lowered here; unlike Open they arm no row or column
		// opening.
		if (stt == myState.figCross)
		{
			general[2].GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		else if (stt == myState.figStr)
		{
			general[4].GetComponent<SpriteRenderer>().sortingOrder = 0;
		}
		else if (stt == myState.figStl)
		{
			general[3].GetComponent<SpriteRenderer>().sortingOrder = 0;
		}

		cover.GetComponent<SpriteRenderer>().color=Color.clear;

	}


	/// <summary>
	/// Order matters: state bonuses, then pending figure effects, then arming new ones, then the
	/// try cost, the end check and the event.
	/// </summary>
	public void Open()
	{
		if (isOpend)
		{
			return;
		}

		isOpend = true;

		// Net effect with the later cost: Plus gives +1 try, coin gives 0 and 10 coins, and Minus
		// gives -2 tries.
		if (stt == myState.Plus)
		{
			main.cnTry += 2;
		}
		if (stt == myState.Minus)
		{
			main.cnTry--;
		}
		if (stt == myState.coin)
		{
			main.coin += 10;
			main.cnTry++;
			

		}
		if (stt == myState.x2)
		{
			main.coin *= 2;
			

		}
		if (stt == myState.smile)
		{
			// Opens the whole column or the whole row with equal chance.
			if(Random.Range(0f,1f)>0.5f)
				fieldCreator.GetComponent<creator>().OpenStolb(myXY.x);
			else
				fieldCreator.GetComponent<creator>().OpenString(myXY.y);

			main.coin += 10;
		}



		// Flags armed by an earlier figure square act here at this square's coordinates; they are
		// read before this square arms its own, so a figure affects the next open, not itself.
		if (main.mustOpenStl)
		{
			fieldCreator.GetComponent<creator>().OpenStolb(myXY.x, myXY.y);
			main.mustOpenStl = false;
		}
		if (main.mustOpenStr)
		{
			fieldCreator.GetComponent<creator>().OpenString(myXY.x, myXY.y);
			main.mustOpenStr = false;
		}
		if (main.mustOpenCrs)
		{
			fieldCreator.GetComponent<creator>().OpenStolb(myXY.x, myXY.y);
			fieldCreator.GetComponent<creator>().OpenString(myXY.x, myXY.y);
			main.mustOpenCrs = false;

		}



		if (stt == myState.figStl)
		{
			main.mustOpenStl = true;
		}
		if (stt == myState.figStr)
		{
			main.mustOpenStr = true;
		}
		if (stt == myState.figCross)
		{
			main.mustOpenCrs = true;
		}

		// Every square except a ball costs one try.
		if (stt != myState.Ball)
		{
			main.cnTry--;
		}
		else
		{
			
			main.cnBall++;
			main.coin += 10;

			setStarSign(color);

			
		}
		cover.GetComponent<SpriteRenderer>().color=Color.clear;

		// Win is checked first, so finding the last ball on the last try counts as a win.
		if (main.cnTry <= 0 || main.cnBall== main.BALL)
		{
			if (main.cnBall == main.BALL)
			{
				fieldCreator.GetComponent<creator>().soundWin();
				StartCoroutine(creator.MigBallCoroutine(true));
			}
			else
			{
				StartCoroutine(creator.MigBallCoroutine(false));
				fieldCreator.GetComponent<creator>().soundLose();
			}
		}
		
		// Reports the stored colour, White for squares that used the white prefab.
		onTouch(color, stt);
	}





	/// <summary>
	/// Puts the block_phone sprite at sorting order 3; phoneDown returns it to 1.
	/// </summary>
	public void phoneUp()
	{
		blPhone.GetComponent<SpriteRenderer>().sortingOrder = 3;
	}
	public void phoneDown()
	{
		blPhone.GetComponent<SpriteRenderer>().sortingOrder = 1;
	}


	public void justOpenFactBut()
	{
		cover.GetComponent<SpriteRenderer>().color = Color.clear;
		
	}
	

	/// <summary>
	/// Re-fetches cover, then sets it to white at alpha 145 only if the square is still covered.
	/// </summary>
	public void halfClear()
	{
		cover = transform.Find("sqCover").gameObject;
		if ((cover != null) && (cover.GetComponent<SpriteRenderer>().color!=Color.clear))
			cover.GetComponent<SpriteRenderer>().color=(new Color32(255, 255, 255, 145));
	}

	/// <summary>
	/// Restores full white only on a square that is not already uncovered.
	/// </summary>
	public void halfClearClose()
	{
		if ((cover != null) && (cover.GetComponent<SpriteRenderer>().color != Color.clear))
			cover.GetComponent<SpriteRenderer>().color=Color.white;
		
	}

	/// <summary>
	/// Marks the square opened without scoring, so a later Open or OpenHideFigures does nothing.
	/// </summary>
	public void justOpen()
	{
		isOpend=true;

		cover.GetComponent<SpriteRenderer>().color=Color.clear;

	}
	/// <summary>
	/// Makes the cover opaque white again and allows the square to be opened again.
	/// </summary>
	public void Close()
	{
		if (cover != null)
		{
			cover.GetComponent<SpriteRenderer>().color = Color.white;
		}
		isOpend = false;
	}

	/// <summary>
	/// Bounds come from the LU and RD children: LU gives the left x and upper y, and RD gives the
	/// right x and lower y.
	/// </summary>
	public float getLX()
	{
		return LfUp.transform.position.x;
	}

	public float getRX()
	{
		return RhDn.transform.position.x;
	}

	public float getUY()
	{
		return LfUp.transform.position.y;
	}

	public float getDY()
	{
		return RhDn.transform.position.y;
	}

}
