/*
 * A lazily created singleton component that starts DOTween animations for UI and scene objects:
 * endless spins, a drop-in entrance, fades, pulses and a menu whose items fan out from a button
 * and fold back into it. Most methods start their tweens and return at once, and the caller's
 * UnityAction runs from an OnComplete hook. Staggered or delayed steps run as coroutines on this
 * instance, so it has to stay active while they run. onMoveSettingBack returns the items' open
 * local positions keyed by child name, and onMoveSettingGo reads that same dictionary to send them
 * back out.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameTween : MonoBehaviour
{
    private static GameTween instance = null;
    public static GameTween Instance
    {
        get
        {
            // An existing GameTween in the scene is reused first; only if none exists is one
            // created, on a GameObject hidden from the hierarchy and not saved with the scene.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameTween)) as GameTween;

                if (instance == null)
                {
                    GameObject go = new GameObject();
                    go.name = "GameTween";
                    go.hideFlags = HideFlags.HideAndDontSave;
                    instance = go.AddComponent(typeof(GameTween)) as GameTween;
                }
            }
            return instance;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    /// <summary>
    /// 在Y轴自旋
    /// </summary>
    public void OnSelfLoopRotationY(Transform tf,float mTime)
    {
        // RotateMode.FastBeyond360 lets a 360 target mean a full turn rather than no change, and
        // the Incremental infinite loop adds another 360 each cycle, so the spin continues at one
        // turn per mTime.
        tf.DORotate(new Vector3(0f,360.0f,0f),mTime,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }
    /// <summary>
    /// 在Z轴自旋 顺
    /// </summary>
    public void OnSelfLoopRotationZ(Transform tf,float mTime)
    {
        tf.DORotate(new Vector3(0f, 0f, 360f), mTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }
    /// <summary>
    /// 年年有鱼动画 逆
    /// </summary>
    public void OnSelfOnceRotation(Transform tf,float mTime, UnityAction callBack)
    {
        // When started from onMoveBegin, the local Y angle goes from 175 to 5 over mTime, and
        // callBack runs once at the end.
        Tween tween = tf.DOLocalRotate(new Vector3(0f, 5f, 0f), mTime, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        tween.OnComplete(() =>
        {
            callBack();
        });
    }

    /// <summary>
    /// The object drops from local y 8 to the origin over 3.5 seconds while turning for 3 seconds,
    /// so action runs from the rotation's completion about 0.5 seconds before the drop lands.
    /// </summary>
    public void onMoveBegin(Transform tf,UnityAction action)
    {
        tf.gameObject.SetActive(true);
        tf.localEulerAngles = Vector3.zero;
        Vector3 mBeginPos = new Vector3(0f, 8f, 0f);
        tf.localEulerAngles = new Vector3(0f, 175f, 0f);
        tf.localPosition = mBeginPos;
        Vector3 mEndPos = new Vector3(0f, 0f, 0f);
        tf.DOLocalMove(mEndPos, 3.5f, false);
        OnSelfOnceRotation(tf,3f, action);
    }
    public void onMoveEnd(Transform tf,UnityAction action)
    {
        // A punch returns the scale to its starting value when it ends, so after 2 seconds the
        // object is back to its size and action runs.
        Tween tween = tf.DOPunchScale(new Vector3(1.05f, 1.05f, 1.05f), 2.0f, 1);
        tween.OnComplete(() =>
        {
            action();
        });
    }
    public void onMoveResult(Transform tf)
    {
    }
    /// <summary>
    /// 年年有鱼提示移动
    /// </summary>
    public void onPromptMove(Transform prompt)
    {
        prompt.localPosition = new Vector3(0f, -300f, 0f);
        Transform goHand = prompt.Find("gohand");
        Image spLine = prompt.Find("line").GetComponent<Image>();
        Vector3 posBegin = prompt.Find("PosBegin").localPosition;
        Vector3 posEnd = prompt.Find("PosEnd").localPosition;
        goHand.localPosition = posBegin;
        Tween tween = goHand.DOLocalMove(posEnd, 1f,false).SetEase(Ease.Linear);
        float amount = 0;
        // amount grows by frame time, so the line fills at about 1 per second, in step with the
        // hand's 1 second move from PosBegin to PosEnd.
        tween.OnUpdate(()=> {
            amount += Time.deltaTime * 1f;
            spLine.fillAmount = amount;
        });
    }
    public void onPromptGoHand(Vector3 begin, Vector3 end, Transform tf)
    {
        tf.localPosition = new Vector3(begin.x, begin.y, 0f);
        // The cast to Vector2 drops end.z, so the hand moves at z 0, matching the start position
        // set above.
        tf.DOLocalMove((Vector2)end, 1f).SetEase(Ease.Linear);
    }
    /// <summary>
    /// 主菜单移动
    /// </summary>
    public void onMoveSettingGo(Transform itemRoot,Transform btnMenu,Dictionary<string, Vector3> dic,UnityAction action,Transform tfBackground)
    {
        tfBackground.GetComponent<Image>().DOFade(0.7f,1.5f);
        // Each call turns the menu button another 90 degrees from its current Z angle, and
        // onMoveSettingBack does the same.
        btnMenu.DOLocalRotate(new Vector3(0f, 0f, btnMenu.localEulerAngles.z + 90f), 1.5f, RotateMode.FastBeyond360);
        StartCoroutine(onWaitMove(itemRoot, btnMenu, dic,action));
    }
    /// <summary>
    /// Each child snaps to the button's world position at zero scale, then grows and moves to its
    /// stored local position in 0.7 seconds, starting 0.1 seconds apart: with four children they
    /// start at 0, 0.1, 0.2 and 0.3 seconds. A child whose name is missing from dic throws
    /// KeyNotFoundException.
    /// </summary>
    IEnumerator onWaitMove(Transform itemRoot, Transform btnMenu, Dictionary<string, Vector3> dic, UnityAction action)
    {
        int count = 0;
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            Transform tf_Item = itemRoot.GetChild(i);
            tf_Item.position = btnMenu.position;
            tf_Item.localScale = Vector3.zero;
            Tween tween = tf_Item.DOLocalMove(dic[tf_Item.name], 0.7f,false);
            tf_Item.DOScale(Vector3.one, 0.7f);
            tf_Item.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            count++;
            // Only the last child's move tween gets the callback, so action runs once, when the
            // last item arrives.
            if (count == itemRoot.childCount)
            {
                tween.OnComplete(() =>
                {
                    action();
                });
            }
        }
      
    }
    public Dictionary<string, Vector3> onMoveSettingBack(Transform itemRoot, Transform btnMenu, UnityAction action, Transform tfBackground)
    {
        tfBackground.GetComponent<Image>().DOFade(0f, 1.5f);
        btnMenu.DOLocalRotate(new Vector3(0f, 0f, btnMenu.localEulerAngles.z + 90f), 1.5f, RotateMode.FastBeyond360);
        // Positions are read before the items move, so the dictionary holds the open layout; two
        // children with the same name make Add throw.
        Dictionary<string, Vector3> mDic = new Dictionary<string, Vector3>();
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            mDic.Add(itemRoot.GetChild(i).name, itemRoot.GetChild(i).localPosition);
        }
        StartCoroutine(onWaitMoveBack(itemRoot, btnMenu, action));
        return mDic;
    }
    IEnumerator onWaitMoveBack(Transform itemRoot, Transform btnMenu, UnityAction action)
    {
      
        int count = 0;
        for (int i = 0; i < itemRoot.childCount; i++)
        {
            Transform tf_Item = itemRoot.GetChild(i);
            tf_Item.DOMove(btnMenu.position, 0.8f,false);
            // twn is each item's shrink tween; as in onWaitMove, only the last one gets action.
            Tween twn = tf_Item.DOScale(Vector3.zero, 0.8f);
            
            yield return new WaitForSeconds(0.1f);
            count++;
            if (count == itemRoot.childCount)
            {
                twn.OnComplete(() =>
                {
                    action();
                });
            }
        }

    }
    public void onLogoAlpha(CanvasGroup canvasGroup,UnityAction action, UnityAction actionEnd)
    {
        Transform tfBlur = canvasGroup.transform.Find("00");
        tfBlur.GetComponent<CanvasGroup>().DOFade(1f, 0.8f).SetEase(Ease.Linear);
        StartCoroutine(waitLogo(canvasGroup, action, actionEnd));
    }
    /// <summary>
    /// Timeline: child "00" fades in over 0.8 seconds, action runs at 0.8 seconds, the whole group
    /// starts a 3.5 second fade-out at 2.0 seconds, and actionEnd runs at about 5.5 seconds.
    /// </summary>
    IEnumerator waitLogo(CanvasGroup canvasGroup, UnityAction action, UnityAction actionEnd)
    {
        yield return new WaitForSeconds(0.8f);
        action();
        yield return new WaitForSeconds(1.2f);
        Tween fadeout = canvasGroup.DOFade(0f, 3.5f);
        fadeout.OnComplete(()=> {
            actionEnd();
        });
    }
    public void onLanguageTweenBegin(Transform tf)
    {
        tf.GetComponent<CanvasGroup>().DOFade(1f,0.7f);
    }
    public void onLanguageTweenEnd(Transform tf, UnityAction action)
    {
        Tween fadeout = tf.GetComponent<CanvasGroup>().DOFade(0f, 0.7f);
        fadeout.OnComplete(()=> {
            action();
        });
    }

    public void onRemindTween(Transform tf)
    {
        tf.GetComponent<CanvasGroup>().DOFade(0f, 2.5f);
        // The text fades out while rising to local y 150, both over 2.5 seconds, and the object is
        // then destroyed.
        Tween tween = tf.DOLocalMoveY(150f, 2.5f,false);
        tween.OnComplete(()=> {
            Destroy(tf.gameObject);
        });
    }
    public void onHandHomeTween(Transform tf)
    {
        // The Yoyo loop pulses the scale between its current value and 1.2 every 0.8 seconds,
        // without end.
        tf.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.8f).SetLoops(-1,LoopType.Yoyo);
    }


    /// <summary>
    /// 主菜单提示动画
    /// </summary>
    public void onSettingHandTween(Transform tf)
    {
        tf.DOLocalMoveY(-170f, 3f,false).SetLoops(-1, LoopType.Restart);
        if (tf != null)
        {
            // After 6 seconds, two passes of the 3 second move, the hand object is hidden.
            StartCoroutine(waitforHand(tf.gameObject));
        }
    }
    IEnumerator waitforHand(GameObject go)
    {
        yield return new WaitForSeconds(6f);
        go.SetActive(false);
    }

}
