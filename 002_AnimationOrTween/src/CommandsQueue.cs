/*
 * A single shared first-in, first-out queue of commands, created on first access: producers Push,
 * a consumer Pops in the same order, and IsFree is true when nothing is pending.
 */
using System.Collections.Generic;

public class CommandsQueue {
    private static CommandsQueue _instance = null;
    private Queue<ICommand> _commandsQueue = new Queue<ICommand>();

    public static CommandsQueue Instance {
        get { return _instance ?? (_instance = new CommandsQueue()); }
    }

    public void Push(ICommand command) {
        _commandsQueue.Enqueue(command);
    }

    public int QueueLenght {
        get { return _commandsQueue.Count; }
    }

    public bool IsFree {
        get { return QueueLenght <= 0; }
    }

    public void Clear() {
        _commandsQueue.Clear();
    }

    /// <summary>
    /// Queue.Dequeue throws InvalidOperationException when the queue is empty, so check IsFree
    /// first.
    /// </summary>
    public ICommand Pop() {
        return _commandsQueue.Dequeue();
    }
}
