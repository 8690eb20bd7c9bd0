/*
 * PoolsName holds the names of three object pools, and GameResManager creates those pools in Awake
 * from prefabs assigned in the inspector. The pools are for game blocks, sound buttons and ray
 * items, each with its own pair of numeric limits.
 */
using UnityEngine;

public class PoolsName{
	public const string mPoolName = "GameItemPool";
	public const string mSoundPoolName = "SoundPoolName";
	public const string mRayPoolName = "RayPoolName";
}
/// <summary>
/// game resource manager.
/// </summary>
public class GameResManager : MonoBehaviour
{
	public GameObject goCubeItem;
	public GameObject btnSound;
	public GameObject goRayItem;

	GOPool goPool;
	GOPool goSound;
	GOPool goRay;

	void Awake()
	{
		//GO pool 
		goSound = PoolManager.Instance.CreatePool (PoolsName.mSoundPoolName, 1, 10, btnSound);
		goPool = PoolManager.Instance.CreatePool (PoolsName.mPoolName, 30, 520, goCubeItem);
		goRay = PoolManager.Instance.CreatePool (PoolsName.mRayPoolName, 1, 100, goRayItem);
	}
}
