using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Static log buffer fed by Unity's threaded log callback; keeps at most maxLines messages and
/// hands a copy of the whole queue to OnMessageEvent on the main thread.
/// </summary>
public sealed class CustomConsole
{
    const int maxLines = 500;

    static Queue<Message> myLogQueue = new Queue<Message>();
    static Thread myMainThread;

    public struct Message
    {
        public string Log;
        public string StackTrace;
        public LogType Type;
    }

    public static Action<Queue<Message>> OnMessageEvent;

    public static void EnableConsole()
    {
        Debug.Log("Console Start!");
        // The threaded callback can run off the main thread; the queue is locked, and handlers,
        // which touch the UI, are called on the thread that enabled the console.
        myMainThread = Thread.CurrentThread;
        Application.logMessageReceivedThreaded += HandleLog;
    }

    public static void DisableConsole()
    {
        Application.logMessageReceivedThreaded -= HandleLog;
        ClearConsole();
        Debug.Log("Console Stop!");
    }

    public static void ClearConsole()
    {
        lock (myLogQueue)
        {
            myLogQueue.Clear();
        }
    }

    static void HandleLog(string logString, string stackTrace, LogType type)
    {
        Message message;
        message = new Message();
        message.Log = string.Format("[{0}]:[{1}]:{2}\n", type, DateTime.Now, logString);
        message.StackTrace = stackTrace;
        message.Type = type;
        Queue<Message> queue;
        lock (myLogQueue)
        {
            myLogQueue.Enqueue(message);
            // Drops the oldest entries so the queue never exceeds 500 messages.
            while (myLogQueue.Count > maxLines)
            {
                myLogQueue.Dequeue();
            }
            queue = new Queue<Message>(myLogQueue);
        }

        // A message from another thread reaches the handlers with the next main-thread message.
        if (OnMessageEvent != null && Thread.CurrentThread == myMainThread)
            OnMessageEvent(queue);
    }
}
