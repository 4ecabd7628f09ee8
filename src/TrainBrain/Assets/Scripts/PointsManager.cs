using System;
using UnityEngine;

// The coin purse, kept in PlayerPrefs (saved at each change) under the key that its creator gives.
public class PointsManager
{
	private string key;

	// MainMenu: new PointsManager("secret_key", "PendingUpdate"). The coins are kept under the second name;
	// the first is not used here (nothing checks a signature).
	public PointsManager (string secret, string key)
	{
		this.key = key;
	}

	public virtual int GetPoints ()
	{
		return PlayerPrefs.GetInt (key, 0);
	}

	public virtual void AwardPoints (int points)
	{
		if (points <= 0)
			return;
		PlayerPrefs.SetInt (key, GetPoints () + points);
		PlayerPrefs.Save ();
	}

	// Spends when there are enough coins; false and nothing spent when not.
	public virtual bool SpendPoints (int points)
	{
		int have = GetPoints ();
		if (points < 0 || have < points)
			return false;
		PlayerPrefs.SetInt (key, have - points);
		PlayerPrefs.Save ();
		return true;
	}
}
