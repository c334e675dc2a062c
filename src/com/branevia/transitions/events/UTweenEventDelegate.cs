namespace com.branevia.transitions.events {
    /// <summary>
    /// Listener for UTween events (see UTween.AddListener).
    /// </summary>
    public delegate void UTweenEventDelegate( UTweenEvent e );
}
