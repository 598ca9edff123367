/*
 * Flies a pooled spinning shuriken from its launch point to a target token, then kills the token
 * and despawns. SetToken sets the endpoints and OnSpawned resets the timers.
 */
using UnityEngine;
using ProtoTools;

public class Power_Shuriken : MonoBehaviour {
    public Match3Board.Token Token;
    public Vector3 PowerPos;
    public float LerpValue;

    public float TickToKill;


    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update()
    {
        // LerpValue counts seconds, so the flight takes one second. Lerp clamps past 1 and follows
        // the token's current position.
        LerpValue += Time.deltaTime;

        transform.position = Vector3.Lerp(PowerPos, Token.transform.position, LerpValue);
        if (LerpValue >= 1)
        {
            TickToKill += Time.deltaTime;

            // Holds on the token for 0.3 seconds before unblocking and killing it.
            if (TickToKill > 0.3f)
            {
                Token.Blocked = false;
                Token.Mata(true);

                PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
            }
        }
        // Spins 500 degrees per second clockwise.
        transform.Rotate(new Vector3(0, 0, -Time.deltaTime * 500));
    }


    public void SetToken(Vector3 _position, Match3Board.Token _token)
    {
        Token = _token;
        PowerPos = _position;
        transform.position = Vector3.Lerp(PowerPos, Token.transform.position, LerpValue);
    }

    public void OnSpawned()
    {
        LerpValue = 0;
        TickToKill = 0;
    }

    public void OnDespawned()
    {
    }
}
