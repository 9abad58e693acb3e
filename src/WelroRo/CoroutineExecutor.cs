/*
 * Steps a stored IEnumerator inside a coroutine of its own and yields each value to Unity. Execute
 * records the completion callback and starts the loop, and Terminate ends it by clearing the flag
 * and destroying the GameObject.
 */
using System.Collections;
using UnityEngine;

public class CoroutineExecutor: MonoBehaviour
{
    private IEnumerator coroutineMethod;
    private bool running;
    private System.Action<bool> callback;

    public void SetCoroutineMethod(IEnumerator coroutineMethod)
    {
        this.coroutineMethod = coroutineMethod;
    }

    public void Execute(System.Action<bool> callback)
    {
        this.callback = callback;
        running = true;
        StartCoroutine(Execution());
    }

    private IEnumerator Execution()
    { 
        yield return null;
        while (running)
        {
            // The else branch does not yield, so the loop exits only once the callback clears
            // running, as Coroutine's Stop does through Terminate.
            if ((coroutineMethod != null) && coroutineMethod.MoveNext())
                yield return coroutineMethod.Current;

            else
                callback(true);
     
        }
    }

    public void Terminate()
    {
        this.running = false;
        StopCoroutine(Execution());
        this.coroutineMethod = null;
        Destroy(this.gameObject);
    }
}
