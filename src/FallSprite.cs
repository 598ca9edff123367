/*
 * A pooled falling-token sprite. OnSpawned resets its color and scale, tweens it to 0.7 and then
 * 1.1, and draws random SpeedX and SpeedY values. After 0.5 seconds, Update moves it by those
 * speeds and fades it, and it despawns to BoardItems at zero alpha.
 */
using UnityEngine;
using System;
using PathologicalGames;
using Match3Board;

public class FallSprite : MonoBehaviour
{    
	public float SpeedX , SpeedY , TickTime;	
	public tk2dSprite sprite;
	public float AccelY=1;
		
	void Awake()
	{	
		sprite = gameObject.GetComponent<tk2dSprite>();
	}

    void OnSpawned()
    {        
        sprite.color = Color.white;
        gameObject.transform.localScale = Vector3.one;
        SpeedX = UnityEngine.Random.Range(-150, 150);
		SpeedY = UnityEngine.Random.Range(220f, 330f);
		LeanTween.scale(gameObject, new Vector3(0.7f, 0.7f, 0.7f), .3f).setEase(LeanTweenType.easeInSine);
		LeanTween.scale(gameObject, new Vector3(1.1f, 1.1f, 1.1f), .5f).setEase(LeanTweenType.easeOutSine).setDelay(.3f);
		TickTime = 0;
    }
		
	// Update is called once per frame
	void Update()
	{					
		TickTime += Time.deltaTime;
		
		if (TickTime > 0.5f)
		{		
			SpeedY += AccelY * Time.deltaTime;
			transform.Translate(SpeedX * Time.deltaTime, SpeedY * Time.deltaTime, 0);            
			
			// Alpha drops by deltaTime / (6 * alpha), so the fade quickens as the sprite thins: at
			// 60 fps it loses about 0.003 per frame at alpha 1 and 0.028 at alpha 0.1.
			sprite.color = new Color(1, 1, 1, Mathf.Clamp(sprite.color.a -  Time.deltaTime / (6 * sprite.color.a), 0, sprite.color.a));
			if (sprite.color.a <= 0) {
				PoolManager.Pools ["BoardItems"].Despawn (transform);
			}
		}
	}
}
