/*
 * Moves this object to the mouse's world position each frame as an on-screen pointer, and turns it
 * off at start on iPhone, Android and Windows Phone players.
 */
using UnityEngine;

public class GameCursor : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
        {
            gameObject.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update () {
        if (Camera.main)
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
}
