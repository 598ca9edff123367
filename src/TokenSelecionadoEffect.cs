/*
 * Makes a tk2d sprite pulse by moving its uniform scale between 1.0 and 1.1 at one unit per
 * second, about 0.1 seconds each way. It starts from the sprite's own x scale and shrinks first,
 * since Aumenta starts false.
 */
using UnityEngine;
using PathologicalGames;
using Match3Board;

public class TokenSelecionadoEffect : MonoBehaviour
{  
    bool Aumenta;
	float scale;

    tk2dSprite sprite;
	     				
	void Start()
	{
	    sprite = gameObject.GetComponent<tk2dSprite>();
		scale = sprite.scale.x;
	}


    void Update()
    {
        if (Aumenta)
        {
            scale += Time.deltaTime;
            if (scale > 1.1f)
            {
                scale = 1.1f;
                Aumenta = false;
            }
        }
        else
        {
            scale -= Time.deltaTime;
            if (scale < 1.0f)
            {
                scale = 1.0f;
                Aumenta = true;
            }
        }
        sprite.scale = new Vector3(scale, scale, scale);
    }
}
