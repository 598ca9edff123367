/*
 * PlayLevel sets the player's Level to this object's Level and loads "scene1".
 */
using UnityEngine;

public class LevelArt : MonoBehaviour
{
    public int Level;

    void Start()
    {

    }

    void Update()
    {

    }

    public void PlayLevel()
    {
        Main.main.player.Level = Level;
        Loading.instance.LoadLevel("scene1");
    }
}
