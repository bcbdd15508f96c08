/*
 * Spawns 30 zombie prefab copies at start, at random points within 100 units of the world origin
 * in XZ, all at the spawn transform's height.
 */
using UnityEngine;

using System;
[Serializable]
public class EnemyManagerScript : MonoBehaviour
{

	public Transform spawn;
	public Transform zombie;
	
	public virtual void Start()
	{
		for(int i = 0; i < 30; i++)
		{
			Vector2 pos = UnityEngine.Random.insideUnitCircle * 100;
			Instantiate(zombie, new Vector3(pos.x, spawn.position.y, pos.y), Quaternion.identity);
			Debug.Log((((pos.x + ", ") + spawn.position.y + ", ") + pos.y));
		}
	}
	
	public virtual void Update()
	{
	}
}
