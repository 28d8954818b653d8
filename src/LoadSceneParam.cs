/*
 * Event parameter that carries one scene file name as a string.
 */
using UnityEngine;

public class LoadSceneParam : EventParam
{
    public string _scene_file;
}
