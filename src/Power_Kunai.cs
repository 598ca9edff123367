/*
 * Moves a pooled blade horizontally and kills any board token it collides with. OnSpawned sets the
 * direction from Direction. Update moves the blade 200 units per second and returns it to the
 * BoardItems pool after four seconds.
 */
using UnityEngine;

public class Power_Kunai : MonoBehaviour {
    public Power_Kunai_Direction Direction;

    float Speed;
    float TickCount;
    
	// Use this for initialization
	void Start () {
		
	}
	
    public void OnSpawned()
    {
        // Esquerda gives a negative speed, which moves left; any other value moves right.
        if (Direction == Power_Kunai_Direction.Esquerda)
            Speed = -200;
        else 
            Speed = 200;

        transform.localEulerAngles = new Vector3(0, 0, 90);
        // Reset on every spawn, because pooled instances are reused.
        TickCount = 0;
    }

    public void OnDespawned()
    {

    }
	// Update is called once per frame
	void Update () {
        transform.position = new Vector3(transform.position.x + (Time.deltaTime * Speed), transform.position.y, transform.position.z);

        TickCount += Time.deltaTime;

        if (TickCount > 4)
        {
            PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
        }

    }
    
    void OnCollisionEnter(Collision collision)
    {

        Match3Board.Token Token = collision.gameObject.GetComponent<Match3Board.Token>();

        if (Token != null)
        {
            Token.Mata(true);
        }
    }

    void OnBecameInvisible()
    {
    }

}
