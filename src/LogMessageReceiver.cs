/*
 * Appends every Unity log message except plain Log entries to a per-day file in the persistent
 * data path, for as long as the component is enabled.
 */
using UnityEngine;

using System;
using System.IO;

public class LogMessageReceiver : MonoBehaviour
{
    public GameObject prefabLogReceiver;

    void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
        Debug.LogWarning("================ LogMessageReceiver.OnEnable()");
    }

    void OnDisable()
    {
        // Unsubscribing here pairs with OnEnable, so a disabled receiver writes nothing.
        Application.logMessageReceived -= HandleLog;
    }

    //Capture and display the exception 
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if(type == LogType.Log)
        {
            return;
        }

        SaveToLocal(logString, stackTrace, type);

    }

    public void SaveToLocal(string logString, string stackTrace, LogType type)
    {
        // The file name uses the UTC date, while each entry's stamp uses local time.
        string fileName = String.Format("{0}/log_{1:yyyyMMdd}.log", Application.persistentDataPath, DateTime.UtcNow);
        if(!File.Exists(fileName))
        {
            File.WriteAllText(fileName, "=======");
        }

        // Placeholder 4 is the log string and placeholder 3 is the stack trace, so the message
        // prints before the trace.
        string s = String.Format(">>>Date:{0:u}({1})\n~LogType:{2}\n~LogString:{4}\n~StackTrace:{3}", System.DateTime.Now, Time.time, Enum.GetName(typeof(LogType), type), stackTrace, logString);
        File.AppendAllText(fileName, Environment.NewLine + s + Environment.NewLine);
    }
}
