/// <summary>
/// Nothing is the only member and the default value, 0.
/// </summary>
public enum SpecialEffectType
{
	Nothing			// なにもなし.
}
