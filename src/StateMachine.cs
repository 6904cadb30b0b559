namespace StateStuff
{
    /// <summary>
    /// Holds the owner's current state and switches it.
    /// </summary>
    public class StateMachine<T>
    {
        public State<T> currentState { get; private set; }
        private T owner;

        public StateMachine(T _owner)
        {
            owner = _owner;
            currentState = null;
        }

        public void ChangeState(State<T> _newState)
        {
            if (currentState != null)
            {
                currentState.ExitState(owner);
            }
            currentState = _newState;
            currentState.EnterState(owner);
        }
    }
}
