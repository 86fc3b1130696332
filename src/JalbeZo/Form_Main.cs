/*
 * Drives a dialog that maps the machine's serial ports to one of three RFID reader roles and saves
 * the mapping as port numbers in an INI file. The constructor reads two device flags and the ports
 * those devices hold. Load then binds the ten grid rows into struMain, lists the ports, opens one
 * UserCtrl_Comport per listed port and marks ports that are taken or fail to open. A read from a
 * port fills that row's role list and makes the row flash on the timer until the user picks a
 * role. Save checks that no row is still flashing and no role is chosen twice before it writes.
 * All handlers share state through the struMain field.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Data;
using System.IO;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace JalbeZo
{
    public partial class Form_Main : Form
    {
        /// <summary>
        /// Holds all form state: the per-row cells (controls plus scan state), the port objects in
        /// mcRFID, the device flags and ports, the three role-availability flags and the role
        /// counts.
        /// </summary>
        FROM_MAIN_Stru struMain;

        public Form_Main()
        {
            InitializeComponent();
            Class_Ini Pub_Ini = new Class_Ini();

            // Allocates the row and count arrays before anything else touches struMain, since Load
            // and the event handlers index into them.
            struMain.struCellRFID.struRFID = new RFID_ITEM_Stru[RFID_Item.Max];
            struMain.iType = new int[RFID_Type.Item_Max];

            // Both device flags default to 1 (enabled) when the INI key is absent, and any nonzero
            // stored value reads as true.
            struMain.bCAMS1000 = Convert.ToBoolean(Pub_Ini.GetInt(Save_Info.Cyverio_iCams, "SCAN_COMPORT", "iCAMS1000", 1));
            struMain.bDispenser = Convert.ToBoolean(Pub_Ini.GetInt(Save_Info.Cyverio_iCams, "SCAN_COMPORT", "DISPENSER", 1));
            
            // update check menu items
            dispenserToolStripMenuItem.Checked = struMain.bDispenser;
            iCAMS1000ToolStripMenuItem.Checked = struMain.bCAMS1000;

            // All three roles start as available. Set_RFID_Type turns one off once a row takes it,
            // and the Clear menu turns all three back on.
            struMain.bColorCans = true;
            struMain.bLowConcSolution = true;
            struMain.bHighConcSolution = true;

            // Reads the device ports here so they are known before Set_RFID_Event, during Load,
            // compares them with each listed port.
            Load_MelroRia_Comport();
        }

        /// <summary>
        /// Releases every opened port when the form closes.
        /// </summary>
        private void Form_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            Close_Comport();
        }
        
        /// <summary>
        /// The call order matters. Rows must be bound to their controls before they are cleared.
        /// The port list then fills strComport and the row count that Set_RFID_Event uses to open
        /// ports. The combo boxes also need their None entry before the user sees them.
        /// </summary>
        private void Form_Main_Load(object sender, EventArgs e)
        {
            Set_RFID_ID();

            Clear_RFID_Item();

            Set_RFID_TargetList();

            Get_RFID_Comport();

            Set_RFID_Event();

            // Shows the executable's last write time in the third status label. The path is built
            // from the product name, so it names the running file only when the executable carries
            // that name.
            DateTime tmFileTime = File.GetLastWriteTime(Application.StartupPath+@"\"+Application.ProductName+".exe");
            statusStrip1.Items[2].Text = tmFileTime.ToString();
        }

        /// <summary>
        /// Fills iCAMS1000_Comport from an INI key, or 0 when the key is absent. It fills
        /// iDispenser_Comport from two Access databases: the first row of the User table gives a
        /// drive letter and a machine number, which locate the second database and select its
        /// parameter row.
        /// </summary>
        private void Load_MelroRia_Comport()
        {
            // set iCAMS comport index
            Class_Ini Pub_Ini = new Class_Ini();
            struMain.iCAMS1000_Comport = Pub_Ini.GetInt("C:\\MelroRia\\Profile\\Cyverio.ini", "MELRORIA_CAMS", "COMPORT", 0);

            // set dispenser comport index
            string strSQL;
            UserCtrl_DataBase mcControl_DBUser = new UserCtrl_DataBase();
            mcControl_DBUser.ConnectionString = "C:\\MelroRia\\User\\User.mdb";
            DataTable dt_UserTable = mcControl_DBUser.Read_Access("User", "Select * from [User]");

            UserCtrl_DataBase mcControl_DBSD = new UserCtrl_DataBase();
            // For example, a drive of D and a machine number of 3 give a database inside a folder
            // named M3 on drive D, and the query then filters on nWksNo = 3.
            mcControl_DBSD.ConnectionString = dt_UserTable.Rows[0]["strDataDrive"].ToString() + ":\\MelroRia\\Data\\M" + Convert.ToString(dt_UserTable.Rows[0]["nMachineNo"]) + "\\CptSDUtl.mdb";
            strSQL = "Select * from CPTSD96PARA Where nWksNo = " + Convert.ToInt32(dt_UserTable.Rows[0]["nMachineNo"]);
            DataTable dt_Table = mcControl_DBSD.Read_Access("CPTSD96PARA", strSQL);

            // The dispenser port is set only when exactly one parameter row matches. The stored
            // number is one below the number in the port name, so a stored 4 matches the port
            // whose name ends in 5.
            if (dt_Table.Rows.Count == 1)
                struMain.iDispenser_Comport = Convert.ToInt32(dt_Table.Rows[0]["nDyeComPortNo"]) + 1;

            // Disposes the tables and both database helpers once both reads are done.
            dt_Table.Dispose();
            mcControl_DBSD.Dispose();
            dt_UserTable.Dispose();
            mcControl_DBUser.Dispose();
        }

        /// <summary>
        /// Marks every row whose port name equals strComport in yellow and puts the error text in
        /// its scan column. Unlike Disable_Item, it does not set bUsing itself.
        /// </summary>
        private void Set_ErrorMsg(string strComport, string strMsg)
        {
            for (int i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                if (struMain.struCellRFID.struRFID[i].strComport == strComport)
                {
                    struMain.struCellRFID.struRFID[i].lblScanValue.Text = strMsg;
                    struMain.struCellRFID.struRFID[i].lblComport.BackColor = Color.Yellow;
                    struMain.struCellRFID.struRFID[i].lblComport.ForeColor = Color.Black;
                    struMain.struCellRFID.struRFID[i].lblScanValue.BackColor = Color.Yellow;
                    struMain.struCellRFID.struRFID[i].lblScanValue.ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Creates one port object per listed row, plus slot 0, which the loops never use. Each
        /// object is subscribed to mcRFID_GetValue and opened by assigning its name, and then the
        /// row's usability is decided. A port counts as taken when it equals the dispenser's or the
        /// bCAMS1000 device's port while that device's flag is on, or when it did not open. The
        /// first matching case sets the message shown.
        /// </summary>
        private void Set_RFID_Event()
        {
            struMain.mcRFID = new UserCtrl_Comport[struMain.iRFIDTotalComport + 1];
            for (int i = 0; i <= struMain.iRFIDTotalComport; i++)
            {
                struMain.mcRFID[i] = new UserCtrl_Comport();
            }

            bool bFlag = false;

            for (int i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                bFlag = false;
                struMain.mcRFID[i].OnRFID_GetValue += new UserCtrl_Comport.RFID_GetValueEventHandler(mcRFID_GetValue);

                // get current comport
                string strCurrentComport = struMain.struCellRFID.struRFID[i].lblComport.Text;
                // Takes the digits after the three-letter prefix, so "COM12" gives "12". The later
                // Convert.ToInt32 calls rely on the name having that form.
                string strCurrentIndex = strCurrentComport.Substring(3, strCurrentComport.Length - 3);

                // try to open com port
                struMain.mcRFID[i].Comport = struMain.struCellRFID.struRFID[i].lblComport.Text;

                // clear error code, null value is noramal.
                string strErrorMsg = struMain.mcRFID[i].InitStatus;
                // An empty InitStatus means the open succeeded. Any other text is shown on the row
                // in yellow.
                if (strErrorMsg != "")
                {
                    Set_ErrorMsg(strCurrentComport, strErrorMsg);
                }

                // The role list stays disabled until a read arrives from this port, at which point
                // Init_cbTarget enables it.
                struMain.struCellRFID.struRFID[i].cbTarget.Enabled = false;

                // check using 
                if ((struMain.bDispenser) && (struMain.bCAMS1000) && ((struMain.iDispenser_Comport == (Convert.ToInt32(strCurrentIndex))) && (struMain.iCAMS1000_Comport == (Convert.ToInt32(strCurrentIndex)))))
                {
                    // When both devices share this port, the row gets one combined message, and
                    // bFlag keeps the single-device checks below from overwriting it.
                    struMain.strInusedMsg = "Disp./iCAMS Using";
                    Disable_Item(strCurrentComport, struMain.strInusedMsg);
                    bFlag = true;


                }
                if(!bFlag)
                {
                    if ((struMain.bDispenser) && (struMain.iDispenser_Comport == (Convert.ToInt32(strCurrentIndex))))
                    {
                        struMain.strInusedMsg = "Dispenser Using";
                        Disable_Item(strCurrentComport, struMain.strInusedMsg);
                    }
                    else if ((struMain.bCAMS1000) && (struMain.iCAMS1000_Comport == (Convert.ToInt32(strCurrentIndex))))
                    {
                        struMain.strInusedMsg = "iCAMS1000 Using";
                        Disable_Item(strCurrentComport, struMain.strInusedMsg);
                    }
                    else if (struMain.mcRFID[i].ComportStatus != true)
                    {
                        // Reached when no device claims the port but ComportStatus is not true
                        // after the open attempt. The row is then marked taken, the same as in the
                        // device cases.
                        struMain.strInusedMsg = "in Using";
                        Disable_Item(strCurrentComport, struMain.strInusedMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Marks only the first row with this port name as taken: teal scan cell with the message
        /// and a disabled role list. It also sets bUsing, iComport and strUsingMsg, so
        /// mcRFID_GetValue later shows the message instead of accepting reads.
        /// </summary>
        private void Disable_Item(string strComport, string strWarningMsg)
        {
            for (int i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                if (struMain.struCellRFID.struRFID[i].strComport == strComport)
                {
                    struMain.struCellRFID.struRFID[i].lblScanValue.Text = strWarningMsg;
                    struMain.struCellRFID.struRFID[i].lblScanValue.BackColor = Color.Teal;
                    struMain.struCellRFID.struRFID[i].lblScanValue.ForeColor = Color.White;
                    struMain.struCellRFID.struRFID[i].cbTarget.Enabled = false;

                    struMain.struCellRFID.struRFID[i].bUsing = true;
                    // Uses the same prefix rule as Set_RFID_Event, so "COM3" stores 3.
                    struMain.struCellRFID.struRFID[i].iComport= Convert.ToInt32(strComport.Substring(3, strComport.Length - 3));
                    struMain.struCellRFID.struRFID[i].strUsingMsg = strWarningMsg;
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds one row's role list with None first, followed only by the roles no row has
        /// taken yet. It then selects None and enables the list. Every change goes through the
        /// Class_Invoke helpers, because this runs from the port read event.
        /// </summary>
        private void Init_cbTarget(int iAry)
        {
            Class_Invoke Pub_Invoke = new Class_Invoke();

            Pub_Invoke.cb_InvokeReset(this, struMain.struCellRFID.struRFID[iAry].cbTarget);
            Pub_Invoke.cb_InvokeItemAdd(this, struMain.struCellRFID.struRFID[iAry].cbTarget, RFID_Type.Name_None);

            if (struMain.bColorCans)
                Pub_Invoke.cb_InvokeItemAdd(this, struMain.struCellRFID.struRFID[iAry].cbTarget, RFID_Type.Name_ColorCans);
            if (struMain.bLowConcSolution)
                Pub_Invoke.cb_InvokeItemAdd(this, struMain.struCellRFID.struRFID[iAry].cbTarget, RFID_Type.Name_LowConc);
            if (struMain.bHighConcSolution)
                Pub_Invoke.cb_InvokeItemAdd(this, struMain.struCellRFID.struRFID[iAry].cbTarget, RFID_Type.Name_HighConc);

            Pub_Invoke.cb_InvokeSelectIndex(this, struMain.struCellRFID.struRFID[iAry].cbTarget, 0);
            Pub_Invoke.cb_InvokeEnable(this, struMain.struCellRFID.struRFID[iAry].cbTarget, true);
        }

        /// <summary>
        /// Handles a read from a port object. It finds the first row whose port name matches the
        /// event, then either starts that row's role selection or shows why the read is refused.
        /// </summary>
        private void mcRFID_GetValue(object sender, UserCtrl_Comport.RFID_GetValueEventArgs e)
        {
            int i;
            string strMsg;
            Class_Invoke Pub_Invoke = new Class_Invoke();

            for (i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                if (struMain.struCellRFID.struRFID[i].strComport == e.Info.strComport)
                {
                    if (!struMain.struCellRFID.struRFID[i].bUsing)
                    {
                        // A row that already holds a role refuses new reads until Clear resets it
                        // or the user sets it back to None.
                        if(struMain.struCellRFID.struRFID[i].iRFIDType == RFID_Type.Item_None)
                        {
                            Init_cbTarget(i);
                            Pub_Invoke.lbl_InvokeSetText(this, struMain.struCellRFID.struRFID[i].lblScanValue, e.Info.strRFID);
                            // bShow starts the timer's red and black flashing. It also marks the
                            // row as scanned but not yet assigned, which the Save check looks for.
                            struMain.struCellRFID.struRFID[i].struFlash.bShow = true;
                        }
                        else
                        {
                            strMsg = "This Comport was setting !";
                            Pub_Invoke.ThreadMessageBox(this, this.Text, strMsg, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        }
                    }
                    // this Comport can't be use
                    else
                    {
                        // Shows the port name followed by the stored reason, for example
                        // "Dispenser Using".
                        if (struMain.struCellRFID.struRFID[i].bUsing == true)
                        {
                            strMsg = struMain.struCellRFID.struRFID[i].strComport + "   " + struMain.struCellRFID.struRFID[i].strUsingMsg;
                            Pub_Invoke.ThreadMessageBox(this, this.Text, strMsg, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    // Stops after the first matching row, so if a port name is listed twice, only
                    // the earlier row is ever updated.
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the four controls of one grid row in the cell at iAry, so the rest of the form
        /// reaches each control by index instead of by field name.
        /// </summary>
        private void Set_RFIDCell_ID(int iAry, Label lblNo, Label lblComport, Label lblScanValue, ComboBox cbTarget)
        {
            struMain.struCellRFID.struRFID[iAry].lblNo = lblNo;
            struMain.struCellRFID.struRFID[iAry].lblComport = lblComport;
            struMain.struCellRFID.struRFID[iAry].lblScanValue = lblScanValue;
            struMain.struCellRFID.struRFID[iAry].cbTarget = cbTarget;
        }

        /// <summary>
        /// Binds grid rows 1 to 10 to cell indices 1 to 10, which matches the loops elsewhere that
        /// start at 1.
        /// </summary>
        private void Set_RFID_ID()
        {
            Set_RFIDCell_ID(1, lbl_No1, lbl_Comport1, lbl_ScanValue1, cb_Target1);
            Set_RFIDCell_ID(2, lbl_No2, lbl_Comport2, lbl_ScanValue2, cb_Target2);
            Set_RFIDCell_ID(3, lbl_No3, lbl_Comport3, lbl_ScanValue3, cb_Target3);
            Set_RFIDCell_ID(4, lbl_No4, lbl_Comport4, lbl_ScanValue4, cb_Target4);
            Set_RFIDCell_ID(5, lbl_No5, lbl_Comport5, lbl_ScanValue5, cb_Target5);
            Set_RFIDCell_ID(6, lbl_No6, lbl_Comport6, lbl_ScanValue6, cb_Target6);
            Set_RFIDCell_ID(7, lbl_No7, lbl_Comport7, lbl_ScanValue7, cb_Target7);
            Set_RFIDCell_ID(8, lbl_No8, lbl_Comport8, lbl_ScanValue8, cb_Target8);
            Set_RFIDCell_ID(9, lbl_No9, lbl_Comport9, lbl_ScanValue9, cb_Target9);
            Set_RFIDCell_ID(10, lbl_No10, lbl_Comport10, lbl_ScanValue10, cb_Target10);
        }
      
        /// <summary>
        /// Resets the role counts, disables Save and returns each row cell to an empty, unflashing,
        /// unassigned and free state. It must run after Set_RFID_ID because it writes to the bound
        /// labels.
        /// </summary>
        private void Clear_RFID_Item()
        {
            // Init 
            struMain.strInusedMsg = "";
            saveToolStripMenuItem.Enabled = false;
            for (int i = 0; i < RFID_Type.Item_Max; i++)
            {
                struMain.iType[i] = 0;
            }

            for (int i = RFID_Item.iStart; i < RFID_Item.Max; i++)
            {
                struMain.struCellRFID.struRFID[i].lblComport.Text = "";
                struMain.struCellRFID.struRFID[i].lblScanValue.Text = "";
                struMain.struCellRFID.struRFID[i].strComport = "";
                struMain.struCellRFID.struRFID[i].struFlash.bShow = false;
                struMain.struCellRFID.struRFID[i].struFlash.bFlash = false;
                struMain.struCellRFID.struRFID[i].iRFIDType = RFID_Type.Item_None;
                struMain.struCellRFID.struRFID[i].bUsing = false;

                struMain.struCellRFID.struRFID[i].iComport = 0;
                struMain.struCellRFID.struRFID[i].strUsingMsg = "";
            }
        }

        /// <summary>
        /// Gives every row's role list a single selected None entry, so Get_TypeNumber reads None
        /// until a scan repopulates the list.
        /// </summary>
        private void Set_RFID_TargetList()
        {
            for (int i = RFID_Item.iStart; i < RFID_Item.Max; i++)
            {
                struMain.struCellRFID.struRFID[i].cbTarget.Items.Clear();
            }
            for (int i = RFID_Item.iStart; i < RFID_Item.Max; i++)
            {
                struMain.struCellRFID.struRFID[i].cbTarget.Items.Add(RFID_Type.Name_None);
                struMain.struCellRFID.struRFID[i].cbTarget.SelectedIndex = 0;
            }
        }

        

        /// <summary>
        /// Copies the machine's port names into the row cells by index, hides each row whose name
        /// is empty and counts the rest into iRFIDTotalComport. Every other loop walks rows 1 to
        /// that count rather than checking which rows are visible.
        /// </summary>
        private void Get_RFID_Comport()
        {
            Class_SerialPort Pub_Sp = new Class_SerialPort();

            struMain.iRFIDTotalComport = 0;

            Comport_Ary_Stru strCommAry = Pub_Sp.Get_ComputerComport;

            for (int i = RFID_Item.iStart; i < RFID_Item.Max; i++)
            {
                
                struMain.struCellRFID.struRFID[i].strComport = strCommAry.strComport[i];
                struMain.struCellRFID.struRFID[i].lblComport.Text = struMain.struCellRFID.struRFID[i].strComport;

                if (struMain.struCellRFID.struRFID[i].lblComport.Text == "")
                {
                    struMain.struCellRFID.struRFID[i].lblNo.Visible = false;
                    struMain.struCellRFID.struRFID[i].lblComport.Visible = false;
                    struMain.struCellRFID.struRFID[i].lblScanValue.Visible = false;
                    struMain.struCellRFID.struRFID[i].cbTarget.Visible = false;
                }
                else
                    struMain.iRFIDTotalComport = struMain.iRFIDTotalComport+1;
            }
        }

        /// <summary>
        /// Runs every 500 ms, as set in the designer. Each flashing row alternates its port and
        /// scan text between black and red, so one full cycle takes a second.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            int i;
            Class_Invoke Pub_Invoke = new Class_Invoke();

            for (i = 1; i<= struMain.iRFIDTotalComport; i++)
            {
                if (struMain.struCellRFID.struRFID[i].struFlash.bShow == true)
                {
                    if (struMain.struCellRFID.struRFID[i].struFlash.bFlash == false)
                    {
                        Pub_Invoke.lbl_InvokeForeColor(this, struMain.struCellRFID.struRFID[i].lblComport, Color.Black);
                        Pub_Invoke.lbl_InvokeForeColor(this, struMain.struCellRFID.struRFID[i].lblScanValue, Color.Black);
                    }
                    else if (struMain.struCellRFID.struRFID[i].struFlash.bFlash == true)
                    {
                        Pub_Invoke.lbl_InvokeForeColor(this, struMain.struCellRFID.struRFID[i].lblComport, Color.Red);
                        Pub_Invoke.lbl_InvokeForeColor(this, struMain.struCellRFID.struRFID[i].lblScanValue, Color.Red);
                    }
                    // The flag is toggled after painting, so the first tick after a scan paints
                    // black and the next paints red.
                    struMain.struCellRFID.struRFID[i].struFlash.bFlash = !struMain.struCellRFID.struRFID[i].struFlash.bFlash;
                }
            }
        }

        /// <summary>
        /// Each of the ten drop-down handlers records the chosen role for its row and then ends the
        /// flashing. Ending the flashing also disables the list, so one role is picked per scan.
        /// </summary>
        private void cb_Target1_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(1);
            Clear_Flash(1);
        }

        private void cb_Target2_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(2);
            Clear_Flash(2);

        }

        private void cb_Target3_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(3);
            Clear_Flash(3);

        }

        private void cb_Target4_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(4); 
            Clear_Flash(4);
        }

        private void cb_Target5_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(5);
            Clear_Flash(5);

        }

        private void cb_Target6_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(6);
            Clear_Flash(6);
        }

        private void cb_Target7_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(7);
            Clear_Flash(7);
        }

        private void cb_Target8_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(8);
            Clear_Flash(8);
        }

        private void cb_Target9_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(9);
            Clear_Flash(9);
        }

        private void cb_Target10_DropDownClosed(object sender, EventArgs e)
        {
            Set_RFIDType(10);
            Clear_Flash(10);
        }

        /// <summary>
        /// Reads the chosen role text. If it is one of the three roles, that role is left out of
        /// lists built by later scans. Lists that are already filled still offer it, and
        /// Check_SameRFIDType catches such a double choice on save. Any choice, None included,
        /// enables Save.
        /// </summary>
        private void Set_RFIDType(int iAry)
        {
            struMain.struCellRFID.struRFID[iAry].iRFIDType = Get_TypeNumber(struMain.struCellRFID.struRFID[iAry].cbTarget.Text);
            switch(struMain.struCellRFID.struRFID[iAry].iRFIDType)
            {
                case RFID_Type.Item_ColorCans:
                    struMain.bColorCans = false;
                    break;
                case RFID_Type.Item_LowConc:
                    struMain.bLowConcSolution = false;
                    break;
                case RFID_Type.Item_HighConc:
                    struMain.bHighConcSolution = false;
                    break;
            }
            saveToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Maps role text back to its number. Text that matches none of the three role names gives
        /// Item_None.
        /// </summary>
        private int Get_TypeNumber(string strType)
        {
            int iType = RFID_Type.Item_None;

            if (strType == RFID_Type.Name_ColorCans)
                iType = RFID_Type.Item_ColorCans;
            else if (strType == RFID_Type.Name_LowConc)
                iType = RFID_Type.Item_LowConc;
            else if (strType == RFID_Type.Name_HighConc)
                iType = RFID_Type.Item_HighConc;
            return iType;
        }

        
    
        /// <summary>
        /// Stops one row's flashing, disables its role list and sets its text back to black. The
        /// scan value and the chosen role are left as they are.
        /// </summary>
        private void Clear_Flash(int iAry)
        {
            Class_Invoke Pub_Invoke = new Class_Invoke();
            struMain.struCellRFID.struRFID[iAry].struFlash.bShow = false;
            struMain.struCellRFID.struRFID[iAry].struFlash.bFlash = false;
            Pub_Invoke.cb_InvokeEnable(this, struMain.struCellRFID.struRFID[iAry].cbTarget, false);
            Pub_Invoke.lbl_InvokeForeColor(this, struMain.struCellRFID.struRFID[iAry].lblComport, Color.Black);
            Pub_Invoke.lbl_InvokeForeColor(this, struMain.struCellRFID.struRFID[iAry].lblScanValue, Color.Black);
        }

        /// <summary>
        /// Undoes the assignments of every free row while keeping the messages on taken rows. It
        /// then disables Save and makes all three roles available again. SelectedIndex 0 is the
        /// None entry that both Set_RFID_TargetList and Init_cbTarget put first.
        /// </summary>
        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                // not clear "in-using" 
                if (!struMain.struCellRFID.struRFID[i].bUsing)
                {
                    Clear_Flash(i);
                    struMain.struCellRFID.struRFID[i].iRFIDType = RFID_Type.Item_None;
                    struMain.struCellRFID.struRFID[i].cbTarget.Enabled = false;
                    struMain.struCellRFID.struRFID[i].lblScanValue.Text = "";
                    struMain.struCellRFID.struRFID[i].cbTarget.SelectedIndex = 0;
                }
            }
            saveToolStripMenuItem.Enabled = false;
            // reset
            struMain.bColorCans = true;
            struMain.bLowConcSolution = true;
            struMain.bHighConcSolution = true;
        }

        /// <summary>
        /// Returns true when any of the three roles is assigned to more than one row. For example,
        /// rows with roles None, 1 and 1 give counts of 1, 2, 0 and 0 for roles 0 to 3. Role 1's
        /// count of 2 is a duplicate.
        /// </summary>
        private bool Check_SameRFIDType()
        {
            // Counts rows per role number, 0 to 3; the array is larger than the roles need.
            struMain.iType = new int[RFID_Type.iMaxAry];
            for (int j = 0; j < RFID_Type.iMaxAry; j++)
            {
                struMain.iType[j] = 0;
            }


            for (int i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                struMain.iType[struMain.struCellRFID.struRFID[i].iRFIDType] = struMain.iType[struMain.struCellRFID.struRFID[i].iRFIDType] + 1;
            }
            for (int i = 1; i < RFID_Type.Item_Max; i++)
            {
                // Runs over the roles from 1, so several rows left at "None" never count as a
                // duplicate.
                if (struMain.iType[i] > 1)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Writes a port number under the INI key of the given role. The Save handler writes port 0
        /// to clear a role.
        /// </summary>
        private void Save_RFID(int iType, int iCommport)
        {
            Class_Ini Pub_Ini = new Class_Ini();

            string strItem = "";
            switch (iType)
            {
                case RFID_Type.Item_ColorCans:
                    strItem = Save_Info.KEY_RFID_PRODUCTCODE;
                    break;
                case RFID_Type.Item_LowConc:
                    strItem = Save_Info.KEY_RFID_LOWCONCSOLUTIONBOTTLE;
                    break;
                case RFID_Type.Item_HighConc:
                    strItem = Save_Info.KEY_RFID_HIGHCONC_SOLUTIONBOTTLE;
                    break;
            }
            Pub_Ini.WriteInt(Save_Info.Cyverio_iCams, Save_Info.SECTION_RFID, strItem, iCommport);

        }

        /// <summary>
        /// Saves only a complete, consistent mapping: no row may still be flashing from an
        /// unassigned scan, and no role may be used twice. All three role keys are first written as
        /// 0, so any role left unassigned ends up cleared. Each assigned row then writes its port
        /// number.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                if (struMain.struCellRFID.struRFID[i].struFlash.bShow == true)
                {
                    MessageBox.Show(this, Dialog_Message_Info.RFID_ComportUnSetting , "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (Check_SameRFIDType())
            {
                MessageBox.Show(this, Dialog_Message_Info.RFID_SameType , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            // clear old set
            Save_RFID(RFID_Type.Item_ColorCans, 0);
            Save_RFID(RFID_Type.Item_LowConc, 0);
            Save_RFID(RFID_Type.Item_HighConc, 0);
               
            // set new value
            for (int i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                // Hidden rows have an empty port label and are skipped, as are rows left at None.
                if (struMain.struCellRFID.struRFID[i].lblComport.Text != "")
                {
                    if (struMain.struCellRFID.struRFID[i].iRFIDType != RFID_Type.Item_None)
                    {
                        // Uses the same prefix rule as the other port parses, so "COM7" stores 7.
                        int iCommport = Convert.ToInt32(struMain.struCellRFID.struRFID[i].strComport.Substring(3, struMain.struCellRFID.struRFID[i].strComport.Length - 3));
                        Save_RFID(struMain.struCellRFID.struRFID[i].iRFIDType, iCommport);
                    }
                }
            }
            MessageBox.Show(this, Dialog_Message_Info.SaveComplete, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Closes each port object created in Set_RFID_Event.
        /// </summary>
        private void Close_Comport()
        {
            for (int i = 1; i <= struMain.iRFIDTotalComport; i++)
            {
                // mcRFID is created during Load, so this relies on Load having run.
                struMain.mcRFID[i].CloseComport();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Flips whether the dispenser's port counts as taken and stores the flag as 1 or 0. The
        /// taken check only runs in Set_RFID_Event during Load, so rows already marked keep their
        /// state until the form is opened again.
        /// </summary>
        private void dispenserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Class_Ini Pub_Ini = new Class_Ini();

            // enable or disable
            struMain.bDispenser = !struMain.bDispenser;

            // write to ini file
            Pub_Ini.WriteInt(Save_Info.Cyverio_iCams, "SCAN_COMPORT", "DISPENSER", Convert.ToInt32(struMain.bDispenser));

            // check item
            dispenserToolStripMenuItem.Checked = struMain.bDispenser;
        }

        /// <summary>
        /// Works like the dispenser toggle, for the bCAMS1000 flag and its own INI key.
        /// </summary>
        private void iCAMS1000ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Class_Ini Pub_Ini = new Class_Ini();

            // enable or disable
            struMain.bCAMS1000 = !struMain.bCAMS1000;

            // write to ini file
            Pub_Ini.WriteInt(Save_Info.Cyverio_iCams, "SCAN_COMPORT", "iCAMS1000", Convert.ToInt32(struMain.bCAMS1000));

            // check item
            iCAMS1000ToolStripMenuItem.Checked = struMain.bCAMS1000;
        }
    }
}
