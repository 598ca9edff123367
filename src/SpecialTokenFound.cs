/*
 * A pooled sprite that flies off and fades after a special item is found. SetDestino must run
 * before the first Update, because it sets the sprite that Update uses, along with a random drift,
 * spin and a peak height 50 to 149 units up.
 */
using UnityEngine;
using PathologicalGames;

public class SpecialTokenFound : MonoBehaviour {

	public Vector3 OriginalPosition;
	public float Lerp;
	
	float RandomPosition = 0;
	float XRot = 0;
	float YRot = 0;
	bool PullDown = false;
	
	void Start () {
		
	}
	
	public void Awake () {

	}
	
	float Accel = 0;
	float YMax = 0;
	
	tk2dSprite sprite;
	
	void Update() {
		// The sprite fades at 0.2 per second, so it despawns after 5 seconds.
		Lerp+=Time.deltaTime*0.2f;
		sprite.color = Color.Lerp(Color.white,new Color32(255,255,255,0),Lerp);
		if(Lerp>=1)
		{
			Completed();
		}
		transform.position = new Vector3(transform.position.x+((RandomPosition)*Time.deltaTime*5),transform.position.y+((Accel)*Time.deltaTime),transform.position.z-Time.deltaTime*10);
		transform.Rotate(XRot*Time.deltaTime,YRot*Time.deltaTime,0);
		// The sprite climbs with growing speed until it passes YMax, and then slows each frame.
		if(!PullDown)
			Accel+= 550f *Time.deltaTime * 4f;
		if(transform.position.y>YMax)
		{
			PullDown = true;
			Accel-= 680f*Time.deltaTime*4f;
		}
		
	}
    public void SetDestino(string _sprite)
    {
		OriginalPosition = gameObject.transform.position;
		sprite = gameObject.GetComponent<tk2dSprite>();
		sprite.SetSprite(_sprite);
        gameObject.transform.localScale = Vector3.one;
        Lerp = 0;
        RandomPosition = Random.Range(-40, 40);
        XRot = Random.Range(-150, 150);
        YRot = Random.Range(-150, 150);
        PullDown = false;
		YMax = transform.position.y+(Random.Range(50,150));
		Accel = 0;
		SoundManager.PlayCappedSFX("sfx_remove","sfx_remove");
    }
	void Completed()
	{
		PoolManager.Pools["BoardItems"].Despawn(transform);
	}
}
