// Stand-in base for the Codejock ActiveX (AxHost) wrappers: a plain WinForms control that takes the
// designer's OcxState (any value, null included) and BeginInit/EndInit, and creates no COM object.
namespace XtremeCore
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class AxStandIn : UserControl, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
