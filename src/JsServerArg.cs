/// <summary>
/// Plain settable property bag carrying a server address, port, session, signature, time, user id
/// and archive strings.
/// </summary>
public class JsServerArg
{
    public string Ip { get; set; }

    public int code { get; set; }

    public string gw_game_server { get; set; }

    public string name { get; set; }

    public int port { get; set; }

    public string security { get; set; }

    public string session { get; set; }

    public string sign { get; set; }

    public string time { get; set; }

    public string userid { get; set; }
    public string archive { get; set; }
}
