/*
 * Lets a user mark which of a branch's accounts are restricted, showing the branch's accounts in a
 * grid with one tick column and writing the ticked ones to the ADUserAccts table. On load the form
 * builds its title, reads four permission flags from the access string and shows the current
 * branch with an empty grid. Refresh and Switch Branch fill the grid from
 * ADModule.Get_Branch_Accounts for the branch number in the brancode box. Save deletes every
 * ADUserAccts row for that branch and then inserts one row per ticked grid row. New and Undo only
 * empty the grid. The branch box is read-only, so the branch changes only through Switch Branch,
 * which also updates the shared ADModule.sBranCode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;

using modADAcctsRestricted;
namespace MODADACCTSRESTRICTED
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public class ADAcctsRestricted : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null because InitializeComponent never assigns it, so Dispose only reaches
		/// base.Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		internal System.Windows.Forms.Label lblLine;
		internal System.Windows.Forms.ToolStripMenuItem FileToolStripMenuItem;
		internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator8;
		internal System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem2;
		internal System.Windows.Forms.ToolStripMenuItem ExitToolStripMenuItem;
		internal System.Windows.Forms.MenuStrip MenuStrip;
		internal System.Windows.Forms.ToolStrip ToolStrip;
		internal System.Windows.Forms.ToolStripButton cmdNew;
		internal System.Windows.Forms.ToolStripButton cmdSav;
		internal System.Windows.Forms.ToolStripButton cmdRev;
		internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator2;
		internal System.Windows.Forms.ToolStripButton cmdExt;
		internal System.Windows.Forms.Panel Panel1;
		internal System.Windows.Forms.Button cmdRefr;
		internal System.Windows.Forms.DataGridView DataGridView1;
		internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
		internal System.Windows.Forms.Label Label13;
		internal System.Windows.Forms.TextBox brancode;
		internal System.Windows.Forms.ToolStripButton cmdSwBranch;
		internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator3;

		private VariantType ActiInit;
		private VariantType CurRec;
		private VariantType AddMode;
		/// <summary>
		/// Error count for Save: it is reset before each stage, and a non-zero value stops further
		/// processing.
		/// </summary>
		private int misErrors;
		/// <summary>
		/// SQL text built by Save, reused for the delete and then for each insert.
		/// </summary>
		private string mQuery;
		/// <summary>
		/// Running row number for the first grid column, reset to 0 on every populate so numbering
		/// starts at 1.
		/// </summary>
		private int mtranno;
		/// <summary>
		/// Text returned by DBFunctions.Exec_SQL; anything non-blank after trimming is treated as a
		/// failure.
		/// </summary>
		private string mErrMessage;
		private bool AlowAdd;
		private bool AlowEdt;
		private bool AlowDel;
		private bool AlowPrnt;

		public ADAcctsRestricted()
		{
			// Hooked before InitializeComponent so the title, flags and grid columns are set when
			// the form first shows.
			Load += new System.EventHandler(ADAcctsRestricted_Load);
			InitializeComponent();
		}

		/// <summary>
		/// base.Dispose runs in finally, so the form is still released even if disposing the
		/// container throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
					components.Dispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// The last control added (lblLine) docks first at the top, followed by the menu, toolbar
		/// and panel, and the grid fills whatever space is left, so the order of the Controls.Add
		/// calls sets the layout.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADAcctsRestricted));
			System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
			this.lblLine = new System.Windows.Forms.Label();
			this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.ExitToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuStrip = new System.Windows.Forms.MenuStrip();
			this.ToolStrip = new System.Windows.Forms.ToolStrip();
			this.cmdSwBranch = new System.Windows.Forms.ToolStripButton();
			this.ToolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdNew = new System.Windows.Forms.ToolStripButton();
			this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdSav = new System.Windows.Forms.ToolStripButton();
			this.cmdRev = new System.Windows.Forms.ToolStripButton();
			this.ToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.cmdExt = new System.Windows.Forms.ToolStripButton();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.Label13 = new System.Windows.Forms.Label();
			this.brancode = new System.Windows.Forms.TextBox();
			this.cmdRefr = new System.Windows.Forms.Button();
			this.DataGridView1 = new System.Windows.Forms.DataGridView();
			this.MenuStrip.SuspendLayout();
			this.ToolStrip.SuspendLayout();
			this.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.DataGridView1).BeginInit();
			this.SuspendLayout();
			//
			// lblLine
			//
			this.lblLine.BackColor = System.Drawing.Color.Navy;
			this.lblLine.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblLine.Location = new System.Drawing.Point(0, 0);
			this.lblLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblLine.Name = "lblLine";
			this.lblLine.Size = new System.Drawing.Size(929, 4);
			this.lblLine.TabIndex = 1;
			this.lblLine.Text = "Label1";
			//
			// FileToolStripMenuItem
			//
			this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.ToolStripSeparator8,
				this.ExitToolStripMenuItem2});
			this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
			this.FileToolStripMenuItem.Size = new System.Drawing.Size(44, 24);
			this.FileToolStripMenuItem.Text = "&File";
			//
			// ToolStripSeparator8
			//
			this.ToolStripSeparator8.Name = "ToolStripSeparator8";
			this.ToolStripSeparator8.Size = new System.Drawing.Size(99, 6);
			//
			// ExitToolStripMenuItem2
			//
			this.ExitToolStripMenuItem2.Name = "ExitToolStripMenuItem2";
			this.ExitToolStripMenuItem2.Size = new System.Drawing.Size(102, 24);
			this.ExitToolStripMenuItem2.Text = "E&xit";
			this.ExitToolStripMenuItem2.Click += new System.EventHandler(this.ExitToolStripMenuItem2_Click);
			//
			// ExitToolStripMenuItem
			//
			this.ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
			this.ExitToolStripMenuItem.Size = new System.Drawing.Size(45, 24);
			this.ExitToolStripMenuItem.Text = "E&xit";
			this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
			//
			// MenuStrip
			//
			this.MenuStrip.BackColor = System.Drawing.Color.Lavender;
			this.MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.FileToolStripMenuItem,
				this.ExitToolStripMenuItem});
			this.MenuStrip.Location = new System.Drawing.Point(0, 4);
			this.MenuStrip.Name = "MenuStrip";
			this.MenuStrip.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
			this.MenuStrip.Size = new System.Drawing.Size(929, 28);
			this.MenuStrip.TabIndex = 13;
			this.MenuStrip.Text = "MenuStrip";
			//
			// ToolStrip
			//
			this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.cmdSwBranch,
				this.ToolStripSeparator3,
				this.cmdNew,
				this.ToolStripSeparator1,
				this.cmdSav,
				this.cmdRev,
				this.ToolStripSeparator2,
				this.cmdExt});
			this.ToolStrip.Location = new System.Drawing.Point(0, 32);
			this.ToolStrip.Name = "ToolStrip";
			this.ToolStrip.Size = new System.Drawing.Size(929, 43);
			this.ToolStrip.TabIndex = 14;
			this.ToolStrip.TabStop = true;
			this.ToolStrip.Text = "ToolStrip";
			//
			// cmdSwBranch
			//
			this.cmdSwBranch.Image = (System.Drawing.Image)resources.GetObject("cmdSwBranch.Image");
			this.cmdSwBranch.ImageTransparentColor = System.Drawing.Color.Black;
			this.cmdSwBranch.Name = "cmdSwBranch";
			this.cmdSwBranch.Size = new System.Drawing.Size(105, 40);
			this.cmdSwBranch.Tag = "F01-03";
			this.cmdSwBranch.Text = "S&witch Branch";
			this.cmdSwBranch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdSwBranch.Click += new System.EventHandler(this.cmdSwBranch_Click);
			//
			// ToolStripSeparator3
			//
			this.ToolStripSeparator3.Name = "ToolStripSeparator3";
			this.ToolStripSeparator3.Size = new System.Drawing.Size(6, 43);
			//
			// cmdNew
			//
			this.cmdNew.Image = (System.Drawing.Image)resources.GetObject("cmdNew.Image");
			this.cmdNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdNew.Name = "cmdNew";
			this.cmdNew.Size = new System.Drawing.Size(43, 40);
			this.cmdNew.Tag = "F01-08";
			this.cmdNew.Text = "&New";
			this.cmdNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdNew.Click += new System.EventHandler(this.cmdNew_Click);
			//
			// ToolStripSeparator1
			//
			this.ToolStripSeparator1.Name = "ToolStripSeparator1";
			this.ToolStripSeparator1.Size = new System.Drawing.Size(6, 43);
			//
			// cmdSav
			//
			this.cmdSav.Image = (System.Drawing.Image)resources.GetObject("cmdSav.Image");
			this.cmdSav.ImageTransparentColor = System.Drawing.Color.Black;
			this.cmdSav.Name = "cmdSav";
			this.cmdSav.Size = new System.Drawing.Size(44, 40);
			this.cmdSav.Tag = "F01-04";
			this.cmdSav.Text = "&Save";
			this.cmdSav.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdSav.Click += new System.EventHandler(this.cmdSav_Click);
			//
			// cmdRev
			//
			this.cmdRev.Image = (System.Drawing.Image)resources.GetObject("cmdRev.Image");
			this.cmdRev.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cmdRev.Name = "cmdRev";
			this.cmdRev.Size = new System.Drawing.Size(49, 40);
			this.cmdRev.Tag = "F01-06";
			this.cmdRev.Text = "&Undo";
			this.cmdRev.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdRev.Click += new System.EventHandler(this.cmdRev_Click);
			//
			// ToolStripSeparator2
			//
			this.ToolStripSeparator2.Name = "ToolStripSeparator2";
			this.ToolStripSeparator2.Size = new System.Drawing.Size(6, 43);
			//
			// cmdExt
			//
			this.cmdExt.Image = (System.Drawing.Image)resources.GetObject("cmdExt.Image");
			this.cmdExt.ImageTransparentColor = System.Drawing.Color.Black;
			this.cmdExt.Name = "cmdExt";
			this.cmdExt.Size = new System.Drawing.Size(49, 40);
			this.cmdExt.Tag = "F01-03";
			this.cmdExt.Text = "&Close";
			this.cmdExt.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdExt.Click += new System.EventHandler(this.cmdExt_Click);
			//
			// Panel1
			//
			this.Panel1.BackColor = System.Drawing.Color.LightGray;
			this.Panel1.Controls.Add(this.Label13);
			this.Panel1.Controls.Add(this.brancode);
			this.Panel1.Controls.Add(this.cmdRefr);
			this.Panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.Panel1.Location = new System.Drawing.Point(0, 75);
			this.Panel1.Margin = new System.Windows.Forms.Padding(4);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(929, 59);
			this.Panel1.TabIndex = 15;
			//
			// Label13
			//
			this.Label13.AutoSize = true;
			this.Label13.Location = new System.Drawing.Point(824, 18);
			this.Label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.Label13.Name = "Label13";
			this.Label13.Size = new System.Drawing.Size(26, 17);
			this.Label13.TabIndex = 400;
			this.Label13.Text = "Br.";
			//
			// brancode
			//
			this.brancode.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.brancode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.brancode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
			this.brancode.Location = new System.Drawing.Point(859, 15);
			this.brancode.Margin = new System.Windows.Forms.Padding(4);
			this.brancode.MaxLength = 0;
			this.brancode.Name = "brancode";
			this.brancode.ReadOnly = true;
			this.brancode.Size = new System.Drawing.Size(53, 23);
			this.brancode.TabIndex = 399;
			this.brancode.TabStop = false;
			//
			// cmdRefr
			//
			this.cmdRefr.BackColor = System.Drawing.Color.DarkGray;
			this.cmdRefr.Location = new System.Drawing.Point(13, 12);
			this.cmdRefr.Margin = new System.Windows.Forms.Padding(4);
			this.cmdRefr.Name = "cmdRefr";
			this.cmdRefr.Size = new System.Drawing.Size(84, 28);
			this.cmdRefr.TabIndex = 236;
			this.cmdRefr.Text = "Refresh";
			this.cmdRefr.UseVisualStyleBackColor = false;
			this.cmdRefr.Click += new System.EventHandler(this.cmdRefr_Click);
			//
			// DataGridView1
			//
			alternatingCellStyle.BackColor = System.Drawing.Color.White;
			this.DataGridView1.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
			this.DataGridView1.BackgroundColor = System.Drawing.SystemColors.ControlLight;
			this.DataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.DataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DataGridView1.Location = new System.Drawing.Point(0, 134);
			this.DataGridView1.Margin = new System.Windows.Forms.Padding(4);
			this.DataGridView1.Name = "DataGridView1";
			this.DataGridView1.RowHeadersWidth = 20;
			this.DataGridView1.Size = new System.Drawing.Size(929, 446);
			this.DataGridView1.TabIndex = 240;
			this.DataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataGridView1_DataError);
			this.DataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellContentClick);
			//
			// ADAcctsRestricted
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(929, 580);
			this.Controls.Add(this.DataGridView1);
			this.Controls.Add(this.Panel1);
			this.Controls.Add(this.ToolStrip);
			this.Controls.Add(this.MenuStrip);
			this.Controls.Add(this.lblLine);
			this.HelpButton = true;
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "ADAcctsRestricted";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Users Accounts Access";
			this.MenuStrip.ResumeLayout(false);
			this.MenuStrip.PerformLayout();
			this.ToolStrip.ResumeLayout(false);
			this.ToolStrip.PerformLayout();
			this.Panel1.ResumeLayout(false);
			this.Panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.DataGridView1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Makes Enter act as Tab in editor controls. The key is read from WParam, which carries no
		/// modifier bits, so Shift+Enter or Ctrl+Enter also match Keys.Return.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			bool handled = false;
			Keys key = (Keys)msg.WParam.ToInt32();
			if (key == Keys.Return)
			{
				// Matches the exact runtime type name, so a subclass with another name, such as
				// MaskedTextBox, falls to the default branch.
				string controlType = this.ActiveControl.GetType().Name.Trim().ToUpper();
				switch (controlType)
				{
					case "NUMERICUPDOWN":
					case "TEXTBOX":
					case "RADIOBUTTON":
					case "DATETIMEPICKER":
					case "COMBOBOX":
					case "CHECKBOX":
					case "TABCONTROL":
						// Reporting the key as handled stops Enter from also reaching the control
						// or triggering a default button.
						SendKeys.Send("{tab}");
						handled = true;
						break;
					case "SPLITCONTAINER":
						// Returns false without calling the base, so Enter goes on to the split
						// container's own key handling.
						break;
					default:
						handled = base.ProcessCmdKey(ref msg, keyData);
						break;
				}
			}
			else
			{
				handled = base.ProcessCmdKey(ref msg, keyData);
			}
			return handled;
		}

		private void ADAcctsRestricted_Load(System.Object eventSender, System.EventArgs eventArgs)
		{
			string svar, vr;
            vr = "";
			// The version is read from "<assembly name>.dll" under sComponentPath; if that file is
			// absent the title ends with "Ver. " and a blank.
			svar = this.GetType().Assembly.GetName().Name;
			svar = svar + ".dll";
			if (File.Exists(SysModule.sComponentPath + "\\" + svar))
			{
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(SysModule.sComponentPath + "\\" + svar);
                vr = fvi.FileVersion.ToString();
			}
			this.Text = SysModule.sMenudesc + " @ " + ADModule.sCompName + " (" + ADModule.sUserId + ") " + "Ver. " + vr;
			
			// One character per right, in the order add, edit, delete, print; for example "1101"
			// allows add, edit and print but not delete, and any position other than "1" is false.
			this.AlowAdd = Operators.CompareString(Strings.Mid(SysModule.sAccess, 1, 1), "1", false) == 0;
			this.AlowEdt = Operators.CompareString(Strings.Mid(SysModule.sAccess, 2, 1), "1", false) == 0;
			this.AlowDel = Operators.CompareString(Strings.Mid(SysModule.sAccess, 3, 1), "1", false) == 0;
			this.AlowPrnt = Operators.CompareString(Strings.Mid(SysModule.sAccess, 4, 1), "1", false) == 0;
			
			ActiInit = VariantType.Empty;
			CurRec = VariantType.Empty;
            AddMode = VariantType.Null;
		
			// The grid stays empty until Refresh or Switch Branch is used.
			brancode.Text = Conversions.ToString(ADModule.sBranCode);
			DataGridView1.Rows.Clear();
			SetupGridView();
		}


        private void cmdRefr_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            PopulateDataGridView();
        }
        /// <summary>
        /// Clears and re-adds the four columns on every call. Save reads the cells by position (1
        /// for the account code, 3 for the tick), so the column order must not change.
        /// </summary>
        private void SetupGridView()
        {
            {
                DataGridView1.AllowUserToAddRows = false;
                DataGridView1.AllowUserToDeleteRows = false;
                // Rows are added by hand as value arrays, so DataPropertyName does not drive
                // binding here.
                DataGridView1.AutoGenerateColumns = false;
                DataGridView1.AllowUserToResizeColumns = true;
                DataGridView1.Columns.Clear();
                DataGridView1.Columns.Add(new DataGridViewTextBoxColumn
                          {
                              HeaderText = "#.",
                              Name = "tranno",
                              DataPropertyName = "tranno",
                              Width = 35,
                              ValueType = typeof(double),
                              ReadOnly = true,
                              Frozen = false,
                              Resizable = DataGridViewTriState.True,
                              SortMode = DataGridViewColumnSortMode.NotSortable,
                              DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter }
                          });
                DataGridView1.Columns.Add(new DataGridViewTextBoxColumn {
                    HeaderText = "Accounts Code",
                    Name = "acctcode",
                    DataPropertyName = "acctcode",
                    ValueType = typeof(string),
                    Width = 75,
                    ReadOnly = true,
                    Frozen = false,
                    Resizable = DataGridViewTriState.True,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft }
                });
                DataGridView1.Columns.Add(new DataGridViewTextBoxColumn {
                    HeaderText = "Description",
                    Name = "acctdesc",
                    DataPropertyName = "acctdesc",
                    ValueType = typeof(string),
                    Width = 200,
                    ReadOnly = true,
                    Frozen = false,
                    Resizable = DataGridViewTriState.True,
                    SortMode = DataGridViewColumnSortMode.NotSortable,
                    DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft }
                });
                // The tick column is the only editable column in the grid.
                DataGridView1.Columns.Add(new DataGridViewCheckBoxColumn {
                    HeaderText = "Restricted Accounts",
                    Name = "alowview",
                    DataPropertyName = "alowview", // checked to be considered in the restricted area of the form.
                    Width = 50,
                    ReadOnly = false,
                    Frozen = false,
                    Resizable = DataGridViewTriState.True,
                    ValueType = typeof(decimal),
                    DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter }});
                DataGridView1.Refresh();
            }
        }


        private void PopulateDataGridView()
        {
            System.Data.DataTable dataTable;
            bool isChecked = false;

            // Clearing the rows before the columns are rebuilt leaves the grid empty even when the
            // branch has no accounts.
            DataGridView1.Rows.Clear();
            SetupGridView();

            mtranno = 0;

            // Val takes the leading number from the box, for example "07" gives 7.
            dataTable = ADModule.Get_Branch_Accounts(Conversion.Val(brancode.Text));

            {
                // Rows with a DBNull account code are skipped and use no number; for codes A,
                // null, B the grid shows rows 1 and 2.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (!Information.IsDBNull(dataTable.Rows[i]["acctcode"]))
                    {
                        mtranno = mtranno + 1;
                        // A stored alowview of 1 or more shows as ticked; DBNull or anything below
                        // 1 shows as unticked. The tick cell gets a Boolean, the value a checkbox
                        // cell draws and holds when ticked.
                        if (Information.IsDBNull(dataTable.Rows[i]["alowview"]))
                            isChecked = false;
                        else if (Operators.ConditionalCompareObjectGreaterEqual(dataTable.Rows[i]["alowview"], 1, false))
                            isChecked = true;
                        else
                            isChecked = false;

                        // The values go to columns 0 to 3 in order; a DBNull description shows as
                        // a single space.
                        object[] row = { Conversions.ToString(mtranno),
                                    Conversions.ToString(Interaction.IIf(Information.IsDBNull(dataTable.Rows[i]["acctcode"]), " ", (dataTable.Rows[i]["acctcode"]))),
                                    Conversions.ToString(Interaction.IIf(Information.IsDBNull(dataTable.Rows[i]["acctdesc"]), " ", (dataTable.Rows[i]["acctdesc"]))),
                                    isChecked
                                };
                        DataGridView1.Rows.Add(row);
                    }
                }
            }
        }


        /// <summary>
        /// Handling this event keeps the grid from showing its default error dialog when a cell
        /// value can't be converted or committed.
        /// </summary>
        private void DataGridView1_DataError(System.Object eventSender, DataGridViewDataErrorEventArgs eventArgs)
        {
            eventArgs.Cancel = true;
        }
        /// <summary>
        /// Only empties the grid; nothing is read from or written to the database.
        /// </summary>
        private void cmdNew_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            DataGridView1.Rows.Clear();
            SetupGridView();
        }

        private void cmdSav_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            /* check if all mandatory is okay */

            misErrors = 0;
            // With misErrors just set to 0, only the row count decides here; an empty grid warns
            // and returns before anything is deleted.
            if (misErrors <= 0 & DataGridView1.Rows.Count <= 0)
            {
                Interaction.MsgBox("No Child Transactions exist, save will not process further", MsgBoxStyle.OkOnly, "WARNING");
                misErrors = misErrors + 1;
            }

            if (misErrors > 0) return;

            mErrMessage = "";
            misErrors = 0;

            /* first delete all the master/detail by branch id */

            mQuery = "delete from ADUserAccts where brancode=" + Conversions.ToString(Conversion.Val(brancode.Text)) + " ";
            // The delete runs first, so a ticked row that is saved again does not become a
            // duplicate; if the delete fails, its message is shown and no inserts run.
            mErrMessage = DBFunctions.Exec_SQL(DBFunctions.dsnCompType, DBFunctions.dsnCompStr, mQuery);
            if (Strings.Len(Strings.Trim(mErrMessage)) > 0)
                Interaction.MsgBox(mErrMessage, MsgBoxStyle.OkOnly, null);
            else
            { // resave each child item
                for (int i = 0; i < DataGridView1.Rows.Count; i++)
                {
                    // Rows whose tick cell was never set are skipped.
                    if (Information.IsDBNull(DataGridView1.Rows[i].Cells[3].Value)) continue;
                    // A ticked box holds true (or 1 where the grid parses it to the decimal value
                    // type); only ticked rows are stored as restricted.
                    if (Conversions.ToBoolean(DataGridView1.Rows[i].Cells[3].Value))
                    {
                        string acctCode = Conversions.ToString(DataGridView1.Rows[i].Cells[1].Value ?? "");
                        // Doubles quotes and backslashes so the code fits inside the SQL literal;
                        // for example A'1\B becomes A''1\\B.
                        acctCode = (acctCode ?? "").Replace("\\", "\\\\").Replace("'", "''");
                        mQuery = "Insert Into ADUserAccts(brancode,acctcode,alowview) ";
                        // The branch is written as a number, so for "07" the statement becomes
                        // values(7,'code',1).
                        mQuery = mQuery + "values(" + Conversions.ToString(Conversion.Val(brancode.Text)) + ",";
                        mQuery = mQuery + "'" + acctCode + "',1";
                        mQuery = mQuery + ")";

                        // The first failed insert stops the loop; rows inserted before it stay,
                        // because the delete has already run.
                        mErrMessage = DBFunctions.Exec_SQL(DBFunctions.dsnCompType, DBFunctions.dsnCompStr, mQuery);
                        if (Strings.Len(Strings.Trim(mErrMessage)) > 0)
                        {
                            misErrors = misErrors + 1;
                            Interaction.MsgBox(mErrMessage, MsgBoxStyle.OkOnly, null);
                            break;
                        }
                    }
                }
                // Only an insert failure can make this non-zero; the final message repeats the
                // last error text.
                if (misErrors != 0)
                    Interaction.MsgBox("Saving Failed..."+Strings.Trim(mErrMessage), MsgBoxStyle.OkOnly, null);
                else
                {
                    // After a successful save the grid is emptied, and Refresh shows what was
                    // stored.
                    DataGridView1.Rows.Clear();
                    SetupGridView();
                }
            }

                

        }
        /// <summary>
        /// The toolbar Close button and both Exit menu items only close the form.
        /// </summary>
        private void cmdExt_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            this.Close();
        }

        private void ExitToolStripMenuItem_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            this.Close();
        }

        private void ExitToolStripMenuItem2_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            this.Close();
        }

        /// <summary>
        /// Discards unsaved ticks by emptying the grid; it does not reload the stored values.
        /// </summary>
        private void cmdRev_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            DataGridView1.Rows.Clear();
            SetupGridView();
        }

        private void cmdSwBranch_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            string svar = "";
            // A blank or whitespace result from the lookup leaves the branch, the globals and the
            // grid unchanged.
            svar = HelpModule.HelpShow("brancode", this.Name, brancode.Text, "brancode");
            if (Strings.Len(Strings.Trim(svar)) > 0)
            {
                brancode.Text = svar;
                // Updates the shared branch code that other code reads from ADModule, not only
                // this form's box.
                ADModule.sBranCode = Conversions.ToDouble(brancode.Text);
                ADModule.InitBranch(); // initialize branch global table
                // The button caption reads ADModule.sBranDesc after InitBranch has run, then the
                // grid reloads for the new branch.
                cmdSwBranch.Text = Conversions.ToString(ADModule.sBranCode) + " - " + ADModule.sBranDesc;
                PopulateDataGridView();
            }
        }

        private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Commits a tick at once: the toolbar buttons take no focus, so Save would otherwise
            // read the cell's value from before the click.
            DataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);

        }
	}
}
