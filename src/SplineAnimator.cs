/*
 * Moves and turns the object along spline every physics step, advancing passedTime by speed per
 * second and folding passedTime + offSet into 0..1 through wrapMode.
 */
using UnityEngine;

public class SplineAnimator : MonoBehaviour {

    public Spline spline;
    public float speed = 1.0f;
    public float offSet;
    public float passedTime;
    public WrapMode wrapMode = WrapMode.Once;
    public UI_Manager UIManagerRef;
    
    void Start () {
   }
    // Update is called once per frame
    void FixedUpdate () {
        passedTime += Time.deltaTime * speed;

        transform.position = spline.GetPositionOnSpline(WrapValue(passedTime + offSet, 0f, 1f, wrapMode));
        transform.rotation = spline.GetOrientationOnSpline(WrapValue(passedTime + offSet, 0f, 1f, wrapMode));
       
    }

    /// <summary>
    /// Once and ClampForever clamp, so 1.3 stays 1; Loop and Default repeat, so 1.3 becomes 0.3;
    /// PingPong reflects, so 1.3 becomes 0.7; other modes return v unchanged.
    /// </summary>
    float WrapValue(float v, float start, float end, WrapMode wMode) {
        switch (wMode) {
            case WrapMode.ClampForever:
            case WrapMode.Once:
                return Mathf.Clamp(v,start,end);

            case WrapMode.Default:
            case WrapMode.Loop:
                return (Mathf.Repeat(v, end - start) + start);

            case WrapMode.PingPong:
                return (Mathf.PingPong(v, end - start) + start);
        }
        return v;
    }

}
