using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts every manager on its own object and keeps them across scene loads. Until all of them
/// report Started it broadcasts MANAGERS_PROGRESS (ready, total), then MANAGERS_STARTED.
/// </summary>
public class Managers : MonoBehaviour
{
    public static AudioManager Audio { get; private set; }
    public static MissionManager Mission { get; private set; }

    private List<IGameManager> startSequence;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        Audio = GetComponent<AudioManager>();
        Mission = GetComponent<MissionManager>();

        startSequence = new List<IGameManager>();
        startSequence.Add(Audio);
        startSequence.Add(Mission);

        StartCoroutine(StartupManagers());
    }

    private IEnumerator StartupManagers()
    {
        foreach (IGameManager manager in startSequence)
        {
            manager.Startup();
        }

        yield return null;

        int numModules = startSequence.Count;
        int numReady = 0;

        while (numReady < numModules)
        {
            int lastReady = numReady;
            numReady = 0;

            foreach (IGameManager manager in startSequence)
            {
                if (manager.status == ManagerStatus.Started)
                {
                    numReady++;
                }
            }

            if (numReady > lastReady)
            {
                Messenger<int, int>.Broadcast("MANAGERS_PROGRESS", numReady, numModules);
            }

            yield return null;
        }

        Messenger.Broadcast("MANAGERS_STARTED");
    }
}
