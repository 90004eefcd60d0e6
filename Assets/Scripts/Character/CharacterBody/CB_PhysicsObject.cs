public class CB_PhysicsObject : CharacterBody
{
}
