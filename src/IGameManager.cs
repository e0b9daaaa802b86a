/// <summary>
/// A manager that Managers starts at launch. status reports when Startup has finished.
/// </summary>
public interface IGameManager
{
    ManagerStatus status { get; }

    void Startup();
}
