/*
 * Single-instance error dialog whose Show writes the text into its TextMeshPro message and opens
 * it with Utils.ShowDialog.
 */
using TMPro;
using UnityEngine;

public class formError : MonoBehaviour
{
    public static formError instance;
    public TextMeshPro message;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
    }

    public void Show(string text)
    {
        message.text = text;
        Utils.ShowDialog(gameObject);
    }
}
