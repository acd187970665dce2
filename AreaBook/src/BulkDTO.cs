namespace AreaBook
{
  /// <summary>
  /// This object is used to aid Newtonsoft.Json in parsing a list of objects into JSON for
  /// saving several objects to Parse at one time.
  /// </summary>
  /// <typeparam name="TClass">Any class</typeparam>
  public class BulkDTO<TClass>
  {
    /// <summary>
    /// Path and Method must be set before sending; the batch endpoint needs both for every request.
    /// </summary>
    public BulkDTO(TClass obj)
    {
      Body = obj;
    }

    public TClass Body { get; set; }
    public string Path { get; set; }
    public string Method { get; set; }
  }
}
