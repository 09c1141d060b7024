/// <summary>
/// Where the server listens. Network builds its request URL from these fields.
/// </summary>
[System.Serializable]
public class WebAdress
{
    public string url;
    public int port;
    public bool useSSL;
}
