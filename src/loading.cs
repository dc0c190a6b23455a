/*
 * Waits two seconds after this object starts, then loads the scene named "splash".
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class loading : MonoBehaviour
{
    public loading()
    {
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the wait doesn't block frames.
    /// </summary>
    public virtual System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("splash");
    }
}
