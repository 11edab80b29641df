/// <summary>
/// Connection choices with fixed numbers, from Cancel as 0 through NewChannelConnection as 3.
/// </summary>
public enum SolriTroChannelOptionType
{
    Cancel = 0,
    UpdateChannelConnection = 1,
    LoadChannelConnection = 2,
    NewChannelConnection = 3,
}
