/// <summary>
/// Raised by an OrderQueue when an order leaves the queue.
/// </summary>
public delegate void OrderDequeue(Order order);
