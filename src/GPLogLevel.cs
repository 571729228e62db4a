/// <summary>
/// Log verbosity levels, ordered from verbose at zero to error.
/// </summary>
public enum GPLogLevel
{
        VERBOSE, 
        INFO,
        WARNING,
        ERROR
}
