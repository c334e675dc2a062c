using System.Collections.Generic;

/// <summary>
///     #class: NetSend
///     #description : Keeps the connections sent and updates them every frame until they are done.
/// </summary>
public static class NetSend
{
	private static List<ConnectionNode> _nodes = new List<ConnectionNode>();

	public static void Init()
	{
		_nodes.Clear();
	}

	public static void Send(ConnectionNode node)
	{
		_nodes.Add(node);
		node.StartConnection();
	}

	/// <summary>
	/// Walks a copy, so nodes sent during an update wait for the next frame; the finished ones are
	/// dropped afterwards.
	/// </summary>
	public static void Update()
	{
		foreach (ConnectionNode node in _nodes.ToArray())
			node.Update();

		_nodes.RemoveAll(node => node.GC);
	}
}
