namespace com.branevia.transitions.events {
    /// <summary>
    /// The moments a UTween reports: its first render, every render, and its end.
    /// </summary>
    public enum UTweenEventType
    {
        START,
        UPDATE,
        COMPLETE
    }
}
