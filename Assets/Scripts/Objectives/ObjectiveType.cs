public enum ObjectiveType
{
    None,
    DogHydrant,
    PigeonCar,
    CarParking,
    DronePigeon,
    PersonLaugh,
    MailboxFlop,
    PigeonBark,
    PeopleWave
}
