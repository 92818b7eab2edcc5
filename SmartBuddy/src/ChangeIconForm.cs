/*
 * Lets the user choose an image from the configuration's icon list or import a picture file into
 * that list. The caller puts the current image in Image before showing the dialog. Load lists
 * every configured icon and selects the one that FindIcon matches to that image. Adding a file
 * creates an icon, registers it with AddIcon under a free name and selects it. OK then copies the
 * selected icon's image back into Image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SmartBuddyLibrary;

namespace SmartBuddy
{
    /// <summary>
    /// Dialog that picks a player icon from the configured icons, or adds a picture file as a new
    /// icon.
    /// </summary>
    public class ChangeIconForm : Form
    {
        private SmartBuddyConfig smartBuddyConfig;
        private Image image;
        private System.ComponentModel.IContainer components;
        private ListView iconsListView;
        private ImageList iconsImageList;
        private Button addIconButton;
        private Button okButton;
        private Button cancelButton;
        private OpenFileDialog openFileDialog;

        public ChangeIconForm(SmartBuddyConfig smartBuddyConfig)
        {
            this.smartBuddyConfig = smartBuddyConfig;

            InitializeComponent();
        }

        /// <summary>
        /// The current image on the way in; the chosen icon's image after OK.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>
        /// The icon that shows the current image is selected, if there is one.
        /// </summary>
        private void ChangeIconForm_Load(object sender, EventArgs e)
        {
            // FindIcon takes a Bitmap, so any other Image type, or null, leaves nothing selected.
            PlayerIcon currentIcon = image is Bitmap ? smartBuddyConfig.FindIcon((Bitmap)image) : null;
            foreach (PlayerIcon icon in smartBuddyConfig.Icons)
            {
                ListViewItem item = AddIconItem(icon);
                if (icon == currentIcon)
                    item.Selected = true;
            }
        }

        private ListViewItem AddIconItem(PlayerIcon icon)
        {
            // Each icon's image is appended to the image list, and its last index is given to the
            // list item, so the two lists stay in step. item.Tag keeps the icon for OK.
            iconsImageList.Images.Add(icon.Icon);
            ListViewItem item = iconsListView.Items.Add(icon.Name, iconsImageList.Images.Count - 1);
            item.Tag = icon;
            return item;
        }

        /// <summary>
        /// The new icon is named after the file; a taken name gets a number, as the Icons setter
        /// numbers duplicates.
        /// </summary>
        private void addIconButton_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            PlayerIcon icon = new PlayerIcon();
            icon.FilePath = openFileDialog.FileName;
            // A file that yields no image is refused, and nothing is added.
            if (icon.Icon == null)
            {
                MessageBox.Show(this,
                    new StringBuilder().AppendFormat(Properties.Resources.message_invalid_icon_file, openFileDialog.FileName).ToString(),
                    Properties.Resources.caption_error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Round-trips the image through its bytes so IconCopy is set and FindIcon can match it.
            icon.ImageBytes = icon.ImageBytes;
            string name = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
            icon.Name = name;
            // For a file named ace.png when ace is taken, the loop tries ace2, then ace3, until
            // IsNameExists returns false.
            for (int i = 2; smartBuddyConfig.IsNameExists(icon.Name); i++)
                icon.Name = name + i;
            smartBuddyConfig.AddIcon(icon);
            // MultiSelect is off, but clearing first leaves only the new icon selected for OK.
            iconsListView.SelectedItems.Clear();
            AddIconItem(icon).Selected = true;
        }

        /// <summary>
        /// With no icon selected the image stays as it came in.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (iconsListView.SelectedItems.Count > 0)
                image = ((PlayerIcon)iconsListView.SelectedItems[0].Tag).Icon;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A double-click accepts the clicked icon just as OK does.
        /// </summary>
        private void iconsListView_DoubleClick(object sender, EventArgs e)
        {
            okButton_Click(okButton, e);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Because HideSelection is off, the selection stays visible while focus is elsewhere. The
        /// file filter offers bmp, gif, ico, jpg and png files, or all files.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.iconsListView = new ListView();
            this.iconsImageList = new ImageList(this.components);
            this.addIconButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.SuspendLayout();
            // 
            // iconsListView
            // 
            this.iconsListView.HideSelection = false;
            this.iconsListView.Location = new Point(13, 13);
            this.iconsListView.MultiSelect = false;
            this.iconsListView.Name = "iconsListView";
            this.iconsListView.Size = new Size(260, 170);
            this.iconsListView.SmallImageList = this.iconsImageList;
            this.iconsListView.TabIndex = 0;
            this.iconsListView.UseCompatibleStateImageBehavior = false;
            this.iconsListView.View = View.SmallIcon;
            this.iconsListView.DoubleClick += new EventHandler(this.iconsListView_DoubleClick);
            // 
            // iconsImageList
            // 
            this.iconsImageList.ColorDepth = ColorDepth.Depth32Bit;
            this.iconsImageList.ImageSize = new Size(16, 16);
            // 
            // addIconButton
            // 
            this.addIconButton.Location = new Point(13, 195);
            this.addIconButton.Name = "addIconButton";
            this.addIconButton.Size = new Size(85, 23);
            this.addIconButton.TabIndex = 1;
            this.addIconButton.Text = "Add Icon...";
            this.addIconButton.UseVisualStyleBackColor = true;
            this.addIconButton.Click += new EventHandler(this.addIconButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new Point(117, 195);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(198, 195);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Picture files (*.bmp;*.gif;*.ico;*.jpg;*.png)|*.bmp;*.gif;*.ico;*.jpg;*.png|All files (*.*)|*.*";
            this.openFileDialog.RestoreDirectory = true;
            this.openFileDialog.Title = "Select Picture";
            // 
            // ChangeIconForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(286, 231);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.addIconButton);
            this.Controls.Add(this.iconsListView);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeIconForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Change Icon";
            this.Load += new EventHandler(this.ChangeIconForm_Load);
            this.ResumeLayout(false);
        }
    }
}
