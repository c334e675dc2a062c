/// <summary>
///     #class: ConnectionNode
///     #description : A connection run by QueueLoader or NetSend: started once, then updated every
///     frame until it sets GC to say it is done.
/// </summary>
public abstract class ConnectionNode
{
	private bool _gc;

	/// <summary>
	/// True once the node has finished and can be dropped.
	/// </summary>
	public bool GC
	{
		get { return _gc; }
		protected set { _gc = value; }
	}

	public abstract void StartConnection();

	public abstract void Update();
}
