/*
 * Shows a pooled coin pop-up. Animate writes "+value", grows the label, lifts it 100 units over 3
 * seconds and shrinks it from 2.5 seconds on. Update returns the object to the BoardItems pool
 * once 3 seconds pass and its particle system is empty, and OnSpawned resets the label and the
 * timer for reuse.
 */
using TMPro;
using UnityEngine;
using PathologicalGames;

public class Gold:MonoBehaviour
{
    public TextMeshPro Score;
    public float TickTime;

    public Gold()
    {
    }

    private void Start()
    {
    }

    public void OnSpawned()
    {
        Score.transform.localPosition = Vector3.zero;
        TickTime = 0f;
    }

    public void Animate(int Value)
    {
        Score.text = "+" + Value;
        Score.transform.localScale = Vector3.zero;
        LeanTween.moveY(Score.gameObject, Score.gameObject.transform.position.y + 100, 3f);
        LeanTween.scale(Score.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
        LeanTween.scale(Score.gameObject, Vector3.zero, 0.5f).setDelay(2.5f).setEase(LeanTweenType.easeInBack);
    }

    // Update is called once per frame
    private void Update()
    {
        TickTime += Time.deltaTime;
        if (GetComponent<ParticleSystem>().particleCount <= 0 && TickTime >= 3)
        {
            PoolManager.Pools["BoardItems"].Despawn(transform);
        }
    }
}
