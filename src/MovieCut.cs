/*
 * Plays a full-screen movie on a handheld device with the given control mode, then invokes the
 * callback.
 */
using UnityEngine;
using System.Collections;

public class MovieCut : MonoBehaviour
{
    System.Action _callback = null;
    string _movie_name;
    FullScreenMovieControlMode _play_type = FullScreenMovieControlMode.CancelOnInput;

    public void StartMovie(string strName, FullScreenMovieControlMode movType, System.Action callback)
    {
        _callback = callback;
        _movie_name = strName;
        _play_type = movType;
        StartCoroutine(PlayMovie());
    }

    IEnumerator PlayMovie()
    {
        Handheld.PlayFullScreenMovie(_movie_name, Color.black, _play_type);
        // The callback runs two end-of-frame waits after PlayFullScreenMovie returns; a null
        // callback is skipped.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (_callback != null)
        {
            _callback.Invoke();
        }
    }
}
