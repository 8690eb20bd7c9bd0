/*
 * Provides one Evaluation component, found in the scene or else created on a hidden, unsaved
 * GameObject. Its onStoreReview asks iOS for the in-app store review prompt and does nothing on
 * other platforms.
 */
using UnityEngine;

public class Evaluation : MonoBehaviour
{
    static Evaluation instance = null;
    bool IsClickEv = false;
    public static Evaluation Instance
    {
        get
        {
            if (instance == null)
            {
                // Reuses a component already in the scene before creating a new hidden object.
                instance = (Evaluation)FindObjectOfType(typeof(Evaluation));
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "Evaluation";
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    instance = (Evaluation)obj.AddComponent(typeof(Evaluation));
                }
            }

            return instance;
        }
    }


    public void onStoreReview()
    {
        if (UserData.Instance.mEPlatform == EPlatform.eIos)
        {
            UnityEngine.iOS.Device.RequestStoreReview();
        }
    }
}
