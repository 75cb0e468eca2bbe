namespace WelviRen
{
    /// <summary>
    /// The port that the relay and upload libraries are handed: the TORLANOR link under the name
    /// their wrappers use.
    /// </summary>
    public class ETIPort : TORLANORPort
    {
    }
}
