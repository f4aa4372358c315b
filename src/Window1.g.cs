#pragma warning disable 1591

namespace DerbyDay {
    
    
    /// <summary>
    /// Window1
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class Window1 : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #line 36 "..\..\Window1.xaml"
        internal System.Windows.Controls.Menu mnuMain;
        
        #line default
        #line hidden
        
        
        #line 41 "..\..\Window1.xaml"
        internal System.Windows.Controls.MenuItem file_Save;
        
        #line default
        #line hidden
        
        
        #line 51 "..\..\Window1.xaml"
        internal System.Windows.Controls.Button btnRaceManager;
        
        #line default
        #line hidden
        
        
        #line 552 "..\..\Window1.xaml"
        internal System.Windows.Controls.Image bgImage;
        
        #line default
        #line hidden
        
        
        #line 565 "..\..\Window1.xaml"
        internal System.Windows.Controls.Grid bgAppTitle;
        
        #line default
        #line hidden
        
        
        #line 583 "..\..\Window1.xaml"
        internal System.Windows.Controls.DockPanel pnlMain;
        
        #line default
        #line hidden
        
        
        #line 589 "..\..\Window1.xaml"
        internal Kjs.AppLife.Update.Wpf.UpdateDisplay updateDisplay1;
        
        #line default
        #line hidden
        
        
        #line 608 "..\..\Window1.xaml"
        internal System.Windows.Controls.Image savingImage;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/DerbyDay;component/window1.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\Window1.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 7 "..\..\Window1.xaml"
            ((DerbyDay.Window1)(target)).Closing += new System.ComponentModel.CancelEventHandler(this.Window_Closing);
            
            #line default
            #line hidden
            
            #line 7 "..\..\Window1.xaml"
            ((DerbyDay.Window1)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
            
            #line default
            #line hidden
            return;
            case 2:
            this.mnuMain = ((System.Windows.Controls.Menu)(target));
            return;
            case 3:
            this.file_Save = ((System.Windows.Controls.MenuItem)(target));
            
            #line 41 "..\..\Window1.xaml"
            this.file_Save.Click += new System.Windows.RoutedEventHandler(this.file_Save_Click);
            
            #line default
            #line hidden
            return;
            case 4:
            this.btnRaceManager = ((System.Windows.Controls.Button)(target));
            return;
            case 5:
            this.bgImage = ((System.Windows.Controls.Image)(target));
            return;
            case 6:
            this.bgAppTitle = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.pnlMain = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 8:
            this.updateDisplay1 = ((Kjs.AppLife.Update.Wpf.UpdateDisplay)(target));
            return;
            case 9:
            this.savingImage = ((System.Windows.Controls.Image)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
