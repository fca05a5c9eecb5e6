/*
 * One game-server reply as the network layer hands it to a handler: the opcode of the request
 * (NetWorkType) and the reply body.
 */
public class HttpMessage : IHttpMessage
{
    public HttpMessage(short opCode, string data)
    {
        OpCode = opCode;
        Data = data;
    }

    public short OpCode { get; private set; }

    public string Data { get; private set; }
}
