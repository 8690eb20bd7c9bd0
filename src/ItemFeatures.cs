/*
 * Moves pieces on a grid whose cells are found by their world position through
 * GameSetItem.mDicWorldPos. Swap moves exchange two pieces' name and position records. Slide and
 * gravity moves use the blank cells from RayGetGo to work out how many cells a piece may travel,
 * then update its GameItem in GameData.mDicGoGameItem, rename it and tween it there. Each finished
 * move calls OnMoveComplete, which runs a gravity pass over every eGravityMove piece and then
 * checks the results. A chain of falls therefore stops only when a pass starts no move.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Move rules for grid pieces; cell names read "x_y_z" and mDicWorldPos maps rounded world positions
/// (as strings) to those names.
/// </summary>
public class ItemFeatures :MivoVik.Singleton<ItemFeatures>
{
    /// <summary>
    /// The pair is swapped only when the two cells share a row or a column; OnObliqueMove swaps in
    /// every other case.
    /// </summary>
    public void OnSwapMove(GameObject goBegin,GameObject goEnd)
    {
        if (IsSwapOblique(goBegin, goEnd))
        {
            OnChangeNamePos(goBegin, goEnd);
        }
    }
    public void OnObliqueMove(GameObject goBegin, GameObject goEnd)
    {
        if (!IsSwapOblique(goBegin, goEnd))
        {
            OnChangeNamePos(goBegin, goEnd);
        }
    }
    /// <summary>
    /// True when the x parts match and the y parts differ, or the reverse: "2_3_0" with "2_5_0" is
    /// true, while "2_3_0" with "4_5_0" and a cell with itself are false. It is also false when
    /// either position is not in the map.
    /// </summary>
    bool IsSwapOblique(GameObject goBegin, GameObject goEnd)
    {
        // Positions go through CreateObject.getKeepDecimals so that their string form can match
        // the keys of mDicWorldPos.
        Vector3 vecBegin = CreateObject.getKeepDecimals(goBegin.transform.position);
        Vector3 vecEnd = CreateObject.getKeepDecimals(goEnd.transform.position);
        string name_begin = string.Empty;
        string name_end = string.Empty;

        if (GameSetItem.Instance.mDicWorldPos.ContainsKey(vecBegin.ToString()))
        {
            name_begin = GameSetItem.Instance.mDicWorldPos[vecBegin.ToString()];
        }
        if (GameSetItem.Instance.mDicWorldPos.ContainsKey(vecEnd.ToString()))
        {
            name_end = GameSetItem.Instance.mDicWorldPos[vecEnd.ToString()];
        }

        if (name_begin != string.Empty && name_end != string.Empty)
        {
            string[] beginList = name_begin.Split('_');
            string[] endList = name_end.Split('_');

            if (beginList[0] == endList[0] && beginList[1] != endList[1] ||
                beginList[1] == endList[1] && beginList[0] != endList[0])
            {
                return true;
            }
            return false;
        }
        return false;

    }
    void OnChangeNamePos(GameObject goBegin ,GameObject goEnd)
    {
        // The first piece's name and position are saved before they are overwritten, so the second
        // piece can take them over.
        string mBeginName = GameData.Instance.mDicGoGameItem[goBegin].mName;
        Vector3 mBeginPos = GameData.Instance.mDicGoGameItem[goBegin].mPosition;
        GameData.Instance.mDicGoGameItem[goBegin].SetNamePos(GameData.Instance.mDicGoGameItem[goEnd].mName,GameData.Instance.mDicGoGameItem[goEnd].mPosition);
        GameData.Instance.mDicGoGameItem[goEnd].SetNamePos(mBeginName,mBeginPos);
        goBegin.name = GameData.Instance.mDicGoGameItem[goBegin].mName;
        goBegin.transform.DOLocalMove(GameData.Instance.mDicGoGameItem[goBegin].mPosition, GameSetItem.Instance.mMoveSpeed,false);
        goEnd.name = GameData.Instance.mDicGoGameItem[goEnd].mName;
        // Only the second piece's tween gets OnMoveComplete, so the follow-up runs once for each
        // swap. mMoveSpeed is passed as the tween's duration.
        Tween tween = goEnd.transform.DOLocalMove(GameData.Instance.mDicGoGameItem[goEnd].mPosition, GameSetItem.Instance.mMoveSpeed,false);
        tween.OnComplete(OnMoveComplete);
        SoundController.instance.onBtnAudioPlay(1);
    }
    public void OnCanMove(GameObject goBegin,GameObject goEnd)
    {
        OnSMove(goBegin, goEnd, EItemType.eCanMove);
    }
    public void OnSideMove(GameObject goBegin,GameObject goEnd)
    {
        OnSMove(goBegin, goEnd, EItemType.eSideMove);      
    }
    void OnGravityMove(GameObject goBegin)
    {
        OnSMove(goBegin, null, EItemType.eGravityMove);
    }
    void OnObliqueMove()
    {

    }
    public void OnGravityPlay()
    {
        // In editor mode, gravity is skipped unless the editor's save-begin flag is set.
        if (GameData.Instance.IsGameEditor && !LevelEditor.Instance.IsSaveEidorBegin)
        {
            return;
        }
        foreach (KeyValuePair<GameObject, GameItem> keyValue in GameData.Instance.mDicGoGameItem)
        {
            if (keyValue.Value.mEItemType == EItemType.eGravityMove)
            {
                OnGravityMove(keyValue.Key);
            }
        }
    }

    void OnSMove(GameObject goBegin, GameObject goEnd,EItemType eItemType)
    {
        Vector3 vecBegin = CreateObject.getKeepDecimals(goBegin.transform.position);
        if (!GameSetItem.Instance.mDicWorldPos.ContainsKey(vecBegin.ToString()))
        {
            return;
        }
        string namePos = GameSetItem.Instance.mDicWorldPos[vecBegin.ToString()];
        // World right, left, up and down are turned into the piece's local frame and made whole
        // numbers. They become the per-step offsets that OnMoveSide applies.
        Vector3 Dir1 = CreateObject.getKeepInt(goBegin.transform.InverseTransformDirection(Vector3.right));
        Vector3 Dir2 = CreateObject.getKeepInt(goBegin.transform.InverseTransformDirection(Vector3.left));
        Vector3 Dir3 = CreateObject.getKeepInt(goBegin.transform.InverseTransformDirection(Vector3.up));
        Vector3 Dir4 = CreateObject.getKeepInt(goBegin.transform.InverseTransformDirection(Vector3.down));

        List<GameObject> beginBlankGo = RayGetGo.Instance.GetBeginBlankGo();

        List<string> beginBlankName = new List<string>();
        foreach (GameObject go in beginBlankGo)
        {
            // Blank names are cut to their first three characters, such as "2_3_0" to "2_3", to
            // match the "x_y" strings that getMoveXY builds. This matches only when x and y are
            // single digits.
            if (go.name.Length >= 3)
                beginBlankName.Add(go.name.Substring(0,3));
        }
       
        string[] beginList = namePos.Split('_');
        // The start cell comes from the position lookup, but the new name is built from the
        // piece's current name in listName.
        string[] listName = goBegin.name.Split('_');
        int mBeginX = int.Parse(beginList[0]);
        int mBeginY = int.Parse(beginList[1]);

        if(eItemType == EItemType.eGravityMove)
        {
            foreach (GameObject go in beginBlankGo)
            {
                string[] tempLname = go.name.Split('_');

                // Gravity aims at the blank directly below, with the same x and a y one lower; if
                // several match, the last one found is used.
                if (mBeginX == int.Parse(tempLname[0]) && mBeginY == int.Parse(tempLname[1]) + 1)
                {
                    goEnd = go;
                }
            }
            if (goEnd == null)
                return;
        }
        
        string[] endList = goEnd.name.Split('_');
        int mEndX = int.Parse(endList[0]);
        int mEndY = int.Parse(endList[1]);
        if (eItemType == EItemType.eGravityMove)
        {
            if (mBeginX == mEndX && mBeginY > mEndY)
            {
                // The fall uses the eSideMove rules, so a piece can drop several cells, while
                // eCanMove is limited to one.
                int stepNum = getMoveXY("down", mBeginX, mBeginY, mEndX, mEndY, beginBlankName,
                    EItemType.eSideMove);
                // A zero step would complete at once and run gravity again on the same board.
                if (stepNum > 0)
                    OnMoveSide(goBegin, Dir4, stepNum,listName);
            }
            return;
        }
        // Same row moves left or right, and same column moves up or down. A diagonal target or the
        // start cell itself starts no move.
        if (mBeginY == mEndY)
        {
            if (mBeginX > mEndX)
            {
                int stepNum = getMoveXY("left", mBeginX, mBeginY, mEndX, mEndY, beginBlankName,eItemType);
                OnMoveSide(goBegin, Dir2,stepNum, listName);
            }
            else if (mBeginX < mEndX)
            {
                int stepNum = getMoveXY("right", mBeginX, mBeginY, mEndX,mEndY, beginBlankName,eItemType);
                OnMoveSide(goBegin, Dir1, stepNum,listName);     
            }
        }
        if (mBeginX == mEndX)
        {
            if (mBeginY > mEndY)
            {
                int stepNum = getMoveXY("down", mBeginX, mBeginY, mEndX, mEndY, beginBlankName, eItemType);
                OnMoveSide(goBegin,Dir4, stepNum,listName);
            }
            else if (mBeginY < mEndY)
            {
                int stepNum = getMoveXY("up", mBeginX, mBeginY, mEndX, mEndY, beginBlankName,eItemType);
                OnMoveSide(goBegin, Dir3, stepNum, listName);
            }
        }

    }

    void OnMoveSide(GameObject goBegin, Vector3 mD,int stepNum,string[] beginList)
    {
        Vector3 _oLocalPos = goBegin.transform.localPosition;
        // Example: local (1,2,0), direction (0,-1,0), stepNum 2 gives (1,0,0).
        Vector3 _localPosition = new Vector3(_oLocalPos.x + mD.x * stepNum, _oLocalPos.y + mD.y * stepNum, _oLocalPos.z + mD.z * stepNum);
        // The target is normalized and then snapped by getKeepZeroFive, and it is snapped again
        // when the tween ends.
        _localPosition = CreateObject.getKeepDecimals(_localPosition);
        _localPosition = CreateObject.getKeepZeroFive(_localPosition);
        Tween tween = goBegin.transform.DOLocalMove(_localPosition, GameSetItem.Instance.mMoveSpeed,false);
        tween.OnComplete(()=> {goBegin.transform.localPosition = CreateObject.getKeepZeroFive(goBegin.transform.localPosition); OnMoveComplete(); });
        // The new name shifts the old name's coordinates by the same step, keeping name and cell
        // in step; a zero stepNum leaves the name unchanged but still plays the sound.
        string _Name = (int.Parse(beginList[0]) + mD.x * stepNum) + "_" + (int.Parse(beginList[1]) + mD.y * stepNum) + "_" + (int.Parse(beginList[2]) + mD.z * stepNum);

        // The data and name change before the tween starts, so later lookups by name already see
        // the new cell while the piece is still moving.
        GameData.Instance.mDicGoGameItem[goBegin].SetNamePos(_Name, _localPosition);
        
        GameData.Instance.mDicGoGameItem[goBegin].mWorldPosition = CreateObject.getKeepDecimals(goBegin.transform.parent.TransformPoint(_localPosition));
        goBegin.name = _Name;
        SoundController.instance.onBtnAudioPlay(1);
    }
    void OnMoveComplete()
    {
        OnGravityPlay();
        GameResults.Instance.IsResults();
    }
    /// <summary>
    /// 防止物件穿过
    /// </summary>
    int getMoveXY(string moveDirection,int  bX , int bY ,int  eX,int  eY,List<string> beginBlankName, EItemType eItemType)
    {
        // checkBegin is the target cell, and checkFrom, checkCenter and checkEnd are one, two and
        // three cells past it in the move direction. nGridMax is the start's distance to the edge:
        // bX for left and 6 - bX for right, so a piece at x 6 has 0 to its right. Moves are
        // allowed only when the target is next to the start and blank.
        int moveNum = 0;
        string checkBegin = string.Empty;
        string checkFrom = string.Empty;
        string checkCenter = string.Empty;
        string checkEnd = string.Empty;
        bool isMove = false;
        int nGridMax = 0;
        if (moveDirection == "left")
        {
            checkBegin = (eX + "" + "_" + eY);
            checkFrom = (eX - 1 + "" + "_" + eY);
            checkCenter = (eX - 2 + "" + "_" + eY);
            checkEnd = (eX - 3 + "" + "_" + eY);
            nGridMax = bX;
            isMove = bX - eX == 1;
        }
        else if (moveDirection == "right")
        {
            checkBegin = (eX + "" + "_" + eY);
            checkFrom = (eX + 1 + "" + "_" + eY);
            checkCenter = (eX + 2 + "" + "_" + eY);
            checkEnd = (eX + 3 + "" + "_" + eY);
            nGridMax = 6 - bX;
            isMove = bX - eX == -1;
        }
        else if (moveDirection == "down")
        {
            checkBegin = (eX + "" + "_" + eY);
            checkFrom = (eX + "" + "_" + (eY - 1));
            checkCenter = (eX + "" + "_" + (eY - 2));
            checkEnd = (eX + "" + "_" + (eY - 3));
            nGridMax = bY;
            isMove = bY - eY == 1;
        }
        else if (moveDirection == "up")
        {
            checkBegin = (eX + "" + "_" + eY);
            checkFrom = (eX + "" + "_" + (eY + 1));
            checkCenter = (eX + "" + "_" + (eY + 2));
            checkEnd = (eX + "" + "_" + (eY + 3));
            nGridMax = 6 - bY;
            isMove = bY - eY == -1;
        }
      

        // eCanMove pieces move at most one cell.
        if(eItemType == EItemType.eCanMove)
        {
            if (isMove && beginBlankName.Contains(checkBegin))
            {
                moveNum = 1;
            }
            return moveNum;
        }
        // Other pieces move across the consecutive blanks from the target onward, up to nGridMax -
        // 1 cells. Example: left from x 4 to 3 on row 2, with "3_2" and "2_2" blank and "1_2" not,
        // gives 2, so the piece ends at x 2. An nGridMax outside 2 to 5 gives 0.
        if (nGridMax == 2)
        {
            if (isMove && beginBlankName.Contains(checkBegin))
            {
                moveNum = 1;
            }
            
        }
        else if (nGridMax == 3)
        {
            if (isMove && beginBlankName.Contains(checkBegin) && !beginBlankName.Contains(checkFrom))
            {
                moveNum = 1;
            }
            else if (isMove && beginBlankName.Contains(checkBegin) && beginBlankName.Contains(checkFrom))
            {
                moveNum = 2;
            }
        }
        else if (nGridMax == 4)
        {
            if (isMove && beginBlankName.Contains(checkBegin) && !beginBlankName.Contains(checkFrom))
            {
                moveNum = 1;
            }
            else if (isMove && beginBlankName.Contains(checkBegin) && beginBlankName.Contains(checkFrom) && !beginBlankName.Contains(checkCenter))
            {
                moveNum = 2;
            }
            else if (isMove && beginBlankName.Contains(checkBegin) && beginBlankName.Contains(checkFrom) && beginBlankName.Contains(checkCenter))
            {
                moveNum = 3;
            }
        }
        else if (nGridMax == 5)
        {
            if (isMove && beginBlankName.Contains(checkBegin) && !beginBlankName.Contains(checkFrom))
            {
                moveNum = 1;
            }
            else if (isMove && beginBlankName.Contains(checkBegin) && beginBlankName.Contains(checkFrom) && !beginBlankName.Contains(checkCenter))
            {
                moveNum = 2;
            }
            else if (isMove && beginBlankName.Contains(checkBegin) && beginBlankName.Contains(checkFrom) && beginBlankName.Contains(checkCenter) && !beginBlankName.Contains(checkEnd))
            {
                moveNum = 3;
            }
            else if (isMove && beginBlankName.Contains(checkBegin) && beginBlankName.Contains(checkFrom) && beginBlankName.Contains(checkCenter) && beginBlankName.Contains(checkEnd))
            {
                moveNum = 4;
            }
            else
            {
                moveNum = 0;
            }
        }
        return moveNum;

       

    }

    public void onChangeBeginShader(bool IsIFare)
    {
        // true sets mode 3, which writes _ZWrite 0 on every begin material, and false writes
        // 0.001.
        int num = IsIFare ? 3 : 0;
        if (GameData.Instance.mBeginMaterial != null)
        {
            foreach (Material ma in GameData.Instance.mBeginMaterial)
            {
                SetMaterialRenderingMode(ma, num);
            }
        }
    }

    public enum MaterialRenderingMode { Opaque }

    public void SetMaterialRenderingMode(Material material, int renderingMode)
    {
        float fZWrite = renderingMode == 3 ? 0f : 0.001f;
        material.SetFloat("_ZWrite", fZWrite);
    }

}
