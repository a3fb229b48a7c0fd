using UnityEngine;

/// <summary>
/// The one music object, with its AudioSource, kept across level loads; made on first use when no
/// scene holds one.
/// </summary>
public class SingletonMusic : MonoBehaviour
{
	private static SingletonMusic instance;
	
	public static SingletonMusic Instance
	{
		get
		{
			if(instance == null)
			{
				new GameObject("Music").AddComponent<SingletonMusic>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		// A second music object from a later scene gives way to the one already playing.
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		if(audio == null)
		{
			gameObject.AddComponent<AudioSource>();
		}
		DontDestroyOnLoad(gameObject);
	}
}
