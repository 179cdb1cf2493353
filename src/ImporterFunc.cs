/// <summary>
/// Converter signatures: an untyped object-to-object form and a generic TJson-to-TValue form.
/// </summary>
internal delegate object ImporterFunc (object input);

public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
