/*
 * Vertical counterpart of scaleUni. On Android and iPhone it scales this object until the downPos
 * child sits on the bottom screen edge, within 0.007.
 */
using UnityEngine;

public class scalerVerticUni : MonoBehaviour
{
    const float DIFF_SCL = 0.007f;
    public bool completed;
    RuntimePlatform platform = Application.platform;
    GameObject dpos;
    float Y;
    void Start()
    {
        dpos = transform.Find("downPos").gameObject;
        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
            Y = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
    }

    void Update()
    {
        if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
        {
            if (!completed)
            {
                // Below the edge it shrinks 1% per frame. Above Y + 0.007 it grows 0.15% per
                // frame. Otherwise it marks completed.
                if (dpos.transform.position.y < Y)
                    transform.localScale *= 0.99f;
                else if (dpos.transform.position.y > Y + DIFF_SCL)
                    transform.localScale *= 1.0015f;
                else
                    completed = true;
            }

        }


    }
}
