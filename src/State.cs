using UnityEngine;

#region Summary
/// <summary>
/// State.cs
/// State class which is inheritted by the different states of the game.
/// </summary>
#endregion

public abstract class State : ScriptableObject
{
	/// <summary>
	/// These forward to Controller, so it must be assigned before any state uses them.
	/// </summary>
	public Transform transform
	{
		get
		{
			return Controller.transform;
		}
	}
	public Vector3 Velocity
	{
		get
		{
			return Controller.Velocity;
		}
		set
		{
			Controller.Velocity = value;
		}
	}
	/// <summary>
	/// Set by the owning controller rather than in the Inspector.
	/// </summary>
	[HideInInspector]
	public Controller Controller;
	/// <summary>
	/// Initiates the script,This override function is used to grab references to scripts or datat not grabbed before.
	/// </summary>
	/// <param name="owner"></param>
	public virtual void Initialize(Controller owner)
	{

	}
	/// <summary>
	/// Override function used to trigger new code once the PLayer is set to this state.
	/// </summary>
	public virtual void Enter()
	{

	}
	/// <summary>
	/// Update loop override function.
	/// </summary>
	public virtual void Update()
	{

	}
	/// <summary>
	/// FixedUpdate loop override function.
	/// </summary>
	public virtual void FixedUpdate()
	{

	}
	/// <summary>
	/// Override funciton used to run new code to close out the current state.
	/// </summary>
	public virtual void Exit()
	{

	}

	/// <summary>
	/// Empty by default. States that react to collisions override it.
	/// </summary>
	public virtual void HandleCollision(GameObject coll)
	{

	}
}
