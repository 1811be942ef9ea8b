/*
 * Base for file handlers that run operations one at a time from a first-in, first-out queue.
 * Subclasses enqueue Operation objects and call ProcessQueue repeatedly. Each call drops the
 * active operation once it is complete, then takes the next one when ready and starts it. The
 * command must later call OnSuccess or OnFailure; until then the operation is never complete and
 * the queue does not advance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using BradaNo.Tools;

public abstract class FileHandlerAsync : FileHandler {

    /// <summary>
    /// Wraps a command with its success and failure callbacks. It goes from idle to executing to
    /// complete, and only the first OnSuccess or OnFailure runs a callback.
    /// </summary>
    protected class Operation {
        private readonly Action command;
        private readonly Action onSuccess;
        private readonly Action onFailure;

        public Operation(Action command, Action onSuccess, Action onFailure) {
            this.command = command;
            this.onSuccess = onSuccess;
            this.onFailure = onFailure;
        }

        public bool IsExecuting {
            get;
            private set;
        }

        public bool IsComplete {
            get;
            private set;
        }

        /// <summary>
        /// The command runs at most once: the call is ignored while executing and after completion.
        /// </summary>
        public void Execute() {
            if (IsExecuting || IsComplete) {
                return;
            }
            IsExecuting = true;
            if (command != null) {
                command();
            }
        }

        public void OnSuccess() {
            IsExecuting = false;

            // A report that arrives after completion is ignored, so a command that reports twice
            // still fires only one callback.
            if (IsComplete) {
                return;
            }
            IsComplete = true;

            if (onSuccess != null) {
                onSuccess();
            }
        }

        public void OnFailure() {
            IsExecuting = false;

            if (IsComplete) {
                return;
            }
            IsComplete = true;

            if (onFailure != null) {
                onFailure();
            }
        }
    }

    protected Operation activeOperation;
    protected Queue<Operation> operationQueue = new Queue<Operation>();

    /// <summary>
    /// Subclasses override this to hold back new operations. While it is false, nothing new starts,
    /// but a completed operation is still cleared.
    /// </summary>
    protected virtual bool IsReadyForOperation {
        get { return true; }
    }

    protected void ProcessQueue() {
        // The active operation is kept until it is complete, so nothing new is dequeued while it
        // runs.
        if (activeOperation != null &&  activeOperation.IsComplete) {
            activeOperation = null;
        }

        if (operationQueue.Count > 0 && IsReadyForOperation) {
            if (activeOperation == null) {
                activeOperation = operationQueue.Dequeue();
            }

            // Execute is skipped while the operation is running, because IsExecuting stays true
            // until a result is reported.
            if (!activeOperation.IsExecuting) {
                activeOperation.Execute();
            }
        }
    }
}
