using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class RRNetworkBehaviour : NetworkBehaviour {

    #region Misc Functions

    /// <summary>
    /// Helper function for executing a function after a certain time
    /// </summary>
    /// <param name="functionToCall"></param>
    /// <param name="timeTillInvoke"></param>
    protected void SmartInvoke(Action functionToCall, float timeTillInvoke) {
        // The coroutine runs on this behaviour, so deactivating or destroying its GameObject drops
        // the pending call.
        StartCoroutine(SmartInvokeAfterSeconds(functionToCall, timeTillInvoke));
    }

    /// <summary>
    /// Helper coroutine for SmartInvoking
    /// </summary>
    /// <param name="functionToCall"></param>
    /// <param name="timeTillInvoke"></param>
    /// <returns></returns>
    protected IEnumerator SmartInvokeAfterSeconds(Action functionToCall, float timeTillInvoke) {
        // WaitForSeconds counts scaled time, so while Time.timeScale is zero the call never fires.
        yield return new WaitForSeconds(timeTillInvoke);
        functionToCall();
    }

    #endregion

    #region UNet Code

    private void UNetVersion() {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll) {
        bool dirty = false;
        return dirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState) {
    }

    #endregion
}
