// Stand-in for the xLua runtime: ObjectTranslatorPool, the translator of each Lua state.
using System;
using System.Collections.Generic;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        public void Add(IntPtr L, ObjectTranslator translator)
        {
            lock (translators) translators[L] = translator;
        }

        public ObjectTranslator Find(IntPtr L)
        {
            IntPtr main = KeraLua.Lua.FromIntPtr(L).MainThread.Handle;
            lock (translators) return translators[main];
        }

        public void Remove(IntPtr L)
        {
            lock (translators) translators.Remove(L);
        }
    }
}
