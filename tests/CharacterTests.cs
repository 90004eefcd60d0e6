using System;
using UnityEngine;
using Xunit;

public class CharacterTests : TownLevelTest
{
    [Fact]
    public void PersonWandersAndWavesWhenItBumpsAnotherPerson()
    {
        CharacterBody personA = Find<CharacterBody>("Person A");
        CharacterBody personB = Find<CharacterBody>("Person B");
        Host.Run(0.1f);
        Assert.Equal(2f, Speed(personA), 0.01);

        personB.transform.position = personA.transform.position + new Vector3(0.5f, 0f, 0f);
        Host.Run(Time.fixedDeltaTime);
        Assert.Contains("Wave", personA.GetComponent<Animator>().triggers);
        AssertComesToRest(personA);
    }

    [Fact]
    public void PigeonFliesPoopsAndCaws()
    {
        CharacterBody pigeon = Find<CharacterBody>("Pigeon");
        float highest = 0f;
        for (int i = 0; i < 3000; i++)
        {
            Host.Run(Time.fixedDeltaTime);
            highest = Math.Max(highest, pigeon.transform.position.y);
        }

        Assert.True(highest > 0.5f);
        Assert.NotNull(GameObject.Find("Poop(Clone)"));
        Assert.Equal("Caw", GameObject.Find("One shot audio").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void CarDrivesToItsDestinationAndIsPutBackAtItsStartThereOrWhenItStraysTooFar()
    {
        CharacterBody car = Find<CharacterBody>("Car");
        Vector3 start = car.transform.position;
        float farthest = start.z;
        for (int i = 0; i < 1500 && car.transform.position.z >= farthest; i++)
        {
            farthest = Math.Max(farthest, car.transform.position.z);
            Host.Run(Time.fixedDeltaTime);
        }
        Assert.True(farthest > GameObject.Find("CarDestination").transform.position.z - 1.1f);
        Assert.True(car.transform.position.z < start.z + 0.1f);

        car.transform.position = start + new Vector3(60f, 0f, 0f);
        Host.Run(Time.fixedDeltaTime);
        Assert.Equal(start, car.transform.position);
    }

    [Fact]
    public void DogWanders()
    {
        CharacterBody dog = Find<CharacterBody>("Dog");
        Vector3 start = dog.transform.position;
        Host.Run(1f);
        Assert.True(Vector3.Distance(start, dog.transform.position) > 1.5f);
        AssertComesToRest(dog);
    }

    [Fact]
    public void DroneAscendsWandersAndDescends()
    {
        CharacterBody drone = Find<CharacterBody>("Drone");
        Vector3 start = drone.transform.position;
        Host.Run(1.1f);
        Assert.True(drone.transform.position.y > 1.5f);

        Host.Run(11.5f);
        Assert.Equal(0f, drone.transform.position.y, 0.01);
        Assert.True(Vector3.Distance(start, drone.transform.position) > 0.5f);
        AssertComesToRest(drone);
    }

    [Fact]
    public void FunPoliceChasesTheMaskInSightAndCatchingItLoses()
    {
        CharacterBody police = UnityEngine.Object.FindObjectsByType<AIC_FunPolice>(FindObjectsSortMode.None)[0].GetComponent<CharacterBody>();
        police.transform.position = new Vector3(0f, 0f, 5f);
        int lost = 0;
        GameState.Instance.OnPlayerLost.AddListener(() => lost++);
        Host.Run(0.06f);
        Assert.Equal(-2f, police.GetComponent<Rigidbody>().linearVelocity.z, 0.01);

        Host.Run(3f);
        Assert.Equal(1, lost);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void FunPoliceSeesNeitherThroughAWallNorPastItsRangesOfTheMaskAndThePossessedBody()
    {
        CharacterBody police = UnityEngine.Object.FindObjectsByType<AIC_FunPolice>(FindObjectsSortMode.None)[0].GetComponent<CharacterBody>();
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0f, 0f, 2.5f);
        wall.AddComponent<SphereCollider>(new { radius = 2f });
        police.transform.position = new Vector3(0f, 0f, 5f);
        Host.Run(0.06f);
        Assert.Equal(1.5f, Speed(police), 0.01);

        UnityEngine.Object.Destroy(wall);
        police.transform.position = new Vector3(0f, 0f, 15.5f);
        Host.Run(0.06f);
        Assert.Equal(1.5f, Speed(police), 0.01);

        CharacterBody dog = Find<CharacterBody>("Dog");
        Possess(dog);
        police.transform.position = dog.transform.position + new Vector3(0f, 0f, 10.5f);
        Host.Run(0.06f);
        Assert.Equal(1.5f, Speed(police), 0.01);
        police.transform.position = dog.transform.position + new Vector3(0f, 0f, 9.5f);
        Host.Run(0.06f);
        Assert.Equal(2f, Speed(police), 0.01);
        police.transform.position = dog.transform.position + new Vector3(0f, 0f, 10.5f);
        AssertComesToRest(police);
    }

    [Fact]
    public void PossessionAttachesTheMaskAndUnpossessionPutsItBack()
    {
        CharacterBody dog = Find<CharacterBody>("Dog");
        GameObject mask = GameManager.Instance.maskCharacterBody.gameObject;
        CharacterBody announced = null;
        Player.OnPossessedCharacter.AddListener(body => announced = body);
        Player.Possess(dog);
        Assert.Same(dog.transform, GameObject.Find("MaskMesh").transform.parent.parent);
        TownLevel.PlayAttach(dog);
        Assert.Same(dog, Player.possessedCharacter);
        Assert.Same(dog, announced);
        Assert.True(dog.IsPossessed);
        Assert.False(mask.activeInHierarchy);

        dog.RemoveLinearVelocity();
        Host.Run(1f);
        Assert.Equal(0f, Speed(dog));

        CharacterBody pigeon = Find<CharacterBody>("Pigeon");
        Possess(pigeon);
        Assert.Same(dog, Player.possessedCharacter);

        Player.Unpossess();
        Assert.False(Player.IsPossessing);
        Assert.False(dog.IsPossessed);
        Assert.True(mask.activeInHierarchy);
        Assert.Equal(dog.transform.position, mask.transform.position);
        Assert.Null(GameObject.Find("MaskMesh"));
    }
}
