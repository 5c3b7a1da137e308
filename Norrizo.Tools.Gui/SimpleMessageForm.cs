/*
 * Shows a modal message dialog whose caption, icon and side image follow a message level, with
 * either a standard or a custom set of buttons, and returns the chosen result. Each public Show
 * overload builds a private-constructed form, and init fills the controls, sizes the window from
 * the title and docks the buttons control. protectedDisplay then moves to the form's thread if
 * needed, centers the form, logs the message by level, shows it modally, reads the result from the
 * buttons control and disposes the form. CustomButtons carries the texts, images and count from
 * which GetCorrespondingControl picks a ButtonsCustom control.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Both constructors are private, so instances come only from the static Show methods; each
	/// instance is displayed once, because protectedDisplay disposes it afterwards.
	/// </summary>
	public class SimpleMessageForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Copied from the constructor argument in init; protectedDisplay reads it to choose the
		/// log call, and Question is not logged at all.
		/// </summary>
		private MessageFormLevel level;
		
		/// <summary>
		/// Set once in init; its Result is what every Show overload returns. It must also be a
		/// UserControl, since setProperButtons casts it to one.
		/// </summary>
		private IMessageFormButtonsControl messageFormButtonsControl;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelButtonsHolder;
		private System.Windows.Forms.Label labelLevelImage;
		private System.Diagnostics.EventLog eventLog1;
		private System.Windows.Forms.GroupBox groupBoxMessage;
		private System.Windows.Forms.Panel panelMessage;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.LinkLabel linkLabelDetails;
		/// <summary>
		/// Its Text, not the raw message argument, is what protectedDisplay writes to the log.
		/// </summary>
		private Norrizo.Tools.Gui.ExtendedRichTextBox richTextBoxMessage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// InitializeComponent must run first, because init writes into the designer-created
		/// controls and GetCorrespondingControl is given this form as parent.
		/// </summary>
		private SimpleMessageForm(string title, string message, string details, MessageFormLevel level, MessageFormButtons buttons)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			init(title, message, details, level, GetCorrespondingControl(this, buttons));
		}

		/// <summary>
		/// Same steps as the other constructor; only the kind of buttons control differs.
		/// </summary>
		private SimpleMessageForm(string title, string message, string details, MessageFormLevel level, CustomButtons buttons)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			init(title, message, details, level, GetCorrespondingControl(this, buttons));
		}

		/// <summary>
		/// setProperButtons runs last because it may widen the form beyond the width computed here.
		/// </summary>
		private void init(string title, string message, string details, MessageFormLevel level, IMessageFormButtonsControl buttonsControl)
		{
			// Caption, window icon and side image all derive from the level; values outside the
			// known levels fall back to the error resources.
			this.Text = GetLevelLabel(level);
			this.Icon = GetLevelIcon(level);
			labelLevelImage.Image = GetLevelImage(level);

			this.messageFormButtonsControl = buttonsControl;

			// A null title falls back to the level caption just assigned, so Show(parent,
			// exception) displays the level label as its title.
			labelTitle.Text = (title == null) ? this.Text : title;
			ExtendedRichTextBox.AppendTextWithExternalLinks(richTextBoxMessage, message, this.Font);

			this.level = level;
			// The details link is shown only when details are given; its Tag keeps the formatted
			// details for the click handler and for the error log entries in protectedDisplay.
			if(details != null) // We have additional informations.
			{
				linkLabelDetails.Show();
				linkLabelDetails.Tag = StringTools.FormatStringForToolTip(details, 300);
			}

			// Width reserved for the level image in the width formula below.
			int iconSize = 50;

			int width;
			using(Graphics graphics = labelTitle.CreateGraphics())
			{
				// The title is measured from the title argument, not from the fallback caption.
				// Width is 100 + 50 + title width, capped at 600: a 300 px title gives 450, a 500
				// px title gives 650 and is capped to 600.
				width = Math.Min(600, 100 + iconSize +
				                      (int)graphics.MeasureString(title, labelTitle.Font).Width);
			}
			// Floor of 400: a 100 px title gives 250, which is raised to 400.
			width = Math.Max(width, 400);

			this.Width = width;
			// The form can still grow past 600 here if the buttons control is wider than its
			// holder panel.
			setProperButtons(buttonsControl);
		}

		public static MessageFormDialogResult Show(Form parentForm, string title, string message, MessageFormLevel level, MessageFormButtons buttons)
		{
			// details is null, so the details link stays as the designer left it and nothing is
			// appended to log entries.
			SimpleMessageForm form = new SimpleMessageForm(title, message, null, level, buttons);
			return form.protectedDisplay(parentForm);
		}

		public static MessageFormDialogResult Show(Form parentForm, string title, string message, MessageFormLevel level, CustomButtons buttons)
		{
			SimpleMessageForm form = new SimpleMessageForm(title, message, null, level, buttons);
			return form.protectedDisplay(parentForm);
		}

		/// <summary>
		/// Shortcut for an Ok-only dialog.
		/// </summary>
		public static MessageFormDialogResult Show(Form parentForm, string title, string message, MessageFormLevel level)
		{
			SimpleMessageForm form = new SimpleMessageForm(title,
			                                               message,
			                                               null,
			                                               level,
			                                               MessageFormButtons.Ok);
			return form.protectedDisplay(parentForm);
		}

		public static MessageFormDialogResult Show(Form parentForm, string title, Exception exception)
		{
			// ApplicationException and its subclasses map to DsetaError; any other exception maps
			// to CodeError, which changes caption, images and the log call.
			MessageFormLevel level = (exception is ApplicationException) ? MessageFormLevel.DsetaError : MessageFormLevel.CodeError;

			// exception.ToString() holds the type, message and stack trace, so these end up behind
			// the details link and in the error log entry.
			SimpleMessageForm form = new SimpleMessageForm(title, exception.Message, exception.ToString(), level, MessageFormButtons.Ok);
			return form.protectedDisplay(parentForm);
		}

		public static MessageFormDialogResult Show(Form parentForm, Exception exception)
		{
			// A null title makes init use the level caption.
			return Show(parentForm, null, exception);
		}

		/// <summary>
		/// Doesn't add the internal exception informations, so it remains in short.
		/// </summary>
		/// <param name="parentForm"></param>
		/// <param name="exception"></param>
		/// <returns></returns>
		public static MessageFormDialogResult ShowExceptionInShort(Form parentForm, Exception exception)
		{
			// Same level choice as Show(Form, string, Exception).
			MessageFormLevel level = (exception is ApplicationException) ? MessageFormLevel.DsetaError : MessageFormLevel.CodeError;
			
			// The title uses the runtime type's short name, e.g. "Error:
			// InvalidOperationException".
			SimpleMessageForm form = new SimpleMessageForm("Error: "+exception.GetType().Name,
			                                               exception.Message, 
			                                               null, // Only place we stay in short 
			                                               level, 
			                                               MessageFormButtons.Ok);
			return form.protectedDisplay(parentForm);
		}


		/// <summary>
		/// Each of the five levels has its own resource string; any other value gets the same text
		/// as DsetaError.
		/// </summary>
		public static string GetLevelLabel(MessageFormLevel level)
		{
			switch(level)
			{
				case MessageFormLevel.Question: return Norrizo.Tools.Gui.Properties.Resources.InformationLevelQuestion;
				case MessageFormLevel.Info: return Norrizo.Tools.Gui.Properties.Resources.InformationLevelInformation;
				case MessageFormLevel.Warning: return Norrizo.Tools.Gui.Properties.Resources.InformationLevelWarning;
				case MessageFormLevel.DsetaError: return Norrizo.Tools.Gui.Properties.Resources.InformationLevelError;
				case MessageFormLevel.CodeError: return Norrizo.Tools.Gui.Properties.Resources.InformationLevelInternalError;
				default: return Norrizo.Tools.Gui.Properties.Resources.InformationLevelError;
			}
		}

		/// <summary>
		/// Window icon for the level; unmatched values use the DsetaError icon.
		/// </summary>
		public static Icon GetLevelIcon(MessageFormLevel level)
		{
			switch(level)
			{
				case MessageFormLevel.Info:	return Norrizo.Tools.Gui.Properties.Resources.InfoIcon;

				case MessageFormLevel.Warning: return Norrizo.Tools.Gui.Properties.Resources.WarningIcon;

				case MessageFormLevel.DsetaError: return Norrizo.Tools.Gui.Properties.Resources.DsetaErrorIcon;

				case MessageFormLevel.CodeError: return Norrizo.Tools.Gui.Properties.Resources.CodeErrorIcon;
	
				case MessageFormLevel.Question:	return Norrizo.Tools.Gui.Properties.Resources.QuestionIcon;

				default: return Norrizo.Tools.Gui.Properties.Resources.DsetaErrorIcon;
			}
		}

		/// <summary>
		/// Image placed in labelLevelImage by init, replacing the Question image set by the
		/// designer; unmatched values use the DsetaError image.
		/// </summary>
		public static Image GetLevelImage(MessageFormLevel level)
		{
			switch(level)
			{
				case MessageFormLevel.Info:	return Norrizo.Tools.Gui.Properties.Resources.Info;

				case MessageFormLevel.Warning: return Norrizo.Tools.Gui.Properties.Resources.Warning;

				case MessageFormLevel.DsetaError: return Norrizo.Tools.Gui.Properties.Resources.DsetaError;

				case MessageFormLevel.CodeError: return Norrizo.Tools.Gui.Properties.Resources.CodeError;

				case MessageFormLevel.Question:	return Norrizo.Tools.Gui.Properties.Resources.Question;

				default: return Norrizo.Tools.Gui.Properties.Resources.DsetaError;
			}
		}


		/// <summary>
		/// Lets protectedDisplay pass itself to Control.Invoke when called from another thread.
		/// </summary>
		private delegate MessageFormDialogResult DisplayDelegate(Form parentForm);

		/// <summary>
		/// Set while a failure is shown, so that the failure of its own dialog is not shown again.
		/// </summary>
		[ThreadStatic]
		private static bool showingFailure;

		/// <summary>
		/// Must run only once per instance, since the finally block disposes the form. The order
		/// is: marshal, center, log, show modally, read the result, dispose.
		/// </summary>
		private MessageFormDialogResult protectedDisplay(Form parentForm)
		{
			// The call is re-run through Invoke and its boxed result cast back; the outer call
			// returns before the try, so only the re-entered call shows and disposes the form.
			if(InvokeRequired)
			{
				return (MessageFormDialogResult)this.Invoke(new DisplayDelegate(protectedDisplay), new Object[]{parentForm});
			}

			try
			{
				// Centering is inside the try, so a failure here is reported like a display
				// failure.
				DrawingTools.CenterForm(this, parentForm);

				// If we can, we log the Info / Warning / Error.
				switch(level)
				{
					case MessageFormLevel.Info:
						Log.AdminInfo(Text, richTextBoxMessage.Text);
						break;
					case MessageFormLevel.Warning:
						Log.Warning(Text, richTextBoxMessage.Text);
						break;
					case MessageFormLevel.DsetaError:
						// Both error levels append the details Tag to the logged text; Info and
						// Warning log only the message text.
						Log.DsetaError(Text, richTextBoxMessage.Text+(linkLabelDetails.Tag==null? "" : linkLabelDetails.Tag.ToString())); 
						break;
					case MessageFormLevel.CodeError:
						Log.CodeError(Text, richTextBoxMessage.Text+(linkLabelDetails.Tag==null? "" : linkLabelDetails.Tag.ToString())); 
						break;
				}
		
				// A null or already disposed parent is not used as owner; the dialog is then shown
				// without one.
				if(parentForm==null || parentForm.IsDisposed)
				{
					this.ShowDialog();
				}
				else
				{
					this.ShowDialog(parentForm);
				}	
				// The result is read after the modal loop ends and before the finally block
				// disposes the form.
				return messageFormButtonsControl.Result;
			}
			catch(Exception exception)
			{
				// Any failure while centering, logging or showing is reported in a nested error
				// dialog with this form as parent, unless that dialog fails in turn. The caller then
				// receives the result of a dialog closed without a choice.
				if(!showingFailure)
				{
					// Set before the nested Show so that, if that dialog fails too, its own catch
					// sees the flag and does not open a third dialog. Being thread-static, each
					// thread keeps its own flag.
					showingFailure = true;
					try
					{
						SimpleMessageForm.Show(this, exception);
					}
					finally
					{
						// Cleared in finally, so a later failure on this thread can still be
						// reported even when the nested dialog threw.
						showingFailure = false;
					}
				}
				return messageFormButtonsControl.Result;
			}
			finally
			{
				// Shown with ShowDialog, the form is not disposed when it closes.
				Dispose();
			}
		}

		/// <summary>
		/// A count from 1 to 5 selects ButtonsCustom1 to ButtonsCustom5, passing only the first
		/// that many text and image pairs; later pairs are ignored. The CustomButtons constructors
		/// only produce counts 1 to 5; any other count throws.
		/// </summary>
		public static IMessageFormButtonsControl GetCorrespondingControl(Form parentForm, CustomButtons customButtons)
		{
			if(customButtons.NumberOfButtons == 1)
			{
				return new ButtonsCustom1(parentForm, customButtons.CustomButton1Text, 
					                                  customButtons.CustomButton1Image);
			}
			if(customButtons.NumberOfButtons == 2)
			{
				return new ButtonsCustom2(parentForm, customButtons.CustomButton1Text, 
					                                  customButtons.CustomButton1Image, 
					                                  customButtons.CustomButton2Text, 
					                                  customButtons.CustomButton2Image);
			}
			if(customButtons.NumberOfButtons == 3)
			{
				return new ButtonsCustom3(parentForm, customButtons.CustomButton1Text, 
					                                  customButtons.CustomButton1Image, 
					                                  customButtons.CustomButton2Text, 
					                                  customButtons.CustomButton2Image, 
					                                  customButtons.CustomButton3Text, 
					                                  customButtons.CustomButton3Image
					                                  );
			}
			if(customButtons.NumberOfButtons == 4)
			{
				return new ButtonsCustom4(parentForm, customButtons.CustomButton1Text, 
					                                  customButtons.CustomButton1Image, 
					                                  customButtons.CustomButton2Text, 
					                                  customButtons.CustomButton2Image, 
					                                  customButtons.CustomButton3Text, 
					                                  customButtons.CustomButton3Image,
					                                  customButtons.CustomButton4Text, 
					                                  customButtons.CustomButton4Image);
			}
			if(customButtons.NumberOfButtons == 5)
			{
				return new ButtonsCustom5(parentForm, customButtons.CustomButton1Text, 
					                                  customButtons.CustomButton1Image, 
					                                  customButtons.CustomButton2Text, 
					                                  customButtons.CustomButton2Image, 
					                                  customButtons.CustomButton3Text, 
					                                  customButtons.CustomButton3Image,
					                                  customButtons.CustomButton4Text, 
					                                  customButtons.CustomButton4Image, 
					                                  customButtons.CustomButton5Text, 
					                                  customButtons.CustomButton5Image);
			}
			throw new NotImplementedException("Custom controls with "+customButtons.NumberOfButtons+
				                              " can't be created");

		}
		/// <summary>
		/// Each of the five MessageFormButtons values maps to its own control; any other value
		/// throws NotImplementedException.
		/// </summary>
		public static IMessageFormButtonsControl GetCorrespondingControl(Form parentForm, MessageFormButtons buttons)
		{
			switch(buttons)
			{
				case MessageFormButtons.Ok: return new ButtonsOkControl(parentForm);
				case MessageFormButtons.OkCancel: return new ButtonsOkCancelControl(parentForm);
				case MessageFormButtons.YesNo: return new ButtonsYesNoControl(parentForm);
				case MessageFormButtons.YesCancel: return new ButtonsYesCancelControl(parentForm);
				case MessageFormButtons.YesNoCancel: return new ButtonsYesNoCancelControl(parentForm);
				default: throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException if the control is not a UserControl. If the buttons
		/// control is 320 px wide and the holder 250 px, the difference of 70 is added to the form
		/// width and minimum width, and the holder moves 70 left while growing by 70, so its right
		/// edge stays put.
		/// </summary>
		private void setProperButtons(IMessageFormButtonsControl buttons)
		{
			UserControl buttonsControl = (UserControl)buttons;
			if(buttonsControl.Width>panelButtonsHolder.Width)
			{
				int enlargedWidth = buttonsControl.Width-panelButtonsHolder.Width;
				this.Width += enlargedWidth;
				this.MinimumSize = new Size(this.MinimumSize.Width+enlargedWidth, this.MinimumSize.Height);
				panelButtonsHolder.Location= new Point(panelButtonsHolder.Location.X-enlargedWidth, 
					                                   panelButtonsHolder.Location.Y);
				panelButtonsHolder.Width+=enlargedWidth;
			}
			// Docked right inside the holder, the buttons sit against the holder's right edge.
			buttonsControl.Parent = panelButtonsHolder;
			buttonsControl.Dock = DockStyle.Right;
		}




		/// <summary>
		/// Shows the details Tag in a standard message box after StringTools.IndentString lays it
		/// out with braces, semicolons and tabs. Any exception is logged and not rethrown, so the
		/// dialog stays usable.
		/// </summary>
		private void linkLabelDetails_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				MessageBox.Show(this, 
								StringTools.IndentString("{", "}", ";", '\t', (string)linkLabelDetails.Tag),
								"Support Informations", 
					            MessageBoxButtons.OK, 
					            MessageBoxIcon.Asterisk);
			}
			catch(Exception ex)
			{
				Log.CodeError(ex);
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns the toolTip; it is disposed only on an explicit Dispose, not from a
			// finalizer.
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleMessageForm));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panelButtonsHolder = new System.Windows.Forms.Panel();
			this.linkLabelDetails = new System.Windows.Forms.LinkLabel();
			this.labelLevelImage = new System.Windows.Forms.Label();
			this.groupBoxMessage = new System.Windows.Forms.GroupBox();
			this.panelMessage = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.eventLog1 = new System.Diagnostics.EventLog();
			this.richTextBoxMessage = new Norrizo.Tools.Gui.ExtendedRichTextBox();
			this.groupBoxMessage.SuspendLayout();
			this.panelMessage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 500000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 100;
			this.toolTip.ShowAlways = true;
			// 
			// panelButtonsHolder
			// 
			resources.ApplyResources(this.panelButtonsHolder, "panelButtonsHolder");
			this.panelButtonsHolder.Name = "panelButtonsHolder";
			// 
			// linkLabelDetails
			// 
			resources.ApplyResources(this.linkLabelDetails, "linkLabelDetails");
			this.linkLabelDetails.Name = "linkLabelDetails";
			this.linkLabelDetails.TabStop = true;
			this.linkLabelDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelDetails_LinkClicked);
			// 
			// labelLevelImage
			// 
			this.labelLevelImage.Image = Norrizo.Tools.Gui.Properties.Resources.Question;
			resources.ApplyResources(this.labelLevelImage, "labelLevelImage");
			this.labelLevelImage.Name = "labelLevelImage";
			// 
			// groupBoxMessage
			// 
			resources.ApplyResources(this.groupBoxMessage, "groupBoxMessage");
			this.groupBoxMessage.Controls.Add(this.panelMessage);
			this.groupBoxMessage.Name = "groupBoxMessage";
			this.groupBoxMessage.TabStop = false;
			// 
			// panelMessage
			// 
			resources.ApplyResources(this.panelMessage, "panelMessage");
			this.panelMessage.Controls.Add(this.richTextBoxMessage);
			this.panelMessage.Name = "panelMessage";
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.AutoEllipsis = true;
			this.labelTitle.Name = "labelTitle";
			// 
			// eventLog1
			// 
			this.eventLog1.SynchronizingObject = this;
			// 
			// richTextBoxMessage
			// 
			this.richTextBoxMessage.BackColor = System.Drawing.SystemColors.Control;
			this.richTextBoxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.richTextBoxMessage, "richTextBoxMessage");
			this.richTextBoxMessage.Name = "richTextBoxMessage";
			// 
			// SimpleMessageForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.linkLabelDetails);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.groupBoxMessage);
			this.Controls.Add(this.labelLevelImage);
			this.Controls.Add(this.panelButtonsHolder);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SimpleMessageForm";
			this.groupBoxMessage.ResumeLayout(false);
			this.panelMessage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}

	/// <summary>
	/// Read-only description of one to five custom buttons, each with a text and an optional image;
	/// NumberOfButtons decides which control GetCorrespondingControl builds.
	/// </summary>
	public class CustomButtons
	{
		/// <summary>
		/// Readonly; after construction it is between 1 and 5.
		/// </summary>
		public readonly int NumberOfButtons;
		
		private string customButton1Text;
		private string customButton2Text;
		private string customButton3Text;
		private string customButton4Text;
		private string customButton5Text;
		private Image customButton1Image;
		private Image customButton2Image;
		private Image customButton3Image;
		private Image customButton4Image;
		private Image customButton5Image;

		public string CustomButton1Text
		{
			get { return customButton1Text; }
		}
		public string CustomButton2Text
		{
			get { return customButton2Text; }
		}
		public string CustomButton3Text
		{
			get { return customButton3Text; }
		}
		public string CustomButton4Text
		{
			get { return customButton4Text; }
		}
		public string CustomButton5Text
		{
			get { return customButton5Text; }
		}
		public Image CustomButton1Image
		{
			get { return customButton1Image; }
		}
		public Image CustomButton2Image
		{
			get { return customButton2Image; }
		}
		public Image CustomButton3Image
		{
			get { return customButton3Image; }
		}
		public Image CustomButton4Image
		{
			get { return customButton4Image; }
		}
		public Image CustomButton5Image
		{
			get { return customButton5Image; }
		}


		/// <summary>
		/// Text-only constructors leave every image null. Each shorter constructor runs the full
		/// one first, which sets the count to 5, and then overwrites it with its own count; a
		/// readonly field may be assigned in any constructor body.
		/// </summary>
		public CustomButtons(string customButton1Text)
		: this(customButton1Text, null,
		       null, null,
		       null, null,
		       null, null,
		       null, null)
		{
			// Overwrites the 5 set by the full constructor, so ButtonsCustom1 is chosen.
			NumberOfButtons = 1;
		}

		public CustomButtons(string customButton1Text, 
		                     string customButton2Text)
		: this(customButton1Text, null,
		       customButton2Text, null,
		       null, null,
		       null, null,
		       null, null)
		{
			NumberOfButtons = 2;
		}

		public CustomButtons(string customButton1Text, 
		                     string customButton2Text, 
		                     string customButton3Text)
		: this(customButton1Text, null,
		       customButton2Text, null,
		       customButton3Text, null,
		       null, null,
		       null, null)
		{
			NumberOfButtons = 3;
		}
		/// <summary>
		/// Same as the one-text constructor but keeps an image for the first button.
		/// </summary>
		public CustomButtons(string customButton1Text, 
		                     Image customButton1Image)
		: this(customButton1Text, customButton1Image,
		       null, null,
		       null, null,
		       null, null,
		       null, null)
		{
			NumberOfButtons = 1;
		}

		public CustomButtons(string customButton1Text, 
		                     Image customButton1Image,
		                     string customButton2Text,
		                     Image customButton2Image)
		: this(customButton1Text, customButton1Image,
		       customButton2Text, customButton2Image,
		       null, null,
		       null, null,
		       null, null)
		{
			NumberOfButtons = 2;
		}

		public CustomButtons(string customButton1Text, 
		                     Image customButton1Image,
		                     string customButton2Text,
		                     Image customButton2Image,
		                     string customButton3Text,
		                     Image customButton3Image)
		: this(customButton1Text, customButton1Image,
		       customButton2Text, customButton2Image,
		       customButton3Text, customButton3Image,
		       null, null,
		       null, null)
		{
			NumberOfButtons = 3;
		}

		public CustomButtons(string customButton1Text, 
		                     Image customButton1Image,
		                     string customButton2Text,
		                     Image customButton2Image,
		                     string customButton3Text,
		                     Image customButton3Image,
		                     string customButton4Text,
		                     Image customButton4Image)
		: this(customButton1Text, customButton1Image,
		       customButton2Text, customButton2Image,
		       customButton3Text, customButton3Image,
		       customButton4Text, customButton4Image,
		       null, null)
		{
			NumberOfButtons = 4;
		}

		/// <summary>
		/// The count here is 5 no matter which arguments are null, so passing null for buttons 4
		/// and 5 still leads to a five-button control.
		/// </summary>
		public CustomButtons(string customButton1Text, 
		                     Image customButton1Image,
		                     string customButton2Text,
		                     Image customButton2Image,
		                     string customButton3Text,
		                     Image customButton3Image,
		                     string customButton4Text,
		                     Image customButton4Image,
		                     string customButton5Text,
		                     Image customButton5Image)
		{
			NumberOfButtons = 5;

			this.customButton1Text = customButton1Text;
			this.customButton2Text = customButton2Text;
			this.customButton3Text = customButton3Text;
			this.customButton4Text = customButton4Text;
			this.customButton5Text = customButton5Text;
			
			this.customButton1Image = customButton1Image;
			this.customButton2Image = customButton2Image;
			this.customButton3Image = customButton3Image;
			this.customButton4Image = customButton4Image;
			this.customButton5Image = customButton5Image;
		}	
	}
}
