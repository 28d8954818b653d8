/*
 * Accumulates a frame timer, but only while the game manager reports that it is the right side's
 * turn; no other state changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BalloonAI : MonoBehaviour
{
    private float _timer;
    private List<GameObject> balloonList = new List<GameObject>();
    private float flyTime = 2;
    private void Update()
    {
        if (GameManager.Instance._isRightTurn)
        {
            UpdateAI();
        }
    }
    private void UpdateAI()
    {
        _timer += Time.deltaTime * Time.timeScale;
        if (_timer< flyTime)
        {
            
        }
      
    }
}
