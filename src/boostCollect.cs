/*
 * A pickup that, when touched by an object named BodyCollider, hides itself, adds 5 dollars via
 * GameGUI, raises speed limits, and schedules its own reactivation.
 */
using UnityEngine;

[System.Serializable]
public class boostCollect : MonoBehaviour 
{
	GameGUI GUIScript;
	
	public virtual void  Start ()
	{
		// Requires a Controller object carrying GameGUI, or later pickups fail.
		GUIScript = (GameGUI) GameObject.Find("Controller").GetComponent("GameGUI");
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.name == "BodyCollider")
		{
			gameObject.SetActiveRecursively(false);
			GUIScript.AddDollars(5);
			GameControl.SetSpeedLimits(5);
			// Calls activateBoost by name two seconds later.
			Invoke("activateBoost",2.0f);
		}
	}
	
	public virtual void  activateBoost ()
	{
		gameObject.SetActiveRecursively(true);
	}
	
	public virtual void  Main (){}
}
