/// <summary>
/// Signature for a handler that gets all its arguments in one object array.
/// </summary>
public delegate void Callback(object[] args);
