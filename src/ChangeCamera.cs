/*
 * Animates the main camera between orthographic and perspective projection by blending the two
 * projection matrices over a short time. OnChangePlay raises a request only when the camera is in
 * the other mode. Update turns a pending request into an active transition and resets progress.
 * LateUpdate then advances progress and writes the blended matrix each frame. Both per-frame
 * methods do nothing before the main game starts or while GameRoot reports the cube stopped, and
 * the real projection mode flips only when progress reaches 1.
 */
using DG.Tweening;
using UnityEngine;

public class ChangeCamera : MonoBehaviour {
    private bool changeProjection;
    private float currentTime;
    public bool changing;
    private float projectionChangeTime = 0.1f;

    public static ChangeCamera Instance = null;

    private void Awake() {
        Instance = this;
    }

    /// <summary>
    /// true asks for perspective and acts only while orthographic; false asks for orthographic and
    /// acts only while perspective, and it calls onChangeBeginShader(false) at the moment of the
    /// request rather than when the transition ends.
    /// </summary>
    public void OnChangePlay(bool IsProjection) {
        if (IsProjection && Camera.main.orthographic) {
            changeProjection = true;
        }
        if (!IsProjection && !Camera.main.orthographic) {
            changeProjection = true;
            ItemFeatures.Instance.onChangeBeginShader(false);
        }
    }

    /// <summary>
    /// Blends row by row, and so element by element, with the clamped weight: t = 0.5 gives the
    /// midpoint of every element, and t = 2 behaves as 1.
    /// </summary>
    private Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float t) {
        t = Mathf.Clamp(t, 0f, 1f);

        var newMatrix = new Matrix4x4();
        newMatrix.SetRow(0, Vector4.Lerp(from.GetRow(0), to.GetRow(0), t));
        newMatrix.SetRow(1, Vector4.Lerp(from.GetRow(1), to.GetRow(1), t));
        newMatrix.SetRow(2, Vector4.Lerp(from.GetRow(2), to.GetRow(2), t));
        newMatrix.SetRow(3, Vector4.Lerp(from.GetRow(3), to.GetRow(3), t));


        return newMatrix;
    }

    private void Update() {
        if (!UserData.Instance.IsMainGameStart) {
            return;
        }
        if (GameRoot.Instance.IsCubeStop) {
            return;
        }
        // A request made while a transition runs is cleared on the next Update, so it is dropped,
        // not queued.
        if (changing) {
            changeProjection = false;
            return;
        }
        if (changeProjection) {
            changing = true;
            currentTime = 0f;
        }
    }


    private void LateUpdate() {
        if (!UserData.Instance.IsMainGameStart) {
            return;
        }
        if (GameRoot.Instance.IsCubeStop) {
            return;
        }

        if (!changing) {
            return;
        }

        // Both end matrices are rebuilt every frame: the mode is toggled and ResetProjectionMatrix
        // makes the camera compute its own matrix again, so the targets follow any change to size,
        // field of view or aspect during the blend.
        var isOrtho = Camera.main.orthographic;

        Matrix4x4 ortho, perspective;
        
        if (isOrtho) {
            ortho = Camera.main.projectionMatrix;

            Camera.main.orthographic = false;

            Camera.main.ResetProjectionMatrix();

            perspective = Camera.main.projectionMatrix;

        } else {
            perspective = Camera.main.projectionMatrix;

            Camera.main.orthographic = true;

            Camera.main.ResetProjectionMatrix();

            ortho = Camera.main.projectionMatrix;
        }

        // The starting mode is restored, so orthographic keeps reporting it until the end; the
        // custom matrix assigned below is what renders meanwhile.
        Camera.main.orthographic = isOrtho;


        // currentTime is normalised progress. Example: with deltaTime 0.016 and a duration of 0.1,
        // it adds 0.16 per frame.
        currentTime += Time.deltaTime / projectionChangeTime;

        if (currentTime < 1f) {
            if (isOrtho) {
                // The squared weight eases in: at progress 0.5 the matrix is only 25% of the way
                // to perspective.
                Camera.main.projectionMatrix = MatrixLerp(ortho, perspective, currentTime * currentTime);

                // This check runs on every frame m00 stays in the range, so more than one
                // waitChangeFare can be started during one transition.
                if (Camera.main.projectionMatrix.m00 > 1.7f) {
                    if (Camera.main.projectionMatrix.m00 < 3f) {
                        StartCoroutine(waitChangeFare());
                    }
                }
            } else {
                // The square-root weight eases out: at progress 0.25 the matrix is already 50% of
                // the way to orthographic.
                Camera.main.projectionMatrix = MatrixLerp(perspective, ortho, Mathf.Sqrt(currentTime));

                if (Camera.main.projectionMatrix.m00 < 0.337f) {
                }
            }
        } else {
            // At the end the mode flips and the matrix is reset, so the camera's own computed
            // matrix replaces the blend; OnGravityPlay runs only when the camera arrives at
            // orthographic.
            changing = false;
            Camera.main.orthographic = !isOrtho;
            Camera.main.ResetProjectionMatrix();

            if (Camera.main.orthographic) {
                ItemFeatures.Instance.OnGravityPlay();
            }
        }
    }

    /// <summary>
    /// Waits 0.2 s and then calls onChangeBeginShader(true), but only if the camera is still
    /// perspective at that time.
    /// </summary>
    private System.Collections.IEnumerator waitChangeFare() {
        yield return new WaitForSeconds(0.2f);
        if (!Camera.main.orthographic) {
            ItemFeatures.Instance.onChangeBeginShader(true);
        }
    }
}
