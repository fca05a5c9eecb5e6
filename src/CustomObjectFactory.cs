/*
 * Wraps a delegate as an object factory; each Create call invokes it once.
 */
using System;

public class CustomObjectFactory<T> : IObjectFactory<T>
{
    protected Func<T> mFactoryMethod;
    public CustomObjectFactory(Func<T> factoryMethod)
    {
        mFactoryMethod = factoryMethod;
    }

    public T Create()
    {
        return mFactoryMethod();
    }
}
