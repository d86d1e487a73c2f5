/// <summary>
/// Handler that takes one argument of type T and returns nothing.
/// </summary>
public delegate void OnVoidHandler<T>(T arg);
