/*
 * Shows a pooled "+score" label that pops in, rises 20 units over 3 seconds and shrinks from 1.5
 * seconds on.
 */
using TMPro;
using UnityEngine;
using PathologicalGames;

public class ScoreEffect:MonoBehaviour
{
    public TextMeshPro label;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void OnSpawned()
    {
        // Restores full alpha when the object is reused from the pool.
        label.color = new Color(label.color.r, label.color.g, label.color.b, 1);
    }

    public static void Spawn(float _score, Vector3 _position)
    {
        var go = PoolManager.Pools["BoardItems"].Spawn("prefab_score", _position, Quaternion.identity);
        var se = go.GetComponent<ScoreEffect>();
        se.Animate(_score);
        se.label.gameObject.GetComponent<Renderer>().sortingOrder = 10;
        // The saved player score takes the full value, but the board statistics take it cast to
        // int. For example, 12.7 adds 12.7 and 12.
        Main.main.SaveData.player.Score += _score;
        Match3Board.Board.board.Statistics.Score += (int)_score;
    }

    private void Animate(float score)
    {
        label.text = "+" + score;
        label.transform.localScale = Vector3.zero;
        LeanTween.moveY(label.gameObject, label.gameObject.transform.position.y + 20, 3f);
        LeanTween.scale(label.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
        LeanTween.scale(label.gameObject, Vector3.zero, 0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInBack);
    }

    private void Some()
    {
        PoolManager.Pools["BoardItems"].Despawn(transform);
    }
}
