using UnityEngine;

/// <summary>
/// One instance per scene: the object whose Awake ran last becomes the static Instance of T.
/// </summary>
public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { get; private set; }

	public virtual void Awake ()
	{
		Instance = this as T;
	}
}
