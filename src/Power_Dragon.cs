/*
 * Animates one pooled fire effect that burns a single board cell. SetToken places the effect,
 * sends it along a randomized spline or a short hop to the cell, and sets how long the fire plays.
 * Update counts that time and stops the emitter. It then kills the cell's token once most
 * particles have faded, and returns the object to the BoardItems pool when none remain. OnSpawned
 * resets the flags for reuse.
 */
using UnityEngine;
using ProtoTools;

public class Power_Dragon : MonoBehaviour {
    public ParticleSystem Fire;
    /// <summary>
    /// Set once the burn time has elapsed and the emitter has been stopped.
    /// </summary>
    public bool JaMatou;
    public float LerpValue;

    public Vector3 PowerPos;
    public Match3Board.BoardTab Tab;
    public float AnimTempo;

    /// <summary>
    /// Ensures the token is killed at most once per spawn.
    /// </summary>
    bool Matou;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (!JaMatou)
        {
            LerpValue += Time.deltaTime;
            if (LerpValue >= AnimTempo)
            {
                Fire.Stop();
                JaMatou = true;
            }
        }
        else
        {
            // The kill waits until the stopped emitter has thinned to ten or fewer particles. It
            // is skipped when the cell is empty or its token is already dying.
            if ((Fire.particleCount <= 10) && (Tab.Token != null) && (!Tab.Token.Morrendo) && (!Matou))
            {
                Tab.Token.Blocked = false;
                Tab.Token.Mata(false);
                Matou = true;
            }
            else if (Fire.particleCount <= 0)
            {
                PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform); 
            }
        }
	}

    public void SetToken(Vector3 _position, Match3Board.BoardTab _tab, bool _useSpline = true)
    {
        Tab = _tab;
        PowerPos = _position;
        transform.position = PowerPos;

        if (_useSpline)
        {
            // The random points bend the path, which passes through the start and the cell. The
            // 3-second move ends one second before the 4-second burn does.
            Vector3[] path =
            {
                new Vector3(Random.Range(-500, 500), Random.Range(-350, 350), 0),
                _position,
                new Vector3(Random.Range(-300, 300), Random.Range(-300, 300), 0),
                Tab.transform.position,
                new Vector3(Random.Range(-500, 500), Random.Range(-350, 350), 0),
            };

            LTSpline spline = new LTSpline(path);
            LeanTween.moveSpline(gameObject, spline.pts, 3);
            AnimTempo = 4;
        }
        else
        {
            // Short hop: 0.2 seconds of movement and 0.3 seconds of fire.
            AnimTempo = 0.3f;
            LeanTween.move(gameObject, Tab.transform.position, 0.2f).setEase(LeanTweenType.easeOutBack);            
        }

        Fire.Play();
    }

    public void OnSpawned()
    {
        LerpValue = 0;
        JaMatou = false;
        Matou = false;
    }

    public void OnDespawned()
    {
    }

}
