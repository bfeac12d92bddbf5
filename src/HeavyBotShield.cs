using UnityEngine;

/// <summary>
/// Removes this shield as soon as the parent enemy's health drops to zero or below.
/// </summary>
public class HeavyBotShield : MonoBehaviour
{
    public bool disabled = false;

    EnemyController _controller;
    // Start is called before the first frame update
    void Start()
    {
        _controller = GetComponentInParent<EnemyController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_controller.health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
