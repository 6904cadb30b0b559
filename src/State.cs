namespace StateStuff
{
    /// <summary>
    /// One status of an owner; the state machine calls ExitState on the old state, then EnterState
    /// on the new one.
    /// </summary>
    public abstract class State<T>
    {
        public abstract void EnterState(T _owner);
        public abstract void ExitState(T _owner);
        public abstract void UpdateState(T _owner);
    }
}
