/// <summary>
/// Integer codes and display names shared by the serial-port, RFID and PLC code, grouped into one
/// class per kind of setting.
/// </summary>
public class RFID_Item
{
    public const int iStart = 1;
    /// <summary>
    /// Get_ComputerComport sizes its array by Max and fills it from iStart, so usable slots are 1
    /// to 10 and slot 0 stays empty.
    /// </summary>
    public const int Max = 11;
}

public class RFID_Type
{
    public const int iMaxAry = 100;
    public const int Item_None = 0;
    public const int Item_ColorCans = 1;
    public const int Item_LowConc = 2;
    public const int Item_HighConc = 3;
    /// <summary>
    /// Item_Max is one past the last type code, so its value of 4 counts codes 0 to 3.
    /// </summary>
    public const int Item_Max = 4;


    public const string Name_None = "None";
    public const string Name_ColorCans = "Color Cans";
    public const string Name_LowConc = "Low Conc. Solution Bottle";
    public const string Name_HighConc = "High Conc. Solution Bottle";
}

public class COMPORT_PARITY
{
    /// <summary>
    /// These codes select the branches of the parity switch in Set_Comport; the string names sit
    /// alongside them for display.
    /// </summary>
    public const int iNone = 0;
    public const int iEven = 1;
    public const int iOdd = 2;

    public const string strNone = "None";
    public const string strEven = "Even";
    public const string strOdd = "Odd";
}
public class COMPORT_STOPBITS
{
    /// <summary>
    /// Stop-bit codes are 0 and 1, not the bit counts themselves: i2Bits, which is 1, selects
    /// StopBits.Two in Set_Comport.
    /// </summary>
    public const int i1Bits = 0;
    public const int i2Bits = 1;

    public const string str1 = "1";
    public const string str2 = "2";
}


public class WORK_TYPE
{
    //DVP_12SA 에 사용
    public const int DownLoad = 1;
    public const int UpLoad = 2;
}


public class CURSOR_TYPE
{
    public const int iDefault = 0;
    public const int iWait = 1;
}
public class PLC_Type
{
    public const int iDVP12SA = 0;
    public const int iDVP12SA2 = 1;
    public const string strDVP12SA = "DVP-12SA";
    public const string strDVP12SA2 = "DVP-12SA2";

}
public class CHANNEL_NO
{
    public const int iNone = 0;
    public const int iBT1 = 1;
    public const int iBT2 = 2;
    public const int iBT3 = 3;
    public const int iAW = 4;
    public const int iBT5 = 5;
    public const int iFinish = 6;
    /// <summary>
    /// iMAX is one past iFinish, so it counts codes 0 to 6.
    /// </summary>
    public const int iMAX = 7;


}
public class PLC_DVP12SA_AREA
{
    //current 넘버링을 면하기 위해 추가함 , 주로 레프로그램과 비교 목적

    public const string MASTER_strRangeM550_M550__M550_M550 = "550";
    public const string MASTER_strRangeM551_M551__M551_M551 = "551";
    public const string MASTER_strRangeM552_M552__M552_M552 = "552";
    public const string MASTER_strRangeM553_M553__M553_M553 = "553";
 
}
public class PLC_DVP12SA2_AREA
{
    //current 넘버링을 면하기 위해 추가함 , 주로 레프로그램과 비교 목적

    public const string MASTER_strRangeM550_M550__M550_M550 = "550";
    public const string MASTER_strRangeM551_M551__M551_M551 = "551";
    public const string MASTER_strRangeM552_M552__M552_M552 = "552";
    public const string MASTER_strRangeM553_M553__M553_M553 = "553";
 
}
