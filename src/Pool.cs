/*
 * Base for object pools: Allocate reuses a queued object when one exists and otherwise asks the
 * factory, while subclasses decide how Recycle returns objects.
 */
using System.Collections.Generic;


public abstract class Pool<T> : IPool<T>
{
    protected IObjectFactory<T> mFactory;

    protected Queue<T> mCacheQueue = new Queue<T>();

    protected int mMaxCount = 5;

    protected Pool()
    {

    }

    public int CurCount { get { return mCacheQueue.Count; } }

    public virtual T Allocate()
    {
        return mCacheQueue.Count == 0
            ? mFactory.Create()
            : mCacheQueue.Dequeue();
    }

    public abstract bool Recycle(T obj);

    public virtual Queue<T> GetCacheQueue()
    {
        return mCacheQueue;
    }
}
