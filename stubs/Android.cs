// Stand-in for Unity's Android bridge: AndroidJavaClass calls the static members of the C# class
// whose full name is the Java class name; an AndroidJavaProxy is handed over as it is.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Call(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        private object Call(string methodName, object[] args)
        {
            MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            return m.Invoke(null, args);
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        // Java calls the proxy's C# method of that name.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length).Invoke(this, args);
            return null;
        }
    }
}

namespace com.unity3d.player
{
    // Java-side stand-in for the Unity activity.
    public static class UnityPlayer
    {
        public static readonly UnityEngine.AndroidJavaObject currentActivity = new UnityEngine.AndroidJavaObject();
    }
}

namespace com.tapjoy
{
    // Java-side stand-in for the Tapjoy offer wall: no network; the balance is 0 and rises only
    // through setCurrencyBalance, which a test calls itself.
    public static class Tapjoy
    {
        private static bool connected;
        private static int balance;

        internal static void Reset()
        {
            connected = false;
            balance = 0;
        }

        public static void setCurrencyBalance(int value)
        {
            balance = value;
        }

        public static void setGcmSender(string senderId)
        {
        }

        public static bool connect(UnityEngine.AndroidJavaObject context, string sdkKey)
        {
            connected = !string.IsNullOrEmpty(sdkKey);
            return connected;
        }

        public static void getCurrencyBalance(UnityEngine.AndroidJavaProxy listener)
        {
            if (connected)
            {
                listener.Invoke("onGetCurrencyBalanceResponse", new object[] { "coins", balance });
            }
            else
            {
                listener.Invoke("onGetCurrencyBalanceResponseFailure", new object[] { "Tapjoy is not connected" });
            }
        }
    }
}
