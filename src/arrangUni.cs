/*
 * Places its object once, either at a screen edge or corner or at another object's position, after
 * optional prerequisites finish. Update polls each frame until done. If both prerequisites are
 * set, both must report finished: the arrangUni in mustBeforeAU must be Done and the scaleUni in
 * mustBeforeSU must be completed. Then arrange runs and sets done, which stops further work and
 * lets other arrangUni objects that wait on this one go ahead. Edge and corner placement only
 * happens on Android or iOS.
 */
using UnityEngine;

public class arrangUni : MonoBehaviour {

	public enum Location {
		None, LeftUp, RightUp, LeftDown, RightDown, CenterX, CenterY, Up, Down
	};

	public GameObject position;
	public GameObject mustBeforeAU;
	public GameObject mustBeforeSU;

	private bool done;

	public Location pos;

	private float high;
	private float width;
	private float x;
	private float y;
    private RuntimePlatform platform = Application.platform;

	public bool Done { 
		get { return done; }
	}

	void Start () {
	}

	void arrange () {
        
        // A reference object takes priority over pos, and its position is copied unchanged.
        if (position == null) {
		
			if (pos != Location.None) {
				// On other platforms the position stays as it is, but done is still set below, so
				// dependents are not blocked.
				if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {

					high = Screen.height;
					width = Screen.width;

					switch (pos) {
					case Location.LeftUp:					
						// Screen point (0,0) is the bottom-left pixel, so its world x is the left
						// edge. Screen height gives the top edge.
						x = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0)).x;
						y = Camera.main.ScreenToWorldPoint (new Vector3 (0, high, 0)).y;
						break;
					case Location.RightUp: 
						x = Camera.main.ScreenToWorldPoint (new Vector3 (width, 0, 0)).x;
						y = Camera.main.ScreenToWorldPoint (new Vector3 (0, high, 0)).y;
						break;
					case Location.LeftDown: 
						x = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0)).x;
						y = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0)).y;
						break;
					case Location.RightDown: 
						x = Camera.main.ScreenToWorldPoint (new Vector3 (width, 0, 0)).x;
						y = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0)).y;
						break;
					case Location.CenterX: 
						x = 0;
						y = transform.position.y;
						break;
					case Location.CenterY: 
						y = 0;
						x = transform.position.x;
						break;
					case Location.Up:
						y = Camera.main.ScreenToWorldPoint (new Vector3 (0, high, 0)).y;
						x = transform.position.x;
						break;
					case Location.Down:
						y = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0)).y;
						x = transform.position.x;
						break;
					}

					// z is always set to 1, which replaces any earlier depth.
					transform.position = new Vector3 (x, y, 1);
				}
			}

			done = true;

		} else {
			transform.position = position.transform.position;
			done = true;
		}

       
	}
	
	// Update is called once per frame
	void Update () {
		if (!done) {
			if (mustBeforeAU == null && mustBeforeSU == null) {
				arrange ();
			} else if (mustBeforeAU != null && mustBeforeSU != null) {
				if (mustBeforeAU.GetComponent<arrangUni> ().Done && mustBeforeSU.GetComponent<scaleUni>().completed) {
					arrange ();
				}
			} else if (mustBeforeAU != null && mustBeforeAU.GetComponent<arrangUni> ().Done) {
				arrange ();
			} else if (mustBeforeSU != null && mustBeforeSU.GetComponent<scaleUni>().completed) {
				arrange ();
			}
		}
	}
}
