/*
 * Holds the A/B-test switch read during play: IsFeverModeA returns true, so PlayerCube always
 * takes its mode-A branch. The other members are guarded by IsReady, which only this class can
 * set, and FetchComplete logs how a fetch task ended.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// AB Test
/// </summary>
public class FireBaseMgr : MonoBehaviourSingleton<FireBaseMgr>
{
    public bool IsReady { get; private set; }

    const string ABTestName = "nostop_mode";

    public bool IsFeverModeA
    {
        get { return true; }
    }

    public void Init()
    {
    }

    void GetToken()
    {
        if (!IsReady)
        {
            return;
        }
    }

    void SetDefault()
    {
        if (!IsReady)
        {
            return;
        }
        var defaults = new Dictionary<string, object>
        {
            {"propertyname_string", "default local string"},
            {"propertyname_int", 1},
            {"propertyname_float", 1.0},
            {"propertyname_bool", false},
            {ABTestName, "1"}
        };
    }

    public void GetTest()
    {
        if (!IsReady)
        {
            return;
        }
    }

    void FetchComplete(Task fetchTask)
    {
        // Canceled and faulted are tested first because a Task that was canceled or faulted also
        // reports IsCompleted as true.
        if (fetchTask.IsCanceled)
        {
            Debug.Log("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.Log("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            Debug.Log("Fetch completed successfully!");
        }
    }
}
