/*
 * Pool built from a creation delegate: the constructor can pre-create initCount objects, and
 * Recycle runs the optional reset delegate, requeues the object and always returns true.
 */
using System;

public class SimpleObjectPool<T> : Pool<T>
{
    private readonly Action<T> mResetMethod;
    public SimpleObjectPool(Func<T> factoryMethod, Action<T> resetMethod = null, int initCount = 0)
    {
        mFactory = new CustomObjectFactory<T>(factoryMethod);
        mResetMethod = resetMethod;

        for (int i = 0; i < initCount; i++)
        {
            mCacheQueue.Enqueue(mFactory.Create());
        }
    }

    public override bool Recycle(T obj)
    {
        if (mResetMethod != null)
        {
            mResetMethod(obj);
        }

        mCacheQueue.Enqueue(obj);
        return true;
    }
}
