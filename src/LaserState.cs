using UnityEngine;

[CreateAssetMenu(menuName = "Enemy/States/Laser")]
public class LaserState : State
{
    EnemyController _controller;
    LineRenderer[] laser;
    public float LaserOffset;
    public LayerMask layermaskLineRenderer;
    public LayerMask layermaskPlayer;

    public override void Initialize(Controller owner)
    {
        _controller = (EnemyController)owner;
    }
    public override void Enter()
    {
        // Needs at least two LineRenderers in the children. laser[0] points forward and laser[1]
        // points backward.
        laser = _controller.GetComponentsInChildren<LineRenderer>();
        laser[0].enabled = true;
        laser[1].enabled = true;
        ShootLasers();
        // The timer is reset here, so the 3 s count starts on entry.
        _controller.StateTimer = 0;
    }
    public override void Update()
    {
        ShootLasers();
        if (_controller.StateTimer >= 3)
        {
            _controller.TransitionTo<RotateState>();
        }
        _controller.StateTimer += Time.deltaTime;
    }
    void ShootLasers()
    {
        //Laser 1 raycast
        RaycastHit[] hitInfo = new RaycastHit[2];
        RaycastHit[] hitplayerInfo = new RaycastHit[2];
        // LaserOffset raises the origin along world Y.
        Vector3 lasersourcePos = new Vector3(_controller.transform.position.x, _controller.transform.position.y + LaserOffset, _controller.transform.position.z);

        //// Sätter lasrarnas startpunkter till turretens position + mer i höjd
        laser[0].SetPosition(0, lasersourcePos);
        laser[1].SetPosition(0, lasersourcePos);

        int direction;

        // Loopar igenom lasrarnas
        for (int i = 0; i < hitInfo.Length; i++)
        {
            // Om i är lika med 0
            if (i == 0)
            {
                // i 0 casts along +forward and i 1 along -forward.
                direction = 1;
            }
            // Om i inte är lika med 0
            else
            {
                direction = -1;
            }

            // Om lasern träffades av en raycast med en layermask
            if (Physics.Raycast(lasersourcePos, _controller.transform.forward * direction, out hitInfo[i], 500, layermaskLineRenderer))
            {
                if (hitInfo[i].collider.gameObject.tag == "Wall" || hitInfo[i].collider.gameObject.tag == "Pushable" || hitInfo[i].collider.gameObject.tag != "Player" || hitInfo[i].collider.gameObject.tag != "Enemy")
                {
                    laser[i].SetPosition(1, hitInfo[i].point);
                }
            }
            // Om ingenting mellan laserns startpunkt och 500 enheter
            else
            {
                // Sätt slutpunkten till 100 enheter
                laser[i].SetPosition(1, lasersourcePos + _controller.transform.forward * direction * 100);
            }
        }

        // Damage uses a second cast with layermaskPlayer, so it only matches the drawn beam when
        // the two masks block the same objects.
        for (int i = 0; i < hitplayerInfo.Length; i++)
        {
            // Om i är lika med 0
            if (i == 0)
            {
                direction = 1;
            }
            // Om i inte är lika med 0
            else
            {
                direction = -1;
            }

            // Om lasern träffades av en raycast med en layermask
            if (Physics.Raycast(lasersourcePos, _controller.transform.forward * direction, out hitplayerInfo[i], 500, layermaskPlayer))
            {
                // Om gameobjektets tag är spelare
                if (hitplayerInfo[i].collider.transform.root.gameObject.tag == "Player")
                {
                    // Skada spelaren
                    hitplayerInfo[i].collider.gameObject.transform.root.GetComponent<Player>().DamagePlayer(1);
                }
            }
        }
    }
    public override void Exit()
    {
        // Hides both beams when the state ends.
        laser[0].enabled = false;
        laser[1].enabled = false;
        _controller.StateTimer = 0;
    }
}
