/// <summary>
/// Nests the StoreType enum, the two store choices; the class has no other members.
/// </summary>
public class SolriTroIAP
{
    public enum StoreType
    {
        GooglePlay,
        CafeBazaar,
    }
}
