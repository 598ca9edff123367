/*
 * Builds 100 level buttons once in Start and shows them ten at a time. Next and Prior move the
 * first visible level by ten, and UpdateButtons activates only the buttons in that range.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class formSelectLevel : MonoBehaviour
{
    public GameObject Levels;
    public int ActiveLevel = 1;
    public List<GameObject> Buttons = new List<GameObject>();

    void Start()
    {        
        int openY = -370;
        int closeY = 94;
        int Index = 0;
        
        // Each page is a grid of five columns and two rows. The y position alternates between 94
        // and -128, x steps by 190 after each bottom row, and every eleventh level restarts x at
        // -370. So levels 1 and 2 sit at x -370, and levels 9 and 10 at x 390.
        for (int Level = 1; Level <= 100; Level++)
        {
            Index++;
            if(Index > 10)
            {
                openY = -370;
                Index = 1;
            }

            GameObject go =  Instantiate(Resources.Load("LevelArt")) as GameObject;
            go.transform.parent = Levels.transform;
            go.transform.localPosition = new Vector3(openY, closeY, 0);               
            go.GetComponent<LevelArt>().Level = Level;
            // Each button uses the sprite named "screen_" plus the level number, and a localized
            // label formatted with the level.
            go.GetComponent<tk2dSprite>().SetSprite("screen_"+Level);
            go.GetComponentInChildren<TMPro.TextMeshPro>().SetText(I2.Loc.LocalizationManager.GetTermTranslation("level"), Level);
            Buttons.Add(go);
            
            if(closeY == 94)
            {
                closeY = -128;
            }
            else
            {
                closeY = 94;
                openY += 190;
            }
        }

        UpdateButtons();

    }

    void Update()
    {

    }

    public void Next()
    {
        // Starting from 1, ActiveLevel moves in steps of ten and stays between 1 and 91.
        if(ActiveLevel < 90)
            ActiveLevel += 10;
        UpdateButtons();

    }

    private void UpdateButtons()
    {
        foreach(GameObject go in Buttons)
        {
            LevelArt art = go.GetComponent<LevelArt>();
            art.gameObject.SetActive(art.Level >= ActiveLevel && art.Level < ActiveLevel + 10);
        }
    }

    public void Prior()
    {
        if(ActiveLevel > 1)
            ActiveLevel -= 10;     
        UpdateButtons();
    }

}
