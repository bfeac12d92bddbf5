using UnityEngine;

public class Passive : Item
{
    public float Duration;
    public float timer;

	// Use this for initialization
	public virtual void Start () {
		
	}

    public virtual void OnDestruction()
    {
    }

    /// <summary>
    /// Subclasses call this from Update; OnDestruction runs on every call once timer reaches
    /// Duration, and on the first call if Duration is 0.
    /// </summary>
    public void CheckTimer()
	{
		timer += Time.deltaTime ;

		if (timer >= Duration)
		{
			OnDestruction();
		}
	}
}
