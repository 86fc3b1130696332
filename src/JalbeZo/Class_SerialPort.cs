/*
 * Lists the machine's serial port names and configures and opens a given SerialPort.
 * Get_ComputerComport returns a fixed array of RFID_Item.Max slots, filled from RFID_Item.iStart,
 * so slot 0 and unused slots hold empty strings. Set_Comport maps COMPORT_PARITY and
 * COMPORT_STOPBITS codes onto the System.IO.Ports enums, opens the port, and reports failure as
 * false instead of throwing.
 */
namespace JalbeZo
{
    class Class_SerialPort
    {
        /*
        * 함수명 : Get_ComputerComport()
        * 기 능 : CCpuSerialPort이 붙어있는 시리얼포트을 알아낸다.
        */
        public Comport_Ary_Stru Get_ComputerComport
        {
            get
            {
                Comport_Ary_Stru struComport;
                int iIndex = RFID_Item.iStart;
                string[] ports = System.IO.Ports.SerialPort.GetPortNames();

                // The array always has 11 slots, however many ports exist, and each is set to
                // empty below so callers can test for an empty string rather than null.
                struComport.strComport = new string[RFID_Item.Max];

                //초기값 공백

                for (iIndex = 0; iIndex < RFID_Item.Max; iIndex++)
                    struComport.strComport[iIndex] = "";

                // Filling restarts at 1: with ports COM1, COM3 and COM4, slots 1 to 3 receive them
                // and slots 0 and 4 to 10 stay empty; any port past the tenth is dropped.
                iIndex = RFID_Item.iStart;
                foreach (string port in ports)
                {
                    if (iIndex < RFID_Item.Max)
                    {
                        struComport.strComport[iIndex] = port;
                        iIndex++;
                    }
                }
                return struComport;
            }
        }


        /*
        * 함수명 : Set_Comport()
        * 기 능 : Display용 Comport Setting
        */

        public bool Set_Comport(System.IO.Ports.SerialPort serialPort ,
                        string strComport,
                        int iBaudRate,
                        int iParity,
                        int iDataBits,
                        int iStopBits)
        {
            bool bRtn;

            try
            {
                serialPort.PortName = strComport;
                serialPort.BaudRate = iBaudRate;
                // A code other than these three leaves the port's current Parity as it was; the
                // stop-bit switch below behaves the same way.
                switch (iParity)
                {
                    case COMPORT_PARITY.iNone:
                        serialPort.Parity = System.IO.Ports.Parity.None;
                        break;
                    case COMPORT_PARITY.iEven:
                        serialPort.Parity = System.IO.Ports.Parity.Even;
                        break;
                    case COMPORT_PARITY.iOdd:
                        serialPort.Parity = System.IO.Ports.Parity.Odd;
                        break;
                }





                serialPort.DataBits = iDataBits;
                switch (iStopBits)
                {
                    case COMPORT_STOPBITS.i1Bits:
                        serialPort.StopBits = System.IO.Ports.StopBits.One;
                        break;
                    case COMPORT_STOPBITS.i2Bits:
                        serialPort.StopBits = System.IO.Ports.StopBits.Two;
                        break;
                }


                serialPort.Open();

                //기존에 전송된 버퍼 소거
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();

                bRtn = true;
            }
            catch
            {
                // Any exception from setting a property or from Open, such as a busy or missing
                // port name, ends up here and yields false.
                bRtn = false;
            }

            return bRtn;
        }


        
    }
}
