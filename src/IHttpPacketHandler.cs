/// <summary>
/// Handlers and messages both expose a short OpCode, and messages carry string Data.
/// </summary>
public interface IHttpPacketHandler
{
	short OpCode { get; }

	void Handle(IHttpMessage message);
}

public interface IHttpMessage
{
	short OpCode { get; }
	string Data { get; }
}
