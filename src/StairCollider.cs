/*
 * Pairs this object with a StairBox and a Stair through two public references.
 */
using UnityEngine;

public class StairCollider : MonoBehaviour
{
	public StairBox stairBox;
	public Stair stair;
}
