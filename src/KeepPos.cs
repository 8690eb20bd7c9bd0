/*
 * Turns one mouse press and release into a movement code. On press it casts two rays from fixed
 * world points and reads integers from the names of the first objects hit, if they are tagged
 * "keep"; on release it casts the forward ray again for a third integer. GetResultNum maps the
 * three integers to moveDirection, which is then passed to GamePrompt and, in editor mode, to
 * LevelEditor.SetPromptR. Nothing runs until UserData reports the main game started, after which
 * Update also pins this object to the position captured in Start.
 */
using UnityEngine;

/// <summary>
/// 控制移动方向
/// </summary>
public class KeepPos : MonoBehaviour
{
    /// <summary>
    /// Captured in Start and written back at the top of each Update once the game has started, so
    /// any movement applied to this transform elsewhere is undone the next frame.
    /// </summary>
    Vector3 pos;
    /// <summary>
    /// Origin of the ray cast along +z on both press and release, in world space and not relative
    /// to this object; with a length of 100 only colliders crossing the line x = 0, y = -4 between
    /// z = -10 and z = 90 can be hit.
    /// </summary>
    Vector3 posRayBegin;
    /// <summary>
    /// Origin of the downward ray cast on press only; it reaches colliders on the line x = 0, z =
    /// -4 between y = 0 and y = -100.
    /// </summary>
    Vector3 posUp;


    /// <summary>
    /// Number from the downward ray on press. All three numbers start at 0 and keep their last
    /// value when a ray misses or hits an object without the "keep" tag; 0 matches no branch of
    /// GetResultNum, so moveDirection keeps its default until real numbers are read.
    /// </summary>
    int mUpBegin = 0;
    /// <summary>
    /// Number from the forward ray on press; it picks the outer block of GetResultNum.
    /// </summary>
    int mBegin = 0;
    /// <summary>
    /// Number from the forward ray on release; it picks the value inside the row chosen by mBegin
    /// and mUpBegin.
    /// </summary>
    int mEnd = 0;

    /// <summary>
    /// Result of the latest gesture, starting at 1 and changed only when GetResultNum finds a
    /// matching combination. The table yields 0, 1, -1, 2, 10 or -10; LevelEditor.SetPromptR
    /// ignores 0, stores 2 without merging, and merges the others by size.
    /// </summary>
    public int moveDirection = 1;



    void Start()
    {
        pos = transform.position;
        //第一个块射线起点
        posRayBegin = new Vector3(0, -4, -10);
        //检测上面块射线
        posUp = new Vector3(0, 0, -4);
    }


    void Update()
    {
        // Before the game starts no clicks are read and the position is not pinned; LevelEditor
        // sets this flag in OnBeginEditor and InitDataEd.
        if (UserData.Instance.IsMainGameStart == false)
        {
            return;
        }

        transform.position = pos;

        // The press reads mBegin and mUpBegin with two independent rays, so one can change while
        // the other keeps a value from an earlier press.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            // Physics.Raycast reports only the first collider within 100 units; when that collider
            // lacks the "keep" tag, nothing further along the ray is considered.
            if(Physics.Raycast(posRayBegin, Vector3.forward, out hit, 100))
            {
                if (hit.collider.gameObject.tag == "keep")
                {
                    // Objects tagged "keep" must have integer names: int.Parse throws
                    // FormatException otherwise, ending this Update before mUpBegin is read.
                    mBegin = int.Parse(hit.collider.gameObject.name);
                }
            }
            RaycastHit hitUp;
            if (Physics.Raycast(posUp, -Vector3.up, out hitUp, 100))
            {
                if (hitUp.collider.gameObject.tag == "keep")
                {
                    mUpBegin = int.Parse(hitUp.collider.gameObject.name);
                }
            }
        }

        // Release casts only the forward ray again; mUpBegin is reused from the press, so the
        // result compares the starting and ending numbers against an upper number fixed at press
        // time.
        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(posRayBegin, Vector3.forward, out hit, 100))
            {
                if (hit.collider.gameObject.tag == "keep")
                {
                    // A name that is not an integer throws here, so GetResultNum and both
                    // notifications are skipped for this release.
                    mEnd = int.Parse(hit.collider.gameObject.name);
                }
            }

            // Debug line only; if the ray missed, hit keeps its default value and the line ends at
            // (0, 0, 0).
            Debug.DrawLine(posRayBegin, hit.point, Color.red);
            // The notifications below follow GetResultNum on every release, even when no table
            // entry matched, in which case they receive the unchanged previous moveDirection.
            GetResultNum();

            MivoVik.Singleton<GamePrompt>.Instance.IsKeepPrompt(moveDirection);
            // In editor mode the value is also recorded by LevelEditor.SetPromptR as an R step,
            // which OnSaveEnd later writes into the prompt string.
            if(GameData.Instance.IsGameEditor)
            {
                LevelEditor.Instance.SetPromptR(moveDirection);
            }
        }
    }

    /// <summary>
    /// Looks moveDirection up from (mBegin, mUpBegin, mEnd) with nested ifs. Across the whole table
    /// the numbers pair as 1-3, 2-4 and 5-6: mEnd equal to mBegin gives 0, mEnd paired with mBegin
    /// gives 2, mEnd equal to mUpBegin gives -10, mEnd paired with mUpBegin gives 10, and the two
    /// remaining numbers give 1 and -1 depending on the row. Combinations with no row, such as
    /// mUpBegin equal to mBegin or its pair, or any number outside 1 to 6, leave moveDirection
    /// unchanged.
    /// </summary>
    private void GetResultNum()
    {
        #region mBegin == 1
        // Rows exist for mUpBegin 5, 2, 6 and 4; in each, mEnd 1 gives 0 and mEnd 3 gives 2, and
        // mUpBegin 1 or 3 matches nothing.
        if (mBegin == 1)
        {
            // Trace: press reads 1 forward and 5 below, release reads 4, so this row sets 1;
            // releasing on 2 sets -1, on 5 sets -10 and on 6 sets 10.
            if(mUpBegin == 5)
            {
                if(mEnd==1)
                {
                    moveDirection = 0;
                }
                if (mEnd == 2)
                {
                    moveDirection = -1;
                }
                if (mEnd == 3)
                {
                    moveDirection = 2;
                }
                if (mEnd == 4)
                {
                    moveDirection = 1;
                }
                if (mEnd == 5)
                {
                    moveDirection = -10;
                }
                if (mEnd == 6)
                {
                    moveDirection = 10;
                }
            }
            // Here 2 and 4 carry -10 and 10, while 5 gives 1 and 6 gives -1.
            if (mUpBegin == 2)
            {
                if (mEnd == 1)
                {
                    moveDirection = 0;
                }
                if (mEnd == 2)
                {
                    moveDirection = -10;
                }
                if (mEnd == 3)
                {
                    moveDirection = 2;
                }
                if (mEnd == 4)
                {
                    moveDirection = 10;
                }
                if (mEnd == 5)
                {
                    moveDirection = 1;
                }
                if (mEnd == 6)
                {
                    moveDirection = -1;
                }
            }
            // This row is the 5 row with every value other than 0 and 2 negated, for example mEnd
            // 2 gives 1 here and -1 there.
            if (mUpBegin == 6)
            {
                if (mEnd == 1)
                {
                    moveDirection = 0;
                }
                if (mEnd == 2)
                {
                    moveDirection = 1;
                }
                if (mEnd == 3)
                {
                    moveDirection = 2;
                }
                if (mEnd == 4)
                {
                    moveDirection = -1;
                }
                if (mEnd == 5)
                {
                    moveDirection = 10;
                }
                if (mEnd == 6)
                {
                    moveDirection = -10;
                }
            }
            // Likewise the 2 row negated: mEnd 2 gives 10 and mEnd 5 gives -1.
            if (mUpBegin == 4)
            {
                if (mEnd == 1)
                {
                    moveDirection = 0;
                }
                if (mEnd == 2)
                {
                    moveDirection = 10;
                }
                if (mEnd == 3)
                {
                    moveDirection = 2;
                }
                if (mEnd == 4)
                {
                    moveDirection = -10;
                }
                if (mEnd == 5)
                {
                    moveDirection = -1;
                }
                if (mEnd == 6)
                {
                    moveDirection = 1;
                }
            }
        }
        #endregion

        #region mBegin == 2
        // Rows exist for mUpBegin 1, 3, 5 and 6; mEnd 2 gives 0 and mEnd 4 gives 2 in each, and
        // row 3 is row 1 negated just as row 6 is row 5 negated.
        if (mBegin == 2)
        {
            if (mUpBegin == 1)
            {
                if (mEnd == 1)
                {
                    moveDirection = -10;
                }
                if (mEnd == 2)
                {
                    moveDirection = 0;
                }
                if (mEnd == 3)
                {
                    moveDirection = 10;
                }
                if (mEnd == 4)
                {
                    moveDirection = 2;
                }
                if (mEnd == 5)
                {
                    moveDirection = -1;
                }
                if (mEnd == 6)
                {
                    moveDirection = 1;
                }
            }
            if (mUpBegin == 3)
            {
                if (mEnd == 1)
                {
                    moveDirection = 10;
                }
                if (mEnd == 2)
                {
                    moveDirection = 0;
                }
                if (mEnd == 3)
                {
                    moveDirection = -10;
                }
                if (mEnd == 4)
                {
                    moveDirection = 2;
                }
                if (mEnd == 5)
                {
                    moveDirection = 1;
                }
                if (mEnd == 6)
                {
                    moveDirection = -1;
                }
            }
            // Trace: pressing on 2 with 5 below and releasing on 1 sets 1; releasing on 3 sets -1,
            // and on 4 sets 2.
            if (mUpBegin == 5)
            {
                if (mEnd == 1)
                {
                    moveDirection = 1;
                }
                if (mEnd == 2)
                {
                    moveDirection = 0;
                }
                if (mEnd == 3)
                {
                    moveDirection = -1;
                }
                if (mEnd == 4)
                {
                    moveDirection = 2;
                }
                if (mEnd == 5)
                {
                    moveDirection = -10;
                }
                if (mEnd == 6)
                {
                    moveDirection = 10;
                }
            }
            if (mUpBegin == 6)
            {
                if (mEnd == 1)
                {
                    moveDirection = -1;
                }
                if (mEnd == 2)
                {
                    moveDirection = 0;
                }
                if (mEnd == 3)
                {
                    moveDirection = 1;
                }
                if (mEnd == 4)
                {
                    moveDirection = 2;
                }
                if (mEnd == 5)
                {
                    moveDirection = 10;
                }
                if (mEnd == 6)
                {
                    moveDirection = -10;
                }
            }
        }
        #endregion

        #region mBegin == 3
        // Rows exist for mUpBegin 2, 4, 5 and 6, with mEnd 3 giving 0 and mEnd 1 giving 2. Each
        // row matches the mBegin 1 row of the same mUpBegin with 1 and -1 swapped, for example
        // mUpBegin 2, mEnd 5 gives -1 here and 1 under mBegin 1.
        if (mBegin == 3)
        {
            if (mUpBegin == 2)
            {
                if (mEnd == 1)
                {
                    moveDirection = 2;
                }
                if (mEnd == 2)
                {
                    moveDirection = -10;
                }
                if (mEnd == 3)
                {
                    moveDirection = 0;
                }
                if (mEnd == 4)
                {
                    moveDirection = 10;
                }
                if (mEnd == 5)
                {
                    moveDirection = -1;
                }
                if (mEnd == 6)
                {
                    moveDirection = 1;
                }
            }
            if (mUpBegin == 4)
            {
                if (mEnd == 1)
                {
                    moveDirection = 2;
                }
                if (mEnd == 2)
                {
                    moveDirection = 10;
                }
                if (mEnd == 3)
                {
                    moveDirection = 0;
                }
                if (mEnd == 4)
                {
                    moveDirection = -10;
                }
                if (mEnd == 5)
                {
                    moveDirection = 1;
                }
                if (mEnd == 6)
                {
                    moveDirection = -1;
                }
            }
            if (mUpBegin == 5)
            {
                if (mEnd == 1)
                {
                    moveDirection = 2;
                }
                if (mEnd == 2)
                {
                    moveDirection = 1;
                }
                if (mEnd == 3)
                {
                    moveDirection = 0;
                }
                if (mEnd == 4)
                {
                    moveDirection = -1;
                }
                if (mEnd == 5)
                {
                    moveDirection = -10;
                }
                if (mEnd == 6)
                {
                    moveDirection = 10;
                }
            }
            if (mUpBegin == 6)
            {
                if (mEnd == 1)
                {
                    moveDirection = 2;
                }
                if (mEnd == 2)
                {
                    moveDirection = -1;
                }
                if (mEnd == 3)
                {
                    moveDirection = 0;
                }
                if (mEnd == 4)
                {
                    moveDirection = 1;
                }
                if (mEnd == 5)
                {
                    moveDirection = 10;
                }
                if (mEnd == 6)
                {
                    moveDirection = -10;
                }
            }
        }
        #endregion
        #region mBegin == 4
        // Rows exist for mUpBegin 1, 3, 5 and 6, with mEnd 4 giving 0 and mEnd 2 giving 2; as with
        // 1 and 3, each row is the mBegin 2 row with 1 and -1 swapped.
        if (mBegin == 4)
        {
            if (mUpBegin == 1)
            {
                if (mEnd == 1)
                {
                    moveDirection = -10;
                }
                if (mEnd == 2)
                {
                    moveDirection = 2;
                }
                if (mEnd == 3)
                {
                    moveDirection = 10;
                }
                if (mEnd == 4)
                {
                    moveDirection = 0;
                }
                if (mEnd == 5)
                {
                    moveDirection = 1;
                }
                if (mEnd == 6)
                {
                    moveDirection = -1;
                }
            }
            if (mUpBegin == 3)
            {
                if (mEnd == 1)
                {
                    moveDirection = 10;
                }
                if (mEnd == 2)
                {
                    moveDirection = 2;
                }
                if (mEnd == 3)
                {
                    moveDirection = -10;
                }
                if (mEnd == 4)
                {
                    moveDirection = 0;
                }
                if (mEnd == 5)
                {
                    moveDirection = -1;
                }
                if (mEnd == 6)
                {
                    moveDirection = 1;
                }
            }
            if (mUpBegin == 5)
            {
                if (mEnd == 1)
                {
                    moveDirection = -1;
                }
                if (mEnd == 2)
                {
                    moveDirection = 2;
                }
                if (mEnd == 3)
                {
                    moveDirection = 1;
                }
                if (mEnd == 4)
                {
                    moveDirection = 0;
                }
                if (mEnd == 5)
                {
                    moveDirection = -10;
                }
                if (mEnd == 6)
                {
                    moveDirection = 10;
                }
            }
            if (mUpBegin == 6)
            {
                if (mEnd == 1)
                {
                    moveDirection = 1;
                }
                if (mEnd == 2)
                {
                    moveDirection = 2;
                }
                if (mEnd == 3)
                {
                    moveDirection = -1;
                }
                if (mEnd == 4)
                {
                    moveDirection = 0;
                }
                if (mEnd == 5)
                {
                    moveDirection = 10;
                }
                if (mEnd == 6)
                {
                    moveDirection = -10;
                }
            }
        }
        #endregion

        #region mBegin == 5
        // Rows exist for mUpBegin 1, 2, 3 and 4, with mEnd 5 giving 0 and mEnd 6 giving 2;
        // mUpBegin 5 or 6 matches nothing.
        if (mBegin == 5)
        {
            if (mUpBegin == 1)
            {
                if (mEnd == 1)
                {
                    moveDirection = -10;
                }
                if (mEnd == 2)
                {
                    moveDirection = 1;
                }
                if (mEnd == 3)
                {
                    moveDirection = 10;
                }
                if (mEnd == 4)
                {
                    moveDirection = -1;
                }
                if (mEnd == 5)
                {
                    moveDirection = 0;
                }
                if (mEnd == 6)
                {
                    moveDirection = 2;
                }
            }
            if (mUpBegin == 2)
            {
                if (mEnd == 1)
                {
                    moveDirection = -1;
                }
                if (mEnd == 2)
                {
                    moveDirection = -10;
                }
                if (mEnd == 3)
                {
                    moveDirection = 1;
                }
                if (mEnd == 4)
                {
                    moveDirection = 10;
                }
                if (mEnd == 5)
                {
                    moveDirection = 0;
                }
                if (mEnd == 6)
                {
                    moveDirection = 2;
                }
            }
            // Trace: mBegin 5, mUpBegin 3, release on 1 gives 10 because 1 pairs with 3, and
            // release on 3 gives -10.
            if (mUpBegin == 3)
            {
                if (mEnd == 1)
                {
                    moveDirection = 10;
                }
                if (mEnd == 2)
                {
                    moveDirection = -1;
                }
                if (mEnd == 3)
                {
                    moveDirection = -10;
                }
                if (mEnd == 4)
                {
                    moveDirection = 1;
                }
                if (mEnd == 5)
                {
                    moveDirection = 0;
                }
                if (mEnd == 6)
                {
                    moveDirection = 2;
                }
            }
            if (mUpBegin == 4)
            {
                if (mEnd == 1)
                {
                    moveDirection = 1;
                }
                if (mEnd == 2)
                {
                    moveDirection = 10;
                }
                if (mEnd == 3)
                {
                    moveDirection = -1;
                }
                if (mEnd == 4)
                {
                    moveDirection = -10;
                }
                if (mEnd == 5)
                {
                    moveDirection = 0;
                }
                if (mEnd == 6)
                {
                    moveDirection = 2;
                }
            }
        }
        #endregion
        #region mBegin == 6
        // Rows exist for mUpBegin 1, 2, 3 and 4, with mEnd 6 giving 0 and mEnd 5 giving 2; each
        // row is the mBegin 5 row with 1 and -1 swapped, for example mUpBegin 1, mEnd 2 gives -1
        // here and 1 there.
        if (mBegin == 6)
        {
            if (mUpBegin == 1)
            {
                if (mEnd == 1)
                {
                    moveDirection = -10;
                }
                if (mEnd == 2)
                {
                    moveDirection = -1;
                }
                if (mEnd == 3)
                {
                    moveDirection = 10;
                }
                if (mEnd == 4)
                {
                    moveDirection = 1;
                }
                if (mEnd == 5)
                {
                    moveDirection = 2;
                }
                if (mEnd == 6)
                {
                    moveDirection = 0;
                }
            }
            if (mUpBegin == 2)
            {
                if (mEnd == 1)
                {
                    moveDirection = 1;
                }
                if (mEnd == 2)
                {
                    moveDirection = -10;
                }
                if (mEnd == 3)
                {
                    moveDirection = -1;
                }
                if (mEnd == 4)
                {
                    moveDirection = 10;
                }
                if (mEnd == 5)
                {
                    moveDirection = 2;
                }
                if (mEnd == 6)
                {
                    moveDirection = 0;
                }
            }
            if (mUpBegin == 3)
            {
                if (mEnd == 1)
                {
                    moveDirection = 10;
                }
                if (mEnd == 2)
                {
                    moveDirection = 1;
                }
                if (mEnd == 3)
                {
                    moveDirection = -10;
                }
                if (mEnd == 4)
                {
                    moveDirection = -1;
                }
                if (mEnd == 5)
                {
                    moveDirection = 2;
                }
                if (mEnd == 6)
                {
                    moveDirection = 0;
                }
            }
            if (mUpBegin == 4)
            {
                if (mEnd == 1)
                {
                    moveDirection = -1;
                }
                if (mEnd == 2)
                {
                    moveDirection = 10;
                }
                if (mEnd == 3)
                {
                    moveDirection = 1;
                }
                if (mEnd == 4)
                {
                    moveDirection = -10;
                }
                if (mEnd == 5)
                {
                    moveDirection = 2;
                }
                if (mEnd == 6)
                {
                    moveDirection = 0;
                }
            }
        }
        #endregion
    }
}
