namespace Norrizo.Tools.Gui
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;

    public class ImagesRessourcesManager : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.ImageList imageListForNullValueCheckBox;
        private System.Windows.Forms.ImageList imageListForDateTimeControl;
        private System.Windows.Forms.ImageList imageListForImageControl;
        private System.Windows.Forms.ImageList imageListForNodeListControl;
        private System.Windows.Forms.ImageList imageListForTextBoxControl;
        private System.Windows.Forms.ImageList imageListForExtendedGroupBoxCollapseIcons;
        private System.Windows.Forms.ImageList imageListForExtendedGroupBox;
        private System.Windows.Forms.ImageList imageListForMessageProvider;
        private System.Windows.Forms.ImageList imageListForPasswordSecurity;
        static private ImagesRessourcesManager singleton;

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImagesRessourcesManager));
			this.imageListForNullValueCheckBox = new System.Windows.Forms.ImageList(this.components);
			this.imageListForDateTimeControl = new System.Windows.Forms.ImageList(this.components);
			this.imageListForImageControl = new System.Windows.Forms.ImageList(this.components);
			this.imageListForNodeListControl = new System.Windows.Forms.ImageList(this.components);
			this.imageListForTextBoxControl = new System.Windows.Forms.ImageList(this.components);
			this.imageListForExtendedGroupBoxCollapseIcons = new System.Windows.Forms.ImageList(this.components);
			this.imageListForExtendedGroupBox = new System.Windows.Forms.ImageList(this.components);
			this.imageListForMessageProvider = new System.Windows.Forms.ImageList(this.components);
			this.imageListForPasswordSecurity = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageListForNullValueCheckBox
			// 
			this.imageListForNullValueCheckBox.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForNullValueCheckBox.ImageStream")));
			this.imageListForNullValueCheckBox.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListForNullValueCheckBox.Images.SetKeyName(0, "NotNullValue");
			this.imageListForNullValueCheckBox.Images.SetKeyName(1, "NotNullValueHover");
			this.imageListForNullValueCheckBox.Images.SetKeyName(2, "NullValue");
			this.imageListForNullValueCheckBox.Images.SetKeyName(3, "NullValueHover");
			this.imageListForNullValueCheckBox.Images.SetKeyName(4, "NullValueReadOnly");
			// 
			// imageListForDateTimeControl
			// 
			this.imageListForDateTimeControl.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForDateTimeControl.ImageStream")));
			this.imageListForDateTimeControl.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListForDateTimeControl.Images.SetKeyName(0, "BackroundNull");
			this.imageListForDateTimeControl.Images.SetKeyName(1, "BackroundNullClicked");
			this.imageListForDateTimeControl.Images.SetKeyName(2, "BackroundNullReadOnly");
			// 
			// imageListForImageControl
			// 
			this.imageListForImageControl.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForImageControl.ImageStream")));
			this.imageListForImageControl.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListForImageControl.Images.SetKeyName(0, "BackroundNull");
			this.imageListForImageControl.Images.SetKeyName(1, "BackroundNullClicked");
			this.imageListForImageControl.Images.SetKeyName(2, "BackroundNullReadOnly");
			// 
			// imageListForNodeListControl
			// 
			this.imageListForNodeListControl.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForNodeListControl.ImageStream")));
			this.imageListForNodeListControl.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListForNodeListControl.Images.SetKeyName(0, "BackroundNull");
			this.imageListForNodeListControl.Images.SetKeyName(1, "BackroundNullReadOnly");
			// 
			// imageListForTextBoxControl
			// 
			this.imageListForTextBoxControl.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForTextBoxControl.ImageStream")));
			this.imageListForTextBoxControl.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListForTextBoxControl.Images.SetKeyName(0, "BackroundNull");
			this.imageListForTextBoxControl.Images.SetKeyName(1, "BackroundNullReadOnly");
			// 
			// imageListForExtendedGroupBoxCollapseIcons
			// 
			this.imageListForExtendedGroupBoxCollapseIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForExtendedGroupBoxCollapseIcons.ImageStream")));
			this.imageListForExtendedGroupBoxCollapseIcons.TransparentColor = System.Drawing.SystemColors.ControlLight;
			this.imageListForExtendedGroupBoxCollapseIcons.Images.SetKeyName(0, "-");
			this.imageListForExtendedGroupBoxCollapseIcons.Images.SetKeyName(1, "+");
			// 
			// imageListForExtendedGroupBox
			// 
			this.imageListForExtendedGroupBox.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForExtendedGroupBox.ImageStream")));
			this.imageListForExtendedGroupBox.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListForExtendedGroupBox.Images.SetKeyName(0, "InsertDisable");
			this.imageListForExtendedGroupBox.Images.SetKeyName(1, "InsertEnable");
			this.imageListForExtendedGroupBox.Images.SetKeyName(2, "SecondaryDisable");
			this.imageListForExtendedGroupBox.Images.SetKeyName(3, "SecondaryEnable");
			// 
			// imageListForMessageProvider
			// 
			this.imageListForMessageProvider.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForMessageProvider.ImageStream")));
			this.imageListForMessageProvider.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListForMessageProvider.Images.SetKeyName(0, "mandatory");
			this.imageListForMessageProvider.Images.SetKeyName(1, "modified");
			this.imageListForMessageProvider.Images.SetKeyName(2, "readonly");
			this.imageListForMessageProvider.Images.SetKeyName(3, "error");
			this.imageListForMessageProvider.Images.SetKeyName(4, "warning");
			this.imageListForMessageProvider.Images.SetKeyName(5, "modified_bis");
			this.imageListForMessageProvider.Images.SetKeyName(6, "modified_ter");
			// 
			// imageListForPasswordSecurity
			// 
			this.imageListForPasswordSecurity.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForPasswordSecurity.ImageStream")));
			this.imageListForPasswordSecurity.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListForPasswordSecurity.Images.SetKeyName(0, "High");
			this.imageListForPasswordSecurity.Images.SetKeyName(1, "Medium");
			this.imageListForPasswordSecurity.Images.SetKeyName(2, "Low");
			// 
			// ImagesRessourcesManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ImagesRessourcesManager";
			this.ResumeLayout(false);
		}
        #endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		private ImagesRessourcesManager()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			imageForNullCheckBox_not_null_disabled = imageListForNullValueCheckBox.Images[0];
			imageForNullCheckBox_not_null = imageListForNullValueCheckBox.Images[0];
			imageForNullCheckBox_not_null_hover = imageListForNullValueCheckBox.Images[1];
			imageForNullCheckBox_null = imageListForNullValueCheckBox.Images[2];
			imageForNullCheckBox_null_hover = imageListForNullValueCheckBox.Images[3];
			imageForNullCheckBox_null_disabled = imageListForNullValueCheckBox.Images[4];

			imageForMandatoryMessageTag = imageListForMessageProvider.Images[0];
			imageForModifiedMessageTag = imageListForMessageProvider.Images[1];
			imageForReadonlyMessageTag = imageListForMessageProvider.Images[2];
			imageForErrorMessageTag = imageListForMessageProvider.Images[3];
			imageForWarningMessageTag = imageListForMessageProvider.Images[4];

			imageForHighLevelMessageTag = imageListForPasswordSecurity.Images[0];
			imageForMediumLevelMessageTag = imageListForPasswordSecurity.Images[1];
			imageForLowLevelMessageTag = imageListForPasswordSecurity.Images[2];
		}

		static private ImagesRessourcesManager Singleton
		{
			get
			{
				if (singleton == null)
				{
					singleton = new ImagesRessourcesManager();
				}
				return singleton;
			}
		}

		private System.Drawing.Image imageForNullCheckBox_not_null_disabled;
		private System.Drawing.Image imageForNullCheckBox_not_null;
		private System.Drawing.Image imageForNullCheckBox_not_null_hover;
		private System.Drawing.Image imageForNullCheckBox_null;
		private System.Drawing.Image imageForNullCheckBox_null_hover;
		private System.Drawing.Image imageForNullCheckBox_null_disabled;

		private System.Drawing.Image imageForMandatoryMessageTag;
		private System.Drawing.Image imageForModifiedMessageTag;
		private System.Drawing.Image imageForReadonlyMessageTag;
		private System.Drawing.Image imageForErrorMessageTag;
		private System.Drawing.Image imageForWarningMessageTag;
		private System.Drawing.Image imageForLowLevelMessageTag;
		private System.Drawing.Image imageForMediumLevelMessageTag;
		private System.Drawing.Image imageForHighLevelMessageTag;

		static public System.Drawing.Image ImageForNullCheckBox_not_null_disabled
		{
			get
			{
				return null;
			}
		}

		static public System.Drawing.Image ImageForNullCheckBox_not_null
		{
			get
			{
				return Singleton.imageForNullCheckBox_not_null;
			}
		}

		static public System.Drawing.Image ImageForNullCheckBox_not_null_hover
		{
			get
			{
				return Singleton.imageForNullCheckBox_not_null_hover;
			}
		}

		static public System.Drawing.Image ImageForNullCheckBox_null
		{
			get
			{
				return Singleton.imageForNullCheckBox_null;
			}
		}

		static public System.Drawing.Image ImageForNullCheckBox_null_hover
		{
			get
			{
				return Singleton.imageForNullCheckBox_null_hover;
			}
		}

		static public System.Drawing.Image ImageForNullCheckBox_null_disabled
		{
			get
			{
				return Singleton.imageForNullCheckBox_null_disabled;
			}
		}

		static public System.Drawing.Image ImageForMandatoryMessageTag
		{
			get
			{
				return Singleton.imageForMandatoryMessageTag;
			}
		}

		static public System.Drawing.Image ImageForModifiedMessageTag
		{
			get
			{
				return Singleton.imageForModifiedMessageTag;
			}
		}

		static public System.Drawing.Image ImageForReadonlyMessageTag
		{
			get
			{
				return Singleton.imageForReadonlyMessageTag;
			}
		}

		static public System.Drawing.Image ImageForWarningMessageTag
		{
			get
			{
				return Singleton.imageForWarningMessageTag;
			}
		}

		static public System.Drawing.Image ImageForErrorMessageTag
		{
			get
			{
				return Singleton.imageForErrorMessageTag;
			}
		}

		static public System.Drawing.Image ImageForHighLevelMessageTag
		{
			get
			{
				return Singleton.imageForHighLevelMessageTag;
			}
		}

		static public System.Drawing.Image ImageForMediumLevelMessageTag
		{
			get
			{
				return Singleton.imageForMediumLevelMessageTag;
			}
		}

		static public System.Drawing.Image ImageForLowLevelMessageTag
		{
			get
			{
				return Singleton.imageForLowLevelMessageTag;
			}
		}

		static public System.Windows.Forms.ImageList ImageListForDateTimeControl
		{
			get
			{
				return Singleton.imageListForDateTimeControl;
			}
		}

		static public System.Windows.Forms.ImageList ImageListForImageControl
		{
			get
			{
				return Singleton.imageListForImageControl;
			}
		}

		static public System.Windows.Forms.ImageList ImageListForNodeListControl
		{
			get
			{
				return Singleton.imageListForNodeListControl;
			}
		}

		static public System.Windows.Forms.ImageList ImageListForNullValueCheckBox
		{
			get
			{
				return Singleton.imageListForNullValueCheckBox;
			}
		}

		static public System.Windows.Forms.ImageList ImageListForTextBoxControl
		{
			get
			{
				return Singleton.imageListForTextBoxControl;
			}
		}

		static public System.Windows.Forms.ImageList ImageListForExtendedGroupBox
		{
			get
			{
				return Singleton.imageListForExtendedGroupBox;
			}
		}

		static public System.Windows.Forms.ImageList ImageListForExtendedGroupBoxCollapseIcons
		{
			get
			{
				return Singleton.imageListForExtendedGroupBoxCollapseIcons;
			}
		}

		static public System.Windows.Forms.ImageList ImageListForMessageProvider
		{
			get
			{
				return Singleton.imageListForMessageProvider;
			}
		}
	}
}
