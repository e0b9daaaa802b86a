/// <summary>
/// Whether a broadcast needs at least one listener of its event.
/// </summary>
public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER,
}
