/*
 * Pairs a building name with its saved visibility. Loaded sets the active state of the first
 * transform in Village.instance.Buildings whose name matches Objeto.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class VillageSave
{
    public string Objeto = string.Empty;
    public bool Visible;

    public void Loaded()
    {
        foreach (Transform transform in Village.instance.Buildings)
        {
            if (transform.name == this.Objeto)
            {
                transform.gameObject.SetActive(this.Visible);
                break;
            }
        }
    }
}
