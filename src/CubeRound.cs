/*
 * Rolls a cube a quarter turn in one of four directions over one of its bottom edges. Each button
 * method passes a direction code to OnPlayTweener, which rotates mRootCube by 90° and, over the
 * same second, moves it along an arc. getOriginPos picks the pivot from the children of the
 * "Go-orign" object, and getKeepOne rounds positions so they can be compared exactly. onRound then
 * samples the arc around that pivot. IsMove ignores new presses until the path tween completes,
 * and mOriginList is only assigned in Start.
 */
using UnityEngine;
using DG.Tweening;

public class CubeRound : MonoBehaviour {
    public Transform mRootCube;
    Transform mOriginList;
    private Tweener tweenerRotate;
    private Tweener tweenpath;
    /// <summary>
    /// Set when a roll starts and cleared only in the path tween's OnComplete; while it is true,
    /// every button press returns at once.
    /// </summary>
    private bool IsMove;

    // Use this for initialization
    void Start() {
        mOriginList = mRootCube.Find("Go-orign");
    }

    /// <summary>
    /// Direction codes: ±1 rolls along X (rotation about Z), ±10 rolls along Z (rotation about X).
    /// </summary>
    public void btnUp() {
        OnPlayTweener(10);
    }

    public void btnDown() {
        OnPlayTweener(-10);
    }

    public void btnLeft() {
        OnPlayTweener(-1);
    }

    public void btnRight() {
        OnPlayTweener(1);
    }

    private void OnPlayTweener(int fx) {

        if (IsMove) { return; }
        IsMove = true;

        Quaternion quat = Quaternion.Euler(0, 0, 0);
        if (fx == -1) {
            quat = Quaternion.Euler(0, 0, 90);
        } else if (fx == 1) {
            quat = Quaternion.Euler(0, 0, -90);
        } else if (fx == 10) {
            quat = Quaternion.Euler(90, 0, 0);
        } else if (fx == -10) {
            quat = Quaternion.Euler(-90, 0, 0);
        }
        // quat is applied on the left of the current rotation, so the 90° turn is about a world
        // axis; both tweens last 1 second, so the turn and the arc stay in step.
        tweenerRotate = mRootCube.DORotateQuaternion(quat * mRootCube.rotation, 1);

        //通过求离的最近的一个点的圆心，计算在这个圆中的每个点的坐标
        Vector3 mVecOrigin = getOriginPos(fx);

        // Linear path through the 11 arc points with path resolution 10; only this tween's
        // completion releases IsMove.
        tweenpath = mRootCube.DOPath(onRound(mRootCube, mVecOrigin, fx), 1, PathType.Linear, PathMode.Full3D, 10);
        tweenpath.OnComplete(() => {
            IsMove = false;
        });

    }

    /// <summary>
    /// Returns 11 points 9° apart: a 90° arc around origin at the cube's current radius.
    /// </summary>
    Vector3[] onRound(Transform mRoot, Vector3 origin, int fx) {
        // Point i lies at fxAngle + fx1·i·9 degrees, so i=0 is the start angle and i=10 is 90°
        // away.
        Vector3[] vec3 = new Vector3[11];

        float r = 1f;
        float m = 0;

        r = (mRoot.position - origin).magnitude;

        Vector3 normalized = mRoot.position - origin;
        Vector3 fxVec3 = Vector3.zero;
        if (Mathf.Abs(fx) == 1) {
            fxVec3 = new Vector3(1, 0, 0);
        } else {
            fxVec3 = new Vector3(0, 0, 1);
        }

        // Vector3.Angle is unsigned (0 to 180); getOriginPos only picks pivots below the cube, so
        // the offset points upward and this angle equals its polar angle in the roll plane.
        float fxAngle = Vector3.Angle(normalized, fxVec3);

        int fx1 = 1;
        // fx 1 and 10 step the angle down, -1 and -10 step it up. E.g. cube 0.5 left of and 0.5
        // above the pivot gives 135°; fx=1 then visits 135, 126, …, 45, ending 0.5 right of and
        // 0.5 above it.
        if (fx == 1 || fx == 10) {
            fx1 = -1;
        } else if (fx == -1 || fx == -10) {
            fx1 = 1;
        }

        for (int i = 0; i < 11; i++) {
            m = fx1 * i * 9 + fxAngle;

            Vector3 mVec = Vector3.zero;
            if (Mathf.Abs(fx) == 1) {
                // 0.017453292 converts degrees to radians (π/180).
                float posX = origin.x + r * Mathf.Cos(m * 0.017453292f);
                float posY = origin.y + r * Mathf.Sin(m * 0.017453292f);
                // A roll along X keeps z fixed; a roll along Z keeps x fixed.
                mVec = new Vector3(posX, posY, mRoot.position.z);
            } else if (Mathf.Abs(fx) == 10) {
                float posZ = origin.z + r * Mathf.Cos(m * 0.017453292f);
                float posY = origin.y + r * Mathf.Sin(m * 0.017453292f);
                mVec = new Vector3(mRoot.position.x, posY, posZ);
            }
            vec3[i] = mVec;
        }
        return vec3;

    }
    /// <summary>
    /// 求离的最近的一个点的圆心，计算在这个圆中的每个点的坐标
    /// </summary>
    /// <param name="fx"></param>
    /// <returns></returns>
    Vector3 getOriginPos(int fx) {

        // Stays Vector3.zero if no child matches; later matches overwrite earlier ones, so the
        // last qualifying child in hierarchy order wins.
        Vector3 returnV3 = Vector3.zero;
        Vector3 mPosCube = mRootCube.position;

        mPosCube = getKeepOne(mPosCube);

        for (int i = 0; i < mOriginList.childCount; i++) {

            Vector3 vecOrigin = mOriginList.GetChild(i).position;
            vecOrigin = getKeepOne(vecOrigin);
            // A pivot must be lower than the cube, share its row, and lie on the side the cube
            // rolls toward; exact == works because both values went through getKeepOne.
            if (vecOrigin.y < mPosCube.y) {
                if (fx == 1) {
                    if (vecOrigin.z == mPosCube.z && vecOrigin.x > mPosCube.x) {
                        returnV3 = vecOrigin;
                    }
                } else if (fx == -1) {
                    if (vecOrigin.z == mPosCube.z && vecOrigin.x < mPosCube.x) {
                        returnV3 = vecOrigin;
                    }
                } else if (fx == 10) {
                    if (vecOrigin.x == mPosCube.x && vecOrigin.z > mPosCube.z) {
                        returnV3 = vecOrigin;
                    }
                } else if (fx == -10) {
                    if (vecOrigin.x == mPosCube.x && vecOrigin.z < mPosCube.z) {
                        returnV3 = vecOrigin;
                    }
                }
            }
        }

        return returnV3;
    }
    /// <summary>
    /// 误差，只保留一位小数，四舍五入
    /// </summary>
    /// <param name="mVec"></param>
    /// <returns></returns>
    Vector3 getKeepOne(Vector3 mVec) {

        // Each value is pushed 0.04 away from zero, then truncated to one decimal: 1.47 → 1.51 →
        // 1.5, -0.97 → -1.01 → -1.0, 0.05 → 0.09 → 0.0.
        mVec.x = mVec.x < 0 ? mVec.x - 0.04f : mVec.x + 0.04f;
        mVec.y = mVec.y < 0 ? mVec.y - 0.04f : mVec.y + 0.04f;
        mVec.z = mVec.z < 0 ? mVec.z - 0.04f : mVec.z + 0.04f;
        float x = ((int)(mVec.x * 10)) / 10f;
        float y = ((int)(mVec.y * 10)) / 10f;
        float z = ((int)(mVec.z * 10)) / 10f;
        return new Vector3(x, y, z);
    }
}
