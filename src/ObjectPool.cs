/// <summary>
/// 接口：对象池
/// </summary>
public interface IPool<T>
{
	/// <summary>
	/// Returns a bool for the outcome of taking obj back.
	/// </summary>
	bool Recycle(T obj);
}

/// <summary>
/// 接口：对象工厂
/// </summary>
public interface IObjectFactory<T>
{
	T Create();
}

public interface ICommand
{
	void Execute();
}

public interface IData
{
	void Initilize();
}
