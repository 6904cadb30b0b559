/// <summary>
/// An enemy or trap held by an activator checkpoint: told at the start that it waits, then woken
/// when the player crosses the checkpoint.
/// </summary>
public interface IObjectActivited
{
    void NotificationPointAcitivited();
    void ObjectActivited();
}
