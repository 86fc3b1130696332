using System.Drawing;
using System.Windows.Forms;

namespace JalbeZo
{
    /// <summary>
    /// Changes the form's controls from any thread: on the port's reading thread the change is
    /// queued to the form's UI thread with BeginInvoke, so that thread never waits on the UI.
    /// </summary>
    class Class_Invoke
    {
        private void Run_Invoke(Form form, MethodInvoker method)
        {
            if (form.InvokeRequired)
                form.BeginInvoke(method);
            else
                method();
        }

        public void cb_InvokeReset(Form form, ComboBox cbTarget)
        {
            Run_Invoke(form, delegate { cbTarget.Items.Clear(); });
        }

        public void cb_InvokeItemAdd(Form form, ComboBox cbTarget, string strItem)
        {
            Run_Invoke(form, delegate { cbTarget.Items.Add(strItem); });
        }

        public void cb_InvokeSelectIndex(Form form, ComboBox cbTarget, int iIndex)
        {
            Run_Invoke(form, delegate { cbTarget.SelectedIndex = iIndex; });
        }

        public void cb_InvokeEnable(Form form, ComboBox cbTarget, bool bEnable)
        {
            Run_Invoke(form, delegate { cbTarget.Enabled = bEnable; });
        }

        public void lbl_InvokeSetText(Form form, Label lblTarget, string strText)
        {
            Run_Invoke(form, delegate { lblTarget.Text = strText; });
        }

        public void lbl_InvokeForeColor(Form form, Label lblTarget, Color color)
        {
            Run_Invoke(form, delegate { lblTarget.ForeColor = color; });
        }

        /// <summary>
        /// 폼이 소유한 메세지 박스
        /// </summary>
        public void ThreadMessageBox(Form form, string strCaption, string strText, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            Run_Invoke(form, delegate { MessageBox.Show(form, strText, strCaption, buttons, icon, defaultButton); });
        }
    }
}
