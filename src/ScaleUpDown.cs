/*
 * ScaleUpDown pulses a scale between MinValue and MaxValue at Speed units per second. It writes
 * the result to tk2dSprite.scale when a sprite is present, otherwise to transform.localScale.
 * UpDown 0 means growing and 1 means shrinking, and the direction flips whenever X crosses a
 * bound. While Active is false, the scale is held at MinValue or MaxValue, depending on PadraoMin.
 */
using UnityEngine;

public class ScaleUpDown : MonoBehaviour
{
    private int UpDown = 0;

    public float MinValue = 0.9f;
    public float MaxValue = 1.0f;

    public bool PadraoMin = false;

    public bool Active = true;

    public tk2dSprite sprite;

    public Vector3 Scale;

    public float Speed = 1f;

    void Awake()
    {
        // The starting scale is captured here so the pulse begins from it; only X is compared to
        // the bounds, and Y and Z move by the same amounts.
        sprite = gameObject.GetComponent<tk2dSprite>();
        if (sprite != null)
        {
            Scale = sprite.scale;
        }
        else
        {
            Scale = transform.localScale;
        }
    }

    void Update()
    {
        if (!Active)
        {
            // UpDown is left alone while inactive, so on reactivation the pulse resumes its old
            // direction from the held bound; for example, held at Max with UpDown 0, the next
            // frame overshoots and flips at once.
            if (PadraoMin)
            {
                Scale = new Vector3(MinValue, MinValue, MinValue);
            }
            else
            {
                Scale = new Vector3(MaxValue, MaxValue, MaxValue);
            }
        }

        // sobe
        else if (UpDown == 0)
        {
            Scale = new Vector3(Scale.x + Time.deltaTime * Speed, Scale.y + Time.deltaTime * Speed,
                Scale.z + Time.deltaTime * Speed);

            // Example: with Speed 1 and scale 0.98, a frame of 0.03 s gives 1.01, which is above
            // MaxValue 1.0, so the scale is clamped to 1.0 and starts shrinking.
            if (Scale.x > MaxValue)
            {
                Scale = new Vector3(MaxValue, MaxValue, MaxValue);
                UpDown = 1;
            }
        }
        else
        {
            Scale = new Vector3(Scale.x - Time.deltaTime * Speed, Scale.y - Time.deltaTime * Speed,
                Scale.z - Time.deltaTime * Speed);

            if (Scale.x < MinValue)
            {
                Scale = new Vector3(MinValue, MinValue, MinValue);
                UpDown = 0;
            }
        }

        if (sprite != null)
        {
            sprite.scale = Scale;
        }
        else
        {
            transform.localScale = Scale;
        }
    }
}
