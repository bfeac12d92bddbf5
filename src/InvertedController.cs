/*
 * A timed passive that sets invertedMovement on the parent PlayerController from Start until its
 * timer expires, spinning its ball model meanwhile.
 */
using UnityEngine;

public class InvertedController : Passive
{
    GameObject ConfusedBall;

	// Use this for initialization
	public override void Start () {
        base.Start();
        Duration = PickUpManager.instance.duration;
        InvertControls();
        // The first MeshRenderer found on this object or its children is the one that spins.
        ConfusedBall = gameObject.GetComponentInChildren<MeshRenderer>().gameObject;
    }

    public override void OnDestruction()
    {
        gameObject.GetComponentInParent<PlayerController>().invertedMovement = false;
        Destroy(gameObject);
    }

    public override void SetItemType()
    {
        itemType = "Inverted Controls";
    }

    public void InvertControls()
	{
		gameObject.GetComponentInParent<PlayerController>().invertedMovement = true;
	}

    // Update is called once per frame
    public void Update()
    {
        CheckTimer();
        // Scaling Vector3.up by 500 times the frame time turns the ball 500 degrees per second
        // about world up.
        ConfusedBall.transform.Rotate(Vector3.up * Time.deltaTime * 500, Space.World);
    }
}
