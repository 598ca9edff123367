/*
 * A pooled particle effect that SetDestino sends along a random spline over 2 seconds, through its
 * spawn point and the target power-up's token. OnSpawned sets Lerp to -1, so Update calls
 * SomaToken once, about 2.2 seconds after spawn, and stops emission at the same time; Destino must
 * be set by then. When no particles remain alive, the effect despawns to BoardItems.
 */
using UnityEngine;
using System;
using PathologicalGames;
using Match3Board;

public class TokenMatchFillPower : MonoBehaviour
{  
	public ParticleSystem particle;
	public PowerUp Destino;
	public float Lerp;
	public Vector3 OriginalPosition;
	public bool JaSomou;
	
	void Start()
	{		
	}
	
	public void Awake()
	{
		particle = gameObject.GetComponent<ParticleSystem> ();
	}
	
	public void OnSpawned()
	{		
		Lerp = -1;
		JaSomou = false;
	}
		
	// Update is called once per frame
	void Update()
	{					
		Lerp += Time.deltaTime;
		
		if (Lerp >= 1.2 && !JaSomou)
		{
			JaSomou = true;
			particle.Stop(true);
			Destino.SomaToken();
		}
		
		if (!particle.IsAlive(false)) 
		{						
			PoolManager.Pools ["BoardItems"].Despawn (transform);			
		}
	}
	
	public void SetDestino(PowerUp destino)
	{
		OriginalPosition = gameObject.transform.position;
		Destino = destino;
		
		// LeanTween treats the first and last random points as control handles; the path passes
		// through the other three.
		LTSpline path = new LTSpline (new[] {new Vector3(UnityEngine.Random.Range(-500, 500), UnityEngine.Random.Range(-350,350),0), OriginalPosition, new Vector3(UnityEngine.Random.Range(-300, 300), UnityEngine.Random.Range(-300, 300),0), Destino.Token.transform.position, new Vector3(UnityEngine.Random.Range(-500, 500), UnityEngine.Random.Range(-350,350),0)});  		
		LeanTween.moveSpline (gameObject, path.pts, 2f);
	}
}
