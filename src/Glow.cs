/*
 * Pulses the alpha of any tk2d sprite, radial sprite or clipped sprite on the object by moving
 * Value between Min and Max on a 0-255 scale and dividing by 255. Status flips direction at each
 * end. A Duration of -1 runs forever, a positive one counts down, and any other value hides the
 * renderer; Play restarts from Min, and Stop hides it on the next frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Glow : MonoBehaviour {


	public float Min = 0;
	public float Max = 255;
	public float Value;
	
	public float GlowTime =1;
	public GlowStatus Status;
	
	public float Duration = -1;	
	
	tk2dSprite _sprite;
	tk2dRadialSprite _spriteradial; //pode ser um ou outro
	tk2dClippedSprite _spriteclipped; //pode ser um ou outro
	
	// Use this for initialization
	void Start () {
		_sprite = gameObject.GetComponent<tk2dSprite>();
		_spriteradial = gameObject.GetComponent<tk2dRadialSprite>();
		_spriteclipped = gameObject.GetComponent<tk2dClippedSprite>();
		
		Value = Min;
	}
	
	// Update is called once per frame
	void Update () {			
		if (Duration == -1 || Duration > 0) {
			gameObject.GetComponent<Renderer>().enabled = true;
		
			if (Duration > 0) {
				Duration =  Mathf.Clamp(Duration - Time.deltaTime ,0,Duration );
			}
			
			if (Status == GlowStatus.Indo)
			{
				// Speed is 255 per GlowTime seconds whatever the range: with 0 to 255 and GlowTime
				// 1 each half takes one second, while 0 to 128 takes about half as long.
				Value = Mathf.Clamp(Value +  (Time.deltaTime * 255) / GlowTime, Min, Max);
				if(Value == Max)
				{
					Status = GlowStatus.Vindo;
				}
			}
			else
			{

				Value = Mathf.Clamp(Value - Time.deltaTime * 255 / GlowTime, Min, Max);
				if(Value == Min)
				{
					Status = GlowStatus.Indo;
				}
			}
			
			if (_sprite != null)
			{
				_sprite.color = new Color(_sprite.color.r, _sprite.color.g,_sprite.color.b, (Value)/255);
			}
			
			if (_spriteradial != null )
			{
				_spriteradial.color = new Color(_spriteradial.color.r, _spriteradial.color.g,_spriteradial.color.b,  (Value)/255);
			}
			
			if (_spriteclipped != null )
			{
				_spriteclipped.color = new Color(_spriteclipped.color.r, _spriteclipped.color.g,_spriteclipped.color.b,  (Value)/255);
			}	
		}else{
			gameObject.GetComponent<Renderer>().enabled = false;
		}
		
	}
	
	public void Play(float _duration = -1)
	{
		Duration = _duration;
		Value = Min;
		Status = GlowStatus.Indo;		
	}
	
	public void Stop()
	{
		Duration = 0;		
	}

}
