/*
 * Runs ConnectionNode objects one after another. Add queues nodes, and Start dequeues the next one
 * and starts its connection. The static Update, called each frame from SystemController, calls
 * Refresh on every started loader; Refresh updates the current node and calls Start again once
 * that node's GC flag is set. When the queue is empty, Start raises OnComplete and clears the run
 * flag, and the next static Update drops the loader from the shared list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 
///     #class: QueueLoader
///     #description : Queue Loader
/// </summary>
public class QueueLoader
{
    public delegate void OnCompleteDelegate();
    public OnCompleteDelegate OnComplete;
    private Queue<ConnectionNode> _nodes = new Queue<ConnectionNode>();
    private bool _isRun;
    private ConnectionNode _current;
    /// <summary>
    /// Counts every node ever added; RemoveAll does not lower it.
    /// </summary>
    private int _connectionsNum;
    private int _connectionProcessed;

    private static List<QueueLoader> list = new List<QueueLoader>();

    public bool IsRun
    {
        get { return _isRun; }
    }

    public int ConnectionsNum
    {
        get { return _connectionsNum; }
    }

    public int ConnectionProcessed
    {
        get { return _connectionProcessed; }
    }

    public void Add(ConnectionNode node)
    {
        _nodes.Enqueue(node);
        _connectionsNum++;
    }

    public void RemoveAll()
    {
        _nodes.Clear();
    }

    public void Start()
    {
        _isRun = true;

        if (!list.Contains(this))
            list.Add(this);

        if (_nodes.Count > 0)
        {
            _current = _nodes.Dequeue();
            _current.StartConnection();

            // Counts started nodes, so for five added nodes the pair reads two of five after two
            // starts.
            _connectionProcessed++;
        }
        else
        {
            if (OnComplete != null)
                OnComplete();
            _isRun = false;
        }
    }

    public void Stop()
    {
        _isRun = false;
    }

    public static void Update()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Refresh();
            if (!list[i].IsRun)
                list.RemoveAt(i);
        }
    }

    public void Refresh()
    {
        if (_isRun)
        {
            _current.Update();

            // A finished node moves the loader to the next node, or to completion.
            if (_current.GC)
                Start();
        }
    }

    /// <summary>
    /// #Method: 	HasConnectionToProcess
    ///	#Scope : 	Public
    ///	#Description : Indicate if the queue loader has connection to process.
    ///	#Returns : Return a boolean value which indicates if the queue has connection to process. 
    /// </summary>
    public bool HasConnectionToProcess()
    {
        // Stays true from Start until the queue empties or Stop is called.
        return IsRun;
    }

}
