/*
 * Shows a hint arrow at a position, rotated toward the given direction and bobbing 50 units that
 * way with a ping-pong tween. Update raises alpha by one per second while TickCount is under 5,
 * then lowers it. Once past 5 seconds at zero alpha, the object deactivates and its tweens are
 * cancelled.
 */
using UnityEngine;
using PathologicalGames;

public class HintArrow : MonoBehaviour
{
    public tk2dSprite Arrow;
    public HintArrowDirection Direction;
    /// <summary>
    /// Seconds since the last Show.
    /// </summary>
    public float TickCount;

    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
        // Alpha clamps to 0..1, so after a full fade-in the fade-out that starts at 5 seconds
        // takes one second.
        Arrow.color = TickCount < 5 ? 
		new Color(1, 1, 1, Mathf.Clamp(Arrow.color.a + Time.deltaTime, 0, 1)) : 
		new Color(1, 1, 1, Mathf.Clamp(Arrow.color.a - Time.deltaTime, 0, 1));

        if (TickCount > 5)
        {
            if (Arrow.color.a == 0)
            {
                gameObject.SetActive(false);
				LeanTween.cancel(gameObject);
			}
		}
		
		TickCount += Time.deltaTime;			
    }	

    public void Show(HintArrowDirection _dir, Vector3 _position)
    {
        Direction = _dir;
		
        gameObject.transform.position = _position;
        gameObject.SetActive(true);
        Arrow.color = new Color(1, 1, 1, 0);
        TickCount = 0;		
		
		// Cancelling first keeps a bob from an earlier Show from running alongside the new one.
		LeanTween.cancel (gameObject);
        // The art points right at angle 0; Left, Up and Down turn it 180, 90 and 270 degrees.
        switch (_dir)
        {
            case HintArrowDirection.Left:
				gameObject.transform.localEulerAngles = new Vector3 (0, 0, 180);
				LeanTween.moveLocalX(gameObject, gameObject.transform.position.x - 50, 1f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
                break;
            case HintArrowDirection.Right:
				gameObject.transform.localEulerAngles = new Vector3 (0, 0, 0);
				LeanTween.moveLocalX(gameObject, gameObject.transform.position.x + 50, 1f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
                break;

            case HintArrowDirection.Up:
				gameObject.transform.localEulerAngles = new Vector3 (0, 0, 90);
				LeanTween.moveLocalY(gameObject, gameObject.transform.position.y + 50, 1f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
                break;
            case HintArrowDirection.Down:
                LeanTween.moveLocalY(gameObject, gameObject.transform.position.y - 50, 1f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
				gameObject.transform.localEulerAngles = new Vector3 (0, 0, 270);
                break;
        }		
    }
}
