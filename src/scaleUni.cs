/*
 * On Android and iPhone only, scales this object uniformly until its leftPos child sits on the
 * left screen edge, within 0.005. Other platforms never read lpos, so leaving it unset there is
 * harmless.
 */
using UnityEngine;

public class scaleUni : MonoBehaviour
{
    const float DIFF_SCL = 0.005f;
    public bool completed;
    RuntimePlatform platform = Application.platform;
    GameObject lpos;
    float x0;
    void Start()
    {
        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
        {
            lpos = transform.Find("leftPos").gameObject;
            x0 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
        }

    }

    void Update()
    {
        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
        {
            if (!completed)
            {
                // Past the edge it shrinks 1% per frame. Too far inside it grows 0.1% per frame.
                // Inside the band [x0, x0 + 0.005] it stops.
                if (lpos.transform.position.x < x0)
                    transform.localScale *= 0.99f;
                else if (lpos.transform.position.x > x0 + DIFF_SCL)
                    transform.localScale *= 1.001f;
                else
                    completed = true;
            }

        }


    }
}
