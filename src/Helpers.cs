/*
 * Declares the Helpers class, which has no members.
 */
using UnityEngine;
using System.Runtime.Serialization; using Match3Board;
using I2.Loc;

public class Helpers 
{	
}
