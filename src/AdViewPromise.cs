/*
 * Wraps a Java ad-view object and forwards remove() to it, doing nothing when it is null.
 */
using UnityEngine;

public class AdViewPromise
{
    private AndroidJavaObject promise;

    public AdViewPromise(AndroidJavaObject promise)
    {
        this.promise = promise;
    }

    public void remove()
    {
        if (this.promise == null)
        {
            return;
        }
        this.promise.Call("remove");
    }
}
