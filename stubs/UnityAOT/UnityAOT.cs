// Stand-in of the console plug-in framework (namespace UnityAOT) that the ConsoleUtils wrappers build on.
// Async ops: an op keeps its callback behind a handle that travels through native code as userData; the
// thunk given to native code finds the op by that handle and calls the callback with the result (an
// exception from a callback goes to the log); Validate fails the op at once when the native start call
// returned false. Wrapped lists and maps: each reads its length and items through the overrides once and
// keeps them; Dispose hands the native handle back once.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityPlugin;

namespace UnityAOT
{
    public delegate void GenericActionCallback(uint result, uint status, IntPtr userData);
    public delegate void GenericStringCallback(uint result, IntPtr lresult, IntPtr userData);
    public delegate void ObjectResultCallback(uint result, IntPtr lresult, IntPtr userData);

    public enum AsyncStatus
    {
        Started = 0,
        Completed = 1,
        Canceled = 2,
        Error = 3
    }

    /// <summary>
    /// Marks a static method that native code calls back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public Type DelegateType;

        public MonoPInvokeCallbackAttribute(Type t)
        {
            DelegateType = t;
        }
    }

    public interface IWrappedObject
    {
        void SetNativePtr(IntPtr self);
        IntPtr GetNativePtr();
    }

    public abstract class AsyncOp<T> where T : AsyncOp<T>
    {
        /// <summary>
        /// Native result code of a start call that failed.
        /// </summary>
        public const uint E_FAIL = 0x80004005;

        static readonly Dictionary<IntPtr, T> ops = new Dictionary<IntPtr, T>();
        static long lastHandle;
        IntPtr handle;

        /// <summary>
        /// Started until the op completes.
        /// </summary>
        public AsyncStatus Status { get; private set; }

        /// <summary>
        /// Native result code: 0 on success.
        /// </summary>
        public uint Result { get; private set; }

        public bool IsComplete
        {
            get { return Status != AsyncStatus.Started; }
        }

        /// <summary>
        /// The handle that finds this op again; made on first call.
        /// </summary>
        public IntPtr GetHandle()
        {
            lock (ops)
            {
                if (handle == IntPtr.Zero)
                {
                    handle = new IntPtr(++lastHandle);
                    ops[handle] = (T)this;
                }
                return handle;
            }
        }

        public void FreeHandle()
        {
            lock (ops)
            {
                if (handle != IntPtr.Zero)
                {
                    ops.Remove(handle);
                    handle = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// The op behind a handle, or null if the handle was freed or never made.
        /// </summary>
        public static T GetMyObject(IntPtr handle)
        {
            lock (ops)
            {
                T op;
                ops.TryGetValue(handle, out op);
                return op;
            }
        }

        /// <summary>
        /// Takes the native start call's result: if it did not start, the op completes at once as failed.
        /// </summary>
        public T Validate(bool ok)
        {
            if (!ok && !IsComplete)
            {
                FreeHandle();
                CompleteFailed();
            }
            return (T)this;
        }

        protected void SetResult(uint result, AsyncStatus status)
        {
            Result = result;
            Status = status;
        }

        protected static AsyncStatus StatusOf(uint result)
        {
            return result == 0 ? AsyncStatus.Completed : AsyncStatus.Error;
        }

        protected abstract void CompleteFailed();

        /// <summary>Runs a completed op's callback; an exception it throws goes to the log.</summary>
        protected static void RunCallback(Action callback, Action<string> logException)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                if (logException != null)
                {
                    logException(Utils.FormatException(e));
                }
            }
        }
    }

    public class ActionAsyncOp : AsyncOp<ActionAsyncOp>
    {
        public delegate void ActionAsyncCallback(AsyncStatus status, ActionAsyncOp op);
        public delegate void OnCallbackException(string message);

        public static readonly GenericActionCallback GenericActionThunk = OnGenericAction;

        readonly ActionAsyncCallback callback;
        readonly OnCallbackException logException;

        public ActionAsyncOp(ActionAsyncCallback callback, OnCallbackException logException)
        {
            this.callback = callback;
            this.logException = logException;
        }

        public void Complete(uint result, AsyncStatus status)
        {
            SetResult(result, status);
            if (callback == null)
            {
                return;
            }
            RunCallback(() => callback(status, this), logException == null ? null : new Action<string>(logException));
        }

        protected override void CompleteFailed()
        {
            Complete(E_FAIL, AsyncStatus.Error);
        }

        [MonoPInvokeCallback(typeof(GenericActionCallback))]
        static void OnGenericAction(uint result, uint status, IntPtr userData)
        {
            ActionAsyncOp op = GetMyObject(userData);
            if (op != null)
            {
                op.FreeHandle();
                op.Complete(result, (AsyncStatus)status);
            }
        }
    }

    public class GetStringAsyncOp : AsyncOp<GetStringAsyncOp>
    {
        public delegate void GetStringAsyncCallback(string obj, GetStringAsyncOp op);

        public static readonly GenericStringCallback GetStringAsyncThunk = OnGetString;

        readonly GetStringAsyncCallback callback;

        public GetStringAsyncOp(GetStringAsyncCallback callback)
        {
            this.callback = callback;
        }

        public void Complete(uint result, string obj)
        {
            SetResult(result, StatusOf(result));
            if (callback == null)
            {
                return;
            }
            RunCallback(() => callback(obj, this), ConsoleUtilsLog.LogCallbackException);
        }

        protected override void CompleteFailed()
        {
            Complete(E_FAIL, null);
        }

        [MonoPInvokeCallback(typeof(GenericStringCallback))]
        static void OnGetString(uint result, IntPtr lresult, IntPtr userData)
        {
            GetStringAsyncOp op = GetMyObject(userData);
            if (op != null)
            {
                op.FreeHandle();
                op.Complete(result, Utils.MarshalString(lresult));
            }
        }
    }

    /// <summary>
    /// Completes with a T wrapped around the native object that the result points to (none on failure).
    /// The wrapper's own thunk calls Complete and then FreeHandle.
    /// </summary>
    public class GetObjectAsyncOp<T> : AsyncOp<GetObjectAsyncOp<T>> where T : IWrappedObject, new()
    {
        public delegate void GetObjectAsyncCallback(T obj, GetObjectAsyncOp<T> op);

        readonly GetObjectAsyncCallback callback;

        public GetObjectAsyncOp(GetObjectAsyncCallback callback)
        {
            this.callback = callback;
        }

        public void Complete(uint result, IntPtr lresult)
        {
            SetResult(result, StatusOf(result));
            T obj = default(T);
            if (result == 0 && lresult != IntPtr.Zero)
            {
                obj = new T();
                obj.SetNativePtr(lresult);
            }
            if (callback == null)
            {
                return;
            }
            RunCallback(() => callback(obj, this), ConsoleUtilsLog.LogCallbackException);
        }

        protected override void CompleteFailed()
        {
            Complete(E_FAIL, IntPtr.Zero);
        }
    }

    /// <summary>
    /// A read-only list over a native one: Length is read through SetupLength when the pointer is set,
    /// each item through CreateIthElement on its first read.
    /// </summary>
    public abstract class WrappedCachedList<T> : IEnumerable<T>, IDisposable, IWrappedObject
    {
        protected IntPtr m_Self;
        T[] items = new T[0];
        bool[] read = new bool[0];

        public uint Length { get; protected set; }

        protected WrappedCachedList(IntPtr self)
        {
            SetNativePtr(self);
        }

        protected WrappedCachedList()
        {
            m_Self = IntPtr.Zero;
        }

        protected abstract T CreateIthElement(int i);
        protected abstract void SetupLength();
        protected abstract void DisposeChild();

        public T this[int i]
        {
            get
            {
                if (i < 0 || i >= Length)
                {
                    throw new ArgumentOutOfRangeException("i");
                }
                if (!read[i])
                {
                    items[i] = CreateIthElement(i);
                    read[i] = true;
                }
                return items[i];
            }
        }

        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
            Length = 0;
            if (self != IntPtr.Zero)
            {
                SetupLength();
            }
            items = new T[Length];
            read = new bool[Length];
        }

        public IntPtr GetNativePtr()
        {
            return m_Self;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Length; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            if (m_Self != IntPtr.Zero)
            {
                DisposeChild();
                m_Self = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// A read-only map over a native one, keyed by string: Length is read through SetupLengthImpl when the
    /// pointer is set, each looked-up value once through LookupElementImpl, and the entries, when first
    /// walked, once through the iterator that CreateIteratorImpl makes.
    /// </summary>
    public abstract class WrappedCachedMap<T> : IEnumerable<KeyValuePair<T>>, IDisposable, IWrappedObject
        where T : IWrappedObject, new()
    {
        IntPtr m_Self;
        readonly Dictionary<string, T> looked = new Dictionary<string, T>();
        FullWrappedCacheMapEnumerable<T> entries;

        public uint Length { get; protected set; }

        protected WrappedCachedMap(IntPtr self)
        {
            SetNativePtr(self);
        }

        protected WrappedCachedMap()
        {
            m_Self = IntPtr.Zero;
        }

        protected abstract T LookupElementImpl(IntPtr self, string key);
        protected abstract void SetupLengthImpl(IntPtr self);
        protected abstract bool HasKeyImpl(IntPtr self, string key);
        protected abstract FullWrappedCacheMapEnumerable<T> CreateIteratorImpl(IntPtr self);
        protected abstract void DisposeChildImpl(IntPtr self);

        public T Lookup(string key)
        {
            T value;
            if (!looked.TryGetValue(key, out value))
            {
                value = LookupElementImpl(m_Self, key);
                looked[key] = value;
            }
            return value;
        }

        public bool HasKey(string key)
        {
            return looked.ContainsKey(key) || HasKeyImpl(m_Self, key);
        }

        public void SetNativePtr(IntPtr self)
        {
            m_Self = self;
            looked.Clear();
            entries = null;
            Length = 0;
            if (self != IntPtr.Zero)
            {
                SetupLengthImpl(self);
            }
        }

        public IntPtr GetNativePtr()
        {
            return m_Self;
        }

        public IEnumerator<KeyValuePair<T>> GetEnumerator()
        {
            if (entries == null)
            {
                entries = CreateIteratorImpl(m_Self);
            }
            return entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            if (entries != null)
            {
                entries.Dispose();
            }
            if (m_Self != IntPtr.Zero)
            {
                DisposeChildImpl(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// One entry of a native map; Key and Value are read once. Dispose hands the entry's handle back.
    /// </summary>
    public abstract class KeyValuePair<T> : IDisposable where T : IWrappedObject, new()
    {
        IntPtr m_Self;
        string key;
        T value;
        bool valueRead;

        protected KeyValuePair(IntPtr self)
        {
            m_Self = self;
        }

        protected abstract IntPtr GetKeyImpl(IntPtr self);
        protected abstract IntPtr GetValueImpl(IntPtr self);
        protected abstract void DisposeChildImpl(IntPtr self);

        public string Key
        {
            get
            {
                return Utils.MarshalCachedString(ref key, () => GetKeyImpl(m_Self));
            }
        }

        public T Value
        {
            get
            {
                if (!valueRead)
                {
                    value = new T();
                    value.SetNativePtr(GetValueImpl(m_Self));
                    valueRead = true;
                }
                return value;
            }
        }

        public void Dispose()
        {
            if (m_Self != IntPtr.Zero)
            {
                DisposeChildImpl(m_Self);
                m_Self = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// All entries of a native map, walked once on first enumeration: FirstImpl gives the native iterator,
    /// CreateCurrentImpl wraps the entry it is at, MoveNextImpl advances it; the iterator is handed back
    /// when the walk ends and the entries on Dispose.
    /// </summary>
    public abstract class FullWrappedCacheMapEnumerable<T> : IEnumerable<KeyValuePair<T>>, IDisposable
        where T : IWrappedObject, new()
    {
        readonly WrappedCachedMap<T> map;
        List<KeyValuePair<T>> items;

        protected FullWrappedCacheMapEnumerable(WrappedCachedMap<T> map)
        {
            this.map = map;
        }

        protected abstract bool MoveNextImpl(IntPtr self);
        protected abstract IntPtr FirstImpl(IntPtr self);
        protected abstract KeyValuePair<T> CreateCurrentImpl(IntPtr self);
        protected abstract void DisposeChildImpl(IntPtr self);

        public IEnumerator<KeyValuePair<T>> GetEnumerator()
        {
            if (items == null)
            {
                items = new List<KeyValuePair<T>>();
                if (map.Length > 0)
                {
                    IntPtr iterator = FirstImpl(map.GetNativePtr());
                    do
                    {
                        items.Add(CreateCurrentImpl(iterator));
                    }
                    while (items.Count < map.Length && MoveNextImpl(iterator));
                    DisposeChildImpl(iterator);
                }
            }
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            if (items != null)
            {
                foreach (KeyValuePair<T> item in items)
                {
                    item.Dispose();
                }
            }
        }
    }
}
