/*
 * The progress stored on the server, offered in the progress-sync dialogs: when it was saved (Unix
 * seconds) and the 1-based absolute level reached.
 */
public class ServerSyncResponseData
{
    public long last_time;

    public int level;
}
