/// <summary>
/// Remote log level sent by the server at login (as int); the code names no level.
/// </summary>
public enum LOG_TYPE
{
}
