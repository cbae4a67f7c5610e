/*
 * A Unity component with a serialized float whose property logs every assignment, plus a wait
 * method that returns Running each call until accumulated frame time reaches the wait time, then
 * Success.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class DataBindExample : MonoBehaviour {

    [SerializeField]
    private float _myFloat;
    public float myFloat
    {
        get { return _myFloat; }
        set
        {
            _myFloat = value;
            Debug.Log("Property value set to: " + value);
        }
    }

    private float timer = 0;

    public Status WaitAction(float waitTime)
    {
        // The timer persists between calls and resets only on Success, so repeated calls with
        // waitTime 1 at 60 fps return Running for roughly one second of frames.
        if (timer >= waitTime)
        {
            timer = 0f;
            return Status.Success;
        }
        else
        {
            timer += Time.deltaTime;
            return Status.Running;
        }
    }
}
