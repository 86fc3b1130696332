using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;

namespace JalbeZo
{
    /// <summary>
    /// The RFID reader on one COM port. A reader sends each tag as STX (0x02), the tag, ETX (0x03);
    /// every whole frame raises OnRFID_GetValue from the reading thread.
    /// </summary>
    public class UserCtrl_Comport : Component
    {
        public delegate void RFID_GetValueEventHandler(object sender, RFID_GetValueEventArgs e);
        public event RFID_GetValueEventHandler OnRFID_GetValue;

        public class RFID_GetValueEventArgs : EventArgs
        {
            public RFID_SCANE_Stru Info;

            public RFID_GetValueEventArgs(RFID_SCANE_Stru struInfo)
            {
                Info = struInfo;
            }
        }

        private const byte STX = 0x02;
        private const byte ETX = 0x03;

        private SerialPort serialPort = new SerialPort();
        private UserCtrl_Comport_Stru struComport;
        private bool bComportStatus;
        private volatile bool bReading;

        /// <summary>
        /// Comport 이름 ( "COM3" ), 설정하면 포트를 연다.
        /// </summary>
        public string Comport
        {
            set
            {
                Class_SerialPort Pub_Sp = new Class_SerialPort();

                struComport.struRFID.strComport = value;
                struComport.strErrorMsg = "";
                bComportStatus = Pub_Sp.Set_Comport(serialPort, value, 9600, COMPORT_PARITY.iNone, 8, COMPORT_STOPBITS.i1Bits);
                if (!bComportStatus)
                {
                    struComport.strErrorMsg = value + " Open Error";
                    return;
                }

                // Mono never raises DataReceived, so the port is read on a thread of its own.
                bReading = true;
                Thread thRead = new Thread(Read_Comport);
                thRead.IsBackground = true;
                thRead.Start();
            }
        }

        public bool ComportStatus
        {
            get { return bComportStatus; }
        }

        /// <summary>
        /// "" when the port opened, else the reason.
        /// </summary>
        public string InitStatus
        {
            get { return struComport.strErrorMsg; }
        }

        /// <summary>
        /// Stops reading and closes the port. The reading thread is not waited for; it ends at
        /// its next read.
        /// </summary>
        public void CloseComport()
        {
            bReading = false;
            serialPort.Close();
        }

        private void Read_Comport()
        {
            byte[] bBuffer = new byte[256];

            try
            {
                while (bReading)
                {
                    int iCount = Math.Min(serialPort.BytesToRead, bBuffer.Length);
                    if (iCount == 0)
                    {
                        Thread.Sleep(50);
                        continue;
                    }

                    iCount = serialPort.Read(bBuffer, 0, iCount);
                    for (int i = 0; i < iCount && bReading; i++)
                        Get_RFID(bBuffer[i]);
                }
            }
            catch (Exception)
            {
                // The port was closed, or the form is gone: stop reading.
            }
        }

        /// <summary>
        /// Collects one frame byte by byte; bytes outside a frame are dropped.
        /// </summary>
        private void Get_RFID(byte bData)
        {
            switch (bData)
            {
                case STX:
                    struComport.bSTX = true;
                    struComport.bETX = false;
                    struComport.strReceive = "";
                    break;
                case ETX:
                    struComport.bETX = struComport.bSTX;
                    break;
                default:
                    if (struComport.bSTX)
                        struComport.strReceive += (char)bData;
                    break;
            }

            struComport.bRFID = struComport.bSTX && struComport.bETX;
            if (struComport.bRFID)
            {
                struComport.bSTX = false;
                struComport.struRFID.strRFID = struComport.strReceive;
                if (OnRFID_GetValue != null)
                    OnRFID_GetValue(this, new RFID_GetValueEventArgs(struComport.struRFID));
            }
        }
    }
}
