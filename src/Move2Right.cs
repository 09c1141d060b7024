/*
 * While moveOn is set, moves right at three times mCurve evaluated at the time since level load.
 */
using UnityEngine;

public class Move2Right : MonoBehaviour
{
    public AnimationCurve mCurve;
    public bool moveOn;
    void Update()
    {
        if (moveOn)
        {
            transform.Translate(Vector3.right * mCurve.Evaluate(Time.timeSinceLevelLoad) * Time.deltaTime * 3, Space.Self);
        }
    }
}
