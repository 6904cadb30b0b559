/// <summary>
/// An object that goes back to its starting state when the player respawns at its checkpoint.
/// </summary>
public interface IObjectLoadPointSave
{
    void ResetObject();
}
