/// <summary>
/// No overrides. BGMManager.OnPossess maps this type to harmony index 2.
/// </summary>
public class CB_Car : CharacterBody
{
}
