// The plane that marks a clickable object: shown or hidden, with a short flash on a click or an error, after which
// the plane is shown (or hidden, if it was hidden meanwhile).
[System.Serializable]
public class HighlightPlane : UnityEngine.MonoBehaviour
{
	public bool shown;
	public int flash; // 0 none, 1 click, 2 error
	public float flash_length;
	private float flash_end;
	public HighlightPlane()
	{
		this.flash_length = 0.3f;
	}
	public virtual void Update()
	{
		// realtimeSinceStartup keeps flashes ending on time while timeScale is 0.
		if (this.flash != 0 && UnityEngine.Time.realtimeSinceStartup >= this.flash_end)
		{
			this.flash = 0;
		}
	}
	public virtual void setEnabled()
	{
		this.shown = true;
	}
	public virtual void setDisabled()
	{
		this.shown = false;
	}
	public virtual void setClick()
	{
		this.setFlash(1);
	}
	public virtual void setError()
	{
		this.setFlash(2);
	}
	private void setFlash(int kind)
	{
		this.shown = true;
		this.flash = kind;
		// A new flash restarts the timer: set at 12.0 with flash_length 0.3, it ends at 12.3.
		this.flash_end = UnityEngine.Time.realtimeSinceStartup + this.flash_length;
	}
	public virtual void Main()
	{
	}
}
