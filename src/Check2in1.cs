/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class Check2in1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
