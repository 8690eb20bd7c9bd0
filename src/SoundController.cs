/*
 * Plays button sound effects and background music, and switches the main camera's Bloom effect on
 * or off. Each is gated by a UserData setting where 1 means on and -1 means off. Awake stores this
 * component as the static instance and takes the AudioSource on the same object for music. Each
 * button sound takes a pooled object, plays the chosen clip on it, and a coroutine returns the
 * object to the pool after the clip ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SoundController : MonoBehaviour
{

    public static SoundController instance = null;


    AudioSource adBg;

    public List<AudioClip> mAudioClipList = new List<AudioClip>();

    void Awake()
    {
        instance = this;
        adBg = this.GetComponent<AudioSource>();

    }

    //播放按键音效
    public void onBtnAudioPlay(int num)
    {
        if (UserData.Instance.GetSound() == 1)
        {
            GameObject mGameObject = PoolManager.Instance.Get("SoundPoolName");
            mGameObject.transform.SetParent(this.transform);
            AudioSource adf = mGameObject.GetComponent<AudioSource>();
            // num indexes mAudioClipList, so it must lie within the list's range.
            adf.clip = mAudioClipList[num];
            adf.Play();
            // For example, a 1.2 s clip goes back to the pool after 1.7 s.
            StartCoroutine(onSoundEnd(mGameObject, adf.clip.length + 0.5f));
        }
    }

    IEnumerator onSoundEnd(GameObject go, float m)
    {
        yield return new WaitForSeconds(m);
        PoolManager.Instance.Release("SoundPoolName", go);
    }

    //播放背景音效
    public void onMusicPlay()
    {
        // Any setting other than 1 or -1 leaves the music as it is.
        if (UserData.Instance.GetMusic() == 1)
        {
            adBg.Play();
        }
        else if (UserData.Instance.GetMusic() == -1)
        {
            adBg.Stop();
        }
    }

    public void onBgSoundBeginAds()
    {
        if (adBg.isPlaying)
        {
            adBg.Stop();
        }
    }
    /// <summary>
    /// Restarts music after onBgSoundBeginAds only when the music setting is 1.
    /// </summary>
    public void onBgSoundEndAds()
    {

        if (UserData.Instance.GetMusic() == 1)
        {
            adBg.Play();
        }
    }


    public void onLightPlay()
    {
        // On Android this returns before touching Bloom, so the effect keeps whatever state it
        // already had.
        if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
        {
            return;
        }
        if (UserData.Instance.GetLight() == 1)
        {
            if (Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Bloom>() != null)
            {
                UnityStandardAssets.ImageEffects.Bloom ef = Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Bloom>();
                ef.enabled = true;
            }
        }
        else if (UserData.Instance.GetLight() == -1)
        {
            if (Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Bloom>() != null)
            {
                UnityStandardAssets.ImageEffects.Bloom ef = Camera.main.gameObject.GetComponent<UnityStandardAssets.ImageEffects.Bloom>();
                ef.enabled = false;
            }
        }
    }

}
