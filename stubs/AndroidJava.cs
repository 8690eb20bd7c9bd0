// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass/AndroidJavaObject) as far as a share intent goes: startActivity prints `[android] share: <text>`.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A Java object: an intent keeps its action, type and extras; an activity can start an intent.
    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Invoke(methodName, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        object Invoke(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "setAction":
                    values["action"] = args[0];
                    return this;
                case "setType":
                    values["type"] = args[0];
                    return this;
                case "putExtra":
                    values[(string)args[0]] = args[1];
                    return this;
                // Unity would start the Android activity here. This stub only prints the text
                // extra of the chooser's inner intent, or of the intent itself, to the console.
                case "startActivity":
                    StartActivity((AndroidJavaObject)args[0]);
                    return null;
            }
            throw new ArgumentException("no method " + methodName + " on " + className);
        }

        // A chooser carries the intent to share; what reaches the share sheet is its text.
        static void StartActivity(AndroidJavaObject intent)
        {
            object inner;
            if (intent.values.TryGetValue(AndroidJavaClass.ExtraIntent, out inner))
            {
                intent = (AndroidJavaObject)inner;
            }
            object text;
            intent.values.TryGetValue(AndroidJavaClass.ExtraText, out text);
            Console.Out.WriteLine("[android] share: " + text);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        internal const string ExtraText = "android.intent.extra.TEXT";
        internal const string ExtraIntent = "android.intent.extra.INTENT";

        public AndroidJavaClass(string className) : base(className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            string key = className + "." + fieldName;
            // Unity reads these static fields from Java. This stub knows only these four names and
            // throws on any other.
            switch (key)
            {
                case "android.content.Intent.ACTION_SEND": return (FieldType)(object)"android.intent.action.SEND";
                case "android.content.Intent.EXTRA_TEXT": return (FieldType)(object)ExtraText;
                case "android.content.Intent.EXTRA_SUBJECT": return (FieldType)(object)"android.intent.extra.SUBJECT";
                case "com.unity3d.player.UnityPlayer.currentActivity": return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            throw new ArgumentException("no static field " + key);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (className == "android.content.Intent" && methodName == "createChooser")
            {
                AndroidJavaObject chooser = new AndroidJavaObject("android.content.Intent");
                chooser.values["action"] = "android.intent.action.CHOOSER";
                chooser.values[ExtraIntent] = args[0];
                chooser.values["android.intent.extra.TITLE"] = args[1];
                return (ReturnType)(object)chooser;
            }
            throw new ArgumentException("no static method " + methodName + " on " + className);
        }
    }
}
