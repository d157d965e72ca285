/// <summary>
/// Declares an empty type that holds no fields, methods or state.
/// </summary>
public class GameSetupParameters
{

}
