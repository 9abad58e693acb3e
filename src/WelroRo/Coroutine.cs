/*
 * Runs an IEnumerator as a Unity coroutine on a GameObject of its own. Create names and builds
 * that object with a CoroutineExecutor and gives it the enumerator. Start launches it with a
 * callback that calls Stop once the enumerator runs out, and Stop ends it and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class Coroutine
{
    private CoroutineExecutor executor;

    private bool running;
    private string executorName;

    public Coroutine() { }

    public Coroutine(IEnumerator c, string executorName, bool autoExecute = true)
    {
        Create(c, executorName, autoExecute);
    }

    public void LateCreate(IEnumerator c, string executorName, bool autoExecute = true)
    {
        Create(c, executorName, autoExecute);
    }

    public void Create(IEnumerator c, string executorName, bool autoExecute = true)
    {
        this.executorName = "CoroutineExecutor : " + executorName;
        executor = new GameObject(this.executorName).AddComponent<CoroutineExecutor>();
        executor.SetCoroutineMethod(c);

        if (autoExecute)
        {
            Start();
        }
    }

    public void Start()
    {
        // Start and Stop do nothing until Create has run, because the parameterless constructor
        // leaves executor null.
        if (executor == null) return;
        running = true;
        executor.Execute(delegate (bool isDone)
        {
            Stop();
        });
    }

    public void Stop()
    {
        if (executor == null) return;
        running = false;
        executor.Terminate();
    }

    /// <summary>
    /// Check if the coroutine is running
    /// </summary>
    public bool Running
    {
        get 
        {
            return this.running;
        }
    }
}
