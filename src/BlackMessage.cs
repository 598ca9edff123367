/*
 * Shows text over a dimmed sprite: Show pops the label in and fades the sprite to 70% black, and
 * Hide switches both off at once.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class BlackMessage : MonoBehaviour
{
    public TextMeshPro labelBlack;
    public tk2dSprite BlackSprite;
    public bool Visible = false;
    void Start()
    {

    }
    public void Show(string Text)
    {
        BlackSprite.gameObject.SetActive(true);
        labelBlack.text = Text;
        labelBlack.gameObject.SetActive(true);
        // Zero scale first, so the label grows to 0.01 with a slight OutBack overshoot.
        labelBlack.transform.localScale = Vector3.zero;
        labelBlack.transform.DOScale(new Vector3(0.01f, 0.01f, 1), 0.5f).SetEase(Ease.OutBack);
        DOTween.To(()=> BlackSprite.color, x=> BlackSprite.color = x, new Color(0,0,0,0.7f), 0.5f);
    }
    public void Hide()
    {
        labelBlack.gameObject.SetActive(false);
        BlackSprite.gameObject.SetActive(false);
    }

    void Update()
    {

    }

}
