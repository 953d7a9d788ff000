/*
 * Once scaler sets needMove, slides this object horizontally each frame until the midpoint of its
 * x and the last element's right-down x is within 0.0001 of zero, then sets stopMove and
 * completed.
 */
using UnityEngine;

public class moveField : MonoBehaviour
{
    private float mustBeZero;
    private GameObject rpos;
    public static bool completed;
    public static bool needMove = false;
    public static bool stopMove = false;
    
    void Start()
    {
        
    }

    void Update()
    {
        if (!needMove || stopMove)
            return;

        rpos = GameObject.Find("fieldCreator").GetComponent<creator>().getLastElem().GetComponent<Element>().getRightDown();
        mustBeZero = (rpos.transform.position.x + transform.position.x) / 2;

        if (Mathf.Abs(mustBeZero) < 0.0001f)
        {
            stopMove = true;
            completed = true;
            return;
        }

        // Each step subtracts half of mustBeZero; for example, mustBeZero 0.4 moves x down by 0.2.
        transform.position = new Vector3(transform.position.x - mustBeZero / 2, transform.position.y, 0);
    }
}
