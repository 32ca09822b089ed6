/// <summary>
/// The three worlds; saved progress keeps the member name.
/// </summary>
public enum eWorldType
{
	WORLD_1,
	WORLD_2,
	WORLD_3
}
