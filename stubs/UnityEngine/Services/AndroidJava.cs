// Plain stand-in for the Unity engine (UnityEngine): the Java bridge. "com.tsw.zipper" is a working replacement on
// System.IO.Compression; Android's own classes are a device that keeps what is passed and logs void calls (the share).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        readonly object[] args;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        // Builder calls (setAction, putExtra …) are kept and return the object itself.
        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (className != "com.tsw.zipper") return;
            string path = (string)args[0];
            if (methodName == "unzip")
                ZipFile.ExtractToDirectory(path, (string)args[1], true);
            else if (methodName == "zip")
            {
                if (File.Exists(path)) File.Delete(path);
                using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                    foreach (var f in (string[])args[1]) zip.CreateEntryFromFile(f, Path.GetFileName(f));
            }
        }

        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(methodName, args);

        // A static string field gives its own name (e.g. "ACTION_SEND").
        public T GetStatic<T>(string fieldName) => Result<T>(fieldName, new object[0]);

        T Result<T>(string name, object[] args)
        {
            if (typeof(T) == typeof(string)) return (T)(object)name;
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + name, args) : default;
        }

        public override string ToString() => className + "(" + string.Join(", ", args) + ")" + (calls.Count > 0 ? " " + string.Join(" ", calls) : "");

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
