using System.Collections;
using UnityEngine;

/// <summary>
/// Runs each task's enumerator as a coroutine on one MonoBehaviour that lives across scene loads.
/// </summary>
public class TaskManager : MonoBehaviour
{
    /// <summary>
    /// One enumerator's run: Start, Stop, Pause and Unpause; Finished is raised when it ends, with
    /// manual true when it was stopped.
    /// </summary>
    public class TaskState
    {
        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;

        private IEnumerator coroutine;
        private bool running;
        private bool paused;
        private bool stopped;

        public TaskState(IEnumerator c)
        {
            coroutine = c;
        }

        public bool Running
        {
            get
            {
                return running;
            }
        }

        public bool Paused
        {
            get
            {
                return paused;
            }
        }

        public void Pause()
        {
            paused = true;
        }

        public void Unpause()
        {
            paused = false;
        }

        public void Start()
        {
            // Starting a task that is already running does not run it twice.
            if (running)
            {
                return;
            }

            running = true;
            singleton.StartCoroutine(CallWrapper());
        }

        public void Stop()
        {
            stopped = true;
            running = false;
        }

        private IEnumerator CallWrapper()
        {
            while (running)
            {
                if (paused)
                {
                    yield return null;
                }
                else if (coroutine != null && coroutine.MoveNext())
                {
                    yield return coroutine.Current;
                }
                else
                {
                    running = false;
                }
            }

            FinishedHandler handler = Finished;
            if (handler != null)
            {
                handler(stopped);
            }
        }
    }

    private static TaskManager singleton;

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        if (singleton == null)
        {
            GameObject go = new GameObject("TaskManager");
            DontDestroyOnLoad(go);
            singleton = go.AddComponent<TaskManager>();
        }

        return new TaskState(coroutine);
    }
}
