/*
 * Holds X and Y speeds and a lifespan end that defaults to -1.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour {

	public float speedX;
	public float speedY;
	public double lifeSpanEnd = -1;
}
