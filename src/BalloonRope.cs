/*
 * Stores a public balloon Transform reference for other components to read.
 */
using UnityEngine;

public class BalloonRope : MonoBehaviour
{
    public Transform balloon;
}
