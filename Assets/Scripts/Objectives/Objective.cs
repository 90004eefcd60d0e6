/*
 * Marks one kind of objective as done and reports it to the game manager, at most once per
 * instance. Subclasses decide when to call CompleteObjective, and the static table maps objective
 * kinds to their display text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Objective : MonoBehaviour
{
    public ObjectiveType objectiveType = ObjectiveType.None;
    public bool IsCompleted { get; private set; } = false;

    /// <summary>
    /// Shared by all instances; None has no entry, so looking it up would find nothing.
    /// </summary>
    public static Dictionary<ObjectiveType, string> objectiveDescriptions = new Dictionary<ObjectiveType, string>
        {
            // Each enum entry has text bound to it
            { ObjectiveType.DogHydrant, "Reunite a Dog and a Fire Hydrant" },
            { ObjectiveType.PigeonCar, "Pigeon + Car - Bird = ???" },
            { ObjectiveType.CarParking, "Nice Parking Job, I'm Sure You Won't Get a Ticket!" },
            { ObjectiveType.DronePigeon, "Mid-air collisions are fun" },
            { ObjectiveType.PersonLaugh, "Share the joy! Make a Person Laugh!" },
            { ObjectiveType.MailboxFlop, "The Mailbox Must Flop" },
            { ObjectiveType.PigeonBark, "Bark at a Pigeon" },
            { ObjectiveType.PeopleWave, "Wave at a Fellow Person" }
        };

    public void CompleteObjective()
    {
        // This guard keeps a repeated trigger from reporting the same objective again.
        if (IsCompleted)
        {
            return; // don't complete twice
        }

        IsCompleted = true;
        GameManager.Instance.CompleteObjective(objectiveType);
    }
}
