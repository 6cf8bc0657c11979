/*
 * Holds a pair of 2D minimum and maximum corners, both zero by default.
 */
using UnityEngine;

class Boundary 
{
	public Vector2 min = Vector2.zero;                          
	public Vector2 max = Vector2.zero;                          
}
