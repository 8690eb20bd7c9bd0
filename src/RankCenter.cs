/*
 * Reports scores to the platform leaderboard through Unity's Social API and acts only on iOS.
 * InitRank authenticates the local user and, on success, reports the opened-level count under
 * OpenLevel. The stored success flag gates later onSaveRank calls, while onShowRank checks the
 * Social user's authentication directly.
 */
using UnityEngine;
using UnityEngine.UI;
public class RankInfoKey
{
    public const string OpenLevel = "OpenLevel";
    public const string LevelTime = "LevelTime";
}
public class RankCenter
{
    static RankCenter instance = null;
    public static RankCenter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RankCenter();
            }
            return instance;
        }
    }
    bool IsRankSuccess = false;
    public RankCenter()
    {

    }

    private void HandleAction(bool obj)
    {
    }

    public void InitRank()
    {
        if (UserData.Instance.mEPlatform == EPlatform.eIos)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ReportScore(UserData.Instance.GetOpenLevels, RankInfoKey.OpenLevel, HandleScoreReported);
                }
                // This is set after the report starts and also on failure, so a failed sign-in
                // makes onSaveRank return early until InitRank runs again.
                IsRankSuccess = success;
            });
        }
        else if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
        {
        }
    }

    public void onShowRank()
    {
        if (UserData.Instance.mEPlatform == EPlatform.eIos)
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
        }
    }

    public void onSaveRank(int Score, string keyId)
    {
        if (UserData.Instance.mEPlatform == EPlatform.eIos)
        {
            if (!IsRankSuccess)
            {
                return;
            }
            // The score goes out only after a successful InitRank sign-in; its result reaches
            // HandleScoreReported.
            Social.ReportScore(Score, keyId, HandleScoreReported);
        }
    }

    void HandleScoreReported(bool success)
    {

    }
}
