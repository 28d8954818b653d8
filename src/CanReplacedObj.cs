/*
 * Unity component that holds a TreeInfo value in its info field.
 */
using UnityEngine;

public class CanReplacedObj : MonoBehaviour
{
    public TreeInfo info;
}
