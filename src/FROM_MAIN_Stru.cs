public struct Comport_Ary_Stru
{
    public string[] strComport;
}

public struct Flash_Stru
{
    public bool bShow;
    public bool bFlash;
}

public struct FROM_MAIN_Stru
{
    /// <summary>
    /// One item per comport slot in the RFID grid.
    /// </summary>
    public RFID_Cell_Stru struCellRFID;       //rfid container
    public string strInusedMsg;  //사용할수 없다면 메세지  
    public int iRFIDTotalComport;       //RFID 총 acitve Comport
    /// <summary>
    /// Each entry holds an RFID_Type value, 0 to Item_Max.
    /// </summary>
    public int[] iType;      //rfid type ( 0~4 )
    public JalbeZo.UserCtrl_Comport[] mcRFID;
    public bool bDispenser;    //usercontor grop 과 별개의 Dispenser 사용여부 :만일false라면 ini저장 re-file하지 않는다.
    public bool bCAMS1000;    //usercontor grop 과 별개의 CASM1000 사용여부 :만일false라면 ini저장 re-file하지 않는다.
    public bool bColorCans;       // 색소용기 RFID 사용여부
    public bool bLowConcSolution;        //저농도용액병 RFID 사용여부
    public bool bHighConcSolution;     //고농도용액병 RFID 사용여부
    public int iDispenser_Comport;     //Dispenser.active 될 Comport
    public int iCAMS1000_Comport;     //CAMS1000.active 될 Comport
}

//UserCtrl_Comport 에 사용되는 struct

public struct RFID_Cell_Stru
{
    public RFID_ITEM_Stru[] struRFID;
}

//item
public struct RFID_ITEM_Stru
{
    public System.Windows.Forms.Label lblNo;
    public System.Windows.Forms.Label lblComport;
    public System.Windows.Forms.Label lblScanValue;
    public System.Windows.Forms.ComboBox cbTarget;
    public string strComport;
    public Flash_Stru struFlash;
    public int iRFIDType;
    /// <summary>
    /// Whether this port slot is assigned; strUsingMsg holds the reason when it cannot be used.
    /// </summary>
    public bool bUsing;
    public int iComport;
    public string strUsingMsg;


}

public struct UserCtrl_Comport_Stru
{
    public bool bSTX;
    public bool bETX;
    public bool bRFID;
    public string strReceive;
    public string strErrorMsg;
    public RFID_SCANE_Stru struRFID;
}

public struct RFID_SCANE_Stru
{
    public string strComport;
    public int iValue;
    public string strRFID;
}
