/*
 * Animates a league ranking row moving up or down. Play rewinds the node's TweenRotation and
 * TweenPosition and then, after the delay, spins the row and slides it 45 units per rank changed,
 * taking 0.3 seconds per rank.
 */
using UnityEngine;
using System.Collections;

public class LeagueRankChangeNode : MonoBehaviour {

    public enum tween_type
    {
        up = 0,
        down
    }

    TweenRotation tRot;
    TweenPosition tPos;

    public void Play(tween_type type, float delay, int changePos)
    {
        tRot = GetComponent<TweenRotation>();
        tPos = GetComponent<TweenPosition>();
        tPos.ResetToBeginning();
        tRot.ResetToBeginning();
        StartCoroutine(_delayPlay(type, delay, changePos));
    }

    IEnumerator _delayPlay(tween_type type, float delay, int changePos)
    {
        yield return new WaitForSeconds(delay);
        tRot.PlayForward();

        tPos.from = transform.localPosition;
        // Positive changePos moves the row up and negative moves it down; e.g. changePos = -2
        // slides it 90 units down over 0.6 seconds.
        tPos.to = transform.localPosition+changePos*45f*Vector3.up;
        tPos.duration = 0.3f * Mathf.Abs(changePos);
        tPos.PlayForward();
    }
}
