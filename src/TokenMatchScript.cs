/*
 * A pooled particle effect that, once neither it nor its child systems has a live particle, stops
 * and despawns itself to the BoardItems pool.
 */
using UnityEngine;
using PathologicalGames;
using Match3Board;

public class TokenMatchScript : MonoBehaviour
{  
	ParticleSystem particle;
	
	public void Awake()
	{
		particle = gameObject.GetComponent<ParticleSystem> ();
	}
		
	// Update is called once per frame
	public void Update()
	{					
		if (!particle.IsAlive(true)) 
		{			
			particle.Stop (true);			
			PoolManager.Pools ["BoardItems"].Despawn (transform);			
		}
	}
}
