// Stand-in for XLua (the Lua bridge): Hotfix attributes (inert: no IL injection), LuaEnv (a global CS table of the
// registered classes, print to the log), the LuaDLL.Lua calls the generated wraps make, Utils' registration of a
// wrap's getters and setters, ObjectTranslator and its pool, handing the Lua itself on to the KeraLua package (Lua 5.4).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
    public enum HotfixFlag
    {
        Stateless = 0
    }

    /// <summary>Marks a class that Lua may patch. Inert here: nothing injects hotfix hooks.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class HotfixAttribute : Attribute
    {
        public HotfixAttribute(HotfixFlag e = HotfixFlag.Stateless) { Flag = e; }
        public HotfixFlag Flag { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { Type = type; }
        public Type Type { get; private set; }
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    /// <summary>A Lua table held from C# by a registry reference.</summary>
    public class LuaTable
    {
        internal readonly LuaEnv env;
        internal readonly int reference;
        internal LuaTable(LuaEnv env, int reference) { this.env = env; this.reference = reference; }
    }

    /// <summary>One Lua state (KeraLua) with its object translator.</summary>
    public class LuaEnv : IDisposable
    {
        KLua state;
        internal ObjectTranslator translator;

        public LuaEnv()
        {
            state = new KLua();
            translator = new ObjectTranslator(this, state.Handle);
            ObjectTranslatorPool.Instance.Add(state.Handle, translator);
            state.NewTable();
            state.SetGlobal("CS");
            translator.PushCSFunction(state.Handle, log);
            state.SetGlobal("__xlua_log");
            state.DoString("local log = __xlua_log __xlua_log = nil print = function(...) local t = table.pack(...) for i = 1, t.n do t[i] = tostring(t[i]) end log(table.concat(t, '\t')) end");
        }

        static int log(IntPtr L)
        {
            UnityEngine.Debug.Log("LUA: " + LuaDLL.Lua.lua_tostring(L, 1));
            return 0;
        }

        /// <summary>The Lua state, for the LuaDLL.Lua calls.</summary>
        public IntPtr L { get { return state == null ? IntPtr.Zero : state.Handle; } }

        /// <summary>Runs a chunk (in env when given) and returns its results, or null when it returns none; a Lua error throws LuaException.</summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            if (state == null) throw new ObjectDisposedException("LuaEnv");
            int top = state.GetTop();
            LuaStatus status = state.LoadBuffer(Encoding.UTF8.GetBytes(chunk), chunkName);
            if (status == LuaStatus.OK && env != null)
            {
                state.RawGetInteger(LuaRegistry.Index, env.reference);
                state.SetUpValue(-2, 1);
            }
            if (status == LuaStatus.OK) status = state.PCall(0, -1, 0);
            if (status != LuaStatus.OK)
            {
                string msg = LuaDLL.Lua.lua_tostring(L, -1) ?? status.ToString();
                state.SetTop(top);
                throw new LuaException(msg);
            }
            int n = state.GetTop() - top;
            object[] ret = null;
            if (n > 0)
            {
                ret = new object[n];
                for (int i = 0; i < n; i++) ret[i] = translator.GetObject(L, top + 1 + i, typeof(object));
            }
            state.SetTop(top);
            return ret;
        }

        public void Dispose()
        {
            if (state == null) return;
            ObjectTranslatorPool.Instance.Remove(L);
            state.Close();
            state = null;
        }
    }

    /// <summary>Finds the translator of a Lua state (or of one of its threads).</summary>
    public class ObjectTranslatorPool
    {
        static readonly ObjectTranslatorPool instance = new ObjectTranslatorPool();
        public static ObjectTranslatorPool Instance { get { return instance; } }

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        public void Add(IntPtr L, ObjectTranslator translator) { translators[L] = translator; }
        public void Remove(IntPtr L) { translators.Remove(L); }

        public ObjectTranslator Find(IntPtr L)
        {
            ObjectTranslator t;
            if (translators.TryGetValue(L, out t)) return t;
            KLua main = KLua.FromIntPtr(L).MainThread;
            return main != null && translators.TryGetValue(main.Handle, out t) ? t : null;
        }
    }

    /// <summary>
    /// Carries values between C# and Lua. A C# object goes to Lua as a userdata holding an int id into this
    /// translator's table of objects; the same object always gets the same userdata while Lua holds it.
    /// </summary>
    public class ObjectTranslator
    {
        const string Marker = "__xlua_obj";
        readonly LuaEnv env;
        readonly List<object> objects = new List<object>();
        readonly Stack<int> free = new Stack<int>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceComparer.Instance);
        readonly List<LuaFunction> keep = new List<LuaFunction>();
        readonly Dictionary<Type, int> typeMetaRefs = new Dictionary<Type, int>();
        readonly LuaFunction collectFunction, tostringFunction;
        readonly int metaRef, cacheRef, errorMarkRef, wrapRef;
        internal readonly int bindRef;

        public ObjectTranslator(LuaEnv env, IntPtr L)
        {
            this.env = env;
            KLua l = KLua.FromIntPtr(L);
            collectFunction = collect;
            tostringFunction = tostring;
            l.NewTable();
            markMeta(l);
            metaRef = l.Ref(LuaRegistry.Index);
            l.NewTable();
            l.NewTable();
            l.PushString("v");
            l.SetField(-2, "__mode");
            l.SetMetaTable(-2);
            cacheRef = l.Ref(LuaRegistry.Index);
            // A C# function reports an error by returning (mark, message); this Lua wrapper raises it there, so
            // no Lua error ever unwinds through C# frames.
            l.DoString("local mark = {} return mark, function(f) local function pass(ok, ...) if ok == mark then error((...), 0) end return ... end return function(...) return pass(f(...)) end end");
            wrapRef = l.Ref(LuaRegistry.Index);
            errorMarkRef = l.Ref(LuaRegistry.Index);
            // Utils' registration: a metatable whose __index/__newindex find the member's getter/setter by name and call
            // it with the object (none for a class table) and the value.
            l.DoString("return function(mt, getters, setters, name, static) " +
                "mt.__index = function(o, k) local g = getters[k] if g == nil then return nil elseif static then return g() end return g(o) end " +
                "mt.__newindex = function(o, k, v) local s = setters[k] if s == nil then error('no settable member ' .. tostring(k) .. ' in ' .. name, 2) " +
                "elseif static then s(v) else s(o, v) end end end");
            bindRef = l.Ref(LuaRegistry.Index);
        }

        // What every object metatable holds: the marker FastGetCSObj checks, __gc and __tostring.
        void markMeta(KLua l)
        {
            l.PushBoolean(true);
            l.SetField(-2, Marker);
            l.PushCFunction(collectFunction);
            l.SetField(-2, "__gc");
            l.PushCFunction(tostringFunction);
            l.SetField(-2, "__tostring");
        }

        /// <summary>Takes the table on top of the stack as the metatable of the type's objects pushed from now on (and of subclasses').</summary>
        internal void SetTypeMetatable(IntPtr L, Type type)
        {
            KLua l = KLua.FromIntPtr(L);
            markMeta(l);
            int old;
            if (typeMetaRefs.TryGetValue(type, out old)) l.Unref(LuaRegistry.Index, old);
            typeMetaRefs[type] = l.Ref(LuaRegistry.Index);
        }

        int metaFor(Type type)
        {
            int meta;
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (typeMetaRefs.TryGetValue(t, out meta)) return meta;
            }
            return metaRef;
        }

        LuaFunction keepAlive(LuaFunction f) { keep.Add(f); return f; }

        int collect(IntPtr L)
        {
            KLua l = KLua.FromIntPtr(L);
            IntPtr p = l.ToUserData(1);
            if (p == IntPtr.Zero) return 0;
            int id = Marshal.ReadInt32(p);
            // A newer userdata for the same object may already stand in the cache: then the id stays in use.
            l.RawGetInteger(LuaRegistry.Index, cacheRef);
            bool reused = l.RawGetInteger(-1, id) != LuaType.Nil;
            l.Pop(2);
            if (!reused && id >= 0 && id < objects.Count && objects[id] != null)
            {
                ids.Remove(objects[id]);
                objects[id] = null;
                free.Push(id);
            }
            return 0;
        }

        int tostring(IntPtr L)
        {
            object o = FastGetCSObj(L, 1);
            string text;
            try { text = o == null ? "null" : o.ToString(); }
            catch (Exception e) { text = e.GetType().Name; }
            LuaDLL.Lua.lua_pushstring(L, text);
            return 1;
        }

        /// <summary>Pushes a C# function as a Lua function; its luaL_error result is raised as a Lua error.</summary>
        internal void PushCSFunction(IntPtr L, LuaDLL.lua_CSFunction f)
        {
            KLua l = KLua.FromIntPtr(L);
            l.RawGetInteger(LuaRegistry.Index, wrapRef);
            l.PushCFunction(keepAlive(p => call(p, f)));
            l.Call(1, 1);
        }

        int call(IntPtr L, LuaDLL.lua_CSFunction f)
        {
            KLua l = KLua.FromIntPtr(L);
            int n;
            try
            {
                n = f(L);
            }
            catch (Exception e)
            {
                LuaDLL.Lua.lua_pushstring(L, "c# exception:" + e);
                n = -1;
            }
            if (n < 0)
            {
                l.RawGetInteger(LuaRegistry.Index, errorMarkRef);
                l.Insert(-2);
                return 2;
            }
            l.PushBoolean(true);
            l.Insert(-(n + 1));
            return n + 1;
        }

        /// <summary>The C# object behind the userdata at index, or null.</summary>
        public object FastGetCSObj(IntPtr L, int index)
        {
            KLua l = KLua.FromIntPtr(L);
            if (l.Type(index) != LuaType.UserData || l.GetMetaField(index, Marker) == LuaType.Nil) return null;
            l.Pop(1);
            int id = Marshal.ReadInt32(l.ToUserData(index));
            return id >= 0 && id < objects.Count ? objects[id] : null;
        }

        public void Push(IntPtr L, object o) { PushAny(L, o); }

        public void PushAny(IntPtr L, object o)
        {
            KLua l = KLua.FromIntPtr(L);
            if (o == null) { l.PushNil(); return; }
            switch (o)
            {
                case bool b: l.PushBoolean(b); return;
                case string s: LuaDLL.Lua.lua_pushstring(L, s); return;
                case float f: l.PushNumber(f); return;
                case double d: l.PushNumber(d); return;
                case decimal m: l.PushNumber((double)m); return;
                case ulong u: l.PushInteger((long)u); return;
                case Enum e: l.PushInteger(Convert.ToInt64(e)); return;
                case ObscuredInt oi: l.PushInteger((int)oi); return;
                case ObscuredFloat of: l.PushNumber((float)of); return;
                case ObscuredString os: LuaDLL.Lua.lua_pushstring(L, (string)os); return;
            }
            if (o is IConvertible && o.GetType().IsPrimitive) { l.PushInteger(Convert.ToInt64(o)); return; }
            pushObject(l, o);
        }

        void pushObject(KLua l, object o)
        {
            int id;
            l.RawGetInteger(LuaRegistry.Index, cacheRef);
            if (ids.TryGetValue(o, out id))
            {
                if (l.RawGetInteger(-1, id) == LuaType.UserData) { l.Remove(-2); return; }
                l.Pop(1);
            }
            else
            {
                id = free.Count > 0 ? free.Pop() : objects.Count;
                if (id == objects.Count) objects.Add(o); else objects[id] = o;
                ids[o] = id;
            }
            Marshal.WriteInt32(l.NewUserData(4), id);
            l.RawGetInteger(LuaRegistry.Index, metaFor(o.GetType()));
            l.SetMetaTable(-2);
            l.PushCopy(-1);
            l.RawSetInteger(-3, id);
            l.Remove(-2);
        }

        public void Get<T>(IntPtr L, int index, out T v) { v = (T)GetObject(L, index, typeof(T)); }

        /// <summary>The Lua value at index as the given type; a value that does not fit throws InvalidCastException.</summary>
        public object GetObject(IntPtr L, int index, Type type)
        {
            KLua l = KLua.FromIntPtr(L);
            index = l.AbsIndex(index);
            LuaType lt = l.Type(index);
            Type nullable = Nullable.GetUnderlyingType(type);
            if (lt == LuaType.Nil || lt == LuaType.None)
            {
                if (!type.IsValueType || nullable != null) return null;
                throw mismatch(lt, type);
            }
            if (nullable != null) type = nullable;
            switch (lt)
            {
                case LuaType.Boolean:
                    if (type == typeof(bool) || type == typeof(object)) return l.ToBoolean(index);
                    break;
                case LuaType.Number:
                    return number(l, index, type);
                case LuaType.String:
                    string s = LuaDLL.Lua.lua_tostring(L, index);
                    if (type == typeof(string) || type == typeof(object)) return s;
                    if (type == typeof(ObscuredString)) return (ObscuredString)s;
                    break;
                case LuaType.UserData:
                    object o = FastGetCSObj(L, index);
                    if (o != null && type.IsInstanceOfType(o)) return o;
                    break;
                case LuaType.Table:
                    object t = table(L, l, index, type);
                    if (t != null) return t;
                    break;
            }
            throw mismatch(lt, type);
        }

        static InvalidCastException mismatch(LuaType lt, Type type)
        {
            return new InvalidCastException("a Lua " + lt.ToString().ToLowerInvariant() + " is not a " + type.Name);
        }

        static object number(KLua l, int index, Type type)
        {
            bool isInt = l.IsInteger(index);
            long i = isInt ? l.ToInteger(index) : (long)l.ToNumber(index);
            double d = l.ToNumber(index);
            if (type == typeof(object)) return isInt ? (object)i : d;
            if (type == typeof(ObscuredInt)) return (ObscuredInt)(int)i;
            if (type == typeof(ObscuredFloat)) return (ObscuredFloat)(float)d;
            if (type.IsEnum) return Enum.ToObject(type, i);
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal)) return Convert.ChangeType(d, type);
            if (type.IsPrimitive && type != typeof(bool) && type != typeof(char)) return Convert.ChangeType(i, type);
            throw mismatch(LuaType.Number, type);
        }

        // Lua tables fill arrays, lists and dictionaries, element by element.
        object table(IntPtr L, KLua l, int index, Type type)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                int n = (int)l.RawLen(index);
                IList list = type.IsArray ? (IList)Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(type);
                for (int k = 1; k <= n; k++)
                {
                    l.RawGetInteger(index, k);
                    try
                    {
                        object v = GetObject(L, -1, et);
                        if (type.IsArray) list[k - 1] = v; else list.Add(v);
                    }
                    finally { l.Pop(1); }
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] kv = type.GetGenericArguments();
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                l.PushNil();
                while (l.Next(index))
                {
                    try { dict[GetObject(L, -2, kv[0])] = GetObject(L, -1, kv[1]); }
                    catch { l.Pop(2); throw; }
                    l.Pop(1);
                }
                return dict;
            }
            if (type == typeof(LuaTable) || type == typeof(object))
            {
                l.PushCopy(index);
                return new LuaTable(env, l.Ref(LuaRegistry.Index));
            }
            return null;
        }

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}

namespace XLua
{
    /// <summary>
    /// How a generated wrap's __Register hands its functions to Lua. Between BeginObjectRegister and EndObjectRegister
    /// (or BeginClassRegister and EndClassRegister) the stack holds a metatable, its getters and its setters;
    /// RegisterFunc puts a function by name into the getters (GETTER_IDX) or the setters (SETTER_IDX). The object
    /// metatable then serves every object of the type that goes to Lua; the class table goes into CS by the type's name.
    /// </summary>
    public static class Utils
    {
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_GETTER_IDX = -2;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            begin(L);
        }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            bind(L, translator, type, false);
            KLua.FromIntPtr(L).Pop(2);
            translator.SetTypeMetatable(L, type);
        }

        public static void BeginClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            begin(L);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            KLua l = KLua.FromIntPtr(L);
            bind(L, translator, type, true);
            l.Pop(2);
            l.NewTable();
            l.Insert(-2);
            l.SetMetaTable(-2);
            // CS.Namespace.Name = the class table
            l.GetGlobal("CS");
            string[] path = type.FullName.Replace('+', '.').Split('.');
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (l.GetField(-1, path[i]) != LuaType.Table)
                {
                    l.Pop(1);
                    l.NewTable();
                    l.PushCopy(-1);
                    l.SetField(-3, path[i]);
                }
                l.Remove(-2);
            }
            l.Insert(-2);
            l.SetField(-2, path[path.Length - 1]);
            l.Pop(1);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            LuaDLL.Lua.lua_pushstdcallcfunction(L, func);
            KLua.FromIntPtr(L).SetField(idx - 1, name);
        }

        static void begin(IntPtr L)
        {
            KLua l = KLua.FromIntPtr(L);
            l.NewTable();
            l.NewTable();
            l.NewTable();
        }

        static void bind(IntPtr L, ObjectTranslator translator, Type type, bool isStatic)
        {
            KLua l = KLua.FromIntPtr(L);
            l.RawGetInteger(LuaRegistry.Index, translator.bindRef);
            l.PushCopy(-4);
            l.PushCopy(-4);
            l.PushCopy(-4);
            l.PushString(type.Name);
            l.PushBoolean(isStatic);
            l.Call(5, 0);
        }
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    /// <summary>The Lua C API calls the wraps make, on KeraLua; the xlua_* helpers done with standard calls.</summary>
    public static class Lua
    {
        static KLua state(IntPtr L) { return KLua.FromIntPtr(L); }

        /// <summary>Leaves the message on the stack and returns -1: the C# function returns that, and the caller raises it in Lua.</summary>
        public static int luaL_error(IntPtr L, string message)
        {
            lua_pushstring(L, message);
            return -1;
        }

        /// <summary>Pushes a C# function for Lua to call (a luaL_error in it becomes a Lua error).</summary>
        public static void lua_pushstdcallcfunction(IntPtr L, lua_CSFunction function)
        {
            ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, function);
        }

        public static bool lua_toboolean(IntPtr L, int index) { return state(L).ToBoolean(index); }

        public static double lua_tonumber(IntPtr L, int index) { return state(L).ToNumber(index); }

        public static long lua_toint64(IntPtr L, int index)
        {
            KLua l = state(L);
            return l.IsInteger(index) ? l.ToInteger(index) : (long)l.ToNumber(index);
        }

        public static int xlua_tointeger(IntPtr L, int index) { return (int)lua_toint64(L, index); }

        public static string lua_tostring(IntPtr L, int index)
        {
            KLua l = state(L);
            if (!l.IsStringOrNumber(index)) return null;
            byte[] b = l.ToBuffer(index, false);
            return b == null ? null : Encoding.UTF8.GetString(b);
        }

        public static void lua_pushboolean(IntPtr L, bool value) { state(L).PushBoolean(value); }

        public static void lua_pushnumber(IntPtr L, double value) { state(L).PushNumber(value); }

        public static void lua_pushint64(IntPtr L, long value) { state(L).PushInteger(value); }

        public static void xlua_pushinteger(IntPtr L, int value) { state(L).PushInteger(value); }

        public static void lua_pushstring(IntPtr L, string value)
        {
            if (value == null) state(L).PushNil();
            else state(L).PushBuffer(Encoding.UTF8.GetBytes(value));
        }
    }
}
