/*
 * Lets the user load one XML Schema file and check the text typed into the text box against it,
 * showing the outcome in the status bar. Both toolbar buttons share one XMLValidator instance, so
 * a loaded schema stays in effect for every later Validate click until another file is loaded.
 * Editing the text resets the result panel, so an earlier verdict isn't left on screen for changed
 * text.
 */
#define DEBUG

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Collections.Generic;

namespace MILEDEX.OnlineLogger
{
	public class FormXmlValidator : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolBar tbarTop;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.ToolBarButton tbtnGetSchema;
		private System.Windows.Forms.OpenFileDialog openFDSchema;
		private System.Windows.Forms.ToolBarButton tbtnValidate;
		private System.Windows.Forms.TextBox txtXmlDocument;
		private System.Windows.Forms.StatusBarPanel statusPanelResult;
		private System.Windows.Forms.StatusBarPanel statusPanelSchema;
		
		/// <summary>
		/// Held for the form's lifetime; the schemas added to it persist across clicks.
		/// </summary>
		XMLValidator theXMLValidator = new XMLValidator();


		private System.ComponentModel.Container components;

		public FormXmlValidator()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbarTop = new System.Windows.Forms.ToolBar();
			this.tbtnGetSchema = new System.Windows.Forms.ToolBarButton();
			this.tbtnValidate = new System.Windows.Forms.ToolBarButton();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusPanelResult = new System.Windows.Forms.StatusBarPanel();
			this.statusPanelSchema = new System.Windows.Forms.StatusBarPanel();
			this.openFDSchema = new System.Windows.Forms.OpenFileDialog();
			this.txtXmlDocument = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.statusPanelResult)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusPanelSchema)).BeginInit();
			this.SuspendLayout();
			// 
			// tbarTop
			// 
			this.tbarTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tbarTop.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.tbtnGetSchema,
																					   this.tbtnValidate});
			this.tbarTop.DropDownArrows = true;
			this.tbarTop.Location = new System.Drawing.Point(0, 0);
			this.tbarTop.Name = "tbarTop";
			this.tbarTop.ShowToolTips = true;
			this.tbarTop.Size = new System.Drawing.Size(392, 44);
			this.tbarTop.TabIndex = 0;
			this.tbarTop.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbarTop_ButtonClick);
			// 
			// tbtnGetSchema
			// 
			this.tbtnGetSchema.Text = "XML Schema";
			this.tbtnGetSchema.ToolTipText = "Open an XML Schema file to validate against";
			// 
			// tbtnValidate
			// 
			this.tbtnValidate.Text = "Validate";
			this.tbtnValidate.ToolTipText = "Validate the text against the XML Schema";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 320);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						   this.statusPanelResult,
																						   this.statusPanelSchema});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(392, 22);
			this.statusBar1.TabIndex = 1;
			this.statusBar1.Text = "statusBar1";
			// 
			// statusPanelResult
			// 
			this.statusPanelResult.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusPanelResult.Text = "<not validated>";
			this.statusPanelResult.Width = 92;
			// 
			// statusPanelSchema
			// 
			this.statusPanelSchema.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusPanelSchema.Text = "<No file loaded>";
			this.statusPanelSchema.Width = 284;
			// 
			// openFDSchema
			// 
			this.openFDSchema.Filter = "XML Schema Files (*.xsd)|*.xsd|All Files (*.*)|*.*";
			// 
			// txtXmlDocument
			// 
			this.txtXmlDocument.AcceptsReturn = true;
			this.txtXmlDocument.AcceptsTab = true;
			this.txtXmlDocument.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtXmlDocument.Location = new System.Drawing.Point(0, 44);
			this.txtXmlDocument.Multiline = true;
			this.txtXmlDocument.Name = "txtXmlDocument";
			this.txtXmlDocument.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtXmlDocument.Size = new System.Drawing.Size(392, 276);
			this.txtXmlDocument.TabIndex = 2;
			this.txtXmlDocument.Text = "";
			this.txtXmlDocument.TextChanged += new System.EventHandler(this.txtXmlDocument_TextChanged);
			// 
			// FormXmlValidator
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 342);
			this.Controls.Add(this.txtXmlDocument);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.tbarTop);
			this.Name = "FormXmlValidator";
			this.Text = "FormXmlValidator";
			((System.ComponentModel.ISupportInitialize)(this.statusPanelResult)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusPanelSchema)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void tbarTop_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == tbtnGetSchema)
			{
				if  (openFDSchema.ShowDialog()==DialogResult.OK)
				{
					try
					{
						// Existing schemas are cleared before the new file is added, so if loading
						// throws, the validator is left holding no schema while the panel reports
						// the failure.
						theXMLValidator.ClearValidationSchemas();
						theXMLValidator.AddValidatingSchema("", openFDSchema.FileName);
						statusPanelSchema.Text = openFDSchema.FileName;
					}
					catch
					{
						// The schema panel names the file that failed to load rather than keeping
						// the previous name.
						statusPanelSchema.Text = string.Format("Failed to load {0}", openFDSchema.FileName); 
					}
				}
			}
			else if (e.Button == tbtnValidate)
			{
				try
				{
					string errorMessage;
					// Validate returns the verdict and hands back its message through the out
					// parameter; the message is shown only when validation fails.
					if  (theXMLValidator.Validate(txtXmlDocument.Text, out errorMessage))
					{
						statusPanelResult.Text = "Valid";
						MessageBox.Show("Valid");
					}
					else
					{
						statusPanelResult.Text = "NOT Valid";
						MessageBox.Show(string.Format("Validation failed... {0}", errorMessage));
					}
				}
				catch
				{
					// Any exception from validation only marks the result panel; no message box is
					// shown in this case.
					statusPanelResult.Text = "Exception!";
				}
			}
		}

		private void txtXmlDocument_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit invalidates the last verdict, so the panel returns to its initial text.
			statusPanelResult.Text = "<not validated>";
		}
	}
}
