/*
 * Wraps a TaskManager.TaskState made from an IEnumerator. Start, Stop, Pause, Unpause, Running and
 * Paused forward to it, and its finish is passed on through Finished with the same manual flag.
 */
using System.Collections;

public class Task
{
    private TaskManager.TaskState task;

    public event FinishedHandler Finished;
    public delegate void FinishedHandler(bool manual);

    public bool Running
    {
        get 
        {
            return task.Running; 
        }
    }

    public bool Paused
    {
        get
        {
            return task.Paused;
        }
    }

    public Task(IEnumerator c, bool autoStart = true)
    {
        task = TaskManager.CreateTask(c);
        // Subscribed before the optional Start, so a finish can reach Finished.
        task.Finished += TaskFinished;

        if (autoStart)
        {
            Start();
        }
    }

    public void Start()
    {
        task.Start();
    }

    public void Stop()
    {
        task.Stop();
    }

    public void Pause()
    {
        task.Pause();
    }

    public void Unpause()
    {
        task.Unpause();
    }

    private void TaskFinished(bool manual)
    {
        // The local copy keeps the null check and the call on the same delegate.
        FinishedHandler handler = Finished;
        if (handler != null)
        {
            handler(manual);
        }
    }
}
