using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static log buffer fed by Unity's threaded log callback; keeps at most maxLines messages and
/// hands the whole queue to OnMessageEvent.
/// </summary>
public sealed class CustomConsole
{
    const int maxLines = 500;

    static Queue<Message> myLogQueue = new Queue<Message>();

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
        // The threaded callback can run off the main thread, so handlers receive messages that may
        // not come from the main thread.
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
        myLogQueue.Clear();
    }

    static void HandleLog(string logString, string stackTrace, LogType type)
    {
        Message message;
        message = new Message();
        message.Log = string.Format("[{0}]:[{1}]:{2}\n", type, DateTime.Now, logString);
        message.StackTrace = stackTrace;
        message.Type = type;
        myLogQueue.Enqueue(message);
        // Drops the oldest entries so the queue never exceeds 500 messages.
        while (myLogQueue.Count > maxLines)
        {
            myLogQueue.Dequeue();
        }

        if (OnMessageEvent != null)
            OnMessageEvent(myLogQueue);
    }
}
