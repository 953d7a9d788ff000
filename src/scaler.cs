/*
 * Fits the field in two phases once creator reports Done. First it scales until the last element's
 * right-down x lands on x1. Then it shrinks until that element's left-up y falls to dnPosOfUp's
 * height. The static completed1 and completed flags gate each phase, and finishing sets
 * moveField.needMove.
 */
using UnityEngine;

public class scaler : MonoBehaviour
{
    const float DIFF_SCL = 0.003f;
    private GameObject rpos;
    private GameObject upos;
    public static bool completed;
    public static bool completed1;
    private RuntimePlatform platform = Application.platform;
    private float x1;
    private float y1;

    void Start()
    {
        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
        {
            x1 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
            y1 = GameObject.Find("dnPosOfUp").transform.position.y;
            // Places this object's x on the left screen edge, so x1 on the right edge becomes the
            // target for the far side.
            transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x, transform.position.y, transform.position.z);
        }
        else
        {
            x1 = 3.2f;
        }
    }

    void Update()
    {
        if (creator.Done && !completed1)
        {
            rpos = GameObject.Find("fieldCreator").GetComponent<creator>().getLastElem().GetComponent<Element>().getRightDown();
            upos = GameObject.Find("fieldCreator").GetComponent<creator>().getLastElem().GetComponent<Element>().getLeftUp();
            if (rpos == null || upos == null)
                return;

            // Ratio toward the target: with x1 3 and rpos x 2, q is 6/5 = 1.2; with rpos x 4, q is
            // 6/7 ≈ 0.857.
            float q = 2 * x1 / (rpos.transform.position.x + x1);
            if (Mathf.Abs(rpos.transform.position.x - x1) > DIFF_SCL)
            {
                transform.localScale *= q;
            }
            else
            {
                completed1 = true;
                // Read again here because desktop Start never sets y1.
                y1 = GameObject.Find("dnPosOfUp").transform.position.y;
            }
        }

        if (completed1 && !completed)
        {
            // Reuses upos from the last phase-one frame and shrinks 1% until its y is no higher
            // than y1.
            if (upos.transform.position.y > y1)
            {
                transform.localScale *= 0.99f;
            }
            else
            {
                completed = true;
                moveField.needMove = true;
            }
        }
    }
}
