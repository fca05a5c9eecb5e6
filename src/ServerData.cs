/*
 * Base for server payloads; each subclass produces its own JSON text.
 */
using Newtonsoft.Json;

public abstract class ServerData
{
    public abstract string ToJson();
}
