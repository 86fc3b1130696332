using System.Text;
using System.Runtime.InteropServices;

namespace JalbeZo
{
    /// <summary>
    /// Every method takes its own file name; the IniFile property is not used by them.
    /// </summary>
    class Class_Ini
    {

        #region"property"

        private string strIniFile;

        #endregion"property"

        #region"dll"
        [DllImport("kernel32")]
        static extern int GetPrivateProfileInt(
            string lpAppName, 
            string lpKeyName, 
            int nDefault, 
            string lpFileName);

        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(
                        string lpAppName, 
                        string lpKeyName, 
                        string lpDefault, 
                        System.Text.StringBuilder lpReturnedString, 
                        int nSize, 
                        string lpFileName);

        [DllImport("kernel32")]
        static extern bool WritePrivateProfileString(
                                string lpAppName, 
                                string lpKeyName, 
                                string lpString, 
                                string lpFileName);
        #endregion"dll"

        /// <summary>
        /// Defaults the path to the shared profile file.
        /// </summary>
        public Class_Ini()
        {
            strIniFile = Save_Info.Cyverio_iCams;
        }

        /// <summary>
        /// Ini 파일 경로
        /// </summary>
        public string IniFile
        {
            get
            {
                return this.strIniFile;
            }

            set
            {
                this.strIniFile = value;
            }
        }

        

        /// <summary>
        /// INI 파일의 Session 에서 Integer형 값을 리턴한다. 
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public int GetInt(string filename, string section, string key, int def)
        {
            // Returns def when the key is missing; a non-numeric value is read as 0.
            return GetPrivateProfileInt(section, key, def, filename);
        }

        /// <summary>
        /// INI 파일의 Session 에서 Key값을 문자열로 저장한다. 
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="strVal"></param>
        public void WriteString(string filename, string section, string key, string strVal)
        {
            // The return value is ignored, so a failed write is not reported.
            WritePrivateProfileString(section, key, strVal, filename);
        }

        /// <summary>
        /// INI 파일의 Session 에서 Key값에 해당되는 문자열을 리턴한다. 
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public string GetString(string filename, string section, string key, string def)
        {
            string strReturn;

            // Values longer than 1023 characters are cut off by the fixed buffer.
            System.Text.StringBuilder Ret = new System.Text.StringBuilder(1024);
            GetPrivateProfileString(section, key, def, Ret, 1024, filename);

            strReturn = Ret.ToString();
            // An empty value read from the file is also replaced by def, so an empty string can
            // never be returned unless def is empty.
            if (strReturn == "")
                strReturn = def;

            return strReturn;

        }


        /// <summary>
        /// INI 파일의 Session 에서 Integer값을 기록한다. 
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="iVal"></param>
        public void WriteInt(string filename, string section, string key, int iVal)
        {
            WritePrivateProfileString(section, key, iVal.ToString(), filename);
        }


        /// <summary>
        /// INI 파일의 Session 에서 Key와  Value 값을 지운다.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="section"></param>
        /// <param name="key"></param>
        public void DelKey(string filename, string section, string key)
        {
            // Passing null as the value removes the key rather than writing an empty one.
            WritePrivateProfileString(section, key, null, filename);
        }

        /// <summary>
        /// INI 파일의 Session 에서 Session 값을 지운다.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="section"></param>
        public void DelSection(string filename, string section)
        {
            // Passing null as the key removes the whole section with all its keys.
            WritePrivateProfileString(section, null, null, filename);
        }
    }
}
