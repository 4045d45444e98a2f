/*
 * Lets the user pick which chromosomes to export from a dialog with one checkbox per chromosome.
 * The constructor keeps the caller's two ArrayList objects by reference, not as copies. The Load
 * handler builds the checkboxes, pre-checks those already in the wanted list and resizes the
 * dialog to fit. OK rewrites the caller's wanted list in place from the checked boxes and closes
 * with DialogResult.OK; Cancel closes without touching it.
 */
namespace ElsaLin.Plugins
{
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Chromosome Browser dialog box
    /// </summary>
    public class ChromosomeBrowser : Form
    {
        /// <summary>
        /// List of available chromosomes in the export set
        /// </summary>
        private ArrayList chromosomeList;

        /// <summary>
        /// An array of checkboxes where the name of the box is the name of the chromosome
        /// </summary>
        private CheckBox[] chromoCheckBoxes;

        /// <summary>
        /// List of the chromosomes the user wants to export
        /// </summary>
        private ArrayList wantedChromoList;

        /// <summary>
        /// Required container for designer support.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel chromoCheckTableLayout;
        private System.Windows.Forms.TableLayoutPanel chromoBrowserTableLayout;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button unCheckAllButton;
        private System.Windows.Forms.Button checkAllButton;
        private System.Windows.Forms.TableLayoutPanel chromoTableLayout;
        
        /// <summary>
        /// Initializes a new instance of the ChromosomeBrowser class.
        /// </summary>
        /// <param name="chromosomeList">Chromosome List</param>
        /// <param name="wantedChromoList">Chromosome List of exportables</param>
        public ChromosomeBrowser(ArrayList chromosomeList, ArrayList wantedChromoList)
        {
            this.InitializeComponent();
            this.chromosomeList = chromosomeList;
            this.wantedChromoList = wantedChromoList;            
        }

        /// <summary>
        /// Chromosome Browser loading function, creates a list of checkboxes of size equal to the number of chromosomes.
        /// Checks a box that's name equals the chromosome name if it was checked by the user before.
        /// </summary>
        /// <param name="sender">Chromosome Browser object</param>
        /// <param name="e">Arguments passed by the application</param>
        private void ChromosomeBrowser_Load(object sender, System.EventArgs e)
        {
            // The array is filled only here, so the Check All, Uncheck All and OK handlers depend
            // on Load having run first.
            this.chromoCheckBoxes = new CheckBox[this.chromosomeList.Count];
            // Dynamically adding checkboxes T.C. O(n)
            int count = 0;
            // Each element is cast to string, so a non-string entry in the list throws
            // InvalidCastException.
            foreach (string chromosome in this.chromosomeList)
            {
                // Set up the new Checkbox
                this.chromoCheckBoxes[count] = new System.Windows.Forms.CheckBox();
                this.chromoCheckBoxes[count].AutoSize = true;
                this.chromoCheckBoxes[count].Location = new System.Drawing.Point(3, 3);
                // The checkbox Name holds the chromosome string; OK reads it back from here to
                // fill the wanted list.
                this.chromoCheckBoxes[count].Name = chromosome;
                this.chromoCheckBoxes[count].Size = new System.Drawing.Size(80, 17);
                this.chromoCheckBoxes[count].TabIndex = 0;
                this.chromoCheckBoxes[count].Text = chromosome;
                this.chromoCheckBoxes[count].UseVisualStyleBackColor = true;
                // Controls added without a cell position fill the five-column grid row by row, so
                // 12 chromosomes take three rows of 5, 5 and 2.
                this.chromoCheckTableLayout.Controls.Add(this.chromoCheckBoxes[count]);

                // Boxes whose name matches an entry from an earlier selection start checked; an
                // empty wanted list leaves every box unchecked.
                if (this.wantedChromoList.Count != 0 && this.wantedChromoList.Contains(this.chromoCheckBoxes[count].Name))
                {
                    this.chromoCheckBoxes[count].Checked = true;
                }

                count++;
            }

            // Dynamically adust the table to fit the nubmer of checkboxes
            this.groupBox1.Width = this.chromoTableLayout.Width + 32;
            // The group box and the form are sized from the auto-sized layouts plus fixed margins,
            // so if the outer layout is 171 pixels wide the form becomes 203 pixels wide.
            this.groupBox1.Height = this.chromoTableLayout.Height + 58;

            this.Width = this.chromoBrowserTableLayout.Width + 32;
            this.Height = this.chromoBrowserTableLayout.Height + 58;
        }

        /// <summary>
        /// User submission of the chromosomes. Chromosome list is updated with all the user checked chromosomes
        /// </summary>
        /// <param name="sender">ChromosomeBrowser object</param>
        /// <param name="e">Arguements passed by the application</param>
        private void okButton_Click_1(object sender, System.EventArgs e)
        {
            // This is the same ArrayList the caller passed in, so clearing and refilling it
            // changes the caller's list directly.
            this.wantedChromoList.Clear();
            foreach (CheckBox chromoBox in this.chromoCheckBoxes)
            {
                if (chromoBox.Checked)
                {
                    // Names are added in checkbox order, which is the order of the chromosome
                    // list, not the order in which boxes were clicked.
                    this.wantedChromoList.Add(chromoBox.Name);
                }
            }

            // Setting DialogResult closes a modal dialog; Cancel gets the same effect from its
            // DialogResult property in the designer code.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns the wanted chromosome list
        /// </summary>
        /// <returns>Chromosome List</returns>
        public System.Collections.ArrayList getWantedChromoList()
        {
            // Returns the shared list itself, so it holds the new selection only after OK was
            // pressed.
            return this.wantedChromoList;
        }

        /// <summary>
        /// Check all of the checkboxes
        /// </summary>
        /// <param name="sender">Chromsome Browser object</param>
        /// <param name="e">Arguments passed to this function</param>
        private void checkAllButton_Click(object sender, System.EventArgs e)
        {
            // Only changes the checkboxes; the wanted list is updated when OK is pressed.
            foreach (CheckBox chromoBox in this.chromoCheckBoxes)
            {
                chromoBox.Checked = true;
            }
        }

        /// <summary>
        /// Uncheck all of the chromosome checkboxes
        /// </summary>
        /// <param name="sender">Chromsome Browser object</param>
        /// <param name="e">Arguments passed to this function</param>
        private void unCheckAllButton_Click(object sender, System.EventArgs e)
        {
            // Like Check All, this leaves the wanted list unchanged until OK.
            foreach (CheckBox chromoBox in this.chromoCheckBoxes)
            {
                chromoBox.Checked = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's component container; the checkboxes belong to the
            // form's control tree.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chromoTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.chromoCheckTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.checkAllButton = new System.Windows.Forms.Button();
            this.unCheckAllButton = new System.Windows.Forms.Button();
            this.chromoBrowserTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.chromoTableLayout.SuspendLayout();
            this.chromoBrowserTableLayout.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chromoTableLayout);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(165, 122);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Chromosomes";
            // 
            // chromoTableLayout
            // 
            this.chromoTableLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chromoTableLayout.AutoSize = true;
            this.chromoTableLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.chromoTableLayout.ColumnCount = 2;
            this.chromoTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.chromoTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.chromoTableLayout.Controls.Add(this.chromoCheckTableLayout, 0, 0);
            this.chromoTableLayout.Controls.Add(this.checkAllButton, 0, 1);
            this.chromoTableLayout.Controls.Add(this.unCheckAllButton, 1, 1);
            this.chromoTableLayout.Location = new System.Drawing.Point(6, 19);
            this.chromoTableLayout.Name = "chromoTableLayout";
            this.chromoTableLayout.RowCount = 2;
            this.chromoTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoTableLayout.Size = new System.Drawing.Size(164, 35);
            this.chromoTableLayout.TabIndex = 7;
            // 
            // chromoCheckTableLayout
            // 
            this.chromoCheckTableLayout.AutoSize = true;
            this.chromoCheckTableLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.chromoCheckTableLayout.ColumnCount = 5;
            this.chromoTableLayout.SetColumnSpan(this.chromoCheckTableLayout, 2);
            this.chromoCheckTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.chromoCheckTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.chromoCheckTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.chromoCheckTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.chromoCheckTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.chromoCheckTableLayout.Location = new System.Drawing.Point(3, 3);
            this.chromoCheckTableLayout.Name = "chromoCheckTableLayout";
            this.chromoCheckTableLayout.RowCount = 6;
            this.chromoCheckTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoCheckTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoCheckTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoCheckTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoCheckTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoCheckTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoCheckTableLayout.Size = new System.Drawing.Size(0, 0);
            this.chromoCheckTableLayout.TabIndex = 2;
            // 
            // checkAllButton
            // 
            this.checkAllButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.checkAllButton.Location = new System.Drawing.Point(3, 9);
            this.checkAllButton.MaximumSize = new System.Drawing.Size(76, 23);
            this.checkAllButton.Name = "checkAllButton";
            this.checkAllButton.Size = new System.Drawing.Size(76, 23);
            this.checkAllButton.TabIndex = 3;
            this.checkAllButton.Text = "Check All";
            this.checkAllButton.UseVisualStyleBackColor = true;
            this.checkAllButton.Click += new System.EventHandler(this.checkAllButton_Click);
            // 
            // unCheckAllButton
            // 
            this.unCheckAllButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.unCheckAllButton.Location = new System.Drawing.Point(85, 9);
            this.unCheckAllButton.MaximumSize = new System.Drawing.Size(76, 23);
            this.unCheckAllButton.Name = "unCheckAllButton";
            this.unCheckAllButton.Size = new System.Drawing.Size(76, 23);
            this.unCheckAllButton.TabIndex = 4;
            this.unCheckAllButton.Text = "Uncheck All";
            this.unCheckAllButton.UseVisualStyleBackColor = true;
            this.unCheckAllButton.Click += new System.EventHandler(this.unCheckAllButton_Click);
            // 
            // chromoBrowserTableLayout
            // 
            this.chromoBrowserTableLayout.AutoSize = true;
            this.chromoBrowserTableLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.chromoBrowserTableLayout.ColumnCount = 1;
            this.chromoBrowserTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.chromoBrowserTableLayout.Controls.Add(this.panel1, 0, 1);
            this.chromoBrowserTableLayout.Controls.Add(this.groupBox1, 0, 0);
            this.chromoBrowserTableLayout.Location = new System.Drawing.Point(12, 12);
            this.chromoBrowserTableLayout.Name = "chromoBrowserTableLayout";
            this.chromoBrowserTableLayout.RowCount = 2;
            this.chromoBrowserTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoBrowserTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.chromoBrowserTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.chromoBrowserTableLayout.Size = new System.Drawing.Size(171, 166);
            this.chromoBrowserTableLayout.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.panel1.Controls.Add(this.okButton);
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Location = new System.Drawing.Point(7, 131);
            this.panel1.MinimumSize = new System.Drawing.Size(161, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(161, 32);
            this.panel1.TabIndex = 7;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.okButton.Location = new System.Drawing.Point(2, 0);
            this.okButton.MaximumSize = new System.Drawing.Size(75, 23);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 7;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click_1);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(87, 0);
            this.cancelButton.MaximumSize = new System.Drawing.Size(75, 23);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(72, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ChromosomeBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 396);
            this.Controls.Add(this.chromoBrowserTableLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChromosomeBrowser";
            this.Text = "Chromosome Picker";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ChromosomeBrowser_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.chromoTableLayout.ResumeLayout(false);
            this.chromoTableLayout.PerformLayout();
            this.chromoBrowserTableLayout.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
