using UnityEngine;
using System;

public class HostClientPrep : MonoBehaviour
{
    public bool waitingForConnection;
    private float timeWaiting;
    public float timeOutConstraint = .25f;

    void Update()
    {
        // Once the wait reaches timeOutConstraint, the flag is cleared, the wait is reset and an
        // exception is thrown out of Update.
        if(waitingForConnection) {
            timeWaiting += Time.deltaTime;
        }
        if(timeWaiting >= timeOutConstraint) {
            waitingForConnection = false;
            timeWaiting = 0;
            throw new OperationCanceledException("The request has timed out.");
        }
    }

    public void setWaitingForConnection() {
        waitingForConnection = true;
    }
}
