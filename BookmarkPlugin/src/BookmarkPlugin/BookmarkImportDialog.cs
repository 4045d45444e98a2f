/*
 * Modal form that collects a file path. Browse opens a file picker filtered to CSV files and
 * copies the chosen path into the text box. getBookmarkFilename hands that text back once
 * ShowDialog returns. OK and Cancel close the form with their DialogResult, and Enter and Escape
 * press them.
 */
using System.Windows.Forms;

namespace BookmarkPlugin
{
  /// <summary>
  /// Modal dialog that asks for the bookmark CSV file; the caller reads the path back after it
  /// closes.
  /// </summary>
  public class BookmarkImportDialog : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label fileLabel;
    private System.Windows.Forms.TextBox bookmarkFileTextBox;
    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;

    public BookmarkImportDialog()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    private void browseButton_Click(object sender, System.EventArgs e)
    {
      using (OpenFileDialog fileDialog = new OpenFileDialog())
      {
        fileDialog.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
        // Cancelling the picker leaves any path already in the box as it was.
        if (fileDialog.ShowDialog() == DialogResult.OK)
        {
          bookmarkFileTextBox.Text = fileDialog.FileName;
        }
      }
    }

    public string getBookmarkFilename()
    {
      // The text comes back however the form closed; the caller tells OK from Cancel by the
      // DialogResult.
      return bookmarkFileTextBox.Text;
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.fileLabel = new System.Windows.Forms.Label();
      this.bookmarkFileTextBox = new System.Windows.Forms.TextBox();
      this.browseButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // fileLabel
      // 
      this.fileLabel.AutoSize = true;
      this.fileLabel.Location = new System.Drawing.Point(12, 15);
      this.fileLabel.Name = "fileLabel";
      this.fileLabel.Size = new System.Drawing.Size(74, 13);
      this.fileLabel.TabIndex = 0;
      this.fileLabel.Text = "Bookmark File:";
      // 
      // bookmarkFileTextBox
      // 
      this.bookmarkFileTextBox.Location = new System.Drawing.Point(92, 12);
      this.bookmarkFileTextBox.Name = "bookmarkFileTextBox";
      this.bookmarkFileTextBox.Size = new System.Drawing.Size(241, 20);
      this.bookmarkFileTextBox.TabIndex = 1;
      // 
      // browseButton
      // 
      this.browseButton.Location = new System.Drawing.Point(339, 10);
      this.browseButton.Name = "browseButton";
      this.browseButton.Size = new System.Drawing.Size(75, 23);
      this.browseButton.TabIndex = 2;
      this.browseButton.Text = "Browse...";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Location = new System.Drawing.Point(258, 48);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(75, 23);
      this.okButton.TabIndex = 3;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(339, 48);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 4;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // BookmarkImportDialog
      // 
      this.AcceptButton = this.okButton;
      this.CancelButton = this.cancelButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(426, 83);
      this.Controls.Add(this.fileLabel);
      this.Controls.Add(this.bookmarkFileTextBox);
      this.Controls.Add(this.browseButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "BookmarkImportDialog";
      this.Text = "Import Bookmarks";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
