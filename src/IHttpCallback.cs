/// <summary>
/// A single method receives each HTTP response as an HttpPackage.
/// </summary>
public interface IHttpCallback
{
    void OnHttpRespond(HttpPackage package);
}
