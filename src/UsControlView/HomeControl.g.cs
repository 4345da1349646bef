#pragma warning disable 1591

namespace LoraDebugTool.UsControlView {
    
    
    /// <summary>
    /// HomeControl
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "8.0.2.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class HomeControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #pragma warning disable 414
        #pragma warning restore 414
        
        
        #pragma warning disable 169
        #pragma warning restore 169
        
        internal System.Windows.Controls.ScrollViewer MainScrollViewer;
        
        internal System.Windows.Controls.ComboBox cmbSerialBaund;
        
        internal System.Windows.Controls.Button btnReadBaund;
        
        internal System.Windows.Controls.Button btnWriteBaund;
        
        internal System.Windows.Controls.ComboBox cmbAckState;
        
        internal System.Windows.Controls.Button btnReadAck;
        
        internal System.Windows.Controls.Button btnWriteAck;
        
        internal System.Windows.Controls.ComboBox cmbRetransmissionsNumber;
        
        internal System.Windows.Controls.Button btnReadRetransmissionsNumber;
        
        internal System.Windows.Controls.Button btnWriteRetransmissionsNumber;
        
        internal System.Windows.Controls.ComboBox cmbLowPowerState;
        
        internal System.Windows.Controls.Button btnReadLowPowerState;
        
        internal System.Windows.Controls.Button btnWriteLowPowerState;
        
        internal System.Windows.Controls.ComboBox cmbTransparentMethod;
        
        internal System.Windows.Controls.Button btnReadTransparentMethod;
        
        internal System.Windows.Controls.Button btnWriteTransparentMethod;
        
        internal System.Windows.Controls.Button btnReadTargetAddress;
        
        internal System.Windows.Controls.Button btnWriteTargetAddress;
        
        internal System.Windows.Controls.ComboBox cmbDuallinemodestatus;
        
        internal System.Windows.Controls.Button btnReadDuallinemodestatus;
        
        internal System.Windows.Controls.Button btnWriteDuallinemodestatus;
        
        internal System.Windows.Controls.ComboBox cmbSTAT;
        
        internal System.Windows.Controls.Button btnReadSTAT;
        
        internal System.Windows.Controls.Button btnWriteSTAT;
        
        internal System.Windows.Controls.Button btnWriteKeyConfigure;
        
        internal System.Windows.Controls.Button btnSaveConfigure;
        
        internal System.Windows.Controls.Button btnRestoreFactorySettings;
        
        internal System.Windows.Controls.Button btnSoftResetSettings;
        
        internal System.Windows.Controls.ComboBox cmbPower;
        
        internal System.Windows.Controls.Button btnReadPower;
        
        internal System.Windows.Controls.Button btnWritePower;
        
        internal System.Windows.Controls.ComboBox cmbChannel;
        
        internal System.Windows.Controls.Button btnReadChannel;
        
        internal System.Windows.Controls.Button btnWriteChannel;
        
        internal System.Windows.Controls.ComboBox cmbCommunicationRate;
        
        internal System.Windows.Controls.Button btnReadCommunicationRate;
        
        internal System.Windows.Controls.Button btnWriteCommunicationRate;
        
        internal System.Windows.Controls.Button btnVersion;
        
        internal System.Windows.Controls.Button btnSelectSignalQuality;
        
        internal System.Windows.Controls.ComboBox cmbSleepCycle;
        
        internal System.Windows.Controls.Button btnReadSleepCycle;
        
        internal System.Windows.Controls.Button btnWriteSleepCycle;
        
        internal System.Windows.Controls.ComboBox cmbWakeupDuration;
        
        internal System.Windows.Controls.Button btnReadWakeupDuration;
        
        internal System.Windows.Controls.Button btnWriteWakeupDuration;
        
        internal System.Windows.Controls.Button btnReadMacAddress;
        
        internal System.Windows.Controls.Button btnWriteMacAddress;
        
        internal System.Windows.Controls.Button btnReadNetid;
        
        internal System.Windows.Controls.Button btnWriteNetid;
        
        internal System.Windows.Controls.ComboBox cmbWorkModel;
        
        internal System.Windows.Controls.TextBox texttargetAddress;
        
        internal System.Windows.Controls.ComboBox cmbTranparentModel;
        
        internal System.Windows.Controls.TextBox textTransparentAddress;
        
        internal System.Windows.Controls.Button btnWriteWorkType;
        
        internal System.Windows.Controls.DataGrid membersDataGrid;
        
        internal System.Windows.Controls.ComboBox cmbPortName;
        
        internal System.Windows.Controls.Button btnConnection;
        
        internal System.Windows.Controls.Button btnClearMessageList;
        
        internal System.Windows.Controls.Button btnSendData;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "8.0.2.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/LoraDebugTool;component/uscontrolview/homecontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\UsControlView\HomeControl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "8.0.2.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.MainScrollViewer = ((System.Windows.Controls.ScrollViewer)(target));
            return;
            case 2:
            this.cmbSerialBaund = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 3:
            this.btnReadBaund = ((System.Windows.Controls.Button)(target));
            return;
            case 4:
            this.btnWriteBaund = ((System.Windows.Controls.Button)(target));
            return;
            case 5:
            this.cmbAckState = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 6:
            this.btnReadAck = ((System.Windows.Controls.Button)(target));
            return;
            case 7:
            this.btnWriteAck = ((System.Windows.Controls.Button)(target));
            return;
            case 8:
            this.cmbRetransmissionsNumber = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 9:
            this.btnReadRetransmissionsNumber = ((System.Windows.Controls.Button)(target));
            return;
            case 10:
            this.btnWriteRetransmissionsNumber = ((System.Windows.Controls.Button)(target));
            return;
            case 11:
            this.cmbLowPowerState = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 12:
            this.btnReadLowPowerState = ((System.Windows.Controls.Button)(target));
            return;
            case 13:
            this.btnWriteLowPowerState = ((System.Windows.Controls.Button)(target));
            return;
            case 14:
            this.cmbTransparentMethod = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 15:
            this.btnReadTransparentMethod = ((System.Windows.Controls.Button)(target));
            return;
            case 16:
            this.btnWriteTransparentMethod = ((System.Windows.Controls.Button)(target));
            return;
            case 17:
            this.btnReadTargetAddress = ((System.Windows.Controls.Button)(target));
            return;
            case 18:
            this.btnWriteTargetAddress = ((System.Windows.Controls.Button)(target));
            return;
            case 19:
            this.cmbDuallinemodestatus = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 20:
            this.btnReadDuallinemodestatus = ((System.Windows.Controls.Button)(target));
            return;
            case 21:
            this.btnWriteDuallinemodestatus = ((System.Windows.Controls.Button)(target));
            return;
            case 22:
            this.cmbSTAT = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 23:
            this.btnReadSTAT = ((System.Windows.Controls.Button)(target));
            return;
            case 24:
            this.btnWriteSTAT = ((System.Windows.Controls.Button)(target));
            return;
            case 25:
            this.btnWriteKeyConfigure = ((System.Windows.Controls.Button)(target));
            return;
            case 26:
            this.btnSaveConfigure = ((System.Windows.Controls.Button)(target));
            return;
            case 27:
            this.btnRestoreFactorySettings = ((System.Windows.Controls.Button)(target));
            return;
            case 28:
            this.btnSoftResetSettings = ((System.Windows.Controls.Button)(target));
            return;
            case 29:
            this.cmbPower = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 30:
            this.btnReadPower = ((System.Windows.Controls.Button)(target));
            return;
            case 31:
            this.btnWritePower = ((System.Windows.Controls.Button)(target));
            return;
            case 32:
            this.cmbChannel = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 33:
            this.btnReadChannel = ((System.Windows.Controls.Button)(target));
            return;
            case 34:
            this.btnWriteChannel = ((System.Windows.Controls.Button)(target));
            return;
            case 35:
            this.cmbCommunicationRate = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 36:
            this.btnReadCommunicationRate = ((System.Windows.Controls.Button)(target));
            return;
            case 37:
            this.btnWriteCommunicationRate = ((System.Windows.Controls.Button)(target));
            return;
            case 38:
            this.btnVersion = ((System.Windows.Controls.Button)(target));
            return;
            case 39:
            this.btnSelectSignalQuality = ((System.Windows.Controls.Button)(target));
            return;
            case 40:
            this.cmbSleepCycle = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 41:
            this.btnReadSleepCycle = ((System.Windows.Controls.Button)(target));
            return;
            case 42:
            this.btnWriteSleepCycle = ((System.Windows.Controls.Button)(target));
            return;
            case 43:
            this.cmbWakeupDuration = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 44:
            this.btnReadWakeupDuration = ((System.Windows.Controls.Button)(target));
            return;
            case 45:
            this.btnWriteWakeupDuration = ((System.Windows.Controls.Button)(target));
            return;
            case 46:
            this.btnReadMacAddress = ((System.Windows.Controls.Button)(target));
            return;
            case 47:
            this.btnWriteMacAddress = ((System.Windows.Controls.Button)(target));
            return;
            case 48:
            this.btnReadNetid = ((System.Windows.Controls.Button)(target));
            return;
            case 49:
            this.btnWriteNetid = ((System.Windows.Controls.Button)(target));
            return;
            case 50:
            this.cmbWorkModel = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 51:
            this.texttargetAddress = ((System.Windows.Controls.TextBox)(target));
            return;
            case 52:
            this.cmbTranparentModel = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 53:
            this.textTransparentAddress = ((System.Windows.Controls.TextBox)(target));
            return;
            case 54:
            this.btnWriteWorkType = ((System.Windows.Controls.Button)(target));
            return;
            case 55:
            this.membersDataGrid = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 56:
            this.cmbPortName = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 57:
            this.btnConnection = ((System.Windows.Controls.Button)(target));
            return;
            case 58:
            this.btnClearMessageList = ((System.Windows.Controls.Button)(target));
            return;
            case 59:
            this.btnSendData = ((System.Windows.Controls.Button)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
