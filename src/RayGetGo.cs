/*
 * Builds square grids of ray origins and pooled blank markers at positions supplied by
 * GameSetItem, then casts rays along each origin's forward axis to report what lies in front.
 * InitAwake must run first to find the parent transforms and load the prefabs. Enter subscribes
 * InitBeginRay and ClearBeginRay to their EventCenter events, and Exit removes them. Every grid
 * has eColumns squared cells, each named Row_Column_1, and that name is the key into the position
 * dictionary. dicRayBegin maps rounded origin positions back to Row_Column labels.
 */
using UnityEngine;
using System.Collections.Generic;
using MivoVik;
using DG.Tweening;

public class RayGetGo : Singleton<RayGetGo> {

    Transform tfBegin;
    Transform tfResult;
    Transform tfBlank;
    GameObject goBlank;
    public Transform mRoot;
    GameObject goRay;
    List<Transform> transListRayBegin = new List<Transform>();
    public Dictionary<string, string> dicRayBegin = new Dictionary<string, string>();
    List<Transform> transListRayBlank = new List<Transform>();
    public List<Transform> transListRayResult = new List<Transform>();

    public RayGetGo() { }

    public void InitAwake(Transform mGameRoot) {
        mRoot = mGameRoot.Find("GameRay");
        tfBegin = mRoot.Find("GameBegin").Find("tfBegin");
        tfBlank = mRoot.Find("GameBegin").Find("tfBlank");
        tfResult = mRoot.Find("GameResult");
        goBlank = Resources.Load("Item/goBlank") as GameObject;
        // goRay holds the prefab cloned by GetRayTransList, while blanks come from the pool.
        goRay = Resources.Load("Item/goRay") as GameObject;
    }

    public void Enter() {
        EventCenter.AddListener(EGameEvent.eGame_RayGetGo_Init, InitBeginRay);
        EventCenter.AddListener(EGameEvent.eGame_RayGetGo_Clear, ClearBeginRay);
    }
    public void Exit() {
        EventCenter.RemoveListener(EGameEvent.eGame_RayGetGo_Init, InitBeginRay);
        EventCenter.RemoveListener(EGameEvent.eGame_RayGetGo_Clear, ClearBeginRay);
    }

    private void InitBeginRay() {
        // Parents are scaled before children are added, and the children get a local scale of one
        // so they inherit this scale.
        tfBegin.localScale = GameSetItem.Instance.mParentScale;
        transListRayBegin = GetRayTransList(tfBegin, GameSetItem.Instance.mDicItemPos);
        tfBlank.localScale = GameSetItem.Instance.mParentScale;
        transListRayBlank = GetBlankList(tfBlank, goBlank, GameSetItem.Instance.mDicItemPos);
        transListRayResult = GetRayTransList(tfResult, GameSetItem.Instance.mDicItemPos);
        // Built last because it reads the world positions of the origins just created.
        dicRayBegin = GetDicRay();
    }

    private void ClearBeginRay() {
        for (int i = transListRayBegin.Count - 1; i >= 0; i--) {
            GameObject.Destroy(transListRayBegin[i].gameObject);
            transListRayBegin.RemoveAt(i);
        }
        for (int i = transListRayBlank.Count - 1; i >= 0; i--) {
            // Blanks came from the RayPoolName pool, so they go back to it, while begin and result
            // rays were cloned and are destroyed.
            PoolManager.Instance.Release("RayPoolName", transListRayBlank[i].gameObject);
            transListRayBlank.RemoveAt(i);
        }
        for (int i = transListRayResult.Count - 1; i >= 0; i--) {
            GameObject.Destroy(transListRayResult[i].gameObject);
            transListRayResult.RemoveAt(i);
        }

        transListRayBegin.Clear();
        transListRayBlank.Clear();
        transListRayResult.Clear();
        // Clearing the dictionary matters because GetDicRay uses Add, which throws on a key
        // already present.
        dicRayBegin.Clear();
    }

    public List<GameObject> GetBeginOneSide() {
        List<GameObject> goList = new List<GameObject>();
        for (int i = 0; i < transListRayBegin.Count; i++) {
            Vector3 _forward = transListRayBegin[i].TransformDirection(Vector3.forward);
            RaycastHit hit;
            // Each origin gives at most one hit within 150 units. Origins that hit nothing add
            // nothing, and a collider hit by several rays appears several times.
            if (Physics.Raycast(transListRayBegin[i].position, _forward, out hit, 150)) {
                goList.Add(hit.collider.gameObject);
            }
        }
        return goList;
    }

    public List<GameObject> GetBeginFrontGo() {
        List<GameObject> goList = new List<GameObject>();
        for (int i = 0; i < transListRayBegin.Count; i++) {
            Vector3 _forward = transListRayBegin[i].TransformDirection(Vector3.forward);
            RaycastHit hit;
            if (Physics.Raycast(transListRayBegin[i].position, _forward, out hit, 150)) {
                // Hits tagged Blank are dropped, leaving only the items in front of each origin.
                if (hit.collider.gameObject.tag == "Blank") {
                    continue;
                }
                if (hit.collider.gameObject.tag != "Blank") {
                    goList.Add(hit.collider.gameObject);
                }
            }
        }
        return goList;
    }

    public List<GameObject> GetBeginBlankGo() {
        List<GameObject> goList = new List<GameObject>();
        for (int i = 0; i < transListRayBegin.Count; i++) {
            Vector3 _forward = transListRayBegin[i].TransformDirection(Vector3.forward);
            Ray ray = new Ray(transListRayBegin[i].position, _forward);
            RaycastHit hit;
            // Only hits on Blank objects that are themselves active count.
            if (Physics.Raycast(ray, out hit, 150) && hit.collider.gameObject.tag == "Blank" && hit.collider.gameObject.activeSelf) {
                goList.Add(hit.collider.gameObject);
            }
        }
        return goList;
    }

    public List<GameObject> GetResultsFrontGo() {
        List<GameObject> goList = new List<GameObject>();
        for (int i = 0; i < transListRayResult.Count; i++) {
            Vector3 _forward = transListRayResult[i].TransformDirection(Vector3.forward);
            Ray ray = new Ray(transListRayResult[i].position, _forward);
            RaycastHit hit;
            // Result rays reach 100 units and keep only hits tagged Result.
            if (Physics.Raycast(ray, out hit, 100) && hit.collider.gameObject.tag == "Result") {
                goList.Add(hit.collider.gameObject);
            }
        }
        return goList;
    }

    private List<Transform> GetBlankList(Transform tfParent, GameObject go, Dictionary<string, Vector3> dic) {
        List<Transform> trList = new List<Transform>();
        // With eColumns at 3, for example, nine objects named 1_1_1 through 3_3_1 are made, and
        // each name must be a key in dic or the lookup throws.
        int count = (int)GameData.Instance.eColumns;
        for (int Row = 1; Row <= count; Row++) {
            for (int Column = 1; Column <= count; Column++) {
                GameObject goRay = PoolManager.Instance.Get("RayPoolName");
                // SetParent keeps world placement here, so local scale and position are set
                // explicitly right after.
                goRay.transform.SetParent(tfParent);
                goRay.name = Row + "_" + Column + "_1";
                goRay.transform.localScale = Vector3.one;
                goRay.transform.localPosition = dic[goRay.name];
                trList.Add(goRay.transform);
            }
        }
        return trList;
    }

    /// <summary>
    /// 根据位置创建射线
    /// </summary>
    private List<Transform> GetRayTransList(Transform tfParent, Dictionary<string, Vector3> dic) {
        List<Transform> trList = new List<Transform>();
        int count = (int)GameData.Instance.eColumns;
        for (int Row = 1; Row <= count; Row++) {
            for (int Column = 1; Column <= count; Column++) {
                GameObject goChild = CreateObject.AddChild(tfParent.gameObject, goRay);
                goChild.name = Row + "_" + Column + "_1";
                goChild.transform.localScale = Vector3.one;
                goChild.transform.localPosition = dic[goChild.name];
                trList.Add(goChild.transform);
            }
        }
        return trList;
    }

    /// <summary>
    /// 获得射线Row,Column 对应的数据字典
    /// </summary>
    private Dictionary<string, string> GetDicRay() {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (Transform trans in transListRayBegin) {
            string subName = string.Empty;
            if (trans.name.Length >= 3) {
                // Drops the trailing two characters, so 2_3_1 becomes 2_3, and names shorter than
                // three characters map to an empty string.
                subName = trans.name.Substring(0, trans.name.Length - 2);
            }
            // The key is the world position rounded to one decimal with z discarded, so two
            // origins sharing rounded x and y would make Add throw.
            Vector2 vTrans = (Vector2)CreateObject.getKeepDecimals(trans.position);
            dic.Add(vTrans.ToString(), subName);
        }
        return dic;
    }


}
