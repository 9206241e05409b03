// Stand-in for CachingData of the asset-caching layer: the credentials of the disk cache the
// game's downloads may use (name, domain, size in bytes, expiry as a Unix time, signature).
public class CachingData
{
    public string Name;
    public string Domain;
    public long Size;
    public int Expiration;
    public string Signature;
}
