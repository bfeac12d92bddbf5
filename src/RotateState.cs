/*
 * Enemy state that hides its line renderer and turns the enemy by AmountToRotate degrees over
 * timeToFinishLerp seconds, then hands over to LaserState. Exit shows the renderer again.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/Rotate")]
public class RotateState : State
{

    EnemyController _controller;

    bool toggleActive;
    bool isLerping;

    Quaternion from;
    Quaternion to;

    float direction;

    float _timeStartedLerping;

    public float AmountToRotate = 45.0f;
    public float timeToFinishLerp = 2.0f;

    #region States

    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }

    public override void Enter()
    {
        _controller.gameObject.GetComponentInChildren<LineRenderer>().enabled = false;
        from = _controller.transform.rotation;
        to = _controller.transform.rotation;
        // Multiplying on the right turns the enemy about its own local Y axis.
        to *= Quaternion.Euler(0f, AmountToRotate, 0f);

        _timeStartedLerping = Time.time;
        isLerping = true;
        _controller.StateTimer = 0f;
    }

    public override void FixedUpdate()
    {
        Rotate();
        // This check follows Rotate, so the transition happens on the same tick the turn
        // completes.
        if (!isLerping)
        {
            _controller.TransitionTo<LaserState>();
        }
    }




    void Rotate()
    {
        if (isLerping)
        {
            float timeSinceStarted = Time.time - _timeStartedLerping;
            // Example: 1 s into the default 2 s turn the factor is 0.5, which gives 22.5 of the 45
            // degrees. Lerp clamps anything past 1.
            float percentageComplete = timeSinceStarted / timeToFinishLerp;
            _controller.transform.rotation = Quaternion.Lerp(from, to, percentageComplete);

            if (percentageComplete >= 1.0f)
            {
                isLerping = false;
            }
        }
    }

    public override void Exit()
    {
        _controller.gameObject.GetComponentInChildren<LineRenderer>().enabled = true;
        _controller.StateTimer = 0f;
    }
    #endregion
}
