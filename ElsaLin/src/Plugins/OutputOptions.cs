/*
 * Collects export settings in a modal dialog. The caller passes the full chromosome list to the
 * constructor. When the form loads, it copies that list into a working list and shows it as
 * comma-separated text. The pick button lets a ChromosomeBrowser replace the working list. After
 * the dialog closes, the caller reads back the chosen chromosomes, the ticked data kinds and the
 * gender flag. setOutputFileName and setSampleString only fill read-only text boxes for display.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElsaLin.Plugins;

namespace ElsaLin.Plugins
{
  /// <summary>
  /// Modal export-options dialog; the caller reads the chosen chromosomes, data kinds and gender
  /// flag back after it closes.
  /// </summary>
  public class OutputOptions : System.Windows.Forms.Form, IReportDialog
  {
    /// <summary>
    /// The caller's full list, held by reference; this class only clones it and hands it to the
    /// browser.
    /// </summary>
    private ArrayList chromosomeList;
    /// <summary>
    /// Null until Load runs, then a shallow copy of the full list, later swapped wholesale for each
    /// browser result.
    /// </summary>
    private ArrayList wantedChromoList;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox chromGroupBox;
    private System.Windows.Forms.TextBox chromoTextBox;
    private System.Windows.Forms.Button pickChromoButton;
    private System.Windows.Forms.GroupBox exportGroupBox;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Label fileLabel;
    public System.Windows.Forms.TextBox dsfFileNameTextBox;
    private System.Windows.Forms.GroupBox samplesGroupBox;
    private System.Windows.Forms.CheckBox snpsCheck;
    private System.Windows.Forms.TextBox samplesText;
    private System.Windows.Forms.CheckBox xyRawCheck;
    private System.Windows.Forms.CheckBox xyCheck;
    private System.Windows.Forms.CheckBox cnvCheck;
    private System.Windows.Forms.CheckBox sampleCheck;
    private System.Windows.Forms.CheckBox logRCheck;
    private System.Windows.Forms.CheckBox bAlleleCheck;

    /// <summary>
    /// The list must be non-null by the time the form is shown, because Load calls Clone on it.
    /// </summary>
    public OutputOptions(ArrayList chromosomeList)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      this.chromosomeList = chromosomeList;
    }

    private void pickChromoButton_Click(object sender, System.EventArgs e)
    {
      // The browser receives both the full list and the current working list.
      ChromosomeBrowser chromoChoose = new ChromosomeBrowser(chromosomeList,
                                                             wantedChromoList);
      chromoChoose.ShowDialog();

      // The result replaces the working list outright, so it should be read only after the browser
      // has closed.
      wantedChromoList = chromoChoose.getWantedChromoList();
      // A form shown with ShowDialog is not disposed when it closes, so the browser is released
      // explicitly here.
      chromoChoose.Dispose();

      // Rebuilt from scratch so repeated picks do not stack; each entry, including the last, is
      // followed by ", ".
      chromoTextBox.Clear();
      foreach (string chromo in wantedChromoList)
      {
        // For example, a result of "1" and "X" yields the text "1, X, ".
        chromoTextBox.Text += chromo + ", ";
      }
    }

    private void okButton_Click(object sender, System.EventArgs e)
    {
      // Setting DialogResult closes the modal dialog; Cancel gets the same effect from its
      // DialogResult property.
      DialogResult = DialogResult.OK;
    }

    private void OutputOptions_Load(object sender, System.EventArgs e)
    {
      // Copy the full chromosome list for displaying and for managing
      // the state of what chromosomes will be exported.
      wantedChromoList = (ArrayList) chromosomeList.Clone();
      
      // The designer leaves the text box empty, so appending needs no Clear first; a full list of
      // "1", "2" shows as "1, 2, ".
      foreach (string chromo in wantedChromoList)
      {
        chromoTextBox.Text += chromo + ", ";
      }
    }
    
    /// <summary>
    /// The box is read-only, so this is the only way the name gets there; nothing in this class
    /// reads it back.
    /// </summary>
    public void setOutputFileName(string filename)
    {
      // Set the Path for the file name to export.
      dsfFileNameTextBox.Text = filename;
    }

    /// <summary>
    /// Entries follow checkbox order, not on-screen order; an empty list means nothing was ticked.
    /// RTheta is never added here.
    /// </summary>
    public ArrayList exportList()
    {
      // With the designer defaults, only Genotype Calls is ticked, so an unchanged dialog returns
      // a single entry, OutputData.SNP.
      ArrayList chosenVariables = new ArrayList();
      if (snpsCheck.Checked)
      {
        chosenVariables.Add(OutputData.SNP);
      }
      if (logRCheck.Checked)
      {
        chosenVariables.Add(OutputData.LogR);
      }
      if (cnvCheck.Checked)
      {
        chosenVariables.Add(OutputData.CNV);
      }
      if (xyCheck.Checked)
      {
        chosenVariables.Add(OutputData.XY);
      }
      if (xyRawCheck.Checked)
      {
        chosenVariables.Add(OutputData.XYRaw);
      }
      if (bAlleleCheck.Checked)
      {
        chosenVariables.Add(OutputData.BAllele);
      }
      return chosenVariables;
    }

    /// <summary>
    /// Returns the live working list, not a copy, and null before Load has run.
    /// </summary>
    public ArrayList getWantedChromosomes()
    {
      return wantedChromoList;
    }

    /// <summary>
    /// The checkbox is disabled and pre-checked, so this returns true unless code changes it.
    /// </summary>
    public bool getSampleGender()
    {
      return sampleCheck.Checked;
    }

    /// <summary>
    /// The text is shown as given in a read-only box and is not parsed or returned by this class.
    /// </summary>
    public void setSampleString(string t)
    {
      samplesText.Text = t;
    }
    

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only on an explicit Dispose does the designer's component container get released;
      // finalizer calls go straight to the base.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
      this.chromGroupBox = new System.Windows.Forms.GroupBox();
      this.chromoTextBox = new System.Windows.Forms.TextBox();
      this.pickChromoButton = new System.Windows.Forms.Button();
      this.exportGroupBox = new System.Windows.Forms.GroupBox();
      this.bAlleleCheck = new System.Windows.Forms.CheckBox();
      this.xyRawCheck = new System.Windows.Forms.CheckBox();
      this.xyCheck = new System.Windows.Forms.CheckBox();
      this.cnvCheck = new System.Windows.Forms.CheckBox();
      this.sampleCheck = new System.Windows.Forms.CheckBox();
      this.logRCheck = new System.Windows.Forms.CheckBox();
      this.snpsCheck = new System.Windows.Forms.CheckBox();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.fileLabel = new System.Windows.Forms.Label();
      this.dsfFileNameTextBox = new System.Windows.Forms.TextBox();
      this.samplesGroupBox = new System.Windows.Forms.GroupBox();
      this.samplesText = new System.Windows.Forms.TextBox();
      this.chromGroupBox.SuspendLayout();
      this.exportGroupBox.SuspendLayout();
      this.samplesGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // chromGroupBox
      // 
      this.chromGroupBox.Controls.Add(this.chromoTextBox);
      this.chromGroupBox.Controls.Add(this.pickChromoButton);
      this.chromGroupBox.Location = new System.Drawing.Point(12, 12);
      this.chromGroupBox.Name = "chromGroupBox";
      this.chromGroupBox.Size = new System.Drawing.Size(402, 104);
      this.chromGroupBox.TabIndex = 0;
      this.chromGroupBox.TabStop = false;
      this.chromGroupBox.Text = "Chromosomes to Export";
      // 
      // chromoTextBox
      // 
      this.chromoTextBox.Location = new System.Drawing.Point(12, 19);
      this.chromoTextBox.Multiline = true;
      this.chromoTextBox.Name = "chromoTextBox";
      this.chromoTextBox.ReadOnly = true;
      this.chromoTextBox.Size = new System.Drawing.Size(376, 43);
      this.chromoTextBox.TabIndex = 1;
      // 
      // pickChromoButton
      // 
      this.pickChromoButton.Location = new System.Drawing.Point(6, 68);
      this.pickChromoButton.Name = "pickChromoButton";
      this.pickChromoButton.Size = new System.Drawing.Size(115, 24);
      this.pickChromoButton.TabIndex = 2;
      this.pickChromoButton.Text = "Pick Chromosomes";
      this.pickChromoButton.UseVisualStyleBackColor = true;
      this.pickChromoButton.Click += new System.EventHandler(this.pickChromoButton_Click);
      // 
      // exportGroupBox
      // 
      this.exportGroupBox.Controls.Add(this.bAlleleCheck);
      this.exportGroupBox.Controls.Add(this.xyRawCheck);
      this.exportGroupBox.Controls.Add(this.xyCheck);
      this.exportGroupBox.Controls.Add(this.cnvCheck);
      this.exportGroupBox.Controls.Add(this.sampleCheck);
      this.exportGroupBox.Controls.Add(this.logRCheck);
      this.exportGroupBox.Controls.Add(this.snpsCheck);
      this.exportGroupBox.Location = new System.Drawing.Point(12, 191);
      this.exportGroupBox.Name = "exportGroupBox";
      this.exportGroupBox.Size = new System.Drawing.Size(402, 184);
      this.exportGroupBox.TabIndex = 3;
      this.exportGroupBox.TabStop = false;
      this.exportGroupBox.Text = "Data To Export (DSF Created for Each)";
      // 
      // bAlleleCheck
      // 
      this.bAlleleCheck.AutoSize = true;
      this.bAlleleCheck.Location = new System.Drawing.Point(12, 88);
      this.bAlleleCheck.Name = "bAlleleCheck";
      this.bAlleleCheck.Size = new System.Drawing.Size(114, 17);
      this.bAlleleCheck.TabIndex = 17;
      this.bAlleleCheck.Text = "B-Allele Frequency";
      this.bAlleleCheck.UseVisualStyleBackColor = true;
      // 
      // xyRawCheck
      // 
      this.xyRawCheck.AutoSize = true;
      this.xyRawCheck.Location = new System.Drawing.Point(12, 157);
      this.xyRawCheck.Name = "xyRawCheck";
      this.xyRawCheck.Size = new System.Drawing.Size(126, 17);
      this.xyRawCheck.TabIndex = 16;
      this.xyRawCheck.Text = "X/Y Raw Value Pairs";
      this.xyRawCheck.UseVisualStyleBackColor = true;
      // 
      // xyCheck
      // 
      this.xyCheck.AutoSize = true;
      this.xyCheck.Location = new System.Drawing.Point(12, 134);
      this.xyCheck.Name = "xyCheck";
      this.xyCheck.Size = new System.Drawing.Size(101, 17);
      this.xyCheck.TabIndex = 15;
      this.xyCheck.Text = "X/Y Value Pairs";
      this.xyCheck.UseVisualStyleBackColor = true;
      // 
      // cnvCheck
      // 
      this.cnvCheck.AutoSize = true;
      this.cnvCheck.Location = new System.Drawing.Point(12, 110);
      this.cnvCheck.Name = "cnvCheck";
      this.cnvCheck.Size = new System.Drawing.Size(134, 17);
      this.cnvCheck.TabIndex = 14;
      this.cnvCheck.Text = "Computed CNV Values";
      this.cnvCheck.UseVisualStyleBackColor = true;
      // 
      // sampleCheck
      // 
      this.sampleCheck.AutoSize = true;
      this.sampleCheck.Checked = true;
      this.sampleCheck.CheckState = System.Windows.Forms.CheckState.Checked;
      this.sampleCheck.Enabled = false;
      this.sampleCheck.Location = new System.Drawing.Point(12, 19);
      this.sampleCheck.Name = "sampleCheck";
      this.sampleCheck.Size = new System.Drawing.Size(104, 17);
      this.sampleCheck.TabIndex = 13;
      this.sampleCheck.Text = "Samples Gender";
      this.sampleCheck.UseVisualStyleBackColor = true;
      // 
      // logRCheck
      // 
      this.logRCheck.AutoSize = true;
      this.logRCheck.Location = new System.Drawing.Point(12, 65);
      this.logRCheck.Name = "logRCheck";
      this.logRCheck.Size = new System.Drawing.Size(88, 17);
      this.logRCheck.TabIndex = 12;
      this.logRCheck.Text = "Log R Ratios";
      this.logRCheck.UseVisualStyleBackColor = true;
      // 
      // snpsCheck
      // 
      this.snpsCheck.AutoSize = true;
      this.snpsCheck.Checked = true;
      this.snpsCheck.CheckState = System.Windows.Forms.CheckState.Checked;
      this.snpsCheck.Location = new System.Drawing.Point(12, 42);
      this.snpsCheck.Name = "snpsCheck";
      this.snpsCheck.Size = new System.Drawing.Size(97, 17);
      this.snpsCheck.TabIndex = 11;
      this.snpsCheck.Text = "Genotype Calls";
      this.snpsCheck.UseVisualStyleBackColor = true;
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(339, 418);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 13;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(258, 418);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 12;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // fileLabel
      // 
      this.fileLabel.AutoSize = true;
      this.fileLabel.Location = new System.Drawing.Point(20, 384);
      this.fileLabel.Name = "fileLabel";
      this.fileLabel.Size = new System.Drawing.Size(119, 13);
      this.fileLabel.TabIndex = 15;
      this.fileLabel.Text = "Output File Name Base:";
      // 
      // dsfFileNameTextBox
      // 
      this.dsfFileNameTextBox.Location = new System.Drawing.Point(145, 381);
      this.dsfFileNameTextBox.Name = "dsfFileNameTextBox";
      this.dsfFileNameTextBox.ReadOnly = true;
      this.dsfFileNameTextBox.Size = new System.Drawing.Size(269, 20);
      this.dsfFileNameTextBox.TabIndex = 16;
      this.dsfFileNameTextBox.WordWrap = false;
      // 
      // samplesGroupBox
      // 
      this.samplesGroupBox.Controls.Add(this.samplesText);
      this.samplesGroupBox.Location = new System.Drawing.Point(12, 122);
      this.samplesGroupBox.Name = "samplesGroupBox";
      this.samplesGroupBox.Size = new System.Drawing.Size(402, 63);
      this.samplesGroupBox.TabIndex = 17;
      this.samplesGroupBox.TabStop = false;
      this.samplesGroupBox.Text = "Selected Samples";
      // 
      // samplesText
      // 
      this.samplesText.Location = new System.Drawing.Point(12, 14);
      this.samplesText.Multiline = true;
      this.samplesText.Name = "samplesText";
      this.samplesText.ReadOnly = true;
      this.samplesText.Size = new System.Drawing.Size(376, 43);
      this.samplesText.TabIndex = 2;
      // 
      // OutputOptions
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(426, 453);
      this.Controls.Add(this.samplesGroupBox);
      this.Controls.Add(this.fileLabel);
      this.Controls.Add(this.dsfFileNameTextBox);
      this.Controls.Add(this.chromGroupBox);
      this.Controls.Add(this.exportGroupBox);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OutputOptions";
      this.Text = "ElsaLin DSF Export";
      this.Load += new System.EventHandler(this.OutputOptions_Load);
      this.chromGroupBox.ResumeLayout(false);
      this.chromGroupBox.PerformLayout();
      this.exportGroupBox.ResumeLayout(false);
      this.exportGroupBox.PerformLayout();
      this.samplesGroupBox.ResumeLayout(false);
      this.samplesGroupBox.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion


  }
}
