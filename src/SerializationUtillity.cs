/*
 * Links network commands to payload classes through a one-byte dataInfo code.
 * RawNetworkData.SetCommand turns a command into that code with CommandToDataInfo, the code
 * travels right after the command byte, and on receipt HasData decides whether a payload follows
 * while DeserializeClass builds the class GetNewInstance picks for the code. The two switches must
 * agree: every code one side writes must be known to the other.
 */
using System.IO;

/**
 * Implements Marshal/Unmarshal from RAW byte[]
 */
public static class SerializationUtillity
{
    //change version everytime codebase is changed
    public static ushort version=1;

    /// <summary>
    /// Returns a fresh, empty instance for the code; 6 and every value above 16 have no case and
    /// give null. Codes 12 through 16 all map to ChallengeInfo.
    /// </summary>
    public static ISerializable GetNewInstance(byte dataInfo)
    {
        ISerializable instance = null;

        switch (dataInfo)
        {
            case 0:
                {
                    instance = new ConnectData();
                    break;
                }
            case 1:
                {
                    instance = new DuelData();
                    break;
                }
            case 2:
                {
                    instance = new PositionData();
                    break;
                }
            case 3:
                {
                    instance = new MessageData();
                    break;
                }
            case 4:
                {
                    instance = new EndDuelData();
                    break;
                }
            case 5:
                {
                    instance = new ReadyToPlayData();
                    break;
                }
            case 7:
                {
                    instance = new GameRules();
                    break;
                }
            case 8:
                {
                    instance = new DuelUpdate();
                    break;
                }
            case 9:
                {
                    instance = new PlayerDataUpdate();
                    break;
                }
            case 10:
                {
                    instance = new AI_PlayerDataUpdate();
                    break;
                }
            case 11:
                {
                    instance = new FacebookIdsInfo();
                    break;
                }
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
                {
                    instance = new ChallengeInfo();
                    break;
                }
        }
        return instance;
    }

    /// <summary>
    /// All five challenge commands share code 12, and any command without a case falls through to
    /// 0, the ConnectData code, so a new command sends a ConnectData payload until it gets its own
    /// case. No case returns 255, so HasData is true for every code produced here.
    /// </summary>
    public static byte CommandToDataInfo(NetworkCommand cmd)
    {
        switch (cmd)
        {
            case NetworkCommand.Connect:
                {
                    return 0;
                }
            case NetworkCommand.StartDuel:
            case NetworkCommand.FindMatch:
                {
                    return 1;
                }
            case NetworkCommand.UpdatePosition:
                {
                    return 2;
                }
            case NetworkCommand.Message:
                {
                    return 3;
                }
            case NetworkCommand.EndDuel:
                {
                    return 4;
                }
            case NetworkCommand.ReadyToPlay:
                {
                    return 5;
                }
            case NetworkCommand.GameRules:
                {
                    return 7;
                }
            case NetworkCommand.DuelUpdate:
                {
                    return 8;
                }
            case NetworkCommand.PlayerDataUpdate:
                {
                    return 9;
                }
            case NetworkCommand.AI_PlayerDataUpdate:
                {
                    return 10;
                }
            case NetworkCommand.FacebookOnlineCheck:
                {
                    return 11;
                }
            case NetworkCommand.ChallengePlayer:
            case NetworkCommand.NotOnlineChallengePlayer:
            case NetworkCommand.UccupiedChallengePlayer:
            case NetworkCommand.ConfirmChallengePlayer:
            case NetworkCommand.DeclineChallengePlayer:
                {
                    return 12;
                }
            
        }
        return 0;

    }

    public static void SerializeClass(BinaryWriter bw, ISerializable obj)
    {
        obj.Serialize(bw);
    }

    /// <summary>
    /// The reference is replaced before the null check, so after an unknown-code exception the
    /// caller's variable already holds null. Example: code 7 yields a GameRules that then reads its
    /// own bytes.
    /// </summary>
    public static void DeserializeClass(BinaryReader br, ref ISerializable obj, byte dataInfo)
    {
        obj = SerializationUtillity.GetNewInstance(dataInfo);
        if (obj == null)
        {
            throw new InvalidDataException("Unknown data info : " + dataInfo);
        }
        obj.Deserialize(br);
    }

    /// <summary>
    /// 255 is the only code treated as payload-free; every other value, including ones
    /// GetNewInstance rejects, is treated as carrying data.
    /// </summary>
    public static bool HasData(byte dataInfo)
    {
        return dataInfo != 255; //Unknown value - no such command
    }
}
