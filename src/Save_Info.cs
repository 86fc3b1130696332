/// <summary>
/// Holds the default INI file path, which Class_Ini's constructor uses, plus the RFID section and
/// key names.
/// </summary>
public class Save_Info
{
    public const string Cyverio_iCams = @"C:\MelroRia\Profile\iCAMS.ini"; //ini file location



    //RFID
    public const string SECTION_RFID = "RFID";
    public const string KEY_RFID_PRODUCTCODE = "PRODUCT_CODE";
    public const string KEY_RFID_LOWCONCSOLUTIONBOTTLE = "LOWCONC_BOTTLE";
    public const string KEY_RFID_HIGHCONC_SOLUTIONBOTTLE = "HIGHCONC_SOLUTION_BOTTLE";



}
