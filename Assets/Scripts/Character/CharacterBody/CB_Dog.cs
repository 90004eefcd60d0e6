/// <summary>
/// No overrides. BGMManager.OnPossess maps this type to harmony index 1.
/// </summary>
public class CB_Dog : CharacterBody
{
}
