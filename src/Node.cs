/*
 * Links a stair to the next node in a chain.
 */
using UnityEngine;

public class Node : MonoBehaviour {
    public Stair stair;
    public Node nextNode;
}
