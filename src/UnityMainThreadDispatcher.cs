/*
 * Runs actions queued from any thread on Unity's main thread. Enqueue adds to a static queue under
 * a lock, Update drains it under the same lock, and Awake keeps the single instance across scene
 * loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour {
	private static readonly Queue<Action> _executionQueue = new Queue<Action>();
	private static UnityMainThreadDispatcher _instance = null;

	public void Update() {
		lock(_executionQueue)
		{
			// The count is re-checked, so actions queued during the drain run in the same frame;
			// other threads wait until it ends.
			while (_executionQueue.Count > 0)
			{
				_executionQueue.Dequeue().Invoke();
			}
		}
	}

	/// <summary>
	/// Wraps the coroutine so StartCoroutine runs on the main thread.
	/// </summary>
	public void Enqueue(IEnumerator action)
	{
		Enqueue(() => {
			StartCoroutine(action);
		});
	}

	public void Enqueue(Action action)
	{
		lock (_executionQueue)
		{
			_executionQueue.Enqueue(action);
		}
	}
			
	public static bool Exists() {
		return _instance != null;
	}

	public static UnityMainThreadDispatcher Instance() {
		if (!Exists ()) {
			throw new Exception ("TIMETRAP : UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added the MainThreadExecutor Prefab to your scene.");
		}
		return _instance;
	}

    /// <summary>
    /// The first copy to wake becomes the instance; any later copy destroys its own object.
    /// </summary>
    private void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else {
            Destroy(this.gameObject);
        }
	}

	void OnApplicationQuit() {
        HdoUtils.HdoDebugOut ("***** UnityMainThreadDispatcher:OnApplicationQuit");
		StopAllCoroutines ();
	}

	void OnDestroy() {
		// Clears the static reference so Exists() reports false once the live instance is gone; a
		// second copy destroying itself leaves it set.
		if (_instance == this) _instance = null;
	}
}
