/// <summary>
/// Parses package heads from text or bytes, and builds heartbeat packages.
/// </summary>
public interface IHeadFormater
{
    bool TryParse(string data, NetworkType type, out PackageHead head, out object body);
    bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes);
	byte[] BuildHearbeatPackage();
}
