// On "Main Camera": the level's solution, the clicks that win it (object, position, seconds since the level
// started), as the scene sets them. AddClick records the player's clicks of this run; PlaySolution replays the
// solution, sending DoOnMouseUp to each object at its time, and the player's own clicks are ignored from then on.
[System.Serializable]
public class SolutionRecorder : UnityEngine.MonoBehaviour
{
	public string[] solutionNames;
	public UnityEngine.Vector3[] solutionPositions;
	public float[] solutionTimes;
	private System.Collections.Generic.List<string> clicks;
	private bool playing;
	private int next;
	public SolutionRecorder()
	{
		this.solutionNames = new string[0];
		this.solutionPositions = new UnityEngine.Vector3[0];
		this.solutionTimes = new float[0];
		this.clicks = new System.Collections.Generic.List<string>();
	}
	public virtual bool IsPlayingSolution()
	{
		return this.playing;
	}
	public virtual void AddClick(string name, UnityEngine.Vector3 position, float time)
	{
		// Recorded as "name position time", the time with two decimals and a point as separator
		// whatever the culture.
		var click = name + " " + position + " " + time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		this.clicks.Add(click);
		UnityEngine.Debug.Log("SolutionRecorder: click " + this.clicks.Count + ": " + click);
	}
	public virtual void PlaySolution()
	{
		this.playing = true;
		this.next = 0;
		UnityEngine.Debug.Log("SolutionRecorder: playing the solution, " + this.solutionNames.Length + " clicks");
	}
	public virtual void Update()
	{
		// A pause (timeScale 0) holds the replay, but the times still count in real time, so
		// clicks due meanwhile all go at once on resume.
		if (!this.playing || UnityEngine.Time.timeScale <= 0)
		{
			return;
		}
		// Times must rise: the loop stops at the first click not yet due. An object that is not
		// found is skipped but still counted.
		while (this.next < this.solutionNames.Length && this.solutionTimes[this.next] <= UnityEngine.Time.realtimeSinceStartup - WorldUpdater.start_time)
		{
			var target = UnityEngine.GameObject.Find(this.solutionNames[this.next]);
			UnityEngine.Debug.Log("SolutionRecorder: solution click " + (this.next + 1) + ": " + this.solutionNames[this.next]);
			if (target != null)
			{
				target.SendMessage("DoOnMouseUp");
			}
			this.next++;
		}
	}
	public virtual void Main()
	{
	}
}
