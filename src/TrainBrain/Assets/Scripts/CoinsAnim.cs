/// <summary>
/// Shares one clink clip among all instances, loaded from Resources on the first Start; PlayClink
/// plays it once at this object's position.
/// </summary>
[System.Serializable]
public class CoinsAnim : UnityEngine.MonoBehaviour
{
	[System.NonSerialized()]
	private static UnityEngine.AudioClip clink_clip;
	public CoinsAnim()
	{
	}
	public virtual void Start()
	{
		if (CoinsAnim.clink_clip == null)
		{
			CoinsAnim.clink_clip = ((UnityEngine.AudioClip) UnityEngine.Resources.Load("Audio/Rails/Rail banco", typeof(UnityEngine.AudioClip)));
		}
	}
	public virtual void PlayClink()
	{
		UnityEngine.AudioSource.PlayClipAtPoint(CoinsAnim.clink_clip, this.transform.position);
	}
	public virtual void Main()
	{
	}
}
