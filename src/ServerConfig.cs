/// <summary>
/// Holds the sandbox and live login endpoints as compile-time constants.
/// </summary>
public class ServerConfig
{
    public const string MasterSandboxUrl = "http://sandbox.example/api/facebook/login";
    public const string MasterUrl = "https://online.example/api/facebook/login";
}
