/// <summary>
/// Holds fixed message strings for RFID port-setting warnings and a save confirmation.
/// </summary>
public class Dialog_Message_Info
{
    //RFID
    public const string RFID_SameType = "Find many Comrports was setting same RFID type";
    public const string RFID_ComportUnSetting = "Find Comport unsetting !";

    //Common다이얼로그에서 사용
    public const string SaveComplete = "Save Complete";
}
