/*
 * Keeps prebuilt AudioSource components on this object so several sounds can overlap. Awake makes
 * one shared queue plus poolCount reservable queues, each holding poolSize sources. LockPool
 * reserves one of the reservable queues, and PlaySound rotates through a queue so each call takes
 * the source used longest ago.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioPool : SceneSingleton<AudioPool>
{	
	Queue<AudioSource> nonLockedPool;
	Queue<AudioSource>[] pools;
	bool[] locks;
	
	public int poolSize = 5;
	public int poolCount = 2;

	public override void Awake ()
	{
		base.Awake ();
		
		nonLockedPool = new Queue<AudioSource>(poolSize);
		for (int i = 0; i < poolSize; i++)
			nonLockedPool.Enqueue(gameObject.AddComponent<AudioSource>());
		
		pools = new Queue<AudioSource>[poolCount];
		locks = new bool[poolCount];
		for (int j = 0; j < poolCount; j++)
		{
			pools[j] = new Queue<AudioSource>(poolSize);
			locks[j] = false;
			for (int i = 0; i < poolSize; i++)
				pools[j].Enqueue(gameObject.AddComponent<AudioSource>());
		}
	}
	
	/// <summary>
	/// Takes the first unlocked pool and loads the clip into all of its sources. Returns -1 when
	/// every pool is locked, and PlaySound treats -1 as the shared pool.
	/// </summary>
	public int LockPool(AudioClip clip)
	{
		for (int i = 0; i < poolCount; i++)
		{
			if (!locks[i])
			{
				locks[i] = true;
				Initialize(pools[i], clip);
				return i;
			}
		}
		
		return -1;
	}
	
	public void PlaySound(int poolIndex, float volume, AudioClip clip, float pitch = 1.0f)
	{
		if (poolIndex > -1)
		{
			AudioSource aSource = pools[poolIndex].Dequeue();
			aSource.volume = volume;
			aSource.pitch = pitch;
			aSource.Play();
			pools[poolIndex].Enqueue(aSource);
		}
		else
		{
			AudioSource aSource = nonLockedPool.Dequeue();
			aSource.volume = volume;
			aSource.pitch = pitch;
			aSource.clip = clip;
			aSource.Play();
			nonLockedPool.Enqueue(aSource);
		}
	}
	
	/// <summary>
	/// Dequeues and re-enqueues poolSize times, so every source is set once and the queue order
	/// ends where it began.
	/// </summary>
	void Initialize(Queue<AudioSource> pool, AudioClip clip)
	{
		for (int i = 0; i < poolSize; i++)
		{
			AudioSource aSource = pool.Dequeue();
			aSource.clip = clip;
			aSource.loop = false;
			pool.Enqueue(aSource);
		}
	}
}
