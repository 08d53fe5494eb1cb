// Stand-in for Il2CppInterop: delegate conversion, plus the types of the namespaces the plugin imports.
using System;

namespace Il2CppInterop.Runtime
{
    public static class DelegateSupport
    {
        public static T ConvertDelegate<T>(Delegate @delegate) where T : Delegate
        {
            return (T)Delegate.CreateDelegate(typeof(T), @delegate.Target, @delegate.Method);
        }
    }
}

namespace Il2CppInterop.Runtime.Injection
{
    public static class ClassInjector
    {
    }
}

namespace Il2CppInterop.Runtime.InteropTypes.Arrays
{
    public class Il2CppArrayBase<T>
    {
    }
}
